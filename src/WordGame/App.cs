/*
 * Registers six named fonts with the content manager, all built from one embedded Segoe UI
 * TrueType file at sizes 10 to 24, then adds a MainGame to the page and starts it. The fonts are
 * registered before the game is created and played, so any font it loads by these names is already
 * mapped.
 */
namespace WordGame {
	using ExEnCore;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input;

	using ExEnCore.Input;
	using ExEnSilver;

	public class App : ExEnSilverApplication {
		protected override void SetupMainPage(MainPage mainPage) {
			// The font file is read from the app package as a resource stream, and one FontSource
			// backs every size registered below.
			FontSource fontSourceSegoeUI = new FontSource(Application.GetResourceStream(new Uri("/WordGame;component/Content/SEGOEUI.TTF", UriKind.Relative)).Stream);
			FontFamily fontFamilySegoeUIMono = new FontFamily("Segoe UI Mono");
			ContentManager.SilverlightFontTranslation("Font_Tile", new SpriteFontTTF(fontSourceSegoeUI, fontFamilySegoeUIMono, 24));
			ContentManager.SilverlightFontTranslation("Font_Menu", new SpriteFontTTF(fontSourceSegoeUI, fontFamilySegoeUIMono, 24));
			ContentManager.SilverlightFontTranslation("Font_Score", new SpriteFontTTF(fontSourceSegoeUI, fontFamilySegoeUIMono, 16));
			ContentManager.SilverlightFontTranslation("Font_HighScore", new SpriteFontTTF(fontSourceSegoeUI, fontFamilySegoeUIMono, 16));
			ContentManager.SilverlightFontTranslation("Font_Text", new SpriteFontTTF(fontSourceSegoeUI, fontFamilySegoeUIMono, 10));
			ContentManager.SilverlightFontTranslation("Font_TextSmall", new SpriteFontTTF(fontSourceSegoeUI, fontFamilySegoeUIMono, 11));
			MainGame mainGame = new MainGame();
			mainPage.Children.Add(mainGame);
			mainGame.Play();
		}
	}
}
