/*
 * A plain data holder for a menu button: its text and font, an ID from MenuButtons, its physics
 * fixture, and visibility and pressed flags.
 */
namespace WordGame.MenuSystem {
	using System;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using FarseerPhysics;
	using FarseerPhysics.Dynamics;

	public class Button {
		public Vector2 TextSizeInMeters {
			get;
			set;
		}
		public String Text {
			get;
			set;
		}
		public MenuButtons ID {
			get;
			set;
		}
		public Fixture Fixture {
			get;
			set;
		}
		public SpriteFont Font {
			get;
			set;
		}
		public bool Visible {
			get;
			set;
		}
		public bool isDown {
			get;
			set;
		}
		public Button(String Text, MenuButtons id) {
			this.Text = Text;
			ID = id;
		}
	}
}
