using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WordGame.WordGameCore
{
    /// <summary>
    /// Word class 
    /// </summary>
    public class Word
    {
        /// <summary>
        /// List of letters that make up that word
        /// </summary>
        public List<Letter> letters { get; set; }
        private bool _solved;

        /// <summary>
        /// Once true, the getter never recomputes it; only the setter can clear it. A word with no
        /// letters reads as solved, since 0 equals 0.
        /// </summary>
        public bool solved
        {
            get
            {
                if (!_solved)
                {
                    _solved = lettersSolvedCount() == letters.Count;
                }
                return _solved;
            }
            set { _solved = value; }
        }

         public Word()
        {
            letters = new List<Letter>();
        }

        /// <summary>
        /// Adds a letter to the square list and adds this to the squares constained 
        /// in list 
        /// </summary>
        /// <param name="Square"></param>
        public virtual void addLetter(Letter Square)
        {
            letters.Add(Square);
            Square.ContainedInWords.Add(this);
        }

        /// <summary>
        /// The number of letters Solved
        /// </summary>
        /// <returns></returns>
        public int lettersSolvedCount()
        {
            int count = 0;
            foreach ( Letter letter in letters){
            if (letter.solved)
                count++;
            }
            
            return count;
        }

        /// <summary>
        /// override of string String returns all the letters values in the squares list of a word
        /// </summary>
        /// <returns>"[letter][letter][letter].."</returns>
        public override string ToString()
        {
            // Values in list order: letters "C", "A", "T" give "CAT".
            StringBuilder builder = new StringBuilder();
            foreach (Letter letter in letters)
            {
                builder.Append(letter.value);
            }
            return builder.ToString();
        }

    }
}
