using System;

namespace Number_Puzzle
{
    /// <summary>
	/// Puzzle Data Class
	/// </summary>
    [Serializable]
    public sealed class PuzzleData : IComparable<PuzzleData>
    {
        private PuzzleGrid puzzleGrid;
        private int difficulty;
        private PuzzleGrid solution;
        private PuzzleGrid userSolution;         // The user's proposed solution.

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PuzzleData()
        {
            puzzleGrid			= new PuzzleGrid();
            solution			= new PuzzleGrid();
            userSolution		= new PuzzleGrid();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="puzzleData"></param>
        public PuzzleData(PuzzleData puzzleData)
        {
            // Each grid is copied into a new PuzzleGrid, so changes to the copy's grids leave the
            // source's grids unchanged.
            puzzleGrid			= new PuzzleGrid(puzzleData.puzzleGrid);
            solution			= new PuzzleGrid(puzzleData.solution);
            userSolution		= new PuzzleGrid(puzzleData.userSolution);
            difficulty			= puzzleData.difficulty;
        }

        /// <summary>
        /// The 2-dimensional array of digits.
        /// </summary>
        public PuzzleGrid PuzzleGrid
        {
            get { return puzzleGrid; }
            set { puzzleGrid = value; }
        }

        /// <summary>
        /// Difficulty of puzzle.
        /// </summary>
        public int Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        /// <summary>
        /// The solution to the puzzle.
        /// </summary>
        public PuzzleGrid Solution
        {
            get { return solution; }
            set { solution = value; }
        }

        /// <summary>
        /// The user's proposed solution.
        /// </summary>
        public PuzzleGrid UserSolution
        {
            get { return userSolution; }
            set { userSolution = value; }
        }

        /// <summary>
        /// Returns true if the solution is correct so far.
        /// </summary>
        /// <returns></returns>
        public bool SolutionIsCorrectSoFar()
        {
            for (int i = 0; i < PuzzleGrid.Side; i++)
            {
                for (int j = 0; j < PuzzleGrid.Side; j++)
                {
                    // Zero marks an empty square, so unfilled squares never count as wrong. An
                    // entirely empty user grid returns true.
                    if (this.userSolution.Grid[i, j] != 0 && userSolution.Grid[i, j] != solution.Grid[i, j])
                        return false;
                }
            }

            return true;
        }

        // IComparable.

        #region IComparable Members

        public int CompareTo(PuzzleData other)
        {
            // Negative when this puzzle is easier, so an ascending sort puts easier puzzles first.
            // Equal difficulties compare as 0.
            return this.difficulty - other.difficulty;
        }

        #endregion
    }
}
