/*
 * Holds a letter tile's physics fixture, the fixture of the box it belongs in, and its letter,
 * with the solved flag driving the physics state. Setting solved true freezes the tile as a
 * static, disabled, upright body at the box's position and marks the letter solved. Setting it
 * false makes the body dynamic and enabled again and clears the letter's flag.
 */
using System;
using FarseerPhysics.Dynamics;

namespace WordGame
{
    /// <summary>
    /// Letters picked by the user and the attached fixture and the corrent box they should be in
    /// </summary>
    public class LetterTile : ILetterTile
    {
        private Boolean _solved;
        public Microsoft.Xna.Framework.Color colour { get; set; }
        public Boolean isPicked { get; set; }
        public WordGame.WordGameCore.Letter letter { get; set; }
        public Fixture tile { get; set; }
        public Fixture solveBox { get; set; }

        public Boolean solved
        {
            get
            {
                return _solved;
            }
            set
            {
                // Any assignment needs tile and letter already set, and true also needs solveBox;
                // assigning the same value again reruns the body changes.
                _solved = value;
                if (_solved)
                {
                    setAsSolved();
                }
                else
                {
                    setAsNotSolved();
                }
            }
        }

        //private methods
        private void setAsSolved()
        {
            this.tile.Body.BodyType = BodyType.Static;
            this.tile.Body.Enabled = false;
            this.tile.Body.Rotation = 0;
            this.tile.Body.Position = solveBox.Body.Position;
            this.letter.solved = true;
        }
        private void setAsNotSolved()
        {
            // Rotation and position are not restored, so the tile starts moving again from the
            // box's spot.
            this.tile.Body.BodyType = BodyType.Dynamic;
            this.tile.Body.Enabled = true;
            this.letter.solved = false;
        }

        public LetterTile()
        {

    }

    }
}
