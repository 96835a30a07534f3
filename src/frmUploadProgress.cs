/*
 * Runs a fixed dialog that previews one photo frame, shows overall and per-file upload progress,
 * and collects an email address before an upload may start. The constructor sets up the bar
 * ranges, localized text and logo. In offline mode it hides the email group and shrinks the form.
 * Typing in the email box trims the text and invalidates the form, and the Invalidated handler
 * then decides whether Upload is enabled. The Abort and CancelInProgress flags are set under
 * lock(this) by the Abort button or by a failed preview, and callers read them through properties.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Xml;
using System.IO;

namespace MimeVia
{
	internal class frmUploadProgress : System.Windows.Forms.Form
	{
		// Member Variables.
		private frmMain mFormMain;
		/// <summary>
		/// Path of the image now previewed; SendFrame and ImageLocation set it only when that file
		/// exists.
		/// </summary>
		private string mImageLocation;
		private bool mAbort;
		/// <summary>
		/// Guards the cancel sequence so it runs at most once, whether the Abort button or a failed
		/// preview starts it.
		/// </summary>
		private bool mCancelInProgress;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pctLogo;
		private System.Windows.Forms.PictureBox pbImage;
		private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblUploadInformation;
		private System.Windows.Forms.ProgressBar progressBar2;
		private System.Windows.Forms.PictureBox pbConnected;
		private System.Windows.Forms.Label statusLabel0;
		private System.Windows.Forms.Label statusLabel1;
		private System.Windows.Forms.Label statusLabel2;
		private System.Windows.Forms.Button btnAbort;
		private System.Windows.Forms.Label lblEmailInformation;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.TextBox tbxEmail;
		private System.Windows.Forms.GroupBox gbEmail;
		private System.Windows.Forms.Button cmdUpload;
		private Frame mSendFrame;
		/// <summary>
		/// Set by the Upload click; btnAbort_Click uses it to decide whether to hide the form.
		/// </summary>
		private bool mOkToUpload = false;
		/// <summary>
		/// Selects which enable rule frmUploadProgress_Invalidated applies to the Upload button.
		/// </summary>
		private bool mOffline = false;
		internal frmUploadProgress(Form main, int min, int max, int step, string label, bool offline)
		{
			mAbort = false;
			mCancelInProgress = false;
			
			//Required for Windows Form Designer support
			InitializeComponent();

			// Set the styles to optimize the painting of the UserControl.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			
			// If main is not a frmMain, FM is null and the FM.Email read a few lines below throws.
			mFormMain = main as frmMain;

			//Localize static text.
			this.cmdUpload.Text = RM.GetString("upload");
			this.btnAbort.Text = RM.GetString("cancel");
			this.lblEmail.Text = RM.GetString("emailaddress");
			this.tbxEmail.Text = this.FM.Email;
			// Upload starts disabled and is enabled only by frmUploadProgress_Invalidated.
			this.cmdUpload.Enabled = false;
			this.cmdUpload.Visible = true;

			// These three set only progressBar1, the overall bar; progressBar2 is set through
			// FileMinimum, FileMaximum and FileValue.
			this.Minimum = min;
			this.Maximum = max;
			this.Step = step;
			this.ProgressLabel = label;
			this.WindowTitle = FM.VendorName;
			if(File.Exists(frmMain.LogoBannerImage))
			{
				this.pctLogo.Image = Image.FromFile(frmMain.LogoBannerImage);
				// A Bitmap copy is read at pixel (0,0) so the logo box background matches the
				// banner's top-left color.
				Bitmap bm = new Bitmap(this.pctLogo.Image);
				this.pctLogo.BackColor = bm.GetPixel(0,0);
				this.pbImage.BackColor = frmMain.VendorColorLight;
				bm.Dispose();
				bm = null;
			}

			this.lblEmailInformation.Text = RM.GetString("validemailrequired");

			this.UploadInformationText = "";

			mOffline = false;
			if(offline)
			{
				mOffline = true;
				this.lblEmailInformation.Visible = false;
				this.lblEmail.Visible = false;
				this.tbxEmail.Visible = false;
				this.gbEmail.Visible = false;
				this.cmdUpload.Visible = false;

				// Move the abort button
				this.btnAbort.Location = new Point(this.btnAbort.Location.X,  this.btnAbort.Location.Y - gbEmail.Size.Height);

				// Resize the entire form
				this.ClientSize = new Size(this.Width, this.Height - gbEmail.Size.Height);
			}
			
			this.BringToFront();
			// Pumps messages so the form paints before the constructor returns.
			Application.DoEvents();

		}

		#region Destructor Code
		~frmUploadProgress()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			// Passing true makes Dispose(bool) suppress finalization, so the finalizer will not
			// run a second time.
			Dispose(true);
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				GC.SuppressFinalize(this);
			}
			if (components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			// Restores the default cursor whenever the form is disposed.
			Cursor.Current = Cursors.Default;
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmUploadProgress));
			this.pctLogo = new System.Windows.Forms.PictureBox();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.btnAbort = new System.Windows.Forms.Button();
			this.progressLabel = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblUploadInformation = new System.Windows.Forms.Label();
			this.progressBar2 = new System.Windows.Forms.ProgressBar();
			this.statusLabel1 = new System.Windows.Forms.Label();
			this.pbConnected = new System.Windows.Forms.PictureBox();
			this.statusLabel2 = new System.Windows.Forms.Label();
			this.statusLabel0 = new System.Windows.Forms.Label();
			this.lblEmailInformation = new System.Windows.Forms.Label();
			this.lblEmail = new System.Windows.Forms.Label();
			this.tbxEmail = new System.Windows.Forms.TextBox();
			this.gbEmail = new System.Windows.Forms.GroupBox();
			this.cmdUpload = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pctLogo
			// 
			this.pctLogo.Location = new System.Drawing.Point(0, 0);
			this.pctLogo.Name = "pctLogo";
			this.pctLogo.Size = new System.Drawing.Size(776, 56);
			this.pctLogo.TabIndex = 5;
			this.pctLogo.TabStop = false;
			// 
			// pbImage
			// 
			this.pbImage.BackColor = System.Drawing.SystemColors.Window;
			this.pbImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbImage.Enabled = false;
			this.pbImage.Location = new System.Drawing.Point(16, 72);
			this.pbImage.Name = "pbImage";
			this.pbImage.Size = new System.Drawing.Size(464, 348);
			this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbImage.TabIndex = 3;
			this.pbImage.TabStop = false;
			// 
			// btnAbort
			// 
			this.btnAbort.BackColor = System.Drawing.SystemColors.Control;
			this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAbort.Location = new System.Drawing.Point(360, 632);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new System.Drawing.Size(120, 24);
			this.btnAbort.TabIndex = 4;
			this.btnAbort.TabStop = false;
			this.btnAbort.Text = "Abort";
			this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
			// 
			// progressLabel
			// 
			this.progressLabel.CausesValidation = false;
			this.progressLabel.Location = new System.Drawing.Point(16, 424);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(464, 16);
			this.progressLabel.TabIndex = 6;
			this.progressLabel.Text = "Please Wait...";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 448);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(424, 16);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 7;
			// 
			// lblUploadInformation
			// 
			this.lblUploadInformation.CausesValidation = false;
			this.lblUploadInformation.ForeColor = System.Drawing.Color.Red;
			this.lblUploadInformation.Location = new System.Drawing.Point(16, 504);
			this.lblUploadInformation.Name = "lblUploadInformation";
			this.lblUploadInformation.Size = new System.Drawing.Size(464, 32);
			this.lblUploadInformation.TabIndex = 8;
			this.lblUploadInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar2
			// 
			this.progressBar2.Location = new System.Drawing.Point(16, 472);
			this.progressBar2.Name = "progressBar2";
			this.progressBar2.Size = new System.Drawing.Size(424, 16);
			this.progressBar2.Step = 1;
			this.progressBar2.TabIndex = 9;
			// 
			// statusLabel1
			// 
			this.statusLabel1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.statusLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.statusLabel1.Location = new System.Drawing.Point(440, 472);
			this.statusLabel1.Name = "statusLabel1";
			this.statusLabel1.Size = new System.Drawing.Size(40, 16);
			this.statusLabel1.TabIndex = 10;
			this.statusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbConnected
			// 
			this.pbConnected.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbConnected.BackgroundImage")));
			this.pbConnected.Enabled = false;
			this.pbConnected.Location = new System.Drawing.Point(16, 632);
			this.pbConnected.Name = "pbConnected";
			this.pbConnected.Size = new System.Drawing.Size(32, 32);
			this.pbConnected.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbConnected.TabIndex = 11;
			this.pbConnected.TabStop = false;
			this.pbConnected.Visible = false;
			// 
			// statusLabel2
			// 
			this.statusLabel2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.statusLabel2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.statusLabel2.Location = new System.Drawing.Point(56, 640);
			this.statusLabel2.Name = "statusLabel2";
			this.statusLabel2.Size = new System.Drawing.Size(64, 16);
			this.statusLabel2.TabIndex = 10;
			// 
			// statusLabel0
			// 
			this.statusLabel0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.statusLabel0.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.statusLabel0.Location = new System.Drawing.Point(440, 448);
			this.statusLabel0.Name = "statusLabel0";
			this.statusLabel0.Size = new System.Drawing.Size(40, 16);
			this.statusLabel0.TabIndex = 10;
			this.statusLabel0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblEmailInformation
			// 
			this.lblEmailInformation.ForeColor = System.Drawing.Color.Red;
			this.lblEmailInformation.Location = new System.Drawing.Point(24, 584);
			this.lblEmailInformation.Name = "lblEmailInformation";
			this.lblEmailInformation.Size = new System.Drawing.Size(448, 32);
			this.lblEmailInformation.TabIndex = 32;
			this.lblEmailInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblEmail
			// 
			this.lblEmail.ForeColor = System.Drawing.Color.Red;
			this.lblEmail.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.lblEmail.Location = new System.Drawing.Point(40, 560);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(144, 16);
			this.lblEmail.TabIndex = 31;
			this.lblEmail.Text = "Email Address";
			this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxEmail
			// 
			this.tbxEmail.Location = new System.Drawing.Point(192, 560);
			this.tbxEmail.MaxLength = 512;
			this.tbxEmail.Name = "tbxEmail";
			this.tbxEmail.Size = new System.Drawing.Size(264, 20);
			this.tbxEmail.TabIndex = 30;
			this.tbxEmail.Text = "";
			this.tbxEmail.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbxEmail.WordWrap = false;
			this.tbxEmail.TextChanged += new System.EventHandler(this.tbxEmail_TextChanged);
			// 
			// gbEmail
			// 
			this.gbEmail.Location = new System.Drawing.Point(16, 544);
			this.gbEmail.Name = "gbEmail";
			this.gbEmail.Size = new System.Drawing.Size(464, 80);
			this.gbEmail.TabIndex = 33;
			this.gbEmail.TabStop = false;
			// 
			// cmdUpload
			// 
			this.cmdUpload.BackColor = System.Drawing.SystemColors.Control;
			this.cmdUpload.Enabled = false;
			this.cmdUpload.Location = new System.Drawing.Point(240, 632);
			this.cmdUpload.Name = "cmdUpload";
			this.cmdUpload.Size = new System.Drawing.Size(104, 24);
			this.cmdUpload.TabIndex = 34;
			this.cmdUpload.Text = "Upload";
			this.cmdUpload.Click += new System.EventHandler(this.cmdUpload_Click);
			// 
			// frmUploadProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton = this.btnAbort;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(498, 671);
			this.Controls.Add(this.cmdUpload);
			this.Controls.Add(this.lblEmailInformation);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.tbxEmail);
			this.Controls.Add(this.gbEmail);
			this.Controls.Add(this.pbConnected);
			this.Controls.Add(this.statusLabel1);
			this.Controls.Add(this.progressBar2);
			this.Controls.Add(this.lblUploadInformation);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.pctLogo);
			this.Controls.Add(this.btnAbort);
			this.Controls.Add(this.pbImage);
			this.Controls.Add(this.statusLabel2);
			this.Controls.Add(this.statusLabel0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmUploadProgress";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.frmUploadProgress_Load);
			this.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.frmUploadProgress_Invalidated);
			this.ResumeLayout(false);

		}
		#endregion

		// Localized strings class
		private ResourceManager RM 
		{
			get
			{
				// Builds a new ResourceManager over the "MimeVia.MimeVia" resources on every
				// access; the constructor reads it several times.
				return new ResourceManager("MimeVia.MimeVia", System.Reflection.Assembly.GetExecutingAssembly());
			}
		}

		private void UpdateCulture()
		{
			// Copies the application culture to the thread's UI culture, which ResourceManager
			// lookups on this thread then use.
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}

		// Property.
		private frmMain FM
		{
			get
			{
				return mFormMain;
			}
		}

		internal bool Abort
		{
			get { return mAbort; }
			set
			{
				// Setters lock on the form instance, while getters read without locking.
				lock(this)
				{
					mAbort = value;
				}
			}
		}

		internal bool OkToUpload
		{
			get { return this.mOkToUpload; }
			set { this.mOkToUpload = value; }
		}

		internal bool CancelInProgress
		{
			get { return mCancelInProgress; }
			set
			{
				lock(this)
				{
					mCancelInProgress = value;
				}
			}
		}

		internal int Minimum
		{
			get { return this.progressBar1.Minimum; }
			set
			{
				lock(this)
				{
					this.progressBar1.Minimum = value;
				}
			}
		}

		internal int Maximum
		{
			get { return this.progressBar1.Maximum; }
			set
			{
				lock(this)
				{
					this.progressBar1.Maximum = value;
				}
			}
		}

		internal int Value
		{
			// Read-only; the overall bar moves only through Next and Seek.
			get { return this.progressBar1.Value; }
		}

		internal int Step
		{
			get { return this.progressBar1.Step; }
			set
			{
				lock(this)
				{
					this.progressBar1.Step = value;
				}
			}
		}

		internal int FileMinimum
		{
			get { return this.progressBar2.Minimum; }
			set
			{
				lock(this)
				{
					this.progressBar2.Minimum = value;
				}
			}
		}

		internal int FileMaximum
		{
			get { return this.progressBar2.Maximum; }
			set
			{
				lock(this)
				{
					this.progressBar2.Maximum = value;
				}
			}
		}

		internal int FileValue
		{
			get { return this.progressBar2.Value; }
			set
			{
				lock(this)
				{
					this.progressBar2.Value = value;
				}
			}
		}

		internal string UploadInformationText
		{
			get { return this.lblUploadInformation.Text; }
			set
			{
				// Unlike the other text setters, this one takes no lock.
				this.lblUploadInformation.Text = value;
			}
		}

		internal string ProgressLabel
		{
			get { return this.progressLabel.Text; }
			set
			{
				lock(this)
				{
					this.progressLabel.Text = value;
					// Refresh repaints at once so the new text shows even while the UI thread is
					// busy.
					this.progressLabel.Refresh();
				}
			}
		}

		internal PictureBox Connected
		{
			// Exposes the connection picture, hidden by default, so other code can show it.
			get {return this.pbConnected;}
		}

		internal string JobCompletion
		{
			get {return this.statusLabel0.Text;}
			set
			{
				lock(this)
				{
					this.statusLabel0.Text = value;
				}
			}
		}

		internal string FileCompletion
		{
			get {return this.statusLabel1.Text;}
			set
			{
				lock(this)
				{
					this.statusLabel1.Text = value;
				}
			}
		}

		internal string FileThroughput
		{
			get {return this.statusLabel2.Text;}
			set
			{
				lock(this)
				{
					this.statusLabel2.Text = value;
				}
			}
		}

		private string WindowTitle
		{
			get {return this.Text;}
			set
			{
				lock(this)
				{
					this.Text = value;
				}
			}
		}

		internal void Next()
		{
			this.progressBar1.PerformStep();
			// Percent is truncated by the int cast; value 3 of maximum 8 gives 37.5, shown as
			// "37%".
			this.JobCompletion = String.Format("{0}%", (int)(((double)this.progressBar1.Value/(double)this.progressBar1.Maximum)*(double)100));
			Application.DoEvents();
		}

		internal void Seek(int target)
		{
			// Clamps target into [Minimum, Maximum], then Increment adds it as an offset to the
			// current value rather than setting it; with range 0..10, Seek(20) adds 10.
			int value = target>=Minimum?target:Minimum;
			value = value<Maximum?value:Maximum;
			this.progressBar1.Increment(value);
			Application.DoEvents();
		}

		internal Frame SendFrame
		{
			set
			{
				lock(this)
				{
					mSendFrame = value;
					// When the file is missing the frame is still stored, but the preview is left
					// unchanged.
					if(File.Exists(mSendFrame.FileLocation))
					{
						mImageLocation = mSendFrame.FileLocation;
						int pictureWidth = pbImage.Width;
						int pictureHeight = pbImage.Height;
						// For 90 and 270 degrees the box size is swapped, so the unrotated image
						// fits the box after the rotation applied further down.
						switch(mSendFrame.Rotation)
						{
							case 90:
							case 270:
								pictureWidth = pbImage.Height;
								pictureHeight = pbImage.Width;
								break;
						}

						Image tempImage = null;
					
						// Test if the photo is split
						if(mSendFrame.IsSplit)
						{
							// Save the right photo
							tempImage = mSendFrame.RightHalf.CreatePrintableImage(pictureWidth, pictureHeight, 0);
						}
						else
						{
							// Save the full photo
							tempImage = mSendFrame.CreatePrintableImage(pictureWidth, pictureHeight);
						}

                        if(tempImage == null)
                        {
							// On failure this runs the same flag and label steps as the Abort
							// button, but without web tracking, hiding or saving the email, and it
							// keeps the old preview.
							string msg = RM.GetString("error") + " " + mSendFrame.FileLocation;
							MessageBox.Show(msg, RM.GetString("abort") + " fUP-SF1001");
							if(!CancelInProgress)
							{
								// Set flags.
								CancelInProgress = true;
								Abort = true;

								// Set the status.
								ProgressLabel = String.Format("{0}...", RM.GetString("finalizing"));
								Application.DoEvents();
							}
							return;
						}

						// Outside UploadOrderCD mode the border and crop shape are applied before
						// rotation, so crop paths are computed in unrotated coordinates.
						if(!FM.UploadOrderCD)
						{
							// Draw the picture Edge and picture border
							Image templatedImage = tempImage.Clone() as Image;
							if(mSendFrame.ShowPictureBorder || mSendFrame.ShowPictureEdge)
								templatedImage = mSendFrame.DrawABorderOnTheImage(templatedImage,tempImage.Width,tempImage.Height);

							// Create a graphics object for the image
							Graphics g = Graphics.FromImage(tempImage);
							try
							{
								// Set the bg to transparent and clear it
								g.Clear(Color.Transparent);

								// Get the working area of the image
								Rectangle workingArea = new Rectangle(0,0,templatedImage.Width,templatedImage.Height);

								// Transfer the image to the graphics object as it fits
								switch (mSendFrame.BuiltInCrop)
								{
									case BuiltInCropIndex.Ellipse:
										g.SetClip(mSendFrame.GetEllipsePath(workingArea));
										break;

									case BuiltInCropIndex.RoundedCorners:
										g.SetClip(mSendFrame.GetRoundedRectanglePath(workingArea));
										break;

									case BuiltInCropIndex.Circle:
										g.SetClip(mSendFrame.GetCirclePath(workingArea));
										break;

									default:
										g.SetClip(workingArea);
										break;
								}							
								g.DrawImage(templatedImage, 0, 0, templatedImage.Size.Width, templatedImage.Size.Height);

							}
							finally
							{
								if(g!=null)
									g.Dispose();
							}

							// Dispose of the imageToBeTransfered
							templatedImage.Dispose();
							templatedImage = null;
						}

						switch(mSendFrame.Rotation)
						{
							case 90:
								tempImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
								break;

							case 180:
								tempImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
								break;

							case 270:
								tempImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
								break;
						}
						// The old preview image is disposed before it is replaced, releasing its
						// GDI+ resources.
						if(pbImage.Image!=null)
							pbImage.Image.Dispose();
						this.pbImage.Image = tempImage;
						this.pbImage.Refresh();
					}
				}
			}
		}

		internal string ImageLocation
		{
			set
			{
				lock(this)
				{
					if(File.Exists(value))
					{
						mImageLocation = value;
						// This path applies no rotation, border or crop; it only fits the file to
						// the box.
						this.pbImage.Image = frmMain.CreateFittedImage(mImageLocation, pbImage.Width, pbImage.Height, InterpolationMode.Default);
					}
				}
			}
		}

		private void btnAbort_Click(object sender, System.EventArgs e)
		{
			// Later clicks do nothing once a cancel is in progress.
			if(!CancelInProgress)
			{
				// The email is saved only when it passes EmailIsValid.
				if(this.EmailIsValid())
					this.FM.Email = this.tbxEmail.Text;

				// Set flags.
				CancelInProgress = true;
				Abort = true;

				// Set the status.
				ProgressLabel = String.Format("{0}...",RM.GetString("finalizing"));

				FM.WebTrackSend("FTPUSERCANCELED");
				Application.DoEvents();

				// Before Upload is pressed, Abort hides the form. Afterwards the form stays
				// visible, and the flag is reset.
				if(!OkToUpload)
				{
					this.Hide();
				}
				OkToUpload = false;
			}
		}

		private void frmUploadProgress_Load(object sender, System.EventArgs e)
		{
			// Get saved email address.
			LoadAddressXMLEmail();
			// Called with null arguments to compute Upload's enabled state once, after the saved
			// email is loaded.
			frmUploadProgress_Invalidated(this, null);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// A form shown modelessly therefore refuses every close request.
			e.Cancel=!Modal || DialogResult == DialogResult.None;	// the user may not close it; Upload and Abort end the dialog by its result
			base.OnClosing (e);
		}

		private void cmdUpload_Click(object sender, System.EventArgs e)
		{
			// Stored without checking, because Upload is enabled only while EmailIsValid holds.
			this.FM.Email = this.tbxEmail.Text;
			this.btnAbort.Text = RM.GetString("abort");
			this.OkToUpload = true;
			this.cmdUpload.Visible = false;
			Application.DoEvents();

			this.DialogResult = DialogResult.OK;	// Mono enables the other forms again only when a dialog closes
		}

		private void frmUploadProgress_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			if(mOffline)
			{
				// Offline, Upload needs an offline vendor or PC-to-PC upload, plus a valid email.
				cmdUpload.Enabled = (FM.IsOfflineVendor || FM.PCtoPCUpload) &&
					this.EmailIsValid();
			}
			else
			{
				// Online, it needs a connection, a JobID longer than four characters and a valid
				// email; the null check comes first so Length is never read on null.
				cmdUpload.Enabled = 
					frmMain.IsConnected() &&
					FM.JobID != null &&
					FM.JobID.Length > 4 &&
					this.EmailIsValid();
			}
		}

		private void tbxEmail_TextChanged(object sender, System.EventArgs e)
		{
			// Assigning Text inside its own handler re-enters it, and the second pass finds
			// nothing left to trim.
			tbxEmail.Text = tbxEmail.Text.Trim();
			// Invalidate(true) raises Invalidated, which recomputes whether Upload is enabled.
			this.Invalidate(true);
		}

		private bool EmailIsValid()
		{
			/// Length Test
			if(tbxEmail.Text.Length<5)
				return false;

			/// Character Order and Content
			int atSign = 0;
			int dot = 0;
			foreach(char ch in this.tbxEmail.Text)
			{
				// Rejects spaces and control characters (below 0x21), anything above 0x7E, and the
				// listed special characters.
				if(ch<0x21 || ch=='"' || ch=='(' || ch==')' || ch==',' || ch==':' || ch==';' || ch=='<' || ch=='>' || ch=='[' || ch=='\\' || ch==']' || ch>0x7E)
					return false;
				if(ch=='@')
					atSign++;
				if(ch=='.')
					dot++;
			}

			/// Valid atSign and dot parameters
			if(atSign!=1)
				return false;
			if(dot<1)
				return false;

			/// Locations
			int posAt	= this.tbxEmail.Text.IndexOf("@");
			int posLastDot = this.tbxEmail.Text.LastIndexOf(".");

			//last At sign is neither first or third place before end
			if(posAt==0 || posAt>=this.tbxEmail.Text.Length-3)
				return false;

			///last first dot is neither first or last place
			if(this.tbxEmail.Text.IndexOf(".")==0 || posLastDot>=this.tbxEmail.Text.Length-1)
				return false;

			///last dot comes after at
			if(posLastDot<posAt || posAt+1==posLastDot)
				return false;
			return true;
		}

		private void LoadAddressXMLEmail()
		{
			// Reads address.xml from the application's startup folder.
			string xmlPath = String.Format("{0}{1}address.xml", Application.StartupPath, Path.DirectorySeparatorChar);
			if( File.Exists(xmlPath) )
			{
				try
				{
					XmlDocument xmlDoc = new XmlDocument();
					// With a null resolver, Load does not fetch external DTDs or entities.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(xmlPath);
					XmlNode root = xmlDoc.DocumentElement;
					// Only a root carrying a "build" attribute is read; each "primary" child
					// overwrites the email, so the last one wins.
					if(root.Attributes["build"]!=null)
					{
						foreach(XmlNode node in root.ChildNodes)
						{
							switch(node.Name)
							{
								case "primary":
									FM.Email = node.Attributes["email"].Value;
									this.tbxEmail.Text = FM.Email;
									break;
								default:
									break;
							}
						}
					}
				}
				catch(Exception ex) { ex.ToString(); /*Ignore*/ }
				// Invalidate re-runs the Upload enable check with the loaded email, even when
				// parsing failed.
				this.Invalidate();
			}
		}
	}

	/// <summary>
	/// Empty internal class with only an empty constructor.
	/// </summary>
	internal class Galley
	{
		internal Galley()
		{
		}
	}
}
