using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Dynamics;
using System.Xml.Serialization;
using System.Runtime;

namespace WordGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class WordGameGame : Microsoft.Xna.Framework.Game
    {

        protected GraphicsDeviceManager graphics;

        public WordGameGame()
            : base()
        {
            World world = new World(new Vector2());
            graphics = new GraphicsDeviceManager(this);
            // 320 by 384 pixels; MenuScreen button rectangles are also 320 pixels wide.
            graphics.PreferredBackBufferWidth = 320;
            graphics.PreferredBackBufferHeight = 384;
            IsMouseVisible = true;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Only clears the screen; base.Draw draws any registered components.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }


    }
}
