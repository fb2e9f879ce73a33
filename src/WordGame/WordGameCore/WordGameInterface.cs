/*
 * Contract for the crossword game. GameSetUp.create calls setUpGame with a seed, then createHints,
 * then sets gameIsReady to true, so createHints runs only after the puzzle data for that seed
 * exists.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Factories;

namespace WordGame.WordGameCore
{
    public interface WordGameInterface
    {
        Boolean solved();
        void solveLetter(LetterTile lettertile);

        void newGame(int seed, WordList wordList, GameType gameType);
        void newGame(int seed);
        void setUpGame(int seed);
        void createHints();
        void clearGame();
    
        /// <summary>
        /// A HashSet, so a letter shared by crossing words is held only once.
        /// </summary>
        HashSet<Letter> GameLetters { get;}
        List<Word> GameWords { get;}
        List<LetterTile> letters { get; set; }
        List<LetterTile> unsolvedLetters { get; set; }
        Boolean gameIsReady { get; set; }


        void Draw(GameTime gameTime, SpriteBatch spriteBatch, BrirariaGame brirariaGame);

        void print();
    }
}
