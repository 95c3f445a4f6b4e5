using System;

namespace Number_Puzzle
{
    /// <summary>
    /// A list of the digits 1-9 in a random order
    /// </summary>
    public class RandomDigitList
    {
        private byte[] digitList;
        /// <summary>
        /// Static so that lists created in quick succession share one clock-seeded generator
        /// instead of getting identical orders.
        /// </summary>
        private static Random random = new Random();  // keep this random number generator for the life of the application

        public RandomDigitList()
        {
            // digitList contains the digits 1-9 in order
            digitList = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            Shuffle();  // now shuffle the digits into random order
        }

        // the property that clients of this class use to get the list of digits
        public byte[] DigitList
        {
            // Returns the internal array itself, so a caller that changes it changes this list.
            get { return digitList; }
        }

        /// <summary>
        /// Randomly shuffle the digits in the digit list
        /// </summary>
        private void Shuffle()
        {
            // This practically guarantees that each digit will be moved to a new position.  That is, there is an extremely
            // small probability that a digit will be left in the same position it was in before it was moved.
            for (int i = 0; i < 30; i++)
            {
                // Next(9) yields 0 to 8, covering every index.
                int pos1 = random.Next(digitList.Length);
                int pos2 = random.Next(digitList.Length);
                if (pos1 != pos2)  // if the two positions are the same, no reason to actually do a swap
                {
                    byte digit = digitList[pos1];
                    digitList[pos1] = digitList[pos2];
                    digitList[pos2] = digit;
                }
            }
        }
    }
}
