/*
 * Builds and draws the classic puzzle. For each difficulty it sets the grid size and the
 * word-length quotas, places one full-length first word, and then tries new words through letters
 * already placed. Every filled square becomes two physics parts: a sensor slot fixed at its grid
 * cell and a loose dynamic tile scattered by a random impulse. createHints reveals some letters
 * and moves their tiles out of unsolvedLetters. Draw then layers shadows, slots, tiles and the
 * dragged tile.
 */
namespace WordGame {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using FarseerPhysics.Dynamics;
	using FarseerPhysics.Dynamics.Joints;

	using WordGame.WordGameCore;

	using FarseerPhysics.Factories;
	using System.Collections.Generic;
	using System;

	public class ClassicWordGame : WordGameBase {

		private World world;
		private Vector2 shadowOffset;
		/// <summary>
		/// Origin used for the letter text on every tile DrawString call.
		/// </summary>
		public static Vector2 TILE_FONT_OFFSET_VECTOR = new Vector2(8, 22);
		/// <summary>
		/// Black at alpha 96 of 255, so shadows darken what lies under them without hiding it.
		/// </summary>
		private Color shadowColor = new Color(0,0,0,96);
		private GameType m_gameType;

		public ClassicWordGame(World world) {
			this.world = world;
			// The y part is negative because createLetter negates grid rows, so world y runs
			// opposite to rows and the shadow falls toward higher rows.
			shadowOffset = BrirariaGame.toMeters(new Vector2(5f,-5f));
		}

		public override void clearGame() {
			if (letters != null) {
				foreach (LetterTile lettertile in letters) {
					world.RemoveBody(lettertile.solveBox.Body);
					world.RemoveBody(lettertile.tile.Body);
				}
				letters = new List<LetterTile>();
			}
		}

		/// <summary>
		/// Each difficulty uses a square grid whose side equals the longest word (Easy 5, Medium 7,
		/// Hard 9), with a shortest word of 3. Any other type starts no game.
		/// </summary>
		public override void newGame(int seed, WordList wordList, GameType gameType) {
			m_gameType = gameType;
			switch (m_gameType) {
				case GameType.Easy: {
					newGame(5, 3, 5, wordList, seed);
					break;
				}
				case GameType.Medium: {
					newGame(7, 3, 7, wordList, seed);	
					break;
				}
				case GameType.Hard: {
					newGame(9, 3, 9, wordList, seed);
					break;
				}
				default: {
					break;
				}
			}
		}

		/// <summary>
		/// The puzzle is built first because tiles are made from GameLetters, the squares the
		/// builder filled. Each tile starts in both letters and unsolvedLetters.
		/// </summary>
		public override void setUpGame(int seed){
			createPuzzle(seed);

			letters = new List<LetterTile>();
			unsolvedLetters = new List<LetterTile>();
			LetterTile lettertile;
			foreach (Letter letter in GameLetters) {
				lettertile = createLetter(letter);
				letters.Add(lettertile);
				unsolvedLetters.Add(lettertile);
			}
		}

		public override void solveLetter(LetterTile lettertile){
			lettertile.solved = true;
			unsolvedLetters.Remove(lettertile);
		}

			/// <summary>
			/// These are quotas for word lengths 3 to 11. Easy, for example, allows five 3-letter,
			/// four 4-letter and three 5-letter words, and the builder only picks lengths whose
			/// count is still above zero.
			/// </summary>
			public void setWordSizes() {
				switch (m_gameType){
					case GameType.Easy:{
						setWordSizes(5, 4, 3, 3, 3, 1, 2, 1, 1);
						break;
					}
					case GameType.Medium:{
						setWordSizes(5, 4, 3, 3, 3, 2, 2, 1, 1);
						break;
					}
					case GameType.Hard:{
						setWordSizes(5, 4, 3, 3, 1, 1, 2, 1, 1);
						break;
					}
					default:{
						break;
					}
				}
				
			}

			/// <summary>
			/// initialize must come first because it rebuilds the grid at the current gridSize and
			/// zeroes every quota. setWordSizes then refills the quotas.
			/// </summary>
			private void createPuzzle(int seed) {
				initialize(seed);
				setWordSizes();
				int xLoc;
				int yLoc;

				// getRandomInt(0, 1) returns 0 or 1, so each direction is chosen half the time.
				// getRandomInt(3) returns 0 to 4.
				bool wordAcross = getRandomInt(0, 1) < 1;
				xLoc = getRandomInt(3);
				yLoc = getRandomInt(3);
				// The first word starts at the grid edge with both its minimum and maximum set to
				// maxWordLength. Because every difficulty sets gridSize to that value, the word
				// fills a whole row or column, for example 5 letters on Easy.
				if (wordAcross) {
					addWord(0, yLoc, Direction.ACROSS, maxWordLength, maxWordLength);
				} else {
					addWord(xLoc, 0, Direction.DOWN, maxWordLength, maxWordLength);
				}

				// letterAdded appends each newly placed letter to usedSquares, so new anchors keep
				// appearing as words go in. The loop ends when the anchors run out or ten words
				// exist.
				while (usedSquares.Count > 0 && gameWords.Count < 10) {

					bool acrossCreated = false;
					bool downCreated = false;

					int index = random.Next(usedSquares.Count);
					Letter square = usedSquares[index];

					// WARNING: this modifies the original list!!
					usedSquares.RemoveAt(index);

					// change these so the reference the square
					xLoc = square.x;
					yLoc = square.y;
					int xAdjust = 0, yAdjust = 0;

					wordAcross = !wordAcross;
					while (!acrossCreated && !downCreated) {

						acrossCreated = addWord(xAdjust, yLoc, Direction.ACROSS, xLoc - xAdjust, maxWordLength);
						xAdjust++;
						acrossCreated = addWord(xLoc, yAdjust, Direction.DOWN, yLoc - yAdjust, maxWordLength);
						yAdjust++;

						// The search stops once either offset passes the anchor's coordinate minus
						// one. For an anchor at x = 0 this happens after the first pass, since 1 >
						// -1.
						bool callItQuits = xAdjust > xLoc - 1 || yAdjust > yLoc - 1;
						// we just can't any more words
						if (callItQuits) {
							break;
						}
					}
				}
			}

			/// <summary>
			/// Hint letters depend on word length: a 3-letter word gets one random letter, and
			/// lengths 4-5, 6-7 and 8-9 get letters until 2, 3 or 4 are solved; other lengths get
			/// none. A random pick may land on a letter that is already solved, so each loop just
			/// repeats until the count is reached.
			/// </summary>
			public override void createHints() {
				foreach (Word word in GameWords) {
					switch (word.letters.Count) {
						case 3: {
							int i = random.Next(word.letters.Count);
							word.letters[i].solved = true;
							break;
						}
						case 4:
						case 5: {
							while (word.lettersSolvedCount() < 2) {
								int i = random.Next(word.letters.Count);
								word.letters[i].solved = true;
							}
							break;
						}
						case 6:
						case 7: {
							while (word.lettersSolvedCount() < 3) {
								int i = random.Next(word.letters.Count);
								word.letters[i].solved = true;
							}
							break;
						}
						case 8:
						case 9: {
							while (word.lettersSolvedCount() < 4) {
								int i = random.Next(word.letters.Count);
								word.letters[i].solved = true;
							}
							break;
						}
						default: {
							break;
						}
					}
				}

				// Make sure that we do not have fully solved words
				foreach (Word word in GameWords) {
					// A word still flagged solved after the reveals gets one random letter hidden
					// again and its flag cleared.
					if (word.solved) {
						int i = random.Next(word.letters.Count);
						word.letters[i].solved = false;
						word.solved = false;
					}
				}

				// Tiles are synced with their letters only here, so every revealed letter's tile
				// leaves unsolvedLetters.
				foreach (LetterTile letter in letters) {
					if (letter.letter.solved) {
						solveLetter(letter);
					}
				}
				updateUnsolvedWordString();
			}
		
		string unsolvedWords = "";
		/// <summary>
		/// Joins every game word into one string and starts a new line before words 1, 6, 11 and so
		/// on. Seven words give a leading line break, five words, another line break, then two
		/// words.
		/// </summary>
		private void updateUnsolvedWordString(){
			unsolvedWords = "";
			int i=0;
			foreach (Word word in GameWords) {
				if(i++ %5 == 0){
				unsolvedWords = unsolvedWords + "\n" + word;
				}else{
					unsolvedWords = unsolvedWords + " " + word;
				}
			}
		}

		private LetterTile createLetter(Letter gameSquare) {

			var tileSize = 40f;

			// 0,0 is in the middle of the board
			var xOff = (gridSize / 2f) - 0.5f;
			// Half the grid minus half a cell, so the middle column and row map to 0.
			var yOff = (gridSize / 2f) - 0.5f;

			// Worked case for gridSize 5: the offset is 2, so the letter at column 0, row 0 lands
			// at (-2, 2.2) × 40 = (-80, 88) pixels before the conversion to meters.
			LetterTile ltile = new LetterTile();
			ltile.letter = gameSquare;

			// Scale ans add in an offset
			var target = new Vector2(ltile.letter.x - xOff,-ltile.letter.y + (yOff) + 0.2f)*tileSize;

			// Convert the tileSize from pixels to meters so the target vector doesn't need to manualy calculate meter -> units+offset conversion
			float drawTileSize = BrirariaGame.toMeters(tileSize);

			// The slot is a sensor, so its fixture reports overlaps (Draw tests it against the
			// finger) but pushes nothing. UserData on the fixture points back to the tile.
			ltile.solveBox = BodyFactory.CreateRectangle(world, drawTileSize, drawTileSize, 1, BrirariaGame.toMeters( target )).FixtureList[0];
			ltile.solveBox.IsSensor = true; // This makes this object untouchable, to anything
			ltile.solveBox.UserData = ltile;

			// The movable tile is very light and dynamic, collides only with Category 1 and is
			// never allowed to sleep, so it keeps responding to drags and contacts.
			ltile.tile = BodyFactory.CreateRectangle(world, drawTileSize, drawTileSize, 1, BrirariaGame.toMeters(target)).FixtureList[0];
			ltile.tile.Body.Mass = 0.01f;
			ltile.tile.Body.BodyType = BodyType.Dynamic;
			ltile.tile.Friction = 0.5f;
			ltile.tile.Restitution = 0.1f;
			// Random impulses of -40 to 39 linearly and -20 to 19 angularly scatter the tiles away
			// from their slots at the start.
			Vector2 impulse = new Vector2(random.Next(-40, 40), random.Next(-40, 40));
			ltile.tile.Body.ApplyLinearImpulse(ref impulse);
			ltile.tile.Body.ApplyAngularImpulse(random.Next(-20, 20));
			ltile.tile.CollidesWith = Category.Cat1;
			ltile.tile.Body.UserData = ltile;
			ltile.tile.Body.SleepingAllowed = false;

			FixedAngleJoint joint = JointFactory.CreateFixedAngleJoint(world, ltile.tile.Body);
			joint.Softness = 0.99f;

			ltile.solved = false;
			ltile.isPicked = false;

			return ltile;
		}

		/// <summary>
		/// Draws in passes within one Immediate-mode batch. With that sort mode, sprites appear in
		/// call order: shadows first, then empty slots and solved tiles, then unsolved tiles, and
		/// the picked tile last, on top of everything.
		/// </summary>
		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, BrirariaGame brirariaGame) {
			MainGame game = (MainGame) brirariaGame;
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, game.getSpriteBatchTransform());

			if (world != null) {
				var fingerWorldPosition = game.getFingerWorldPosition();
				Color tint = Color.White;

				LetterTile pickedTile = null;
				var drawTileSize = BrirariaGame.toMeters(Vector2.One * 5);

				foreach (LetterTile ltile in letters) { // Draw Shadows
					var target = ltile.tile.Body.Position;
					var rotation = ltile.tile.Body.Rotation;

					var sorting = 0f;

					spriteBatch.Draw(game.letterTile, target + shadowOffset
					, null, shadowColor,
					rotation, game.tileOrigin, BrirariaGame.SPRITE_SCALE,
					 SpriteEffects.None, 0.2f + sorting);
				}

				bool overEmptyTile = false;
				foreach (LetterTile ltile in letters) { // Draw tiles & broder
					var target = ltile.tile.Body.Position;
					var rotation = ltile.tile.Body.Rotation;
					tint = Color.White;
					// While a drag is in progress, an unsolved slot under the finger turns yellow
					// and changes the picked tile's tint below.
					if (game.fingerDragJoint.Dragging && ltile.solveBox.TestPoint(ref fingerWorldPosition) && !ltile.solved) {
						tint = Color.Yellow;
						overEmptyTile = true;
					}
					if (!ltile.solved) {
						spriteBatch.Draw(game.emptyTile, ltile.solveBox.Body.Position
						, null, tint,
						ltile.solveBox.Body.Rotation, game.tileOrigin, BrirariaGame.SPRITE_SCALE,
						SpriteEffects.None, 0.1f);
					} else {
						spriteBatch.Draw(game.letterTile, target
						, null, tint,
						rotation, game.tileOrigin, BrirariaGame.SPRITE_SCALE,
						SpriteEffects.None, 0.3f);
						spriteBatch.DrawString(game.fontTile, ltile.letter.value.ToUpper(), target, Color.Black,
							rotation, TILE_FONT_OFFSET_VECTOR, BrirariaGame.SPRITE_SCALE,
							SpriteEffects.None, 0.35f);
					}
				}
				foreach (LetterTile ltile in letters) { // Draws the letter on the tile
					var target = ltile.tile.Body.Position;
					var rotation = ltile.tile.Body.Rotation;

					var sorting = 0f;
					if (!ltile.letter.solved) {
						sorting = 0.1f;
					}

					tint = Color.White;
					if (ltile.isPicked) {
						pickedTile = ltile;
					}

					if (!ltile.solved) {
						spriteBatch.Draw(game.letterTile, target
						, null, tint,
						rotation, game.tileOrigin, BrirariaGame.SPRITE_SCALE,
						SpriteEffects.None, 0.3f+sorting);
						spriteBatch.DrawString(game.fontTile, ltile.letter.value.ToUpper(), target, Color.Black,
							rotation, TILE_FONT_OFFSET_VECTOR, BrirariaGame.SPRITE_SCALE,
							SpriteEffects.None, 0.35f+sorting);
					}
				}

				// The picked tile shows pale gold while it is over an empty slot and light blue
				// otherwise.
				if (overEmptyTile) {
					tint = Color.LightGoldenrodYellow;
				} else {
					tint = Color.LightBlue;
				}
				if (pickedTile != null) {
					var target = pickedTile.tile.Body.Position;
					var rotation = pickedTile.tile.Body.Rotation;

					var sorting = 0f;
					if (!pickedTile.letter.solved) {
						sorting = 0.1f;
					}
					spriteBatch.Draw(game.letterTile, target + shadowOffset
						, null, shadowColor,
						rotation, game.tileOrigin, BrirariaGame.SPRITE_SCALE,
						 SpriteEffects.None, 9 + sorting);
					spriteBatch.Draw(game.letterTile, target
						, null, tint,
						rotation, game.tileOrigin, BrirariaGame.SPRITE_SCALE,
						SpriteEffects.None, 9.1f+sorting);
					spriteBatch.DrawString(game.fontTile, pickedTile.letter.value.ToUpper(), target, Color.Black,
						rotation, TILE_FONT_OFFSET_VECTOR, BrirariaGame.SPRITE_SCALE,
						SpriteEffects.None, 9.2f + sorting);
				}
			}
			spriteBatch.End();
		}

	}
}
