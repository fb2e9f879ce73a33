/*
 * A grid letter cell holding its coordinates, its text value, a solved flag and the words it
 * belongs to; getId turns the coordinates into a key.
 */
using System;
using System.Collections.Generic;

namespace WordGame.WordGameCore
{
    public class Letter
    {
        public int x { get; set; }
        public int y { get; set; }
        public String value { get; set; }
        public Boolean solved { get; set; }
        /// <summary>
        /// The ContainedInWords property reads and replaces this same list.
        /// </summary>
        public List<Word> containedInWords = new List<Word>();
        private String m_id { get; set; }
       
        public Letter(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        public String getId()
        {
            // For example, x = 3 and y = 7 gives "3:7".
            return x + ":" + y;
        }
        public Boolean isBlank()
        {
            // Both a null value and an empty string count as blank.
            return value == null || "".Equals(value);
        }

        public List<Word> ContainedInWords
        {
            get { return containedInWords; }
            set { containedInWords = value; }
        }
    }
}
