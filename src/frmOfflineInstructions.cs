/*
 * Shows read-only instruction text under an optional logo banner in a fixed dialog. OK and Cancel
 * return DialogResult.OK and DialogResult.Cancel. Callers set the text and buttons through
 * write-only properties before showing the dialog, and read DontAskAgain after it closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace MimeVia
{
	// frmOfflineInstructions shows the instructions of an offline order (burning the order CD ...)
	// and answers OK or Cancel; it may also offer not to ask again.
	internal class frmOfflineInstructions : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private System.Windows.Forms.PictureBox pctLogo;
		private System.Windows.Forms.TextBox txtInstructions;
		private System.Windows.Forms.CheckBox chkDontAskAgain;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmOfflineInstructions(frmMain main)
		{
			mFormMain = main;

			//Required for Windows Form Designer support
			InitializeComponent();

			// The caption is the vendor name from the main form.
			this.Text = FM.VendorName;
			this.cmdOk.Text = RM.GetString("ok");
			this.cmdCancel.Text = RM.GetString("cancel");
			this.chkDontAskAgain.Text = RM.GetString("dontaskagain");

			// The banner loads only if its file exists; otherwise the picture box stays empty.
			if (System.IO.File.Exists(frmMain.LogoBannerImage))
			{
				this.pctLogo.Image = Image.FromFile(frmMain.LogoBannerImage);
				// The image is copied into a Bitmap only to read its top-left pixel. That colour
				// fills the part of the 496-wide box the image does not cover, and the copy is
				// disposed at once.
				Bitmap bm = new Bitmap(this.pctLogo.Image);
				this.pctLogo.BackColor = bm.GetPixel(0, 0);
				bm.Dispose();
				bm = null;
			}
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
			this.pctLogo = new System.Windows.Forms.PictureBox();
			this.txtInstructions = new System.Windows.Forms.TextBox();
			this.chkDontAskAgain = new System.Windows.Forms.CheckBox();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pctLogo
			// 
			this.pctLogo.Location = new System.Drawing.Point(0, 0);
			this.pctLogo.Name = "pctLogo";
			this.pctLogo.Size = new System.Drawing.Size(496, 56);
			this.pctLogo.TabIndex = 4;
			this.pctLogo.TabStop = false;
			// 
			// txtInstructions
			// 
			this.txtInstructions.BackColor = System.Drawing.SystemColors.Window;
			this.txtInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtInstructions.Location = new System.Drawing.Point(16, 72);
			this.txtInstructions.Multiline = true;
			this.txtInstructions.Name = "txtInstructions";
			this.txtInstructions.ReadOnly = true;
			this.txtInstructions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInstructions.Size = new System.Drawing.Size(464, 232);
			this.txtInstructions.TabIndex = 3;
			this.txtInstructions.TabStop = false;
			this.txtInstructions.Text = "";
			// 
			// chkDontAskAgain
			// 
			this.chkDontAskAgain.Location = new System.Drawing.Point(16, 320);
			this.chkDontAskAgain.Name = "chkDontAskAgain";
			this.chkDontAskAgain.Size = new System.Drawing.Size(240, 24);
			this.chkDontAskAgain.TabIndex = 2;
			this.chkDontAskAgain.Visible = false;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(272, 320);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(96, 24);
			this.cmdOk.TabIndex = 0;
			this.cmdOk.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(384, 320);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(96, 24);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmOfflineInstructions
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(496, 360);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.chkDontAskAgain);
			this.Controls.Add(this.txtInstructions);
			this.Controls.Add(this.pctLogo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOfflineInstructions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion

		internal string Instructions
		{
			set { this.txtInstructions.Text = value; }
		}

		/// <summary>
		/// This overrides the localized "ok" text set in the constructor.
		/// </summary>
		internal string OkButtonText
		{
			set { this.cmdOk.Text = value; }
		}

		internal string CancelButtonText
		{
			set { this.cmdCancel.Text = value; }
		}

		internal bool CancelEnabled
		{
			set { this.cmdCancel.Enabled = value; }
		}

		internal bool AskAgainVisible
		{
			// The checkbox is hidden by default, so DontAskAgain stays false unless this is set to
			// true.
			set { this.chkDontAskAgain.Visible = value; }
		}

		internal bool DontAskAgain
		{
			// The value is read after ShowDialog returns; it holds the checkbox state at close.
			get { return this.chkDontAskAgain.Checked; }
		}
	}
}
