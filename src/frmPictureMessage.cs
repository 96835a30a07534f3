/*
 * Shows a borderless, centred warning dialog whose texts and picture the caller supplies through
 * write-only properties after construction. The constructor only colors the title and fills the OK
 * and checkbox captions from resources. Small red, yellow and LimeGreen squares sit beside the
 * three middle side labels as a color key. The Picture setter swaps the embedded bitmap and
 * Dispose frees the last one. When the checkbox is ticked, the Closing handler hands mHideValue to
 * FM.Doc.HidePopupValue.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace MimeVia
{
	// frmPictureMessage is the photo quality warning: a picture with the quality marks and the
	// texts that explain them. It is shown while bit 32 of Doc.HidePopupValue is clear; the user
	// may set it here so that it is not shown again.
	internal class frmPictureMessage : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private const int mHideValue = (int)HidePopupIndex.PictureQualityWarning;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlBase;
		private System.Windows.Forms.Label lblTop;
		private System.Windows.Forms.PictureBox pbPicture;
		private System.Windows.Forms.Label lblSideTop;
		private System.Windows.Forms.Panel pnlRed;
		private System.Windows.Forms.Label lblSideMiddleTop;
		private System.Windows.Forms.Panel pnlYellow;
		private System.Windows.Forms.Label lblSideMiddleMiddle;
		private System.Windows.Forms.Panel pnlGreen;
		private System.Windows.Forms.Label lblSideMiddleBottom;
		private System.Windows.Forms.Label lblSideBottom;
		private System.Windows.Forms.Label lblBottom;
		private System.Windows.Forms.CheckBox chkHide;
		private System.Windows.Forms.Button cmdOk;
		private System.ComponentModel.Container components = null;

		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmPictureMessage(frmMain main)
		{
			mFormMain = main;

			//Required for Windows Form Designer support
			InitializeComponent();

			this.BackColor = frmMain.VendorColor;
			this.lblTitle.BackColor = frmMain.VendorColor;
			this.cmdOk.Text = RM.GetString("ok");
			this.chkHide.Text = RM.GetString("dontshowagain");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A PictureBox does not free its Image, so the bitmap loaded by the Picture setter
				// is disposed here; if Picture was never set, the image is null and nothing is
				// freed.
				if (this.pbPicture.Image != null)
				{
					this.pbPicture.Image.Dispose();
				}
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlBase = new System.Windows.Forms.Panel();
			this.lblTop = new System.Windows.Forms.Label();
			this.pbPicture = new System.Windows.Forms.PictureBox();
			this.lblSideTop = new System.Windows.Forms.Label();
			this.pnlRed = new System.Windows.Forms.Panel();
			this.lblSideMiddleTop = new System.Windows.Forms.Label();
			this.pnlYellow = new System.Windows.Forms.Panel();
			this.lblSideMiddleMiddle = new System.Windows.Forms.Label();
			this.pnlGreen = new System.Windows.Forms.Panel();
			this.lblSideMiddleBottom = new System.Windows.Forms.Label();
			this.lblSideBottom = new System.Windows.Forms.Label();
			this.lblBottom = new System.Windows.Forms.Label();
			this.chkHide = new System.Windows.Forms.CheckBox();
			this.cmdOk = new System.Windows.Forms.Button();
			this.pnlBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(2, 2);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.lblTitle.Size = new System.Drawing.Size(556, 28);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlBase
			// 
			this.pnlBase.BackColor = System.Drawing.SystemColors.Window;
			this.pnlBase.Controls.Add(this.lblTop);
			this.pnlBase.Controls.Add(this.pbPicture);
			this.pnlBase.Controls.Add(this.lblSideTop);
			this.pnlBase.Controls.Add(this.pnlRed);
			this.pnlBase.Controls.Add(this.lblSideMiddleTop);
			this.pnlBase.Controls.Add(this.pnlYellow);
			this.pnlBase.Controls.Add(this.lblSideMiddleMiddle);
			this.pnlBase.Controls.Add(this.pnlGreen);
			this.pnlBase.Controls.Add(this.lblSideMiddleBottom);
			this.pnlBase.Controls.Add(this.lblSideBottom);
			this.pnlBase.Controls.Add(this.lblBottom);
			this.pnlBase.Controls.Add(this.chkHide);
			this.pnlBase.Controls.Add(this.cmdOk);
			this.pnlBase.Location = new System.Drawing.Point(2, 30);
			this.pnlBase.Name = "pnlBase";
			this.pnlBase.Size = new System.Drawing.Size(556, 372);
			this.pnlBase.TabIndex = 1;
			// 
			// lblTop
			// 
			this.lblTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTop.Location = new System.Drawing.Point(16, 12);
			this.lblTop.Name = "lblTop";
			this.lblTop.Size = new System.Drawing.Size(524, 36);
			this.lblTop.TabIndex = 0;
			this.lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbPicture
			// 
			this.pbPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbPicture.Location = new System.Drawing.Point(16, 56);
			this.pbPicture.Name = "pbPicture";
			this.pbPicture.Size = new System.Drawing.Size(260, 220);
			this.pbPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbPicture.TabIndex = 1;
			this.pbPicture.TabStop = false;
			// 
			// lblSideTop
			// 
			this.lblSideTop.Location = new System.Drawing.Point(292, 56);
			this.lblSideTop.Name = "lblSideTop";
			this.lblSideTop.Size = new System.Drawing.Size(248, 48);
			this.lblSideTop.TabIndex = 2;
			// 
			// pnlRed
			// 
			this.pnlRed.BackColor = System.Drawing.Color.Red;
			this.pnlRed.Location = new System.Drawing.Point(292, 110);
			this.pnlRed.Name = "pnlRed";
			this.pnlRed.Size = new System.Drawing.Size(12, 12);
			this.pnlRed.TabIndex = 3;
			// 
			// lblSideMiddleTop
			// 
			this.lblSideMiddleTop.Location = new System.Drawing.Point(312, 108);
			this.lblSideMiddleTop.Name = "lblSideMiddleTop";
			this.lblSideMiddleTop.Size = new System.Drawing.Size(228, 40);
			this.lblSideMiddleTop.TabIndex = 4;
			// 
			// pnlYellow
			// 
			this.pnlYellow.BackColor = System.Drawing.Color.Yellow;
			this.pnlYellow.Location = new System.Drawing.Point(292, 154);
			this.pnlYellow.Name = "pnlYellow";
			this.pnlYellow.Size = new System.Drawing.Size(12, 12);
			this.pnlYellow.TabIndex = 5;
			// 
			// lblSideMiddleMiddle
			// 
			this.lblSideMiddleMiddle.Location = new System.Drawing.Point(312, 152);
			this.lblSideMiddleMiddle.Name = "lblSideMiddleMiddle";
			this.lblSideMiddleMiddle.Size = new System.Drawing.Size(228, 40);
			this.lblSideMiddleMiddle.TabIndex = 6;
			// 
			// pnlGreen
			// 
			this.pnlGreen.BackColor = System.Drawing.Color.LimeGreen;
			this.pnlGreen.Location = new System.Drawing.Point(292, 198);
			this.pnlGreen.Name = "pnlGreen";
			this.pnlGreen.Size = new System.Drawing.Size(12, 12);
			this.pnlGreen.TabIndex = 7;
			// 
			// lblSideMiddleBottom
			// 
			this.lblSideMiddleBottom.Location = new System.Drawing.Point(312, 196);
			this.lblSideMiddleBottom.Name = "lblSideMiddleBottom";
			this.lblSideMiddleBottom.Size = new System.Drawing.Size(228, 40);
			this.lblSideMiddleBottom.TabIndex = 8;
			// 
			// lblSideBottom
			// 
			this.lblSideBottom.Location = new System.Drawing.Point(292, 240);
			this.lblSideBottom.Name = "lblSideBottom";
			this.lblSideBottom.Size = new System.Drawing.Size(248, 36);
			this.lblSideBottom.TabIndex = 9;
			// 
			// lblBottom
			// 
			this.lblBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblBottom.Location = new System.Drawing.Point(16, 284);
			this.lblBottom.Name = "lblBottom";
			this.lblBottom.Size = new System.Drawing.Size(524, 36);
			this.lblBottom.TabIndex = 10;
			this.lblBottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chkHide
			// 
			this.chkHide.Location = new System.Drawing.Point(16, 332);
			this.chkHide.Name = "chkHide";
			this.chkHide.Size = new System.Drawing.Size(320, 24);
			this.chkHide.TabIndex = 12;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(460, 332);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(80, 24);
			this.cmdOk.TabIndex = 11;
			this.cmdOk.Text = "OK";
			// 
			// frmPictureMessage
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdOk;
			this.ClientSize = new System.Drawing.Size(560, 404);
			this.ControlBox = false;
			this.Controls.Add(this.pnlBase);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPictureMessage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPictureMessage_Closing);
			this.pnlBase.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		internal string MessageTitle
		{
			set { this.lblTitle.Text = value; }
		}

		internal string MessageTop
		{
			set { this.lblTop.Text = value; }
		}

		internal string MessageBottom
		{
			set { this.lblBottom.Text = value; }
		}

		internal string MessageSideTop
		{
			set { this.lblSideTop.Text = value; }
		}

		internal string MessageSideMiddleTop
		{
			set { this.lblSideMiddleTop.Text = value; }
		}

		internal string MessageSideMiddleMiddle
		{
			set { this.lblSideMiddleMiddle.Text = value; }
		}

		internal string MessageSideMiddleBottom
		{
			set { this.lblSideMiddleBottom.Text = value; }
		}

		internal string MessageSideBottom
		{
			set { this.lblSideBottom.Text = value; }
		}

		// Name of an embedded image, "icons.<name>"
		internal string Picture
		{
			// Frees the bitmap shown so far before loading the next one, so repeated sets hold
			// only one image. The name resolves within this type's namespace: "icons.a.jpg"
			// becomes MimeVia.icons.a.jpg.
			set
			{
				if (this.pbPicture.Image != null)
				{
					this.pbPicture.Image.Dispose();
				}
				this.pbPicture.Image = new Bitmap(GetType(), value);
			}
		}

		/// <summary>
		/// Fires on every close, Escape included, since cmdOk is both accept and cancel button;
		/// with the box unticked the document is left unchanged.
		/// </summary>
		private void frmPictureMessage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.chkHide.Checked)
			{
				FM.Doc.HidePopupValue = mHideValue;
			}
		}
	}
}
