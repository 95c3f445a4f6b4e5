/*
 * Holds one 9×9 puzzle board as bytes, where 0 marks an empty square and 1–9 are digits.
 * PuzzleData keeps three of these, for the given puzzle, the solution and the user's entries.
 * Every loop walks rows then columns, so counting, string output, index stepping and hashing all
 * use the same row-major order. Equality and the hash both come from the cell contents, not from
 * object identity.
 */
using System;
using System.Text;

namespace Number_Puzzle
{
	/// <summary>
	/// Contains the data for a NumberPuzzle.
	/// </summary>
	[Serializable]
	public sealed class PuzzleGrid
	{
        private static readonly int side = 9;
		private byte[,] grid = new byte[side, side];

        public PuzzleGrid()
        {
        }

        public PuzzleGrid(PuzzleGrid puzzleGrid)
        {
            // Array.Copy treats the 2-D array as one flat run of 81 bytes, so the new grid gets
            // its own values, and later edits to either grid leave the other unchanged.
            Array.Copy(puzzleGrid.Grid, this.grid, puzzleGrid.Grid.Length);
        }

        public static int Side
        {
            get { return side; }
        }

        public byte[,] Grid
        {
            get { return grid; }
            set { grid = value; }
        }

        public int NumberOfEmptySquares()
        {
            int count = 0;

            for (int i = 0; i < side; i++)
            {
                for (int j = 0; j < side; j++)
                {
                    if (Grid[i, j] == 0)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public bool AllSquaresAreEmpty()
        {
            // grid.Length is 81, so this is true only when every cell holds 0.
            return NumberOfEmptySquares() == grid.Length;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder(side * side);

            for (int i = 0; i < side; i++)
            {
                for (int j = 0; j < side; j++)
                {
                    // Adding '0' turns each digit into its character, so 5 becomes '5'. The result
                    // is an 81-character string, starting with row 0.
                    stringBuilder.Append((char)(Grid[i, j] + '0'));
                }
            }

            return stringBuilder.ToString();
        }

        public void GetNextIndexes(int index1, int index2, out int nextIndex1, out int nextIndex2)
        {
            nextIndex1 = index1;
            nextIndex2 = index2 + 1;

            // Wraps to the next row after the last column, so (2, 8) becomes (3, 0). For (8, 8) it
            // returns (9, 0), which is outside the grid, so callers must check the result against
            // Side.
            if (nextIndex2 == side)
            {
                nextIndex1++;
                nextIndex2 = 0;
            }
        }

        /// <summary>
        /// Returns true if the grid has at least one
        /// empty square.
        /// </summary>
        /// <returns></returns>
        public bool HasEmptySquares()
        {
            // Stops at the first empty cell, unlike NumberOfEmptySquares, which always scans all
            // 81.
            for (int i = 0; i < Side; i++)
            {
                for (int j = 0; j < Side; j++)
                {
                    if (Grid[i, j] == 0)
                        return true;
                }
            }
            return false;
        }

        public override bool Equals(Object obj)
        {
            bool equals = false;

            // A null or non-PuzzleGrid argument makes rhs null, so equals stays false.
            PuzzleGrid rhs = obj as PuzzleGrid;

            if (rhs != null)
            {
                equals = true;

                for (int i = 0; equals && i < Side; i++)
                {
                    for (int j = 0; j < Side; j++)
                    {
                        if (this.grid[i, j] != rhs.Grid[i, j])
                            return false;
                    }
                }
            }

            return equals;
        }

        public override int GetHashCode()
        {
            // Built from the contents, like Equals.
            int hash = 0;
            // foreach visits the 2-D array in row-major order. In an unchecked context the
            // multiply wraps on overflow, and equal grids always give equal hashes.
            foreach (int digit in grid)
                hash = hash * 31 + digit;
            return hash;
        }
    }
}
