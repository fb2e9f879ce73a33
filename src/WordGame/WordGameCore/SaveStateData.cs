/*
 * Holds a saved game's seed, GameMilliseconds, WrongPlancmentCount, solved letter IDs and
 * GameType; the constructor starts an empty ID list, and Type defaults to Easy.
 */
using System;
using System.Collections.Generic;

namespace WordGame
{
    public class SaveStateData
    {
        public int GameSeed { get; set; }
        public double GameMilliseconds { get; set; }
        public int WrongPlancmentCount { get; set; }
        public List<String> SolvedLetterIds { get; set; }
        public GameType Type { get; set; }

        public SaveStateData()
        {
            GameSeed = 0;
            SolvedLetterIds = new List<string>();
        }
    }
}
