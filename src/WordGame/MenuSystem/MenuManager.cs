using FarseerPhysics.Dynamics;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WordGame.MenuSystem
{
    /// <summary>
    /// Keeps every menu screen by title, with one active screen. Buttons are fixtures in the
    /// physics world and are hit-tested with TestPoint.
    /// </summary>
    public class MenuManager
    {
        private World world;
        private Dictionary<String, MenuScreen> screens = null;
        private MenuScreen activeScreen;
        private SpriteFont font;

        public MenuManager(World world, SpriteFont font)
        {
            this.world = world;
            this.font = font;
            screens = new Dictionary<string, MenuScreen>();
        }
       

        /**
         * updates the button off set.
         * This is used to vertically align the buttons on screen because they are built from the bottom up.
         * eg. if you want 4 buttons that are stacked on top of each other in the centre of the screen use
         * a button offset of 4.
         */
        public void setButtonOffSet(string title, int offSet)
        {
            // Uses the indexer, so a title that getScreen never created throws
            // KeyNotFoundException. The offset must be set before updateButtonPos, which lays the
            // buttons out from it.
            screens[title].ButtonYOffSet = offSet;
            screens[title].updateButtonPos();
        }
        /**
         * returns a reference to the screen with the title supplied
         */
        public MenuScreen getScreen(String title)
        {
            //create dictionary entry if screen does not exist
            if (!screens.ContainsKey(title))
            {
                // A title seen for the first time gets a new empty screen, so a misspelt title
                // silently yields a screen with no buttons.
                MenuScreen menuScreen = new MenuScreen(title,font);
                 screens.Add(title, menuScreen);
            }

            return screens[title];
        }
        public void addButton(String text, MenuButtons id, SpriteFont font, String screenTitle, bool visible)
        {
            //get screen object
            MenuScreen screen = this.getScreen(screenTitle);

            screen.addButton(text, id, font, world, visible);
        }
        public String getActiveScreenName()
        {
            // Needs a prior setActiveScreen call with a non-null title; until then activeScreen is
            // null.
            return activeScreen.MenuTitle;
        }

        /**
         * set the active screen to display and interact with.
         * if the same screen is passed in in multiple calls then the menu will NOT reset.
         */
        public void setActiveScreen(String title)
        {
            // Disabling every screen first leaves at most one screen's buttons enabled. With a
            // null title all stay disabled and activeScreen keeps its old value.
            foreach (KeyValuePair<String, MenuScreen> entry in screens)
            {
                //hide all buttons
                entry.Value.enableButtons(false);
            }

            if( title != null )
            {
                activeScreen = screens[title];
                activeScreen.enableButtons(true);
            }
            
        }
        
        public void setVisible(MenuButtons ID, Boolean visible)
        {
            //hide button
            foreach (KeyValuePair<String, MenuScreen> entry in screens)
            {
                // Stops at the first screen that reports a change, in dictionary order. Only the
                // active screen is laid out again afterwards.
                if (entry.Value.setVisible(ID, visible)) break;
            }

            //update button positions
            activeScreen.updateButtonPos();
        }

        
        /// <summary>
        /// Returns the ID of a visible button under the pointer on the release frame, otherwise
        /// None. Where buttons overlap, the last one in the list wins.
        /// </summary>
        public MenuButtons update(GameTime gameTime, bool mouseDown, bool mouseUp,BrirariaGame brirariaGame)
        {
            MenuButtons buttonIDPressed = MenuButtons.None;
            Vector2 xnaPosition = brirariaGame.getMouseWorldPosition();

            foreach (Button button in activeScreen.buttons)
            {
                if (button.Visible)
                {
                    // If down and up arrive in the same call over a button, this branch wins and
                    // no press is reported.
                    if (mouseDown && button.Fixture.TestPoint(ref xnaPosition))
                    {
                        button.isDown = true;
                    }
                    else if (mouseUp)
                    {
                        button.isDown = false;
                        //mouse was pressed on this button
                        if (button.Fixture.TestPoint(ref xnaPosition))
                        {
                            buttonIDPressed = button.ID;
                        }
                    }
                    else
                    {
                        // Holding the button down away from a button clears its pressed look.
                        button.isDown = false;
                    }
                }
            }

            return buttonIDPressed;
        }



        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, BrirariaGame brirariaGame)
        {
            // Throws InvalidCastException unless the game passed in is a MainGame.
            MainGame game = (MainGame)brirariaGame;

            //draw menu

            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, game.getSpriteBatchTransform());
            
            
            Texture2D btMenu;
            // These offsets are given in pixels. At 28.16 pixels per meter, (-6, 6) becomes about
            // (-0.213, 0.213) m and the (-1, 1) shadow about (-0.036, 0.036) m.
            Vector2 txtPos, textOffset = BrirariaGame.toMeters(new Vector2(-6, 6));     
            Vector2 shadowOffset = BrirariaGame.toMeters(new Vector2(-1, 1));
           
             foreach (Button button in activeScreen.buttons)
             {
                 if ( button.Visible)
                 {
                     if (button.isDown)
                     {
                         btMenu = game.menuButtonDown;
                         txtPos = button.Fixture.Body.Position + button.TextSizeInMeters;
                     }
                     else
                     {
                         btMenu = game.menuButton;
                         // Only the raised button gets textOffset, so pressing shifts the text by
                         // (6, -6) pixels together with the pressed texture.
                         txtPos = button.Fixture.Body.Position + button.TextSizeInMeters + textOffset;
                     }
                     // FrontToBack draws lower depths first, so the 0.96 white pass lands over the
                     // 0.95 black pass, which lands over the 0.9 button.
                     spriteBatch.Draw(btMenu, button.Fixture.Body.Position, null, Color.White, 0.0f, game.menuButtonOrigin, BrirariaGame.SPRITE_SCALE, SpriteEffects.None, 0.9f);

                     spriteBatch.DrawString(button.Font, button.Text, txtPos, Color.Black, 0, Vector2.Zero, BrirariaGame.SPRITE_SCALE, SpriteEffects.None, 0.95f);

                     spriteBatch.DrawString(button.Font, button.Text, txtPos + shadowOffset, Color.White, 0, Vector2.Zero, BrirariaGame.SPRITE_SCALE, SpriteEffects.None, .96f);
                 }

             }
            
            spriteBatch.End();


        }
      
       
    }
}
