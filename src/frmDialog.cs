/*
 * Shows a fixed, topmost start-up dialog where the user picks one of three choices: create a new
 * publication, open an existing one, or upload an order CD. The caller reads the choice back
 * through Action. The constructor sets localized captions and tints the header from a logo banner
 * file when one exists. It enables the online buttons only when frmMain.IsConnected() is true, and
 * the upload option only if FM.Loaded is also false. Checking the upload option sets OK's
 * DialogResult to None, so the dialog stays open while frmOfflineUpload runs. Handlers drop
 * TopMost before showing other windows.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using System.Runtime.InteropServices;  // <- For ShareVariable functions

using Crownwood.DotNetMagic.Common;

namespace MimeVia
{
	internal class frmDialog : System.Windows.Forms.Form
	{
		#region Variables & Properties
        /// <summary>
        /// Set from main with an "as" cast, so it is null when main is not a frmMain.
        /// </summary>
        private frmMain mFormMain;
        private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdExit;
        private System.Windows.Forms.RadioButton optOpen;
		private System.Windows.Forms.RadioButton optNew;
        private System.Windows.Forms.PictureBox pctFlash;
        private System.Windows.Forms.PictureBox pctLogo;
        private System.Windows.Forms.Button btnShowOnlineMovies;
        private System.Windows.Forms.GroupBox groupBoxStart;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pnlBase;
        private System.Windows.Forms.Panel pnlBaseTop;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.RadioButton optUploadOrderCD;
        private System.Windows.Forms.Button btnShowOnlinePrice;
        /// <summary>
        /// Backing field for IsOpen, whose setter also relabels the exit button.
        /// </summary>
        private bool mIsOpen = false;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Makes the upload instructions appear only the first time the upload option is checked in
        /// this dialog instance.
        /// </summary>
        private bool mUploadNotify = false;
        /// <summary>
        /// Builds a new ResourceManager on every access, so each caption lookup creates one.
        /// </summary>
        private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
        private frmMain FM { get { return mFormMain; } }

		internal frmDialog(Form main)
		{
            // If main is not a frmMain, FM is null and the FM.Loaded check below throws into the
            // constructor's catch block when connected.
            mFormMain = main as frmMain;
			InitializeComponent();
            // Double buffering with all painting in WM_PAINT reduces flicker when the form
            // repaints.
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            this.mUploadNotify = false;
			try 
			{ 
                // Captions are set after InitializeComponent so they replace the designer's
                // defaults. Any exception in this block skips every later step and shows the
                // errorinstallation message.
                this.Text = RM.GetString("createopen");
                this.optNew.Text = RM.GetString("createnew");
                this.optOpen.Text = RM.GetString("openexisting");
                this.cmdOk.Text = RM.GetString("ok");
                this.cmdExit.Text = RM.GetString("exit");
                this.groupBoxStart.Text = RM.GetString("options");
                this.btnShowOnlinePrice.Text = RM.GetString("pricing");
                this.btnShowOnlineMovies.Text = RM.GetString("showmovie");
                this.optUploadOrderCD.Text = RM.GetString("uploadordercd");

				if(System.IO.File.Exists(frmMain.LogoBannerImage))
				{
                    this.pctLogo.Image = System.Drawing.Bitmap.FromFile(frmMain.LogoBannerImage);
                    // Copies the image into a Bitmap to read its top-left pixel. The logo and the
                    // header panel both take that color so the banner's edges blend in.
                    Bitmap B = new Bitmap(this.pctLogo.Image);
					this.pctLogo.BackColor = B.GetPixel(0,0);
                    this.pnlBaseTop.BackColor = this.pctLogo.BackColor;
					B.Dispose(); B = null;
				}

                string imageResourcePath = "icons.productimage.jpg";
                // This Bitmap constructor loads an embedded resource, using the namespace of this
                // type as the name prefix.
                this.pictureBox1.Image = new Bitmap(this.GetType(), imageResourcePath);

                imageResourcePath = "icons.logotext.gif";
                this.pictureBox2.Image = new Bitmap(this.GetType(), imageResourcePath);

                // Starts disabled and becomes enabled only when connected with no publication
                // loaded.
                this.optUploadOrderCD.Enabled = false;
                if (frmMain.IsConnected())
                {
                    //------------------------------------------------------------------------
                    // Only allow OrderCD upload if we are offline - meaning no open publication
                    // We do not want to kill the current created publication by attempting
                    // to upload a new one.
                    //------------------------------------------------------------------------
                    if (!this.FM.Loaded)
                    {
                        this.optUploadOrderCD.Enabled = true;
                    }

                    // Both online buttons are disabled in the designer and become enabled and
                    // orange here only when connected.
                    this.btnShowOnlineMovies.Enabled = true;
                    this.btnShowOnlineMovies.BackColor = System.Drawing.Color.Orange;
                    this.btnShowOnlineMovies.ForeColor = System.Drawing.Color.Black;

                    this.btnShowOnlinePrice.Enabled = true;
                    this.btnShowOnlinePrice.BackColor = System.Drawing.Color.Orange;
                    this.btnShowOnlinePrice.ForeColor = System.Drawing.Color.Black;
                }

                this.cmdOk.Focus();
			}
			catch (Exception ex)
			{ MessageBox.Show(string.Format("{0}\n{1}", RM.GetString("errorinstallation"), ex.Message)); }
		}

        /// <summary>
        /// The finalizer releases only components and the base form, without suppressing
        /// finalization.
        /// </summary>
        ~frmDialog() 
		{
			this.Dispose(false);
		}

		public new void Dispose()
		{ this.Dispose(true); }

		/// <summary>
		/// Explicit disposal suppresses the finalizer so cleanup does not run twice.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) 
				System.GC.SuppressFinalize(this);			
			
			if (components != null) 
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDialog));
            this.cmdExit = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.optOpen = new System.Windows.Forms.RadioButton();
            this.optNew = new System.Windows.Forms.RadioButton();
            this.pctLogo = new System.Windows.Forms.PictureBox();
            this.pctFlash = new System.Windows.Forms.PictureBox();
            this.btnShowOnlineMovies = new System.Windows.Forms.Button();
            this.groupBoxStart = new System.Windows.Forms.GroupBox();
            this.optUploadOrderCD = new System.Windows.Forms.RadioButton();
            this.btnShowOnlinePrice = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlBase = new System.Windows.Forms.Panel();
            this.pnlBaseTop = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.groupBoxStart.SuspendLayout();
            this.pnlBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdExit
            // 
            this.cmdExit.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdExit.Location = new System.Drawing.Point(168, 432);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(120, 24);
            this.cmdExit.TabIndex = 2;
            this.cmdExit.Text = "Exit";
            // 
            // cmdOk
            // 
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(32, 432);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(120, 24);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // optOpen
            // 
            this.optOpen.BackColor = System.Drawing.Color.Transparent;
            this.optOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optOpen.Location = new System.Drawing.Point(16, 56);
            this.optOpen.Name = "optOpen";
            this.optOpen.Size = new System.Drawing.Size(224, 24);
            this.optOpen.TabIndex = 4;
            this.optOpen.Text = "Open an existing publication";
            // 
            // optNew
            // 
            this.optNew.BackColor = System.Drawing.Color.Transparent;
            this.optNew.Checked = true;
            this.optNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optNew.Location = new System.Drawing.Point(16, 24);
            this.optNew.Name = "optNew";
            this.optNew.Size = new System.Drawing.Size(224, 24);
            this.optNew.TabIndex = 3;
            this.optNew.TabStop = true;
            this.optNew.Text = "Create a new publication";
            // 
            // pctLogo
            // 
            this.pctLogo.Location = new System.Drawing.Point(0, 0);
            this.pctLogo.Name = "pctLogo";
            this.pctLogo.Size = new System.Drawing.Size(904, 56);
            this.pctLogo.TabIndex = 12;
            this.pctLogo.TabStop = false;
            // 
            // pctFlash
            // 
            this.pctFlash.Image = ((System.Drawing.Image)(resources.GetObject("pctFlash.Image")));
            this.pctFlash.Location = new System.Drawing.Point(16, 8);
            this.pctFlash.Name = "pctFlash";
            this.pctFlash.Size = new System.Drawing.Size(448, 40);
            this.pctFlash.TabIndex = 13;
            this.pctFlash.TabStop = false;
            // 
            // btnShowOnlineMovies
            // 
            this.btnShowOnlineMovies.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowOnlineMovies.CausesValidation = false;
            this.btnShowOnlineMovies.Enabled = false;
            this.btnShowOnlineMovies.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnShowOnlineMovies.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowOnlineMovies.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnShowOnlineMovies.Location = new System.Drawing.Point(680, 432);
            this.btnShowOnlineMovies.Name = "btnShowOnlineMovies";
            this.btnShowOnlineMovies.Size = new System.Drawing.Size(200, 24);
            this.btnShowOnlineMovies.TabIndex = 5;
            this.btnShowOnlineMovies.Text = "Watch Instructional Movies";
            this.btnShowOnlineMovies.Click += new System.EventHandler(this.btnShowOnlineMovies_Click);
            // 
            // groupBoxStart
            // 
            this.groupBoxStart.Controls.Add(this.optNew);
            this.groupBoxStart.Controls.Add(this.optOpen);
            this.groupBoxStart.Controls.Add(this.optUploadOrderCD);
            this.groupBoxStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxStart.Location = new System.Drawing.Point(24, 136);
            this.groupBoxStart.Name = "groupBoxStart";
            this.groupBoxStart.Size = new System.Drawing.Size(248, 160);
            this.groupBoxStart.TabIndex = 16;
            this.groupBoxStart.TabStop = false;
            this.groupBoxStart.Text = "Options";
            // 
            // optUploadOrderCD
            // 
            this.optUploadOrderCD.BackColor = System.Drawing.Color.Transparent;
            this.optUploadOrderCD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optUploadOrderCD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optUploadOrderCD.Location = new System.Drawing.Point(16, 120);
            this.optUploadOrderCD.Name = "optUploadOrderCD";
            this.optUploadOrderCD.Size = new System.Drawing.Size(224, 24);
            this.optUploadOrderCD.TabIndex = 5;
            this.optUploadOrderCD.Text = "Upload Order CD";
            this.optUploadOrderCD.CheckedChanged += new System.EventHandler(this.optUploadOrderCD_CheckedChanged);
            // 
            // btnShowOnlinePrice
            // 
            this.btnShowOnlinePrice.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowOnlinePrice.CausesValidation = false;
            this.btnShowOnlinePrice.Enabled = false;
            this.btnShowOnlinePrice.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnShowOnlinePrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowOnlinePrice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnShowOnlinePrice.Location = new System.Drawing.Point(552, 432);
            this.btnShowOnlinePrice.Name = "btnShowOnlinePrice";
            this.btnShowOnlinePrice.Size = new System.Drawing.Size(120, 24);
            this.btnShowOnlinePrice.TabIndex = 6;
            this.btnShowOnlinePrice.Text = "Pricing";
            this.btnShowOnlinePrice.Click += new System.EventHandler(this.btnShowOnlinePrice_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBox1.Location = new System.Drawing.Point(296, 72);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(600, 330);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // pnlBase
            // 
            this.pnlBase.BackColor = System.Drawing.Color.Orange;
            this.pnlBase.Controls.Add(this.pnlBaseTop);
            this.pnlBase.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBase.Location = new System.Drawing.Point(0, 414);
            this.pnlBase.Name = "pnlBase";
            this.pnlBase.Size = new System.Drawing.Size(898, 58);
            this.pnlBase.TabIndex = 17;
            // 
            // pnlBaseTop
            // 
            this.pnlBaseTop.BackColor = System.Drawing.Color.Indigo;
            this.pnlBaseTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBaseTop.Location = new System.Drawing.Point(0, 4);
            this.pnlBaseTop.Name = "pnlBaseTop";
            this.pnlBaseTop.Size = new System.Drawing.Size(898, 54);
            this.pnlBaseTop.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(16, 312);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(258, 27);
            this.pictureBox2.TabIndex = 18;
            this.pictureBox2.TabStop = false;
            // 
            // frmDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CausesValidation = false;
            this.Text = "Create/Open";
            this.ClientSize = new System.Drawing.Size(898, 472);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pctLogo);
            this.Controls.Add(this.pctFlash);
            this.Controls.Add(this.groupBoxStart);
            this.Controls.Add(this.btnShowOnlineMovies);
            this.Controls.Add(this.btnShowOnlinePrice);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.groupBoxStart.ResumeLayout(false);
            this.pnlBase.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion

		#region Events
		private void UpdateCulture()
		{ System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture; }

        /// <summary>
        /// The checks run in order, so a checked upload option wins. For example, if only optOpen
        /// is checked, both tests fail and Open is returned, which is also the fallback for any
        /// other state.
        /// </summary>
        internal Actions Action
		{
			get 
			{
                if (optUploadOrderCD.Checked) return Actions.Upload;
                if (optNew.Checked) return Actions.New;
                return Actions.Open; 
			}
		}

        /// <summary>
        /// Setting true turns the exit caption into "cancel". Setting false restores "exit".
        /// </summary>
        internal bool IsOpen
        {
            get { return mIsOpen; }
            set 
            { 
                mIsOpen = value;
                cmdExit.Text = (value) ? RM.GetString("cancel") : RM.GetString("exit");
            }
        }

		private void cmdExit_Click(object sender, System.EventArgs e)
		{ this.Hide(); }

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
            //--------------------------------------------------------------------
            // The UploadOrderCD accesses controls on this form and returns True or False
            // (through the dialog result), so we need the click event on the OK button
            // only if the optUploadOrderCD is checked.
            //--------------------------------------------------------------------
            if (this.optUploadOrderCD.Checked)
            {
                this.btnUploadOrderCD_Click(sender, e);
            }
		}

		private void btnShowOnlineMovies_Click(object sender, System.EventArgs e)
		{
            // Clears TopMost so the movie window can appear above this dialog. Nothing here
            // restores it.
            this.TopMost = false;
            frmMain.ShowMovie("2A"); 
		}

		private void btnShowOnlinePrice_Click(object sender, System.EventArgs e)
		{
            // Clears TopMost for the same reason before showing prices.
            this.TopMost = false;
            frmMain.ShowPrices();
		}

        /// <summary>
        /// Does nothing when offline. When connected, it shows the upload form modally while this
        /// dialog stays open, because OK's DialogResult is None.
        /// </summary>
        private void btnUploadOrderCD_Click(object sender, System.EventArgs e)
        {
            if (frmMain.IsConnected())
            {
                this.TopMost = false;
                // Defaults to Cancel in case no result is assigned.
                DialogResult RetValue = DialogResult.Cancel;

                // The using block disposes the upload form after ShowDialog returns, since modal
                // forms are not disposed on close.
                using (frmOfflineUpload Form = new frmOfflineUpload(this.FM))
                {
                    Form.LoadUploadCD();
                    RetValue = Form.ShowDialog();
                }

                // A result other than OK brings the main form forward and restores this dialog on
                // top. OK leaves TopMost off.
                if (RetValue != DialogResult.OK)
                {
                    this.FM.BringToFront();
                    this.TopMost = true;
                }
            }
        }

        private void optUploadOrderCD_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.optUploadOrderCD.Checked)
            {
                //--------------------------------------------------------------------
                // The UploadOrderCD accesses controls on this form and returns True or False
                // (through the dialog result), so we need the click event on the OK button
                // only if the optUploadOrderCD is checked.
                //--------------------------------------------------------------------
                this.cmdOk.DialogResult = DialogResult.None;

                //--------------------------------------------------------------------
                // Only show the msgbox that explains doing this upload once.
                //--------------------------------------------------------------------
                if (!this.mUploadNotify)
                {
                    this.mUploadNotify = true;
                    this.TopMost = false;
                    // The instruction text comes from resources, and the form is disposed right
                    // after its modal run.
                    frmOfflineInstructions Form = new frmOfflineInstructions(this.FM);
                    Form.Instructions = RM.GetString("uploadordercdmessage");
                    DialogResult Answer = Form.ShowDialog();
                    Form.Dispose();

                    //----------------------------------------------------------
                    // If the user does not confirm with OK, put this form back
                    // on top; otherwise start the upload right away.
                    //----------------------------------------------------------
                    if (Answer != DialogResult.OK)
                    {
                        // Cancelling keeps the upload option checked; the user starts the upload
                        // later with OK.
                        this.TopMost = true;
                    }
                    else
                    {
                        // Calling cmdOk_Click directly runs the upload at once, because the option
                        // is checked at this point.
                        this.cmdOk_Click(this, new System.EventArgs());
                    }
                }
            }
            else
            {
                // Restoring OK lets a New or Open choice close the dialog with DialogResult.OK.
                this.cmdOk.DialogResult = DialogResult.OK;
            }
        }

		#endregion
	}
}
