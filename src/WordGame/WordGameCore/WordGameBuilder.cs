/*
 * Generates a crossword on a square grid of Letter cells. addWord checks a 3x3 neighbourhood
 * pattern at the start, at each letter and at each possible end. It stacks the lengths that fit
 * and still have quota, then asks the word list for a word matching the letters already in place.
 * insertWord writes the letters, records them in gameLetters and gameWords, and calls the
 * letterAdded and wordAdded hooks. Subclasses set the order by calling initialize, setWordSizes
 * and addWord.
 */
namespace WordGame.WordGameCore {
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using System.Text;

	public class WordGameBuilder {
		// number of squares accross and down
		protected internal int gridSize = 10;
		// minximum size of a word in the game
		protected internal int minWordLength = 3;
		// maximun size of a word in the game
		protected internal int maxWordLength = 8;
		// square grid
		private Letter[,] grid;
		// check if a word has been used before
		private HashSet<String> usedWordSet;
		// Direction of the word
		public enum Direction {
			ACROSS,
			DOWN
		}
		protected internal WordList wordList;
		/// <summary>
		/// Each pattern is tested against the 9-character 3x3 neighbourhood, read row by row with
		/// the cell itself at position 4. '#' means blank or off-grid, 'L' a letter and '.'
		/// anything. For example, the across-start pattern accepts a blank cell with blank cells
		/// above, below and to its left, or an existing letter with a blank cell to its left.
		/// </summary>
		private Regex PATTERN_WORD_DOWN_BEGINING = new Regex(".#.###...|.#..L....");
		private Regex PATTERN_WORD_DOWN_LETTER = new Regex("...###...|....L....");
		private Regex PATTERN_WORD_DOWN_ENDING = new Regex("...###.#.|....L..#.");
		private Regex PATTERN_WORD_ACROSS_BEGINING = new Regex(".#.##..#.|...#L....");
		private Regex PATTERN_WORD_ACROSS_LETTER = new Regex(".#..#..#.|....L....");
		private Regex PATTERN_WORD_ACROSS_ENDING = new Regex(".#..##.#.|....L#...");

		protected internal System.Random random;
		protected internal List<Word> gameWords;
		protected internal HashSet<Letter> gameLetters;
		/// <summary>
		/// Remaining quota per word length, indexed by length. Size 12 covers lengths 0 to 11, and
		/// setWordSizes fills 3 to 11.
		/// </summary>
		int[] wordSizesLeft;

		/// <summary>
		/// The constructor builds a grid at the default size 10, so a caller that changes gridSize
		/// has to call initialize again.
		/// </summary>
		public WordGameBuilder() {
			initialize();
		}

		protected internal virtual void initialize(int seed) {
			initialize();
		}

		private void initialize() {
			grid = new Letter[gridSize, gridSize];

			// initial grid
			for (int yLoc = 0; yLoc < gridSize; yLoc++) {
				for (int xLoc = 0; xLoc < gridSize; xLoc++) {
					grid[xLoc, yLoc] = new Letter(xLoc, yLoc);
				}
			}

			gameWords = new List<Word>();
			gameLetters = new HashSet<Letter>();
			usedWordSet = new HashSet<string>();
			wordSizesLeft = new int[12];

			setWordSizes(0, 0, 0, 0, 0, 0, 0, 0, 0);
		}

		/// <summary>
		/// This yields 0 to max + 1, because it passes max + 1 to the two-argument form, which adds
		/// 1 again for Random.Next's exclusive upper bound.
		/// </summary>
		protected internal virtual int getRandomInt(int max) {
			return getRandomInt(0, max + 1);
		}
		protected internal virtual int getRandomInt(int min, int max) {
			return random.Next(min, max + 1);
		}

		private bool comparePatternToLocation(int xLoc, int yLoc, Regex regex, Direction direction) {
			var matches = regex.Matches(getLocationPattern(xLoc, yLoc, direction));
			return matches.Count > 0;
		}

		/// <summary>
		/// Cells outside the grid count as blank, so grid edges behave like empty squares.
		/// </summary>
		private String getLocationPattern(int xLoc, int yLoc, Direction direction) {
			StringBuilder pattern = new StringBuilder();

			// adjust the grid for the pattern
			xLoc--;
			yLoc--;

			for (int y = yLoc; y < yLoc + 3; y++) {
				for (int x = xLoc; x < xLoc + 3; x++) {
					// if the square being evaluated is out of bounds the the square is blank
					if (x < 0 || x >= gridSize || y < 0 || y >= gridSize || grid[x, y].isBlank()) {
						pattern.Append("#");
					}
					// other wise there is a letter
					else {
						pattern.Append("L");
					}
				}
			}
			return pattern.ToString();
		}

		/// <summary>
		/// Filled cells become their letter and empty ones become \w, wrapped in word boundaries.
		/// For example, a 4-cell span with 'a' in its second cell gives \b\wa\w\w\b.
		/// </summary>
		private String getWordPattern(int x, int y, int length, Direction direction) {
			StringBuilder pattern = new StringBuilder();

			pattern.Append("\\b");

			for (int index = 0; index < length; index++) {
				Letter square = null;
				if (direction.Equals(Direction.ACROSS)) {
					square = grid[x + index, y];
				} else if (direction.Equals(Direction.DOWN)) {
					square = grid[x, y + index];
				}
				pattern.Append(square.isBlank() ? "\\w" : square.value);
			}
			pattern.Append("\\b");
			return pattern.ToString();
		}

		/// <summary>
		/// Searches the word-list entry for this length as one string, first from a random position
		/// and then from the start if that finds nothing. Returns the first match, or null.
		/// </summary>
		private String findWordPattern(String wordPattern, int length) {
			Regex patternRegex = new Regex(wordPattern);
			int randomIndex = getRandomInt(wordList.getWords()[length].Length - 1);
			var wordMatches = patternRegex.Matches(wordList.getWords()[length], randomIndex);
			bool found = wordMatches.Count > 0;
			if (!found) {
				wordMatches = patternRegex.Matches(wordList.getWords()[length], 0);
				found = wordMatches.Count > 0;
			}
			if (!found) {
				return null; // no wordMatches found
			}
			return wordMatches[0].Value;
		}

		/// <summary>
		/// A cell that already holds a different letter throws; the catch logs the exception and
		/// wordAdded is skipped. letterAdded runs only for squares newly added to gameLetters, so a
		/// shared crossing letter is reported once.
		/// </summary>
		private void insertWord(int x, int y, String word, Direction direction) {
			Letter square = null;
			try {
				Word gameWord = new Word();
				gameWords.Add(gameWord);
				for (int index = 0; index < word.Length; index++) {
					String s = word.Substring(index, 1);
					if (direction.Equals(Direction.ACROSS)) {
						square = grid[x + index, y];
					} else if (direction.Equals(Direction.DOWN)) {
						square = grid[x, y + index];
					}
					// wan to see if it is blank because there may be a conflict
					if (!square.isBlank() && !square.value.Equals(s)) {
						throw new Exception("Letter Conflict");
					}

					square.value = s;
					gameWord.addLetter(square);
					if (gameLetters.Add(square)) {
						letterAdded(square);
					}
				}
				wordAdded(gameWord);
			} catch (Exception e) {
				Console.Write(e.StackTrace);
			}
		}

		protected internal virtual void letterAdded(Letter square) {
		}

		public virtual void print() {
			for (int yLoc = 0; yLoc < gridSize; yLoc++) {
				for (int xLoc = 0; xLoc < gridSize; xLoc++) {

					if (!grid[xLoc, yLoc].isBlank())
						Console.Write(grid[xLoc, yLoc].value);
					else
						Console.Write("#");
				}
				Console.WriteLine();
			}
		}

		private bool canWordStart(int x, int y, Direction direction) {
			Regex startRegex = null;
			if (direction.Equals(Direction.ACROSS)) {
				startRegex = PATTERN_WORD_ACROSS_BEGINING;
			}
			else if (direction.Equals(Direction.DOWN)) {
				startRegex = PATTERN_WORD_DOWN_BEGINING;
			}
			return comparePatternToLocation(x, y, startRegex, direction);
		}

		private bool canWordContinue(int x, int y, Direction direction) {
			Regex letterRegex = null;
			if (direction.Equals(Direction.ACROSS)) {
				letterRegex = PATTERN_WORD_ACROSS_LETTER;
			}
			else if (direction.Equals(Direction.DOWN)) {
				letterRegex = PATTERN_WORD_DOWN_LETTER;
			}
			return comparePatternToLocation(x, y, letterRegex, direction);
		}

		private bool canWordEnd(int x, int y, Direction direction) {
			Regex endRegex = null;
			if (direction.Equals(Direction.ACROSS)) {
				endRegex = PATTERN_WORD_ACROSS_ENDING;
			} else if (direction.Equals(Direction.DOWN)) {
				endRegex = PATTERN_WORD_DOWN_ENDING;
			}
			return comparePatternToLocation(x, y, endRegex, direction);
		}

		/// <summary>
		/// Fits the length to the room left before the grid edge. For example, with gridSize 7 and
		/// an across word from x = 2, the room is 5; maxWordLength 7 is not below 5, so the limit
		/// is 5. If maxWordLength is below the room, the clamped maxLength is used instead.
		/// </summary>
		protected internal virtual bool addWord(int x, int y, Direction direction, int minLength, int maxLength) {
			int wordLength = 0;
			if (maxLength > maxWordLength) {
				maxLength = maxWordLength;
			}
			if (direction.Equals(Direction.ACROSS)) {
				wordLength = gridSize - x;
			} else if (direction.Equals(Direction.DOWN)) {
				wordLength = gridSize - y;
			}
			wordLength = maxWordLength < wordLength ? maxLength : wordLength;
			return addWord(x, y, minLength, wordLength, direction);
		}

		protected internal virtual bool addWord(int x, int y, int minLength, int maxLength, Direction direction) {
			bool successfullyAdded = false;
			Stack<int> wordStack = new Stack<int>();
				
			// Walks outward from the start cell, where candidate length index + 1 runs from 2 up
			// to maxLength. A length is stacked when it meets the minimum, still has quota and
			// passes the end pattern at that cell. The walk stops at the first cell where the word
			// could not continue.
			if (canWordStart(x, y, direction)) {
				// build a stack of word sizes we can use
				for (int index = 1; index < maxLength; index++) {
					int xAdjust = 0, yAdjust = 0;
					if (direction.Equals(Direction.ACROSS)) {
						xAdjust = index;
					} else if (direction.Equals(Direction.DOWN)) {
						yAdjust = index;
					}
					int wordLength = index + 1;
					if (wordLength >= minLength && isWordSizeAvailable(wordLength)) {
						if (canWordEnd(x + xAdjust, y + yAdjust, direction)) {
							wordStack.Push(wordLength);
						}
					}
					if (!canWordContinue(x + xAdjust, y + yAdjust, direction)) {
						break;
					}
				}
				// Popping tries the longest candidates first. A length with no matching word, or
				// whose word was already used (usedWordSet.Add returns false), falls through to
				// the next shorter one.
				while (wordStack.Count > 0) {
					Int32 wordLength = wordStack.Pop();
					if (wordLength >= minWordLength) {
						String regexPattern = getWordPattern(x, y, wordLength, direction);
						String randomWord = findWordPattern(regexPattern, wordLength);
						if (randomWord != null && usedWordSet.Add(randomWord)) {
							insertWord(x, y, randomWord, direction);
							successfullyAdded = true;
							break;
						}
					}
				}
			}
			return successfullyAdded;
		}

		/// <summary>
		/// Uses up one of the quota for this word's length, indexed by the length of its string
		/// form.
		/// </summary>
		protected void wordAdded(Word word) {
			int wordLength = word.ToString().Length;
			wordSizesLeft[wordLength] = wordSizesLeft[wordLength] - 1;
		}

		protected void setWordSizes(int three, int four, int five, int six, int seven, int eight, int nine, int ten, int eleven) {
			wordSizesLeft[3] = three;
			wordSizesLeft[4] = four;
			wordSizesLeft[5] = five;
			wordSizesLeft[6] = six;
			wordSizesLeft[7] = seven;
			wordSizesLeft[8] = eight;
			wordSizesLeft[9] = nine;
			wordSizesLeft[10] = ten;
			wordSizesLeft[11] = eleven;
		}

		protected bool isWordSizeAvailable(int wordSize) {
			return wordSizesLeft[wordSize] > 0;
		}
	}
}
