/*
 * Declares the game's state values, the IDs that MenuScreen looks buttons up by, and the three
 * difficulty levels that SaveStateData stores as its Type.
 */
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using WordGame.MenuSystem;

namespace WordGame {
    public enum GameState
    {
        SPLASH_SCREEN,
        LOADING_CONTENT,
        AT_MENU,
        PLAYING,
        NEW_GAME,
        RESUME_GAME,
        RESUME_COMPLETED
    }

    public enum MenuButtons
    {
        Easy,
        Medium,
        Hard,
        Continue,
        Buy,
        Resume,
        None
    }

    public enum GameType
    {
        Easy,
        Medium,
        Hard
    }

}
