using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace WordGame
{
    /// <summary>
    /// / WordList is below is is saved as XML.
    ///  Because there is a value with the tage of [three, four, five] etc
    /// The XML attribut class is setting how that values is represented 
    /// so it will end up as is witing classes like this
    /// <WordList three ="word\nword" >
    /// <four>word\nword \n word</four> 
    /// </WordList>
    /// 
    /// </summary>
    /// 

    public class WordList
    {
        /// <summary>
        /// Keeps a copy of the words arrays difrent length of words.
        /// I'm doing this because when I load them they become out of order. 
        /// and I don't want to spend time sorting them.
        /// </summary>
        [XmlAttribute]
        public String three;
        /// <summary>
        /// Only three carries XmlAttribute; four to nine serialize as child elements, as the
        /// summary example shows.
        /// </summary>
        public String four;
        public String five;
        public String six;
        public String seven;
        public String eight;
        public String nine;
        /// <summary>
        /// words out put list
        /// </summary>
        List<String> words;
        
        Random rnd;
        /// <summary>
        /// Returns a list Words, where the key is the other is the crossword puzzle map length
        /// so key 2 is length 2 wording going reverce order/ Last word is nine
        /// </summary>
        /// <returns></returns>
        public List<String> getWords()
        {
            // Null until loadList is called; the internal list itself is returned, not a copy.
            return words;
        }

        /// <summary>
        /// Loads the list Gets all the file contents shuffles them and then unshuffle's them
        /// </summary>
        /// <param name="seed"></param>
        public void loadList(int seed)
        {
            // All seven lists share this one generator, so the same seed gives the same order, but
            // reordering the addWordList calls changes every shuffle.
            rnd = new Random(seed);
            words = new List<string>();
            //Preset numbers that I am not using so the list starts at 3 length
            words.Add("");
            words.Add("");
            words.Add("");

            // A missing length still adds one empty entry, keeping later indexes aligned.
            addWordList(three != null ? three : "");
            addWordList(four != null ? four : "");
            addWordList(five != null ? five : "");
            addWordList(six != null ? six : "");
            addWordList(seven != null ? seven : "");
            addWordList(eight != null ? eight : "");
            addWordList(nine != null ? nine : "");
        }

        /// <summary>
        /// Add's the list and shuffle's it and then sets the word list with the shuffled word\nword\n word
        /// </summary>
        /// <param name="someWords">word\nword\nword</param>
        private void addWordList(String someWords)
        {
            // Only '\n' separates words; any other whitespace stays part of a word.
            String[] someWordsArray = someWords.Split('\n');
            Shuffle(someWordsArray);
            // Rejoined, so each entry is still one newline-separated block rather than separate
            // words.
            someWords = string.Join("\n", someWordsArray);
            words.Add(someWords);
        }

        /// <summary>
        /// knuth shuffle, swapping the values of the array with random locations in the array
        /// </summary>
        /// <param name="list"></param>
        void Shuffle(string[] list)
        {
            // Walks from the last index down to 1, swapping with a random index from 0 to n; for
            // three items, n=2 picks from 0..2, then n=1 from 0..1. Arrays of zero or one item
            // stay unchanged.
            var n = list.Length;
            while (n > 1)
            {
                n--;
                var k = rnd.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
