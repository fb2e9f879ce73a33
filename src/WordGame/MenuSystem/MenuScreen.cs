/*
 * Builds a menu from a title and a list of buttons, each backed by a static Farseer rectangle body
 * whose UserData points back to the button. addButton creates each body disabled and restacks
 * every visible button through updateButtonPos. setVisible only flips the flag, so callers rerun
 * updateButtonPos to restack and enableButtons to switch bodies on or off. Positions and sizes are
 * kept in meters through BrirariaGame.toMeters.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace WordGame.MenuSystem
{
    public class MenuScreen
    {
        public String MenuTitle {get;set;}
        public List<Button> buttons { get; set; }
        public SpriteFont Font { get; set; }
        public Vector2 TitleSizeInMeters { get; set; }
        public Vector2 Position { get; set; }
        /// <summary>
        /// Read only by updateButtonPos, so changing it moves nothing until that method runs again.
        /// </summary>
        public int ButtonYOffSet { get; set; }

        public MenuScreen(String menuTitle, SpriteFont font)
        {
            MenuTitle = menuTitle;
            Font = font;
            buttons = new List<Button>();
            // Half the measured title size in meters; negating X below puts Position half the
            // title's width to the left of 0, the offset used for centered drawing.
            TitleSizeInMeters =  BrirariaGame.toMeters(font.MeasureString(menuTitle)) / 2;
            TitleSizeInMeters = new Vector2(-TitleSizeInMeters.X, TitleSizeInMeters.Y);//invert x coordinate of size for center draw and rotation

            //change position of title screen
            Position = new Vector2(0, -BrirariaGame.toMeters(-296))+TitleSizeInMeters;
        }

        /// <summary>
        /// Only visible buttons change; a hidden button's body keeps whatever Enabled state it
        /// already had.
        /// </summary>
        public void enableButtons(bool enable)
        {
            foreach (Button button in buttons)
            {
                if (button.Visible)
                {
                    button.Fixture.Body.Enabled = enable;
                }
            }
        }

        /// <summary>
        /// sets the visibiltiy of the button by id and returns true if the button has been found
        /// </summary>
        /// <param name="buttonID"></param>
        /// <param name="visible"></param>
        /// <returns></returns>
        public bool setVisible(MenuButtons buttonID, bool visible)
        {
            bool found = false;
            foreach (Button button in buttons)
            {
                // Stops at the first match, so a later button with the same ID is left unchanged.
                if (button.ID == buttonID)
                {
                    button.Visible = visible;

                    found = true;
                    break;
                }
            }
            return found;
        }

        public void addButton(String text, MenuButtons id, SpriteFont font, World world, bool visible)
        {
            Button button = new Button(text, id);
            Vector2 textSize = BrirariaGame.toMeters(font.MeasureString(text)) / 2;
            textSize = new Vector2(-textSize.X, textSize.Y);//invert x coordinate of size for center draw and rotation
            button.TextSizeInMeters = textSize;
            button.Visible = visible;
            button.Font = font;

            buttons.Add(button);
            
            // The body starts at a fixed point and disabled; its real position comes from
            // updateButtonPos below, and only enableButtons turns it on.
            button.Fixture = BodyFactory.CreateRectangle(world, BrirariaGame.toMeters(320), BrirariaGame.toMeters(72), 1, BrirariaGame.toMeters(new Vector2(176, 296))).FixtureList[0];
            button.Fixture.Body.Mass = 0.1f;
            button.Fixture.Body.BodyType = BodyType.Static;
            button.Fixture.Body.UserData = button;
            button.Fixture.Body.Enabled = false;
            updateButtonPos();
        }

        public void updateButtonPos()
        {
            int visibleButtons = 0;
            foreach (Button button in buttons)
            {
                if (button.Visible)
                {
                    // Each visible button's Y is toMeters(ButtonYOffSet) minus toMeters(64) per
                    // earlier visible button, so the third visible one gets
                    // toMeters(ButtonYOffSet) - 2*toMeters(64); hidden buttons keep their old
                    // position.
                    button.Fixture.Body.Position = new Vector2(0, -BrirariaGame.toMeters(64) * visibleButtons + BrirariaGame.toMeters(ButtonYOffSet));
                    visibleButtons++;
                }
            }
        }

    }
}
