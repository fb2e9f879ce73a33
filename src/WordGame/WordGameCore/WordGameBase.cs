/*
 * Holds game state shared by puzzle variants on top of the grid builder: tile lists, a readiness
 * flag and a cached solved state. newGame stores the sizing and word list, seeds the random source
 * and starts setup on a new thread. letterAdded collects each newly placed letter into usedSquares
 * for later use as anchors.
 */
namespace WordGame.WordGameCore {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public abstract class WordGameBase : WordGameBuilder, WordGameInterface {

		protected List<Letter> usedSquares;
		public Boolean m_solved;
		private Thread t;
		public List<LetterTile> letters {
			get;
			set;
		}
		public List<LetterTile> unsolvedLetters {
			get;
			set;
		}
		public Boolean gameIsReady {
			get;
			set;
		}

		public WordGameBase() {
			
		}

		public HashSet<Letter> GameLetters {
			get {
				return gameLetters;
			}
		}

		public List<Word> GameWords {
			get {
				return gameWords;
			}
		}

		public void newGame(int gridSize, int minWordLength, int maxWordLength, WordList wordList, int seed) {
			this.gridSize = gridSize;
			this.minWordLength = minWordLength;
			this.maxWordLength = maxWordLength;
			this.wordList = wordList;
			newGame(seed);
		}

		public void newGame(int seed) {
			m_solved = false;
			gameIsReady = false;
			random = new System.Random(seed);
			usedSquares = new List<Letter>();
			// Setup runs on its own thread. gameIsReady is cleared here, and solved() reports
			// false until it is true again.
			ThreadStart threadMethod = delegate {
				new GameSetUp().create(this, seed);
			};
			new Thread(threadMethod).Start();
		}

		/// <summary>
		/// Once this returns true, the result is cached in m_solved and the words are not checked
		/// again until newGame resets it.
		/// </summary>
		public Boolean solved() {
			if (!m_solved && gameIsReady) {
				m_solved = true;
				foreach (Word word in gameWords) {
					if (!word.solved) {
						m_solved = false;
						break;
					}
				}
			}
			return m_solved;
		}

		public abstract void Draw(GameTime gameTime, SpriteBatch spriteBatch, BrirariaGame brirariaGame);
		public abstract void clearGame();
		public abstract void solveLetter(LetterTile lettertile);
		public abstract void newGame(int seed, WordList wordList, GameType gameType);
		public abstract void setUpGame(int seed);
		public abstract void createHints();

		protected internal override void letterAdded(Letter square) {
			usedSquares.Add(square);
		}
	}
}
