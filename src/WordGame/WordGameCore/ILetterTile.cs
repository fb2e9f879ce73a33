using System;
using FarseerPhysics.Dynamics;

namespace WordGame
{
    /// <summary>
    /// A letter tile with its fixture, the box it should be placed in and its solved state
    /// </summary>
    internal interface ILetterTile
    {
        Microsoft.Xna.Framework.Color colour { get; set; }
        Boolean isPicked { get; set; }
        WordGame.WordGameCore.Letter letter { get; set; }
        /// <summary>
        /// In LetterTile, setting solved to true moves the tile onto this fixture's body position,
        /// so it must be set first.
        /// </summary>
        Fixture solveBox { get; set; }
        Boolean solved { get; set; }
        Fixture tile { get; set; }
    }
}
