/*
 * Shows a fixed-size "About" dialog with version and credit text, a web-site link and a feedback
 * e-mail link. Clicking a link hands its target to the shell to open. The single Close button is
 * both the accept and the cancel button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Number_Puzzle
{
	/// <summary>
	/// About form.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.LinkLabel pmLinkLabel;
		private System.Windows.Forms.Label disclaimerLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.LinkLabel emailLinkLabel;
		private System.ComponentModel.Container components = null;

		public AboutForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.versionLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.OK = new System.Windows.Forms.Button();
			this.pmLinkLabel = new System.Windows.Forms.LinkLabel();
			this.disclaimerLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.emailLinkLabel = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(12, 8);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(394, 30);
			this.versionLabel.TabIndex = 0;
			this.versionLabel.Text = "Number Puzzle v. 1.01 for .NET 2.0 and Windows 2000, XP or later.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(396, 72);
			this.label2.TabIndex = 1;
			this.label2.Text = "Written by Pat Sample\r\n\r\nThe source code for this program is in the public domain. This program and its source code can be used with no restrictions.";
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.OK.Location = new System.Drawing.Point(172, 396);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(75, 23);
			this.OK.TabIndex = 7;
			this.OK.Text = "&Close";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// pmLinkLabel
			// 
			this.pmLinkLabel.Location = new System.Drawing.Point(144, 105);
			this.pmLinkLabel.Name = "pmLinkLabel";
			this.pmLinkLabel.Size = new System.Drawing.Size(264, 23);
			this.pmLinkLabel.TabIndex = 3;
			this.pmLinkLabel.TabStop = true;
			this.pmLinkLabel.Text = "www.puzzle-author.example";
			this.pmLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.pmLinkLabel_LinkClicked);
			// 
			// disclaimerLabel
			// 
			this.disclaimerLabel.Location = new System.Drawing.Point(12, 193);
			this.disclaimerLabel.Name = "disclaimerLabel";
			this.disclaimerLabel.Size = new System.Drawing.Size(396, 201);
			this.disclaimerLabel.TabIndex = 6;
			this.disclaimerLabel.Text = resources.GetString("disclaimerLabel.Text");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 105);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "&Web Site:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 145);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "Send &Feedback:";
			// 
			// emailLinkLabel
			// 
			this.emailLinkLabel.Location = new System.Drawing.Point(144, 145);
			this.emailLinkLabel.Name = "emailLinkLabel";
			this.emailLinkLabel.Size = new System.Drawing.Size(264, 23);
			this.emailLinkLabel.TabIndex = 5;
			this.emailLinkLabel.TabStop = true;
			this.emailLinkLabel.Text = "feedback@puzzle-author.example";
			this.emailLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.emailLinkLabel_LinkClicked);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.OK;
			this.CancelButton = this.OK;
			this.ClientSize = new System.Drawing.Size(418, 427);
			this.Controls.Add(this.emailLinkLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.disclaimerLabel);
			this.Controls.Add(this.pmLinkLabel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.versionLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Number Puzzle";
			this.ResumeLayout(false);

		}
		#endregion


		private void OK_Click(object sender, System.EventArgs e)
		{
			// The designer gives this button DialogResult.Cancel, so this line makes a click
			// return OK from ShowDialog.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void pmLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Any exception from launching the link, such as no registered handler, is
				// discarded, so the click does nothing instead of failing.
				System.Diagnostics.Process.Start("http://www.puzzle-author.example");
			}
			catch
			{
			}
		}

		private void emailLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The mailto target carries a preset subject, and launch failures are swallowed
				// the same way.
				System.Diagnostics.Process.Start("mailto:feedback@puzzle-author.example?subject=C# Programmable Calculator");
			}
			catch (Exception)
			{
			}
		}
	}
}
