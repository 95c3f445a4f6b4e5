using System.Windows.Forms;

namespace Number_Puzzle
{
    partial class SettingsForm
    {
        private CheckBox displayElapsedTimeCheckBox;
        private CheckBox allowIncorrectDigitsCheckBox;
        private Button okButton;
        private Button cancelButton;
        private CheckBox clearMemosCheckBox;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            displayElapsedTimeCheckBox = new CheckBox();
            allowIncorrectDigitsCheckBox = new CheckBox();
            okButton = new Button();
            cancelButton = new Button();
            clearMemosCheckBox = new CheckBox();
            SuspendLayout();
            // 
            // displayElapsedTimeCheckBox
            // 
            displayElapsedTimeCheckBox.AutoSize = true;
            displayElapsedTimeCheckBox.Location = new System.Drawing.Point(17, 22);
            displayElapsedTimeCheckBox.Name = "displayElapsedTimeCheckBox";
            displayElapsedTimeCheckBox.Size = new System.Drawing.Size(122, 17);
            displayElapsedTimeCheckBox.TabIndex = 0;
            displayElapsedTimeCheckBox.Text = "Display elapsed time";
            displayElapsedTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // allowIncorrectDigitsCheckBox
            // 
            allowIncorrectDigitsCheckBox.AutoSize = true;
            allowIncorrectDigitsCheckBox.Location = new System.Drawing.Point(17, 50);
            allowIncorrectDigitsCheckBox.Name = "allowIncorrectDigitsCheckBox";
            allowIncorrectDigitsCheckBox.Size = new System.Drawing.Size(194, 17);
            allowIncorrectDigitsCheckBox.TabIndex = 1;
            allowIncorrectDigitsCheckBox.Text = "Allow incorrect digits to be specified";
            allowIncorrectDigitsCheckBox.UseVisualStyleBackColor = true;

            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(33, 127);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 3;
            okButton.Text = "&OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(123, 127);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "&Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // clearMemosCheckBox
            // 
            clearMemosCheckBox.AutoSize = true;
            clearMemosCheckBox.Location = new System.Drawing.Point(17, 78);
            clearMemosCheckBox.Name = "clearMemosCheckBox";
            clearMemosCheckBox.Size = new System.Drawing.Size(199, 17);
            clearMemosCheckBox.TabIndex = 2;
            clearMemosCheckBox.Text = "Clear memos when digits are entered";
            clearMemosCheckBox.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(230, 161);
            Controls.Add(clearMemosCheckBox);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(allowIncorrectDigitsCheckBox);
            Controls.Add(displayElapsedTimeCheckBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Settings";
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
