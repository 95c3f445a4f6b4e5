using System;
using System.Windows.Forms;

namespace Number_Puzzle
{
    /*
        Dialog used to allow the user to enter a memo for a square.
    */
    public partial class MemoForm : Form
    {
        public MemoForm(string memo)
        {
            InitializeComponent();

            // The text box starts from the square's current memo, which is null when it has none.
            memoTextBox.Text = memo;
        }

        /// <summary>
        /// The edited text, read by PuzzleControl only after OK. An erased memo gives null, which
        /// is how PuzzleControl marks a square without a memo.
        /// </summary>
        public string Memo
        {
            get { return memoTextBox.Text.Length == 0 ? null : memoTextBox.Text; }
        }
    }
}
