/*
 * Shows three boolean application settings as checkboxes and writes them back only when OK is
 * clicked. The cancel button's DialogResult closes the dialog with the settings left untouched.
 */
using System;
using System.Windows.Forms;

namespace Number_Puzzle
{
    /*
        Dialog used to allow the user to change some settings.
    */
    public partial class SettingsForm : Form
    {
        public SettingsForm()
        {
            InitializeComponent();

            // This must run after InitializeComponent, which creates the checkboxes.
            displayElapsedTimeCheckBox.Checked = Number_Puzzle.Properties.Settings.Default.DisplayElapsedTime;
            allowIncorrectDigitsCheckBox.Checked =
                Number_Puzzle.Properties.Settings.Default.AllowIncorrectDigits;
            clearMemosCheckBox.Checked = Number_Puzzle.Properties.Settings.Default.ClearMemosWhenDigitsEntered;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Number_Puzzle.Properties.Settings.Default.DisplayElapsedTime = displayElapsedTimeCheckBox.Checked;
            Number_Puzzle.Properties.Settings.Default.AllowIncorrectDigits = allowIncorrectDigitsCheckBox.Checked;
            Number_Puzzle.Properties.Settings.Default.ClearMemosWhenDigitsEntered = clearMemosCheckBox.Checked;

            // Setting DialogResult closes a modal dialog and tells the caller that OK was chosen.
            DialogResult = DialogResult.OK;
        }
    }
}
