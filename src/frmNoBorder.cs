/*
 * Shows a borderless popup whose layout is computed only when it loads, from what the caller set
 * beforehand through the write-only properties. frmNoBorder_Load stacks the picture, the corner
 * labels, the message, the checkbox and the buttons from top to bottom, widening everything to fit
 * a wide image, then resizes and recentres the form. Closing writes HideValue to
 * FM.Doc.HidePopupValue when the visible checkbox is ticked. The DialogResult settings of the
 * buttons become the caller's ShowDialog result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace MimeVia
{
	// frmNoBorder is the borderless popup: a title, a picture and a message, answered Yes or No
	// (or only OK). When HideValue is set, the user may choose not to see it again: the bit
	// HideValue is then added to Doc.HidePopupValue, which the callers test before showing it.
	internal class frmNoBorder : System.Windows.Forms.Form
	{
		/// <summary>
		/// The main form; it is used only to reach Doc when the popup closes.
		/// </summary>
		private frmMain mFormMain;
		/// <summary>
		/// Zero keeps the checkbox hidden; any positive value shows it.
		/// </summary>
		private int mHideValue = 0;
		private bool mShowCornersText = false;
		private bool mShowOKButton = false;
		private System.Windows.Forms.Panel pnlBase;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.PictureBox pbImage;
		private System.Windows.Forms.Label lblCorner1;
		private System.Windows.Forms.Label lblCorner2;
		private System.Windows.Forms.Label lblCorner3;
		private System.Windows.Forms.Label lblCorner4;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.CheckBox chkHide;
		private System.Windows.Forms.Button cmdYes;
		private System.Windows.Forms.Button cmdNo;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A new ResourceManager is built on every access, reading "MimeVia.MimeVia" from this
		/// assembly.
		/// </summary>
		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmNoBorder(frmMain main)
		{
			mFormMain = main;

			//Required for Windows Form Designer support
			InitializeComponent();

			// The 2-pixel band around pnlBase shows this colour as a frame: the client is 480x360,
			// and the panel at (2,30) sized 476x328 ends at 478,358.
			this.BackColor = frmMain.VendorColor;
			this.lblTitle.BackColor = frmMain.VendorColor;
			this.cmdYes.Text = RM.GetString("yes");
			this.cmdNo.Text = RM.GetString("no");
			this.chkHide.Text = RM.GetString("dontshowagain");
			this.lblCorner1.Text = RM.GetString("roundgoldcorners");
			this.lblCorner2.Text = RM.GetString("roundsilvercorners");
			this.lblCorner3.Text = RM.GetString("squaregoldcorners");
			this.lblCorner4.Text = RM.GetString("squaresilvercorners");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The bitmap created by ImageFilename belongs to this form, so it is disposed
				// here.
				if (this.pbImage.Image != null)
				{
					this.pbImage.Image.Dispose();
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
			this.pnlBase = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.lblCorner1 = new System.Windows.Forms.Label();
			this.lblCorner2 = new System.Windows.Forms.Label();
			this.lblCorner3 = new System.Windows.Forms.Label();
			this.lblCorner4 = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.chkHide = new System.Windows.Forms.CheckBox();
			this.cmdYes = new System.Windows.Forms.Button();
			this.cmdNo = new System.Windows.Forms.Button();
			this.pnlBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBase
			// 
			this.pnlBase.BackColor = System.Drawing.SystemColors.Window;
			this.pnlBase.Controls.Add(this.pbImage);
			this.pnlBase.Controls.Add(this.lblCorner1);
			this.pnlBase.Controls.Add(this.lblCorner2);
			this.pnlBase.Controls.Add(this.lblCorner3);
			this.pnlBase.Controls.Add(this.lblCorner4);
			this.pnlBase.Controls.Add(this.lblText);
			this.pnlBase.Controls.Add(this.chkHide);
			this.pnlBase.Controls.Add(this.cmdYes);
			this.pnlBase.Controls.Add(this.cmdNo);
			this.pnlBase.Location = new System.Drawing.Point(2, 30);
			this.pnlBase.Name = "pnlBase";
			this.pnlBase.Size = new System.Drawing.Size(476, 328);
			this.pnlBase.TabIndex = 1;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(2, 2);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.lblTitle.Size = new System.Drawing.Size(476, 28);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbImage
			// 
			this.pbImage.Location = new System.Drawing.Point(16, 16);
			this.pbImage.Name = "pbImage";
			this.pbImage.Size = new System.Drawing.Size(444, 160);
			this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbImage.TabIndex = 0;
			this.pbImage.TabStop = false;
			// 
			// lblCorner1
			// 
			this.lblCorner1.Location = new System.Drawing.Point(16, 180);
			this.lblCorner1.Name = "lblCorner1";
			this.lblCorner1.Size = new System.Drawing.Size(111, 28);
			this.lblCorner1.TabIndex = 1;
			this.lblCorner1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblCorner1.Visible = false;
			// 
			// lblCorner2
			// 
			this.lblCorner2.Location = new System.Drawing.Point(127, 180);
			this.lblCorner2.Name = "lblCorner2";
			this.lblCorner2.Size = new System.Drawing.Size(111, 28);
			this.lblCorner2.TabIndex = 2;
			this.lblCorner2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblCorner2.Visible = false;
			// 
			// lblCorner3
			// 
			this.lblCorner3.Location = new System.Drawing.Point(238, 180);
			this.lblCorner3.Name = "lblCorner3";
			this.lblCorner3.Size = new System.Drawing.Size(111, 28);
			this.lblCorner3.TabIndex = 3;
			this.lblCorner3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblCorner3.Visible = false;
			// 
			// lblCorner4
			// 
			this.lblCorner4.Location = new System.Drawing.Point(349, 180);
			this.lblCorner4.Name = "lblCorner4";
			this.lblCorner4.Size = new System.Drawing.Size(111, 28);
			this.lblCorner4.TabIndex = 4;
			this.lblCorner4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblCorner4.Visible = false;
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(16, 212);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(444, 64);
			this.lblText.TabIndex = 5;
			// 
			// chkHide
			// 
			this.chkHide.Location = new System.Drawing.Point(16, 288);
			this.chkHide.Name = "chkHide";
			this.chkHide.Size = new System.Drawing.Size(240, 24);
			this.chkHide.TabIndex = 8;
			this.chkHide.Visible = false;
			// 
			// cmdYes
			// 
			this.cmdYes.BackColor = System.Drawing.SystemColors.Control;
			this.cmdYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.cmdYes.Location = new System.Drawing.Point(284, 288);
			this.cmdYes.Name = "cmdYes";
			this.cmdYes.Size = new System.Drawing.Size(80, 24);
			this.cmdYes.TabIndex = 6;
			this.cmdYes.Text = "Yes";
			// 
			// cmdNo
			// 
			this.cmdNo.BackColor = System.Drawing.SystemColors.Control;
			this.cmdNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.cmdNo.Location = new System.Drawing.Point(380, 288);
			this.cmdNo.Name = "cmdNo";
			this.cmdNo.Size = new System.Drawing.Size(80, 24);
			this.cmdNo.TabIndex = 7;
			this.cmdNo.Text = "No";
			// 
			// frmNoBorder
			// 
			this.AcceptButton = this.cmdYes;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdNo;
			this.ClientSize = new System.Drawing.Size(480, 360);
			this.ControlBox = false;
			this.Controls.Add(this.pnlBase);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNoBorder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.frmNoBorder_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNoBorder_Closing);
			this.pnlBase.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		internal string WindowTitle
		{
			set { this.lblTitle.Text = value; }
		}

		internal string WindowText
		{
			set { this.lblText.Text = value; }
		}

		// Name of an embedded image, "icons.<name>"
		internal string ImageFilename
		{
			set
			{
				// A replaced bitmap is disposed before the new one is loaded.
				if (this.pbImage.Image != null)
				{
					this.pbImage.Image.Dispose();
				}
				// The image is an embedded resource, looked up under the namespace of this type.
				this.pbImage.Image = new Bitmap(GetType(), value);
			}
		}

		internal bool HideImage
		{
			set { this.pbImage.Visible = !value; }
		}

		// Shows the names of the corner kinds under the picture
		internal bool ShowCornersText
		{
			set { mShowCornersText = value; }
		}

		// Only an OK button instead of Yes and No
		internal bool ShowOKButton
		{
			set { mShowOKButton = value; }
		}

		// Bit of Doc.HidePopupValue set when the user chooses not to see this popup again
		internal int HideValue
		{
			set { mHideValue = value; }
		}

		// Lays the popup out from top to bottom with what is shown
		private void frmNoBorder_Load(object sender, System.EventArgs e)
		{
			// Width starts at the designer's 444 and grows only to fit a wider visible image. A
			// 500-wide image gives a 532-wide panel and a 534-wide client.
			int width = this.pbImage.Width;
			if (this.pbImage.Visible && this.pbImage.Image != null && this.pbImage.Image.Width > width)
			{
				width = this.pbImage.Image.Width;
			}

			int top = 16;
			if (this.pbImage.Visible && this.pbImage.Image != null)
			{
				this.pbImage.SetBounds(16, top, width, this.pbImage.Image.Height);
				top += this.pbImage.Height + 4;
			}
			else
			{
				// Without an image the box is hidden even if HideImage was false, so it takes no
				// space.
				this.pbImage.Visible = false;
			}

			Label[] corners = new Label[] { lblCorner1, lblCorner2, lblCorner3, lblCorner4 };
			for (int i = 0; i < corners.Length; i++)
			{
				corners[i].Visible = mShowCornersText;
				// (i*width)/4 splits the width into quarters; 444 gives x positions 16, 127, 238
				// and 349, each 111 wide. Hidden labels are still placed, but top moves down only
				// when they are shown.
				corners[i].SetBounds(16 + i * width / 4, top, width / 4, corners[i].Height);
			}
			if (mShowCornersText)
			{
				top += lblCorner1.Height + 4;
			}

			using (Graphics g = this.lblText.CreateGraphics())
			{
				// The text is measured wrapped at width, rounded up, plus 8: a measured height of
				// 31.2 gives 40.
				int height = (int)Math.Ceiling(g.MeasureString(this.lblText.Text, this.lblText.Font, width).Height) + 8;
				this.lblText.SetBounds(16, top, width, height);
			}
			top += this.lblText.Height + 8;

			this.chkHide.Visible = (mHideValue > 0);
			this.chkHide.Location = new Point(16, top);

			if (mShowOKButton)
			{
				this.cmdNo.Visible = false;
				this.cmdYes.Text = RM.GetString("ok");
				this.cmdYes.Location = new Point(16 + width - this.cmdYes.Width, top);
				// The single button also becomes CancelButton, so Escape returns DialogResult.Yes.
				this.CancelButton = this.cmdYes;
			}
			else
			{
				this.cmdNo.Location = new Point(16 + width - this.cmdNo.Width, top);
				// Buttons are right-aligned to the content edge: with width 444, No sits at 380
				// and Yes at 284.
				this.cmdYes.Location = new Point(this.cmdNo.Left - 16 - this.cmdYes.Width, top);
			}
			top += this.cmdYes.Height + 16;

			this.pnlBase.Size = new Size(width + 32, top);
			this.lblTitle.Width = this.pnlBase.Width;
			// A 2-pixel margin is added on the right and bottom for the frame, so width 444 gives
			// a 480-wide client.
			this.ClientSize = new Size(this.pnlBase.Right + 2, this.pnlBase.Bottom + 2);
			this.CenterToScreen();
			this.cmdYes.Focus();
		}

		private void frmNoBorder_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This runs whatever the dialog result is.
			if (this.chkHide.Visible && this.chkHide.Checked)
			{
				FM.Doc.HidePopupValue = mHideValue;
			}
		}
	}
}
