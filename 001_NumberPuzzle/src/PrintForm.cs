/*
 * Dialog that asks whether to print the current puzzle or a batch of new ones, and for new ones
 * how many and at what difficulty. The constructor seeds the spin boxes and may force the
 * new-puzzles choice; the radio buttons' change events switch the difficulty and count controls on
 * or off; the OK click copies the choices into fields that the read-only properties expose, so
 * they reflect the user's choice only after OK.
 */
using System;
using System.Windows.Forms;

namespace Number_Puzzle
{
    public partial class PrintForm : Form
    {
        private bool printNewPuzzles;
        /// <summary>
        /// Static, so the count confirmed in one dialog becomes the default shown by the next;
        /// printing the current puzzle resets it to 1.
        /// </summary>
        private static int numberOfPuzzles = 1;
        /// <summary>
        /// Stays 0 unless OK is clicked with new puzzles selected.
        /// </summary>
        private int difficulty;

        public PrintForm(int difficulty, bool preview, bool allowCurrentPuzzle)
        {
            InitializeComponent();

            // NumericUpDown throws if the value lies outside its Minimum..Maximum range (1 to 10
            // here), so the caller must pass a difficulty in that range.
            this.difficultyNumericUpDown.Value = difficulty;
            this.numberOfPuzzlesNumericUpDown.Value = numberOfPuzzles;

            // Checking the new-puzzles button fires its CheckedChanged event, which enables the
            // difficulty and count controls that the designer leaves disabled.
            if (!allowCurrentPuzzle)
            {
                this.printCurrentPuzzleRadioButton.Checked = false;
                this.printCurrentPuzzleRadioButton.Enabled = false;
                this.printNewPuzzleRadioButton.Checked = true;
            }
            if (preview)
            {
                this.Text = "Print Preview";
            }
        }

        public bool PrintNewPuzzles
        {
            get
            {
                return printNewPuzzles;
            }
        }

        public int NumberOfPuzzles
        {
            get
            {
                return numberOfPuzzles;
            }
        }

        public int Difficulty
        {
            get
            {
                return difficulty;
            }
        }

        /// <summary>
        /// Both radio handlers call this, so it reads the current checked state rather than which
        /// button changed.
        /// </summary>
        private void EnableDisableGUI()
        {
            bool printNewPuzzles = this.printNewPuzzleRadioButton.Checked;
            this.difficultyLabel.Enabled = printNewPuzzles;
            this.difficultyNumericUpDown.Enabled = printNewPuzzles;
            this.numberOfPuzzlesLabel.Enabled = printNewPuzzles;
            this.numberOfPuzzlesNumericUpDown.Enabled = printNewPuzzles;
        }

        private void printCurrentPuzzleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableGUI();
        }

        private void printNewPuzzleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableGUI();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.printNewPuzzles = this.printNewPuzzleRadioButton.Checked;
            // A current-puzzle print is one puzzle, and the stored difficulty is left as it was.
            if (this.printCurrentPuzzleRadioButton.Checked)
            {
                numberOfPuzzles = 1;
            }
            else
            {
                numberOfPuzzles = (int)this.numberOfPuzzlesNumericUpDown.Value;
                difficulty = (int)this.difficultyNumericUpDown.Value;
            }
        }
    }
}
