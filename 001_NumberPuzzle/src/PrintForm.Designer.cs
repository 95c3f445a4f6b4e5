namespace Number_Puzzle
{
    partial class PrintForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));
            this.difficultyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.difficultyLabel = new System.Windows.Forms.Label();
            this.numberOfPuzzlesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.numberOfPuzzlesLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.printCurrentPuzzleRadioButton = new System.Windows.Forms.RadioButton();
            this.printNewPuzzleRadioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.difficultyNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfPuzzlesNumericUpDown)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // difficultyNumericUpDown
            // 
            this.difficultyNumericUpDown.Enabled = false;
            this.difficultyNumericUpDown.Location = new System.Drawing.Point(78, 78);
            this.difficultyNumericUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.difficultyNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.difficultyNumericUpDown.Name = "difficultyNumericUpDown";
            this.difficultyNumericUpDown.Size = new System.Drawing.Size(51, 20);
            this.difficultyNumericUpDown.TabIndex = 2;
            this.difficultyNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // difficultyLabel
            // 
            this.difficultyLabel.AutoSize = true;
            this.difficultyLabel.Enabled = false;
            this.difficultyLabel.Location = new System.Drawing.Point(12, 80);
            this.difficultyLabel.Name = "difficultyLabel";
            this.difficultyLabel.Size = new System.Drawing.Size(50, 13);
            this.difficultyLabel.TabIndex = 1;
            this.difficultyLabel.Text = "&Difficulty:";
            // 
            // numberOfPuzzlesNumericUpDown
            // 
            this.numberOfPuzzlesNumericUpDown.Enabled = false;
            this.numberOfPuzzlesNumericUpDown.Location = new System.Drawing.Point(78, 114);
            this.numberOfPuzzlesNumericUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numberOfPuzzlesNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numberOfPuzzlesNumericUpDown.Name = "numberOfPuzzlesNumericUpDown";
            this.numberOfPuzzlesNumericUpDown.Size = new System.Drawing.Size(51, 20);
            this.numberOfPuzzlesNumericUpDown.TabIndex = 4;
            this.numberOfPuzzlesNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numberOfPuzzlesLabel
            // 
            this.numberOfPuzzlesLabel.AutoSize = true;
            this.numberOfPuzzlesLabel.Enabled = false;
            this.numberOfPuzzlesLabel.Location = new System.Drawing.Point(12, 116);
            this.numberOfPuzzlesLabel.Name = "numberOfPuzzlesLabel";
            this.numberOfPuzzlesLabel.Size = new System.Drawing.Size(56, 13);
            this.numberOfPuzzlesLabel.TabIndex = 3;
            this.numberOfPuzzlesLabel.Text = "# &Puzzles:";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(13, 183);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(103, 183);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // printCurrentPuzzleRadioButton
            // 
            this.printCurrentPuzzleRadioButton.AutoSize = true;
            this.printCurrentPuzzleRadioButton.Checked = true;
            this.printCurrentPuzzleRadioButton.Location = new System.Drawing.Point(13, 4);
            this.printCurrentPuzzleRadioButton.Name = "printCurrentPuzzleRadioButton";
            this.printCurrentPuzzleRadioButton.Size = new System.Drawing.Size(93, 17);
            this.printCurrentPuzzleRadioButton.TabIndex = 0;
            this.printCurrentPuzzleRadioButton.TabStop = true;
            this.printCurrentPuzzleRadioButton.Text = "&Current Puzzle";
            this.printCurrentPuzzleRadioButton.UseVisualStyleBackColor = true;
            this.printCurrentPuzzleRadioButton.CheckedChanged += new System.EventHandler(this.printCurrentPuzzleRadioButton_CheckedChanged);
            // 
            // printNewPuzzleRadioButton
            // 
            this.printNewPuzzleRadioButton.AutoSize = true;
            this.printNewPuzzleRadioButton.Location = new System.Drawing.Point(13, 30);
            this.printNewPuzzleRadioButton.Name = "printNewPuzzleRadioButton";
            this.printNewPuzzleRadioButton.Size = new System.Drawing.Size(86, 17);
            this.printNewPuzzleRadioButton.TabIndex = 1;
            this.printNewPuzzleRadioButton.Text = "&New Puzzles";
            this.printNewPuzzleRadioButton.UseVisualStyleBackColor = true;
            this.printNewPuzzleRadioButton.CheckedChanged += new System.EventHandler(this.printNewPuzzleRadioButton_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.printCurrentPuzzleRadioButton);
            this.panel1.Controls.Add(this.printNewPuzzleRadioButton);
            this.panel1.Location = new System.Drawing.Point(3, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(154, 55);
            this.panel1.TabIndex = 0;
            // 
            // PrintForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(191, 221);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.numberOfPuzzlesNumericUpDown);
            this.Controls.Add(this.numberOfPuzzlesLabel);
            this.Controls.Add(this.difficultyNumericUpDown);
            this.Controls.Add(this.difficultyLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print";
            ((System.ComponentModel.ISupportInitialize)(this.difficultyNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfPuzzlesNumericUpDown)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.NumericUpDown difficultyNumericUpDown;
        private System.Windows.Forms.Label difficultyLabel;
        private System.Windows.Forms.NumericUpDown numberOfPuzzlesNumericUpDown;
        private System.Windows.Forms.Label numberOfPuzzlesLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.RadioButton printCurrentPuzzleRadioButton;
        private System.Windows.Forms.RadioButton printNewPuzzleRadioButton;
        private System.Windows.Forms.Panel panel1;
    }
}
