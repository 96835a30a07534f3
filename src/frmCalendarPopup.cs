/*
 * Shows a borderless, centred dialog with a title bar in frmMain.VendorColor, an embedded wall
 * calendar picture and three localized texts. When the dialog closes with its checkbox ticked, it
 * writes a hide flag into the main form's document. The constructor calls InitializeComponent
 * before it sets colors, texts and the image, because the controls only exist after that call. The
 * Closing handler then hands mHideValue to FM.Doc.HidePopupValue.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace MimeVia
{
	// frmCalendarPopup tells how the pages of a wall calendar are filled. It is shown while
	// bit 4 of Doc.HidePopupValue is clear; the user may set it here so that it is not shown again.
	internal class frmCalendarPopup : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private const int mHideValue = (int)HidePopupIndex.WallCalendarSquares;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlBase;
		private System.Windows.Forms.PictureBox pbImage;
		private System.Windows.Forms.Label lblPhotoText;
		private System.Windows.Forms.Label lblPhotoOnly;
		private System.Windows.Forms.Label lblTextOnly;
		private System.Windows.Forms.CheckBox chkHide;
		private System.Windows.Forms.Button cmdOk;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds a new ResourceManager on every read, so each GetString call in the constructor
		/// makes its own lookup in the MimeVia.MimeVia resources of this assembly.
		/// </summary>
		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmCalendarPopup(frmMain main)
		{
			mFormMain = main;

			//Required for Windows Form Designer support
			InitializeComponent();

			this.BackColor = frmMain.VendorColor;
			this.lblTitle.BackColor = frmMain.VendorColor;
			this.lblTitle.Text = RM.GetString("wallcalendar");
			this.lblPhotoText.Text = RM.GetString("wcalpopuptextandphoto");
			this.lblPhotoOnly.Text = RM.GetString("wcalpopupdragphoto");
			this.lblTextOnly.Text = RM.GetString("wcalpopupputtext");
			this.chkHide.Text = RM.GetString("dontshowagain");
			this.cmdOk.Text = RM.GetString("ok");
			// The resource name is scoped to this type's namespace, so the name looked up is
			// MimeVia.icons.wallcalendar.jpg; the form owns this bitmap and frees it in Dispose.
			this.pbImage.Image = new Bitmap(GetType(), "icons.wallcalendar.jpg");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlBase = new System.Windows.Forms.Panel();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.lblPhotoText = new System.Windows.Forms.Label();
			this.lblPhotoOnly = new System.Windows.Forms.Label();
			this.lblTextOnly = new System.Windows.Forms.Label();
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
			this.lblTitle.Size = new System.Drawing.Size(476, 28);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlBase
			// 
			this.pnlBase.BackColor = System.Drawing.SystemColors.Window;
			this.pnlBase.Controls.Add(this.pbImage);
			this.pnlBase.Controls.Add(this.lblPhotoText);
			this.pnlBase.Controls.Add(this.lblPhotoOnly);
			this.pnlBase.Controls.Add(this.lblTextOnly);
			this.pnlBase.Controls.Add(this.chkHide);
			this.pnlBase.Controls.Add(this.cmdOk);
			this.pnlBase.Location = new System.Drawing.Point(2, 30);
			this.pnlBase.Name = "pnlBase";
			this.pnlBase.Size = new System.Drawing.Size(476, 360);
			this.pnlBase.TabIndex = 1;
			// 
			// pbImage
			// 
			this.pbImage.Location = new System.Drawing.Point(16, 16);
			this.pbImage.Name = "pbImage";
			this.pbImage.Size = new System.Drawing.Size(444, 160);
			this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbImage.TabIndex = 0;
			this.pbImage.TabStop = false;
			// 
			// lblPhotoText
			// 
			this.lblPhotoText.Location = new System.Drawing.Point(16, 188);
			this.lblPhotoText.Name = "lblPhotoText";
			this.lblPhotoText.Size = new System.Drawing.Size(444, 36);
			this.lblPhotoText.TabIndex = 1;
			// 
			// lblPhotoOnly
			// 
			this.lblPhotoOnly.Location = new System.Drawing.Point(16, 228);
			this.lblPhotoOnly.Name = "lblPhotoOnly";
			this.lblPhotoOnly.Size = new System.Drawing.Size(444, 36);
			this.lblPhotoOnly.TabIndex = 2;
			// 
			// lblTextOnly
			// 
			this.lblTextOnly.Location = new System.Drawing.Point(16, 268);
			this.lblTextOnly.Name = "lblTextOnly";
			this.lblTextOnly.Size = new System.Drawing.Size(444, 36);
			this.lblTextOnly.TabIndex = 3;
			// 
			// chkHide
			// 
			this.chkHide.Location = new System.Drawing.Point(16, 320);
			this.chkHide.Name = "chkHide";
			this.chkHide.Size = new System.Drawing.Size(320, 24);
			this.chkHide.TabIndex = 5;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(380, 320);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(80, 24);
			this.cmdOk.TabIndex = 4;
			this.cmdOk.Text = "OK";
			// 
			// frmCalendarPopup
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdOk;
			this.ClientSize = new System.Drawing.Size(480, 392);
			this.ControlBox = false;
			this.Controls.Add(this.pnlBase);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCalendarPopup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCalendarPopup_Closing);
			this.pnlBase.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmCalendarPopup_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close, including Escape, because cmdOk is both the accept and the
			// cancel button; an unticked box leaves HidePopupValue unchanged.
			if (this.chkHide.Checked)
			{
				FM.Doc.HidePopupValue = mHideValue;
			}
		}
	}
}
