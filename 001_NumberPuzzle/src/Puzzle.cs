/*
 * Builds Sudoku-style puzzles on a 9x9 grid of bytes where 0 marks an empty square. Each puzzle
 * starts from a full grid made by a randomized backtracking fill; squares are then blanked in
 * batches, and a batch is kept only if a brute-force count still finds exactly one solution.
 * Difficulty is the number of squares left empty after repeatedly applying single-candidate and
 * only-place-in-a-row, column or box deductions, so 0 means those deductions alone solve it.
 * GeneratePuzzles makes many candidates per requested puzzle and picks one by its rank within the
 * sorted candidates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Number_Puzzle
{
    public static class Puzzle
    {
        private static System.Random random = new Random();

        enum GridType { Puzzle = 0, Solution = 1 }

        /// <summary>
        /// For each requested puzzle, makes 25 candidates, drops those of difficulty 0 when at
        /// least one harder candidate exists, sorts the rest with PuzzleData's default ordering,
        /// and maps the requested difficulty linearly onto an index. Example: difficulty 5, range
        /// 1..10, 25 candidates kept gives d = 4/9 and index (int)(0.444 * 24) = 10; difficulty 10
        /// picks the last candidate and difficulty 1 the first.
        /// </summary>
        public static List<PuzzleData> GeneratePuzzles(int numberOfPuzzles, int difficulty, int minDifficulty, int maxDifficulty, INotify notify)
        {
            List<PuzzleData> puzzles = new List<PuzzleData>();
            int totalDifficulty = 0;
            for (int puzzleIndex = 0; puzzleIndex < numberOfPuzzles; puzzleIndex++)
            {
                List<PuzzleData> generatedPuzzles = new List<PuzzleData>();

                // If possible, generate a puzzle with difficulty greater than 0.
                bool difficultPuzzleFound = false;
                const int attemptsToGeneratePuzzle = 25;
                for (int i = 0; i < attemptsToGeneratePuzzle; i++)
                {
                    PuzzleData puzzleData = GeneratePuzzle();
                    if (puzzleData.Difficulty > 0)
                    {
                        difficultPuzzleFound = true;
                    }
                    generatedPuzzles.Add(puzzleData);
                    // Progress is the fraction of all candidate generations done so far, from 0 up
                    // to just below 1.
                    notify.NotifyProgress((float)(puzzleIndex * attemptsToGeneratePuzzle + i) / (numberOfPuzzles * attemptsToGeneratePuzzle));
                }

                // If we managed to generate a puzzle with difficulty >0,
                // remove all puzzles with difficulty 0.
                if (difficultPuzzleFound)
                {
                    for (int i = generatedPuzzles.Count - 1; i >= 0; i--)
                    {
                        if (generatedPuzzles[i].Difficulty == 0)
                        {
                            generatedPuzzles.RemoveAt(i);
                        }
                    }
                }

                // Sort the puzzles by difficulty.
                generatedPuzzles.Sort();

                // Select a puzzle of the appropriate difficulty.
                float d = (float)(difficulty - minDifficulty) / (maxDifficulty - minDifficulty);
                // This is the highest valid index, so d = 1 selects the last candidate.
                int numPuzzles = generatedPuzzles.Count - 1;
                int index = (int)(d * numPuzzles);
                puzzles.Add(generatedPuzzles[index]);

                Trace.WriteLine(string.Format("Difficulty: {0}", generatedPuzzles[index].Difficulty));
                totalDifficulty += generatedPuzzles[index].Difficulty;
            }
            // Resets the progress indicator once every puzzle has been chosen.
            notify.NotifyProgress(0f);
            if (numberOfPuzzles > 1)
            {
                Trace.WriteLine(string.Format("Average difficulty: {0}", (float)totalDifficulty / numberOfPuzzles));
            }
            return puzzles;
        }

        /// <summary>
        /// Fills the solution, then tries up to 100 independent clearings of the full grid and
        /// keeps the first one whose difficulty is above 0. If none qualifies, the puzzle grid
        /// stays the full solution and the user solution and difficulty are not assigned here.
        /// </summary>
        static PuzzleData GeneratePuzzle()
        {
            PuzzleData puzzleData = new PuzzleData();

            bool solutionFound = false;
            GeneratePuzzleSolution(puzzleData.Solution, 0, 0, ref solutionFound);
            Debug.Assert(solutionFound && GridIsValid(puzzleData.Solution, GridType.Solution));

            // Puzzle starts full.
            puzzleData.PuzzleGrid = puzzleData.Solution;

            // Clear some squares.
            bool success = false;
            for (int i = 0; !success && i < 100; i++)
            {
                // Each attempt starts from the full solution again, because the stored puzzle grid
                // changes only on success.
                PuzzleGrid newPuzzleGrid = ClearSquares(puzzleData.PuzzleGrid);
                int difficulty = Puzzle.Difficulty(newPuzzleGrid);
                if (difficulty > 0)
                {
                    success = true;
                    puzzleData.PuzzleGrid = newPuzzleGrid;
                    // The user's working grid starts as a separate copy of the puzzle, so entries
                    // made in it leave the puzzle grid untouched.
                    puzzleData.UserSolution = new PuzzleGrid(newPuzzleGrid);
                    puzzleData.Difficulty = difficulty;
                }
            }

            return puzzleData;
        }

        /// <summary>
        /// Depth-first fill: tries the digits at the current square in random order, skipping any
        /// already used in its row, column or 3x3 box, and recurses to the next square as given by
        /// GetNextIndexes. Placing a valid digit in the bottom-right square sets solutionFound,
        /// which stops the loops at every level of the recursion so the completed grid is left in
        /// place.
        /// </summary>
        private static void GeneratePuzzleSolution(PuzzleGrid puzzleGrid, int index1, int index2, ref bool solutionFound)
        {
            if (!solutionFound)
            {
                // Randomly select digits to try.
                RandomDigitList randomDigitList = new RandomDigitList();

                // Find out which digits can't be inserted into the specified square.
                bool[] usedDigits = GetUsedDigits(puzzleGrid, index1, index2);

                // If every digit fails here, the loop ends and control returns to the previous
                // square, which then tries its next digit.
                for (int digitIndex = 0; !solutionFound && digitIndex < randomDigitList.DigitList.Length; digitIndex++)
                {
                    byte digit = randomDigitList.DigitList[digitIndex];
                    if (!usedDigits[digit])
                    {
                        puzzleGrid.Grid[index1, index2] = digit;

                        if (index1 == puzzleGrid.Grid.GetLength(0) - 1 && index2 == puzzleGrid.Grid.GetLength(1) - 1)
                        {
                            Debug.Assert(GridIsValid(puzzleGrid, GridType.Puzzle));
                            solutionFound = true;
                        }
                        else
                        {
                            int newIndex1;
                            int newIndex2;
                            puzzleGrid.GetNextIndexes(index1, index2, out newIndex1, out newIndex2);

                            GeneratePuzzleSolution(puzzleGrid, newIndex1, newIndex2, ref solutionFound);
                        }
                    }
                    else
                    {
                        // Clears a square left over from an earlier attempt when the digit being
                        // tried conflicts with its neighbours.
                        puzzleGrid.Grid[index1, index2] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Runs 20 rounds; each round copies the grid kept so far, blanks up to 10 random squares
        /// (repeated or already empty picks blank fewer), and keeps the copy only if it still has
        /// exactly one solution. Blanks therefore build up over rounds, and if no round is accepted
        /// the input grid is returned unchanged.
        /// </summary>
        private static PuzzleGrid ClearSquares(PuzzleGrid puzzleGrid)
        {
            for (int j = 0; j < 20; j++)
            {
                PuzzleGrid newPuzzleGrid = new PuzzleGrid(puzzleGrid);
                for (int i = 0; i < 10; i++)
                {
                    int index1 = random.Next(PuzzleGrid.Side);
                    int index2 = random.Next(PuzzleGrid.Side);
                    if (newPuzzleGrid.Grid[index1, index2] != 0)
                    {
                        newPuzzleGrid.Grid[index1, index2] = 0;
                    }
                }

                if (NumberOfSolutions(newPuzzleGrid) == 1)
                {
                    puzzleGrid = newPuzzleGrid;
                }
            }

            return puzzleGrid;
        }

        /// <summary>
        /// Returns flags indexed by digit, true for every digit present elsewhere in the square's
        /// row, column and 3x3 box; entry 0 is set whenever any of those squares is empty. Every
        /// grid value must be 0..9 or indexing throws. Example for square (4,7): the box runs from
        /// (3,6) up to but not including (6,9).
        /// </summary>
        static bool[] GetUsedDigits(PuzzleGrid puzzleGrid, int index1, int index2)
        {
            bool[] usedDigits = new bool[10];

            // Examine X,Y.
            for (int index = 0; index < PuzzleGrid.Side; index++)
            {
                if (index != index1)
                {
                    usedDigits[puzzleGrid.Grid[index, index2]] = true;
                }
                if (index != index2)
                {
                    usedDigits[puzzleGrid.Grid[index1, index]] = true;
                }
            }

            // Examine the 3x3.
            int square1 = index1 / 3;
            int square2 = index2 / 3;
            int start1 = square1 * 3;
            int start2 = square2 * 3;
            int end1 = start1 + 3;
            int end2 = start2 + 3;
            for (int i = start1; i < end1; i++)
            {
                for (int j = start2; j < end2; j++)
                {
                    if (i != index1 || j != index2)
                    {
                        usedDigits[puzzleGrid.Grid[i, j]] = true;
                    }
                }
            }

            return usedDigits;
        }

        /// <summary>
        /// An empty square (0) is always valid; any other digit is valid only if no other square in
        /// its row, column or box holds it.
        /// </summary>
        private static bool NewDigitIsValid(PuzzleGrid puzzleGrid, byte digit, int index1, int index2)
        {
            Debug.Assert(digit >= 0 && digit <= 9);

            bool[] usedDigits = GetUsedDigits(puzzleGrid, index1, index2);
            return digit == 0 || !usedDigits[digit];
        }

        /// <summary>
        /// A solution must hold 1..9 in every square, while a puzzle may also hold 0; either way no
        /// digit may repeat within a row, column or box.
        /// </summary>
        static bool GridIsValid(PuzzleGrid puzzleGrid, GridType gridType)
        {
            byte minimumDigit = (byte)(gridType == GridType.Puzzle ? 0 : 1);
            for (int index1 = 0; index1 < PuzzleGrid.Side; index1++)
            {
                for (int index2 = 0; index2 < PuzzleGrid.Side; index2++)
                {
                    byte digit = puzzleGrid.Grid[index1, index2];
                    if (puzzleGrid.Grid[index1, index2] < minimumDigit || puzzleGrid.Grid[index1, index2] > 9 || !NewDigitIsValid(puzzleGrid, digit, index1, index2))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Entries exist only for empty squares; filled squares stay null, so every reader must
        /// check for 0 before indexing a square's entry.
        /// </summary>
        private static bool[,][] GetUsedDigitsGrid(PuzzleGrid puzzleGrid)
        {
            bool[,][] usedDigitsGrid = new bool[PuzzleGrid.Side, PuzzleGrid.Side][];
            for (int index1 = 0; index1 < PuzzleGrid.Side; index1++)
            {
                for (int index2 = 0; index2 < PuzzleGrid.Side; index2++)
                {
                    if (puzzleGrid.Grid[index1, index2] == 0)
                    {
                        usedDigitsGrid[index1, index2] = GetUsedDigits(puzzleGrid, index1, index2);
                    }
                }
            }
            return usedDigitsGrid;
        }

        /// <summary>
        /// Finds an empty square with exactly one candidate digit, fills the first one found and
        /// returns true at once, so the caller must rebuild the candidate grid before calling
        /// again.
        /// </summary>
        private static bool ScanIndividualSquares(PuzzleGrid puzzleGrid, bool[,][] usedDigitsGrid)
        {
            for (int index1 = 0; index1 < PuzzleGrid.Side; index1++)
            {
                for (int index2 = 0; index2 < PuzzleGrid.Side; index2++)
                {
                    if (puzzleGrid.Grid[index1, index2] == 0)
                    {
                        int count = 0;
                        byte availableDigit = 0;
                        for (byte digit = 1; digit <= 9; digit++)
                        {
                            if (!usedDigitsGrid[index1, index2][digit])
                            {
                                count++;
                                availableDigit = digit;
                            }
                        }

                        if (count == 1)
                        {
                            puzzleGrid.Grid[index1, index2] = availableDigit;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For each row and digit, looks for the one empty square in that row that can still take
        /// the digit. A digit already in the row is used for every empty square there, giving count
        /// 0, so it is never placed twice.
        /// </summary>
        private static bool ScanRows(PuzzleGrid puzzleGrid, bool[,][] usedDigitsGrid)
        {
            for (int index1 = 0; index1 < PuzzleGrid.Side; index1++)
            {
                for (byte digit = 1; digit <= 9; digit++)
                {
                    int count = 0;
                    int availableIndex2 = 0;
                    for (int index2 = 0; index2 < PuzzleGrid.Side; index2++)
                    {
                        if (puzzleGrid.Grid[index1, index2] == 0)
                        {
                            if (!usedDigitsGrid[index1, index2][digit])
                            {
                                count++;
                                availableIndex2 = index2;
                            }
                        }
                    }

                    if (count == 1)
                    {
                        puzzleGrid.Grid[index1, availableIndex2] = digit;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same deduction as ScanRows, applied to each column.
        /// </summary>
        private static bool ScanColumns(PuzzleGrid puzzleGrid, bool[,][] usedDigitsGrid)
        {
            for (int index2 = 0; index2 < PuzzleGrid.Side; index2++)
            {
                for (byte digit = 1; digit <= 9; digit++)
                {
                    int count = 0;
                    int availableIndex1 = 0;
                    for (int index1 = 0; index1 < PuzzleGrid.Side; index1++)
                    {
                        if (puzzleGrid.Grid[index1, index2] == 0)
                        {
                            if (!usedDigitsGrid[index1, index2][digit])
                            {
                                count++;
                                availableIndex1 = index1;
                            }
                        }
                    }

                    if (count == 1)
                    {
                        puzzleGrid.Grid[availableIndex1, index2] = digit;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same deduction as ScanRows, applied to each of the nine 3x3 boxes, visited box by box.
        /// </summary>
        private static bool Scan9Squares(PuzzleGrid puzzleGrid, bool[,][] usedDigitsGrid)
        {
            for (int square1 = 0; square1 < PuzzleGrid.Side / 3; square1++)
            {
                for (int square2 = 0; square2 < PuzzleGrid.Side / 3; square2++)
                {
                    for (byte digit = 1; digit <= 9; digit++)
                    {
                        int count = 0;
                        int availableIndex1 = 0;
                        int availableIndex2 = 0;
                        for (int index1 = square1 * 3; index1 < (square1 + 1) * 3; index1++)
                        {
                            for (int index2 = square2 * 3; index2 < (square2 + 1) * 3; index2++)
                            {
                                if (puzzleGrid.Grid[index1, index2] == 0)
                                {
                                    if (!usedDigitsGrid[index1, index2][digit])
                                    {
                                        count++;
                                        availableIndex1 = index1;
                                        availableIndex2 = index2;
                                    }
                                }
                            }
                        }

                        if (count == 1)
                        {
                            puzzleGrid.Grid[availableIndex1, availableIndex2] = digit;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the grid in place with the four deductions, each repeated until it finds nothing,
        /// and repeats the whole sequence while any pass placed a digit. Callers work on a clone
        /// because the grid they pass is changed.
        /// </summary>
        private static void Scan(PuzzleGrid puzzleGrid)
        {
            bool foundNewDigit;
            int num;
            bool[,][] usedDigitsGrid = GetUsedDigitsGrid(puzzleGrid);
            do
            {
                num = 0;

                do
                {
                    foundNewDigit = ScanIndividualSquares(puzzleGrid, usedDigitsGrid);
                    if (foundNewDigit)
                    {
                        num++;

                        // We found a new digit - update the guide grid.
                        usedDigitsGrid = GetUsedDigitsGrid(puzzleGrid);
                    }
                }
                while(foundNewDigit);

                do
                {
                    foundNewDigit = ScanRows(puzzleGrid, usedDigitsGrid);
                    if (foundNewDigit)
                    {
                        num++;

                        // We found a new digit - update the guide grid.
                        usedDigitsGrid = GetUsedDigitsGrid(puzzleGrid);
                    }
                }
                while (foundNewDigit);

                do
                {
                    foundNewDigit = ScanColumns(puzzleGrid, usedDigitsGrid);
                    if (foundNewDigit)
                    {
                        num++;

                        // We found a new digit - update the guide grid.
                        usedDigitsGrid = GetUsedDigitsGrid(puzzleGrid);
                    }
                }
                while (foundNewDigit);

                do
                {
                    foundNewDigit = Scan9Squares(puzzleGrid, usedDigitsGrid);
                    if (foundNewDigit)
                    {
                        num++;

                        // We found a new digit - update the guide grid.
                        usedDigitsGrid = GetUsedDigitsGrid(puzzleGrid);
                    }
                }
                while (foundNewDigit);
            }
            while (num > 0);
        }

        /// <summary>
        /// Searches row by row from the given square onward for an empty square, moving the indexes
        /// to it. Returns false if the start lies outside the grid or no empty square remains;
        /// example: from (2,8) with (2,8) filled it moves to (3,0).
        /// </summary>
        private static bool FindZeroSquare(PuzzleGrid puzzleGrid, ref int index1, ref int index2)
        {
            bool result = index1 >= PuzzleGrid.Side || index2 >= PuzzleGrid.Side;
            while (!result && puzzleGrid.Grid[index1, index2] != 0)
            {
                if (index2 < PuzzleGrid.Side - 1)
                {
                    index2++;
                }
                else if (index1 < PuzzleGrid.Side - 1)
                {
                    index1++;
                    index2 = 0;
                }
                else
                {
                    result = true;
                }
            }
            return !result && puzzleGrid.Grid[index1, index2] == 0;
        }

        /// <summary>
        /// Backtracking count of completions: at the next empty square it tries each digit not used
        /// by its neighbours and recurses, then resets the square to 0 so the caller sees the grid
        /// as it was. Search stops once two distinct solutions are held, since only uniqueness
        /// matters; a square with no usable digit ends that branch without a solution.
        /// </summary>
        private static void EnumerateSolutions(PuzzleGrid puzzleGrid, int index1, int index2, Hashtable solutions)
        {
            if (solutions.Count < 2)
            {
                if (FindZeroSquare(puzzleGrid, ref index1, ref index2))
                {
                    bool[] usedDigits = GetUsedDigits(puzzleGrid, index1, index2);
                    for (byte digit = 1; digit <= 9; digit++)
                    {
                        if (!usedDigits[digit])
                        {
                            puzzleGrid.Grid[index1, index2] = digit;
                            // The same indexes are passed because FindZeroSquare continues from
                            // this square, which is now filled, to the next empty one.
                            EnumerateSolutions(puzzleGrid, index1, index2, solutions);
                        }
                    }
                    puzzleGrid.Grid[index1, index2] = 0;
                }
                else if (!puzzleGrid.HasEmptySquares())
                {
                    // All the squares are fully populated, and all the digits are valid. 
                    // We have a valid solution.
                    string solution = puzzleGrid.ToString();
                    // Solutions are keyed by the grid's text form, so reaching the same completion
                    // twice counts once.
                    if (!solutions.ContainsKey(solution))
                    {
                        Debug.Assert(GridIsValid(puzzleGrid, GridType.Solution));
                        solutions.Add(solution, true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the deductions on a copy first to shrink the search, then enumerates; the result is
        /// 0, 1 or 2, where 2 means two or more.
        /// </summary>
        private static int NumberOfSolutions(PuzzleGrid puzzleGrid)
        {
            PuzzleGrid clonedPuzzleGrid = new PuzzleGrid(puzzleGrid);
            Scan(clonedPuzzleGrid);

            Hashtable solutions = new Hashtable();
            EnumerateSolutions(clonedPuzzleGrid, 0, 0, solutions);

            return solutions.Count;
        }

        /// <summary>
        /// The number of squares the deductions cannot fill; 0 means the puzzle is solved by
        /// scanning alone.
        /// </summary>
        private static int Difficulty(PuzzleGrid puzzleGrid)
        {
            PuzzleGrid clonedPuzzleGrid = new PuzzleGrid(puzzleGrid);
            Scan(clonedPuzzleGrid);
            return clonedPuzzleGrid.NumberOfEmptySquares();
        }
    }
}
