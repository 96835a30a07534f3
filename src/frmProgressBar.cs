/*
 * A small always-on-top window with a label and a bar, meant for long work done on the UI thread.
 * Every change refreshes the control and calls Application.DoEvents, so the window repaints even
 * though the caller does not return to the message loop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MimeVia
{
	// frmProgressBar shows itself when created and closes when disposed:
	// using (frmProgressBar p = new frmProgressBar(0, n, 1, "Loading...")) { ... p.Next(); ... }
	internal class frmProgressBar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.ComponentModel.Container components = null;

		internal frmProgressBar(int min, int max, int step, string label)
		{
			//Required for Windows Form Designer support
			InitializeComponent();

			this.progressBar1.Minimum = min;
			this.progressBar1.Maximum = max;
			this.progressBar1.Step = step;
			this.progressBar1.Value = min;
			this.progressLabel.Text = label;

			// Show and DoEvents paint the window before the constructor returns; otherwise the
			// caller's work would keep it from drawing.
			this.Show();
			this.BringToFront();
			Application.DoEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressLabel = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressLabel
			// 
			this.progressLabel.CausesValidation = false;
			this.progressLabel.Location = new System.Drawing.Point(16, 12);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(328, 16);
			this.progressLabel.TabIndex = 0;
			this.progressLabel.Text = "Please Wait...";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 36);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(328, 16);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 1;
			// 
			// frmProgressBar
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(360, 68);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.progressLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProgressBar";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		internal int Maximum
		{
			get { return this.progressBar1.Maximum; }
			// Lets the caller set the number of steps once it is known: from Minimum 0 with step
			// 1, a Maximum of 20 takes twenty Next calls to fill.
			set { this.progressBar1.Maximum = value; }
		}

		internal string ProgressLabel
		{
			get { return this.progressLabel.Text; }
			set
			{
				this.progressLabel.Text = value;
				this.progressLabel.Refresh();
				Application.DoEvents();
			}
		}

		// Advances the bar one step and lets it repaint.
		internal void Next()
		{
			// PerformStep adds Step to the value and stops at Maximum: with min 0, max 5 and step
			// 2 the values run 2, 4, 5.
			this.progressBar1.PerformStep();
			this.progressBar1.Refresh();
			Application.DoEvents();
		}
	}
}
