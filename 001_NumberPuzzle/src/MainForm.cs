/*
 * Hosts the puzzle board and runs the game from its menus. A new puzzle comes from
 * Puzzle.GeneratePuzzles, which reports progress back through this form's INotify members;
 * NotifyUserChangedDigit compares the user's grid with the solution and stops the clock once they
 * match. The puzzle's start time is shared by NewPuzzle and the once-a-second timer tick. Printing
 * is split into steps: Print fills printPuzzles, BeginPrint resets the page index, and each
 * PrintPage draws one puzzle. Window bounds and difficulty are read from Settings in the
 * constructor and written back when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Number_Puzzle.Properties;

namespace Number_Puzzle
{
    /*
        Main window: hosts the PuzzleControl and offers the game's commands through its menus.
    */
    public partial class MainForm : Form, INotify
    {
        /// <summary>
        /// Always changed through SetDifficulty so the menu check marks follow it; it is used for
        /// new puzzles, offered to PrintForm and saved on close.
        /// </summary>
        private int difficulty;
        /// <summary>
        /// Set when a puzzle starts; each timer tick measures the elapsed time from it.
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// The puzzles being printed, one a page; printPageIndex is the next one.
        /// </summary>
        private List<PuzzleData> printPuzzles;
        /// <summary>
        /// Reset by BeginPrint, so a preview followed by a real print still starts from the first
        /// puzzle.
        /// </summary>
        private int printPageIndex;

        public MainForm()
        {
            // Must come first: the loop below adds its items to a menu that this call creates.
            InitializeComponent();

            // Saved position and size, or the default start position when they are not on the
            // screen (the defaults of -1 never are).
            Utilities.PositionForm(this, Settings.Default.MainFormTop, Settings.Default.MainFormLeft,
                                   FormStartPosition.CenterScreen,
                                   Settings.Default.MainFormWidth, Settings.Default.MainFormHeight);

            // One item for each difficulty, 1 to 10 as in PrintForm.
            for (int i = 1; i <= 10; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(i.ToString());
                // The Tag holds the difficulty as an int, which SetDifficulty and
                // difficultyMenuItem_Click cast back, so every item in this drop-down needs an int
                // Tag.
                item.Tag = i;
                item.Click += new EventHandler(difficultyMenuItem_Click);
                difficultyToolStripMenuItem.DropDownItems.Add(item);
            }
            // A saved value outside 1 to 10 leaves every item unchecked but is still used as the
            // difficulty.
            SetDifficulty(Settings.Default.Difficulty);
            elapsedTimeLabel.Visible = Settings.Default.DisplayElapsedTime;
        }

        private void SetDifficulty(int newDifficulty)
        {
            difficulty = newDifficulty;
            foreach (ToolStripMenuItem item in difficultyToolStripMenuItem.DropDownItems)
            {
                // Exactly one item ends up checked for a value from 1 to 10; for difficulty 3,
                // only the item "3" is checked.
                item.Checked = (int)item.Tag == difficulty;
            }
        }

        /// <summary>
        /// Generates a puzzle at the current difficulty and shows it with no memos.
        /// </summary>
        private void NewPuzzle()
        {
            Cursor = Cursors.WaitCursor;
            // Asks for a single puzzle at the current difficulty and passes this form as the
            // receiver of progress reports.
            List<PuzzleData> puzzles = Puzzle.GeneratePuzzles(1, difficulty, 1, 10, this);
            puzzleControl.PuzzleData = puzzles[0];
            // The old memos belong to the squares of the replaced puzzle, so they are dropped
            // before the board is redrawn.
            puzzleControl.ClearMemos();
            puzzleControl.Invalidate();
            Cursor = Cursors.Default;

            startTime = DateTime.Now;
            elapsedTimer.Start();
            // The first tick comes only after the 1000 ms interval, so the label is reset here
            // rather than waiting for it.
            elapsedTimeLabel.Text = "00:00:00";
        }

        #region INotify Members

        public void NotifyUserChangedDigit()
        {
            PuzzleData puzzleData = puzzleControl.PuzzleData;
            if (puzzleData.UserSolution.Equals(puzzleData.Solution))
            {
                // The clock stops before the message box opens, so the label keeps showing the
                // time the solve took.
                elapsedTimer.Stop();
                MessageBox.Show("Congratulations! You have solved the puzzle.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public void NotifyProgress(float percentComplete)
        {
            // The fraction is scaled to the bar's range, assumed to be 0 to 100; for example, 0.42
            // becomes 42. Update repaints the strip at once, because generation runs on this
            // thread and no paint messages are handled until it returns.
            progressBar.Value = (int)(percentComplete * 100);
            statusStrip.Update();
        }

        #endregion

        private void MainForm_Load(object sender, EventArgs e)
        {
            NewPuzzle();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are kept only in the normal state, so a minimised or maximised window does
            // not overwrite the restored position that the constructor reads back.
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.MainFormTop = Top;
                Settings.Default.MainFormLeft = Left;
                Settings.Default.MainFormWidth = Width;
                Settings.Default.MainFormHeight = Height;
            }
            Settings.Default.Difficulty = difficulty;
            // Save also persists the options changed through SettingsForm.
            Settings.Default.Save();
        }

        private void elapsedTimer_Tick(object sender, EventArgs e)
        {
            TimeSpan elapsed = DateTime.Now - startTime;
            // Hours come from TotalHours, so the count goes past a day; for example, 25 h 3 min 7
            // s is shown as "25:03:07", while minutes and seconds are the components within the
            // hour.
            elapsedTimeLabel.Text = string.Format("{0:00}:{1:00}:{2:00}", (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewPuzzle();
        }

        private void difficultyMenuItem_Click(object sender, EventArgs e)
        {
            SetDifficulty((int)((ToolStripMenuItem)sender).Tag);
            // Picking a level starts a new puzzle at once, discarding the current one.
            NewPuzzle();
        }

        private void checkSoFarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (puzzleControl.PuzzleData.SolutionIsCorrectSoFar())
            {
                MessageBox.Show("The solution is correct so far.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("The solution contains incorrect digits.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Print(false);
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Print(true);
        }

        /// <summary>
        /// Asks PrintForm for the current puzzle or new ones, then prints or previews them.
        /// </summary>
        private void Print(bool preview)
        {
            // The third argument tells PrintForm whether there is a current puzzle to print. The
            // answers are read inside the using block, before the form is disposed.
            using (PrintForm printForm = new PrintForm(difficulty, preview, puzzleControl.PuzzleData != null))
            {
                if (printForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                if (printForm.PrintNewPuzzles)
                {
                    Cursor = Cursors.WaitCursor;
                    // New puzzles use the difficulty chosen in the dialog, which can differ from
                    // the game's own difficulty.
                    printPuzzles = Puzzle.GeneratePuzzles(printForm.NumberOfPuzzles, printForm.Difficulty, 1, 10, this);
                    Cursor = Cursors.Default;
                }
                else
                {
                    // Printing the current puzzle gives a one-page job.
                    printPuzzles = new List<PuzzleData>();
                    printPuzzles.Add(puzzleControl.PuzzleData);
                }
            }

            if (preview)
            {
                // The preview dialog drives printDocument through the same BeginPrint and
                // PrintPage events as a real print.
                printPreviewDialog.ShowDialog(this);
            }
            else
            {
                printDocument.Print();
            }
        }

        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            printPageIndex = 0;
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Each page holds one puzzle, drawn at the top-left of the margins; the bitmap is
            // disposed once it has been drawn.
            using (Bitmap bitmap = puzzleControl.DrawBitmap(printPuzzles[printPageIndex], PuzzleControl.OutputDevice.Printer))
            {
                e.Graphics.DrawImage(bitmap, e.MarginBounds.Left, e.MarginBounds.Top);
            }
            printPageIndex++;
            // For example, with two puzzles, the first page sets the index to 1 and asks for
            // another page; the second sets it to 2 and ends the job.
            e.HasMorePages = printPageIndex < printPuzzles.Count;
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetImage(puzzleControl.DrawBitmap(puzzleControl.PuzzleData, PuzzleControl.OutputDevice.Clipboard));
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SettingsForm settingsForm = new SettingsForm())
            {
                if (settingsForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the elapsed-time option needs applying here; the other options are not
                    // applied in this form.
                    elapsedTimeLabel.Visible = Settings.Default.DisplayElapsedTime;
                }
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutForm aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog(this);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which saves the window bounds and settings.
            Close();
        }
    }
}
