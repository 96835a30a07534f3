/*
 * Builds and shows the order or price summary for the document held by the main form, and lets the
 * user continue online, burn an order CD or cancel. A caller uses GetPriceOnly or GetJobID, which
 * run the same steps in order. GetPriceXML writes a placeholder order to a temp file and gets
 * itemized prices through OfflineUpload. BuildOrderPage fills the labels from FM.Doc and those
 * prices. GetPrice then sends an HTTP GET whose "jobid|price" reply is stored on the main form.
 * FM.JobID and FM.Price are shared with the main form; the OK button's enabled state is recomputed
 * from them on Load and on each Invalidated event.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Resources;
using System.Reflection;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MimeVia
{
	/// <summary>
	/// Summary description for frmOrder.
	/// </summary>
	internal class frmOrder : Form, IDisposable
	{
		/// <summary>
		/// main must be a frmMain: the "as" cast otherwise leaves mFormMain null, and
		/// ResetRemoteFields below dereferences it through FM.
		/// </summary>
		internal frmOrder(Form main)
		{
			mFormMain = main as frmMain;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Stop flickering - double buffering and drawing in WM_PAINT
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			// Starting as not offline makes BuildOrderPage read the cover, corner and paper
			// options from FM.Doc.
			OfflineOrder = false;

			// Captions come from the resources and replace the designer's default texts.
			cmdCancel.Text = RM.GetString("cancel");
			cmdBurnCD.Text = RM.GetString("burnordercd");
			cmdOk.Text = RM.GetString("orderonline");
			cmdBurnCD.Visible = true;

			// load the banner from a file
			if(File.Exists(frmMain.LogoBannerImage))
			{
				pctLogo.Image = Image.FromFile(frmMain.LogoBannerImage);
				// The temporary copy only serves to read the top-left pixel, so the picture box
				// background matches the banner's edge colour around the image.
				Bitmap newLogoBanner = new Bitmap(pctLogo.Image);
				pctLogo.BackColor = newLogoBanner.GetPixel(0,0);
				newLogoBanner.Dispose();
				newLogoBanner = null;
			}

			// Clears the main form's job id and price so values left from an earlier order cannot
			// enable the OK button.
			ResetRemoteFields();
		}

		~frmOrder()
		{
			Dispose(false);
		}

		/// <summary>
		/// Calls Dispose(true), which also suppresses the finalizer.
		/// </summary>
		public new void Dispose()
		{
			Dispose(true);
		}

		#region dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if (disposing) 
			{
				System.GC.SuppressFinalize(this);
			}
			if(components != null) 
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion dispose
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pctLooknFeel = new System.Windows.Forms.PictureBox();
			this.lblJobID = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOk = new System.Windows.Forms.Button();
			this.pctLogo = new System.Windows.Forms.PictureBox();
			this.cmdBurnCD = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.gbPrice = new System.Windows.Forms.GroupBox();
			this.lblPriceLabel = new System.Windows.Forms.Label();
			this.lblPrice = new System.Windows.Forms.Label();
			this.lblPaperPrice = new System.Windows.Forms.Label();
			this.lblCornersPrice = new System.Windows.Forms.Label();
			this.lblCoverTextPrice = new System.Windows.Forms.Label();
			this.lblProductPrice = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lblPaper = new System.Windows.Forms.Label();
			this.lblCoverCorners = new System.Windows.Forms.Label();
			this.lblBlankPages = new System.Windows.Forms.Label();
			this.lblCoverPage = new System.Windows.Forms.Label();
			this.lblTotalPictureAdded = new System.Windows.Forms.Label();
			this.lblProductType = new System.Windows.Forms.Label();
			this.lblCoverLine2 = new System.Windows.Forms.Label();
			this.lblCoverLine1 = new System.Windows.Forms.Label();
			this.lblSpineLine = new System.Windows.Forms.Label();
			this.lblSpineEdition = new System.Windows.Forms.Label();
			this.gbPrice.SuspendLayout();
			this.SuspendLayout();
			// 
			// pctLooknFeel
			// 
			this.pctLooknFeel.BackColor = System.Drawing.Color.Transparent;
			this.pctLooknFeel.Location = new System.Drawing.Point(448, 144);
			this.pctLooknFeel.Name = "pctLooknFeel";
			this.pctLooknFeel.Size = new System.Drawing.Size(256, 176);
			this.pctLooknFeel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pctLooknFeel.TabIndex = 16;
			this.pctLooknFeel.TabStop = false;
			// 
			// lblJobID
			// 
			this.lblJobID.BackColor = System.Drawing.Color.Transparent;
			this.lblJobID.CausesValidation = false;
			this.lblJobID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblJobID.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblJobID.Location = new System.Drawing.Point(448, 112);
			this.lblJobID.Name = "lblJobID";
			this.lblJobID.Size = new System.Drawing.Size(256, 18);
			this.lblJobID.TabIndex = 18;
			this.lblJobID.Text = "Job Id";
			this.lblJobID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(568, 368);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(120, 24);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(416, 368);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(144, 24);
			this.cmdOk.TabIndex = 2;
			this.cmdOk.Text = "Continue";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// pctLogo
			// 
			this.pctLogo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(0)), ((System.Byte)(102)));
			this.pctLogo.Location = new System.Drawing.Point(0, 8);
			this.pctLogo.Name = "pctLogo";
			this.pctLogo.Size = new System.Drawing.Size(728, 56);
			this.pctLogo.TabIndex = 23;
			this.pctLogo.TabStop = false;
			// 
			// cmdBurnCD
			// 
			this.cmdBurnCD.BackColor = System.Drawing.SystemColors.Control;
			this.cmdBurnCD.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.cmdBurnCD.Location = new System.Drawing.Point(24, 368);
			this.cmdBurnCD.Name = "cmdBurnCD";
			this.cmdBurnCD.Size = new System.Drawing.Size(192, 23);
			this.cmdBurnCD.TabIndex = 4;
			this.cmdBurnCD.Text = "Burn Order CD";
			this.cmdBurnCD.Click += new System.EventHandler(this.cmdBurnCD_Click);
			// 
			// gbPrice
			// 
			this.gbPrice.Controls.Add(this.lblSpineEdition);
			this.gbPrice.Controls.Add(this.lblSpineLine);
			this.gbPrice.Controls.Add(this.lblPriceLabel);
			this.gbPrice.Controls.Add(this.lblPrice);
			this.gbPrice.Controls.Add(this.lblPaperPrice);
			this.gbPrice.Controls.Add(this.lblCornersPrice);
			this.gbPrice.Controls.Add(this.lblCoverTextPrice);
			this.gbPrice.Controls.Add(this.lblProductPrice);
			this.gbPrice.Controls.Add(this.label5);
			this.gbPrice.Controls.Add(this.lblPaper);
			this.gbPrice.Controls.Add(this.lblCoverCorners);
			this.gbPrice.Controls.Add(this.lblBlankPages);
			this.gbPrice.Controls.Add(this.lblCoverPage);
			this.gbPrice.Controls.Add(this.lblTotalPictureAdded);
			this.gbPrice.Controls.Add(this.lblProductType);
			this.gbPrice.Controls.Add(this.lblCoverLine2);
			this.gbPrice.Controls.Add(this.lblCoverLine1);
			this.gbPrice.Location = new System.Drawing.Point(16, 72);
			this.gbPrice.Name = "gbPrice";
			this.gbPrice.Size = new System.Drawing.Size(408, 288);
			this.gbPrice.TabIndex = 27;
			this.gbPrice.TabStop = false;
			this.gbPrice.Text = "Price";
			// 
			// lblPriceLabel
			// 
			this.lblPriceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPriceLabel.Location = new System.Drawing.Point(40, 264);
			this.lblPriceLabel.Name = "lblPriceLabel";
			this.lblPriceLabel.Size = new System.Drawing.Size(256, 16);
			this.lblPriceLabel.TabIndex = 41;
			this.lblPriceLabel.Text = "Price";
			this.lblPriceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPrice
			// 
			this.lblPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblPrice.CausesValidation = false;
			this.lblPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPrice.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblPrice.Location = new System.Drawing.Point(304, 264);
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Size = new System.Drawing.Size(80, 16);
			this.lblPrice.TabIndex = 35;
			this.lblPrice.Text = "Price";
			this.lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPaperPrice
			// 
			this.lblPaperPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblPaperPrice.CausesValidation = false;
			this.lblPaperPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPaperPrice.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblPaperPrice.Location = new System.Drawing.Point(320, 216);
			this.lblPaperPrice.Name = "lblPaperPrice";
			this.lblPaperPrice.Size = new System.Drawing.Size(88, 16);
			this.lblPaperPrice.TabIndex = 39;
			this.lblPaperPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCornersPrice
			// 
			this.lblCornersPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblCornersPrice.CausesValidation = false;
			this.lblCornersPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCornersPrice.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblCornersPrice.Location = new System.Drawing.Point(320, 192);
			this.lblCornersPrice.Name = "lblCornersPrice";
			this.lblCornersPrice.Size = new System.Drawing.Size(88, 16);
			this.lblCornersPrice.TabIndex = 38;
			this.lblCornersPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCoverTextPrice
			// 
			this.lblCoverTextPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblCoverTextPrice.CausesValidation = false;
			this.lblCoverTextPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoverTextPrice.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblCoverTextPrice.Location = new System.Drawing.Point(320, 88);
			this.lblCoverTextPrice.Name = "lblCoverTextPrice";
			this.lblCoverTextPrice.Size = new System.Drawing.Size(88, 16);
			this.lblCoverTextPrice.TabIndex = 37;
			this.lblCoverTextPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProductPrice
			// 
			this.lblProductPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblProductPrice.CausesValidation = false;
			this.lblProductPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProductPrice.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblProductPrice.Location = new System.Drawing.Point(320, 20);
			this.lblProductPrice.Name = "lblProductPrice";
			this.lblProductPrice.Size = new System.Drawing.Size(88, 16);
			this.lblProductPrice.TabIndex = 36;
			this.lblProductPrice.Text = "Price";
			this.lblProductPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.CausesValidation = false;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.ForeColor = System.Drawing.SystemColors.InfoText;
			this.label5.Location = new System.Drawing.Point(248, 240);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(152, 16);
			this.label5.TabIndex = 40;
			this.label5.Text = "__________________";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPaper
			// 
			this.lblPaper.AutoSize = true;
			this.lblPaper.BackColor = System.Drawing.Color.Transparent;
			this.lblPaper.CausesValidation = false;
			this.lblPaper.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPaper.Location = new System.Drawing.Point(16, 216);
			this.lblPaper.Name = "lblPaper";
			this.lblPaper.Size = new System.Drawing.Size(140, 16);
			this.lblPaper.TabIndex = 34;
			this.lblPaper.Text = "Paper between pages: No";
			this.lblPaper.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCoverCorners
			// 
			this.lblCoverCorners.AutoSize = true;
			this.lblCoverCorners.BackColor = System.Drawing.Color.Transparent;
			this.lblCoverCorners.CausesValidation = false;
			this.lblCoverCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoverCorners.Location = new System.Drawing.Point(16, 192);
			this.lblCoverCorners.Name = "lblCoverCorners";
			this.lblCoverCorners.Size = new System.Drawing.Size(109, 16);
			this.lblCoverCorners.TabIndex = 33;
			this.lblCoverCorners.Text = "Coners: No Corners";
			this.lblCoverCorners.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblBlankPages
			// 
			this.lblBlankPages.AutoSize = true;
			this.lblBlankPages.BackColor = System.Drawing.Color.Transparent;
			this.lblBlankPages.CausesValidation = false;
			this.lblBlankPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblBlankPages.Location = new System.Drawing.Point(16, 60);
			this.lblBlankPages.Name = "lblBlankPages";
			this.lblBlankPages.Size = new System.Drawing.Size(75, 16);
			this.lblBlankPages.TabIndex = 27;
			this.lblBlankPages.Text = "Blank Page(s)";
			// 
			// lblCoverPage
			// 
			this.lblCoverPage.AutoSize = true;
			this.lblCoverPage.BackColor = System.Drawing.Color.Transparent;
			this.lblCoverPage.CausesValidation = false;
			this.lblCoverPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoverPage.Location = new System.Drawing.Point(16, 88);
			this.lblCoverPage.Name = "lblCoverPage";
			this.lblCoverPage.Size = new System.Drawing.Size(111, 16);
			this.lblCoverPage.TabIndex = 29;
			this.lblCoverPage.Text = "Cover Text Selected";
			this.lblCoverPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTotalPictureAdded
			// 
			this.lblTotalPictureAdded.AutoSize = true;
			this.lblTotalPictureAdded.BackColor = System.Drawing.Color.Transparent;
			this.lblTotalPictureAdded.CausesValidation = false;
			this.lblTotalPictureAdded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotalPictureAdded.Location = new System.Drawing.Point(16, 40);
			this.lblTotalPictureAdded.Name = "lblTotalPictureAdded";
			this.lblTotalPictureAdded.Size = new System.Drawing.Size(69, 16);
			this.lblTotalPictureAdded.TabIndex = 28;
			this.lblTotalPictureAdded.Text = "Photo Space";
			// 
			// lblProductType
			// 
			this.lblProductType.AutoSize = true;
			this.lblProductType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProductType.Location = new System.Drawing.Point(16, 20);
			this.lblProductType.Name = "lblProductType";
			this.lblProductType.Size = new System.Drawing.Size(74, 16);
			this.lblProductType.TabIndex = 32;
			this.lblProductType.Text = "Product Type";
			this.lblProductType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCoverLine2
			// 
			this.lblCoverLine2.AutoSize = true;
			this.lblCoverLine2.CausesValidation = false;
			this.lblCoverLine2.Location = new System.Drawing.Point(16, 128);
			this.lblCoverLine2.Name = "lblCoverLine2";
			this.lblCoverLine2.Size = new System.Drawing.Size(14, 16);
			this.lblCoverLine2.TabIndex = 31;
			this.lblCoverLine2.Text = "2:";
			this.lblCoverLine2.Visible = false;
			// 
			// lblCoverLine1
			// 
			this.lblCoverLine1.AutoSize = true;
			this.lblCoverLine1.CausesValidation = false;
			this.lblCoverLine1.Location = new System.Drawing.Point(16, 108);
			this.lblCoverLine1.Name = "lblCoverLine1";
			this.lblCoverLine1.Size = new System.Drawing.Size(14, 16);
			this.lblCoverLine1.TabIndex = 30;
			this.lblCoverLine1.Text = "1:";
			this.lblCoverLine1.Visible = false;
			// 
			// lblSpineLine
			// 
			this.lblSpineLine.AutoSize = true;
			this.lblSpineLine.CausesValidation = false;
			this.lblSpineLine.Location = new System.Drawing.Point(16, 148);
			this.lblSpineLine.Name = "lblSpineLine";
			this.lblSpineLine.Size = new System.Drawing.Size(14, 16);
			this.lblSpineLine.TabIndex = 42;
			this.lblSpineLine.Text = "3:";
			this.lblSpineLine.Visible = false;
			// 
			// lblSpineEdition
			// 
			this.lblSpineEdition.AutoSize = true;
			this.lblSpineEdition.CausesValidation = false;
			this.lblSpineEdition.Location = new System.Drawing.Point(16, 168);
			this.lblSpineEdition.Name = "lblSpineEdition";
			this.lblSpineEdition.Size = new System.Drawing.Size(14, 16);
			this.lblSpineEdition.TabIndex = 43;
			this.lblSpineEdition.Text = "4:";
			this.lblSpineEdition.Visible = false;
			// 
			// frmOrder
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton = this.cmdCancel;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(722, 407);
			this.Controls.Add(this.gbPrice);
			this.Controls.Add(this.cmdBurnCD);
			this.Controls.Add(this.lblJobID);
			this.Controls.Add(this.pctLogo);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.pctLooknFeel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmOrder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Order";
			this.Load += new System.EventHandler(this.frmOrder_Load);
			this.Invalidated += new InvalidateEventHandler(this.frmOrder_Invalidated);
			this.gbPrice.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private ResourceManager RM 
		{
			get  
			{
				// A new ResourceManager over the "MimeVia.MimeVia" resources of this assembly is
				// created on every access, so each caption lookup builds one.
				return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly() );
			}
		}    

		private void UpdateCulture()
		{
			// Copies the application culture to the UI culture, which decides both the resource
			// strings RM returns and the lang value sent to the price server.
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}  

		//---------------------------------------------------
		#region acessors methods
		//---------------------------------------------------
		private frmMain FM
		{
			get
			{
				return mFormMain;
			} 
		}


		private ArrayList AddressArray
		{
			get
			{
				// Created lazily on first access, so the getter never returns null.
				if(mAddressArray == null)
				{
					mAddressArray = new ArrayList();
				}
				return mAddressArray;
			} 
		}
		//
		# region instance vars
		private frmMain mFormMain; 
		//
		private ArrayList mAddressArray;
		private string mPrimaryAddress;
		//
		private PictureBox pctLooknFeel;
		private Button cmdCancel;
		private Button cmdOk;
		private Label lblJobID;
		private string mAlbumPrice;
		private string mCoverTextPrice;
		private string mCornersPrice;
		private string mPaperPrice;
		private PictureBox pctLogo;
		private OpenFileDialog openFileDialog;
		private GroupBox gbPrice;
		private Label lblPaper;
		private Label lblCoverCorners;
		private Label lblBlankPages;
		private Label lblCoverPage;
		private Label lblTotalPictureAdded;
		private Label lblProductType;
		private Label lblCoverLine2;
		private Label lblCoverLine1;
		private Label lblPrice;
		private Label lblProductPrice;
		private Label lblCornersPrice;
		private Label lblPaperPrice;
		private Label label5;
		private Label lblCoverTextPrice;
		private Label lblPriceLabel;
		private Label lblSpineLine;
		private Label lblSpineEdition;
		private Button cmdBurnCD;		
		private bool mOfflineOrder = false;
		private System.ComponentModel.IContainer components = null;
		#endregion instance vars; variables - member data
		private string PrimaryAddress
		{
			get 
			{
				return mPrimaryAddress;
			}
			set 
			{
				mPrimaryAddress = value;
			}
		}
		internal string AlbumPrice
		{
			get 
			{
				return mAlbumPrice;
			}
			set 
			{
				mAlbumPrice = value;
			}
		}
		internal string CoverTextPrice
		{
			get 
			{
				return mCoverTextPrice;
			}
			set 
			{
				mCoverTextPrice = value;
			}
		}
		internal string CornersPrice
		{
			get 
			{
				return mCornersPrice;
			}
			set 
			{
				mCornersPrice = value;
			}
		}
		internal string PaperPrice
		{
			get 
			{
				return mPaperPrice;
			}
			set 
			{
				mPaperPrice = value;
			}
		}
		#endregion acessors methods

		//-----------------------------------
		// remote fields
		//-----------------------------------
		private void ResetRemoteFields()
		{
			FM.JobID = null;
			FM.Price = null;
		}

		internal bool OfflineOrder
		{
			set 
			{
				mOfflineOrder = value;
			}
			get 
			{
				return mOfflineOrder;
			}
		}

		/// <summary>
		/// Sets up the price-only view: job id, burn and cancel are hidden, and GetPrice(false)
		/// adds display=1 to the request. OK is enabled here; the Load and Invalidated handlers
		/// recompute it from the job id and connectivity when they run.
		/// </summary>
		internal void GetPriceOnly()
		{
			this.Text = RM.GetString("price");
			lblJobID.Visible = false;
			cmdBurnCD.Visible = false;
			cmdCancel.Visible = false;
			cmdOk.Text = RM.GetString("ok");
			OfflineOrder = false;

			// get the price = xml
			this.GetPriceXML();

			// Empty frames are picture space minus pictures added, e.g. 40 spaces with 32 pictures
			// gives 8.
			BuildOrderPage(FM.BrowseView.PictureSpaceInAlbum - FM.Doc.TotalPictureAdded, 
				FM.Doc.PageCount,
				FM.Doc.HasCoverText, FM.Doc.DocID);

			GetPrice(false);

			lblPriceLabel.Text = string.Format("{0}:", RM.GetString("totalprice"));
			lblPrice.Text = FM.Price;
			
			cmdOk.Enabled = true;

			// cover image
			string covericon = FM.DisplayFileName(FM.Doc.DocID, FM.Doc.CoverBinding);
			// Folded card is checked last, so it wins if a document reports both card kinds; the
			// icon is loaded as an embedded resource under this type's namespace.
			if(FM.Doc.IsPostCard)
				covericon = "icons.pcard-order.jpg";
			if(FM.Doc.IsFoldedCard)
				covericon = "icons.fcard-order.jpg";
			pctLooknFeel.Image = new Bitmap(this.GetType(), covericon);
		}

		/// <summary>
		/// GetPriceXML must come before BuildOrderPage, which copies the item prices into labels,
		/// and GetPrice before the labels that read FM.JobID and FM.Price.
		/// </summary>
		internal void GetJobID()
		{
			this.Text = RM.GetString("order");
			OfflineOrder = false;

			// get the price = xml
			this.GetPriceXML();

			BuildOrderPage(FM.BrowseView.PictureSpaceInAlbum - FM.Doc.TotalPictureAdded, 
				FM.Doc.PageCount,
				FM.Doc.HasCoverText, FM.Doc.DocID);

			GetPrice();

			lblJobID.Text = string.Format("{0}: {1}", RM.GetString("jobid"), FM.JobID);
			lblPriceLabel.Text = string.Format("{0}:", RM.GetString("totalprice"));
			lblPrice.Text = FM.Price;
			
			// cover image that fits in
			string covericon = FM.DisplayFileName(FM.Doc.DocID, FM.Doc.CoverBinding);
			if(FM.Doc.IsPostCard)
				covericon = "icons.pcard-order.jpg";
			if(FM.Doc.IsFoldedCard)
				covericon = "icons.fcard-order.jpg";
			pctLooknFeel.Image = new Bitmap(this.GetType(), covericon);
		}
		
		/// <summary>
		/// Rebuilds every summary label; the cover and spine labels are cleared first so text from
		/// a previous call does not remain.
		/// </summary>
		private void BuildOrderPage(int totalPictures, int pageCount, bool hasCoverText, DocIDIndex docID)
		{
			int numberOfPictures 	= totalPictures; 
			int pageIndex0 			= pageCount;
			bool coverTextState 	= hasCoverText;
			//
			int blankPages   			= 0;
			string coverLine1 			= "";
			lblCoverLine1.Text 			= "";
			string coverLine2 			= "";
			lblCoverLine2.Text 			= "";
			BindingIndex coverBinding	= BindingIndex.None;
			string spineLine			= "";
			lblSpineLine.Text 			= "";
			string spineEdition			= "";
			lblSpineEdition.Text 		= "";
			bool PaperBetweenPages 		= false;

			// Leader dots appended after each charged item to run toward its price column.
			System.String dot61 = "......................................................................";
			gbPrice.Text = RM.GetString("price");


			// read correct states
			if(FM.Doc != null && OfflineOrder == false)
			{
				blankPages = FM.Doc.BlankPages;

				coverLine1 			= FM.Doc.CoverLine1;
				coverLine2 			= FM.Doc.CoverLine2;
				coverBinding		= FM.Doc.CoverBinding;

				spineLine 			= FM.Doc.SpineLine;
				spineEdition		= FM.Doc.SpineEdition;

				PaperBetweenPages 	= FM.Doc.PaperBetweenPages;
			}


			// product type
			lblProductType.Text = string.Format("{0} {1}: {2} {3}", FM.AlbumTypeName(docID), pageIndex0, RM.GetString("pages"), dot61);
			lblProductPrice.Text = AlbumPrice;

			// data
			lblTotalPictureAdded.Text = string.Format("{0}: {1:D}", RM.GetString("framesempty"), numberOfPictures);
			if(OfflineOrder)
				lblBlankPages.Text = "";
			else
			lblBlankPages.Text   = string.Format("{0}: {1:D}", RM.GetString("blankpages"), blankPages);

			if(OfflineOrder)
				lblCoverCorners.Text = "";
			else
			{
				// labelText starts as the corners price; only the None case clears it, so any
				// other value keeps the price and appends leader dots. A value matching no case
				// leaves the corners text as it was but still shows the price.
				string coverText  = RM.GetString("nocorners");
				string labelText = CornersPrice;
				switch(FM.Doc.CoverCorners)
				{
					case CoverCornersIndex.None:
						labelText = "";
						coverText = RM.GetString("nocorners");
						lblCoverCorners.Text = string.Format("{0}: {1}", RM.GetString("corners"), coverText );
						break;
					case CoverCornersIndex.RoundGold:
						coverText = RM.GetString("roundgoldcorners");
						lblCoverCorners.Text = string.Format("{0}: {1} {2}", RM.GetString("corners"), coverText, dot61 );
						break;
					case CoverCornersIndex.RoundSilver:
						coverText = RM.GetString("roundsilvercorners");
						lblCoverCorners.Text = string.Format("{0}: {1} {2}", RM.GetString("corners"), coverText, dot61 );
						break;
					case CoverCornersIndex.SquareGold:
						coverText = RM.GetString("squaregoldcorners");
						lblCoverCorners.Text = string.Format("{0}: {1} {2}", RM.GetString("corners"), coverText, dot61 );
						break;
					case CoverCornersIndex.SquareSilver:
						coverText = RM.GetString("squaresilvercorners");
						lblCoverCorners.Text = string.Format("{0}: {1} {2}", RM.GetString("corners"), coverText, dot61 );
						break;
				}
				lblCornersPrice.Text = labelText;
			}

			// lblPaperPrice is written only when paper is chosen.
			if(PaperBetweenPages)
			{
				lblPaper.Text = string.Format("{0}: {1} {2}", RM.GetString("paperinpages"), RM.GetString("yes"), dot61);
				lblPaperPrice.Text = PaperPrice;
			}
			else
				lblPaper.Text = string.Format("{0}: {1}", RM.GetString("paperinpages"), RM.GetString("no"));

			StringBuilder cover =  new StringBuilder();
			cover.Append(RM.GetString("coverpageselected"));
			cover.Append(": ");
			if(coverTextState == false)
			{
				cover.Append(RM.GetString("no"));
			}
			else
			{
				cover.Append(RM.GetString("yes"));
				cover.Append(" ");
				cover.Append(dot61);
				lblCoverTextPrice.Text = CoverTextPrice;
				
				int cl2Top = lblCoverLine1.Location.Y;
				if(coverLine1 != null && coverLine1.Length > 0)
				{
					lblCoverLine1.Text = string.Format("1: {0}", coverLine1);
					lblCoverLine1.Show();
					cl2Top = lblCoverLine2.Location.Y;
				}
				else if(coverLine2 != null && coverLine2.Length > 0)
				{
					lblCoverLine1.Text = "1:";
					lblCoverLine1.Show();
				}
				else
				{
					lblCoverLine1.Hide();
				}
				if(coverLine2 != null && coverLine2.Length > 0)
				{
					lblCoverLine2.Text = string.Format("2: {0}", coverLine2);
					lblCoverLine2.Show();
					cl2Top = lblSpineLine.Location.Y;
				}
				else
				{
					lblCoverLine2.Hide();
				}

				// spine
				if(FM.CoverHasSpine(coverBinding))
				{
					if(spineLine != null && spineLine.Length > 0)
					{
						lblSpineLine.Top = cl2Top;
						lblSpineLine.Text = string.Format("{0}: {1}", RM.GetString("spinetext"), spineLine);
						lblSpineLine.Show();
						cl2Top += 20;
					}
					else
					{
						lblSpineLine.Hide();
					}
					if(spineEdition != null && spineEdition.Length > 0)
					{
						lblSpineEdition.Top = cl2Top;
						lblSpineEdition.Text = string.Format("{0}: {1}", RM.GetString("spineedition"), spineEdition);
						lblSpineEdition.Show();
					}
					else
					{
						lblSpineEdition.Hide();
					}
				}
			}
			lblCoverPage.Text = cover.ToString();
		}		
		private void GetPrice()
		{
			GetPrice(true);
		}

		/// <summary>
		/// Clears FM.Price and FM.JobID before the request, so any failure leaves them empty and
		/// the OK check on a job id longer than four characters fails.
		/// </summary>
		private void GetPrice(bool bGetJobId)
		{
			// Lets pending paint messages run before the download blocks the UI thread.
			Application.DoEvents();
			FM.Price = "";
			FM.JobID = "";

			using(WebClient client = new WebClient())
			{
				Cursor = Cursors.WaitCursor;
				try
				{
					StringBuilder destURL = new StringBuilder();
					string protocol = @"http";
					// Config settings override the built-in defaults; an empty vendor falls back
					// to the registry value.
					string host = (ConfigurationSettings.AppSettings["orderhost"] != null)? ConfigurationSettings.AppSettings["orderhost"]: @"secure.orders.example";
					string path = (ConfigurationSettings.AppSettings["get_price"] != null)? ConfigurationSettings.AppSettings["get_price"]: "get_price.php";
					string vendor = (ConfigurationSettings.AppSettings["vendor"] != null)? ConfigurationSettings.AppSettings["vendor"]: @"";
					if(vendor == null || (vendor != null && vendor.Length < 1))
						vendor = (string)FM.GetRegValue(@"vendor");
					string subVendor = (string)FM.GetRegValue(@"subvendor");
					string lang = Thread.CurrentThread.CurrentUICulture.Name;

					string[] versions = Application.ProductVersion.Split('.');
					string build = versions[2];
					string pcode = string.Format("{0:D}", FM.Doc.DocID);
					// Albums send their cover manifest name; other products send "0".
					string cover = FM.Doc.IsAlbum ?  FM.Doc.CoverManifestName : "0";
					string covertext = FM.Doc.HasCoverText ? "1" : "0";
					string corners = @"None";
					switch(FM.Doc.CoverCorners)
					{
						case CoverCornersIndex.RoundGold:
							corners = @"RoundGold";
							break;
						case CoverCornersIndex.RoundSilver:
							corners = @"RoundSilver";
							break;
						case CoverCornersIndex.SquareGold:
							corners = @"SquareGold";
							break;
						case CoverCornersIndex.SquareSilver:
							corners = @"SquareSilver";
							break;
						default:
						break;
					}
										
					destURL.Append(protocol);
					destURL.Append(@"://");
					destURL.Append(host);
					destURL.Append(@"/");
					destURL.Append(path);
					destURL.Append(@"?");

					destURL.Append(@"pcode=");
					destURL.Append(pcode);
					destURL.Append(@"&");
					destURL.Append(@"vendor=");
					destURL.Append(vendor);
					destURL.Append(@"&");
					destURL.Append(@"subvendor=");
					destURL.Append(subVendor);
					destURL.Append(@"&");
					destURL.Append(@"build=");
					destURL.Append(build);
					destURL.Append(@"&");
					destURL.Append(@"lang=");
					destURL.Append(lang);

					// Only the display parameter is conditional; the "&" after it is appended in
					// both cases, giving e.g. "...lang=en-US&display=1&cover=..." or
					// "...lang=en-US&cover=...".
					if(!bGetJobId)
						destURL.Append(@"&display=1");
						
						destURL.Append(@"&");
					destURL.Append(@"cover=");
					destURL.Append(cover);
					destURL.Append(@"&");
					destURL.Append(@"covertext=");
					destURL.Append(covertext);
					destURL.Append(@"&");
					destURL.Append(@"corners=");
					destURL.Append(corners);
					destURL.Append(@"&");
					destURL.Append(@"paper=");
					if(FM.Doc.PaperBetweenPages)
						destURL.Append(@"1");
					else
						destURL.Append(@"0");
					destURL.Append(@"&");
					destURL.Append(@"store=editor");

					byte[] buff = client.DownloadData(destURL.ToString());

					// The reply is decoded as ASCII.
					string sResponse = Encoding.ASCII.GetString(buff);

					// A "-1" reply or one starting with "*" is reported to the user, but
					// processing continues; such replies hold no "|", so JobID and Price stay
					// empty.
					if(sResponse == "-1")
					{
						MessageBox.Show(this, 
							string.Format("{0} (CODE={1})", RM.GetString("errororder"), sResponse), 
							RM.GetString("error") + " fO-GP1001");
					}
					if(sResponse.StartsWith(@"*"))
					{
						MessageBox.Show(this, 
							string.Format("{0}\r\n({1})", RM.GetString("errororder"), sResponse), 
							RM.GetString("error") + " fO-GP1002");
					}
				
					// A reply of "12345|19.95" sets JobID to "12345" and Price to "19.95";
					// Invalidate(true) then raises Invalidated, which re-evaluates the OK button.
					string[] responses = sResponse.Split('|');
					if(responses.Length>1)
					{
						FM.JobID = responses[0];
						FM.Price = responses[1];

						Cursor = Cursors.Default;
						Invalidate(true);
					}
				}
				catch (WebException wex) 
				{
					Cursor = Cursors.Default;
					FM.DisplayWebException(wex, "fO-GP");
				}
				finally 
				{
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Each button only hides the form; its DialogResult (Retry, OK or Cancel) tells a modal
		/// caller which one ended the dialog.
		/// </summary>
		private void cmdBurnCD_Click(object sender, EventArgs e)
		{
			Hide();
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			Hide();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Skipped while hidden. OK is enabled only when connected and the job id is longer than
		/// four characters, e.g. "12345" enables it and "1234" does not. The orange colours are set
		/// when enabled and are not reset if it later disables.
		/// </summary>
		private void frmOrder_Invalidated(object sender, InvalidateEventArgs e)
		{
			if(Visible == false)
				return;

			cmdOk.Enabled = frmMain.IsConnected() && FM.JobID != null && FM.JobID.Length > 4;
			if(cmdOk.Enabled)
			{
				cmdOk.BackColor = Color.Orange;
				cmdOk.ForeColor = Color.Black;
			}
		}

		private void frmOrder_Load(object sender, EventArgs e)
		{
			// Same check as the Invalidated handler, applied when the form first loads.
			cmdOk.Enabled = frmMain.IsConnected() && FM.JobID != null && FM.JobID.Length > 4;
			if(cmdOk.Enabled)
			{
				cmdOk.BackColor = Color.Orange;
				cmdOk.ForeColor = Color.Black;
			}
		}

		/// <summary>
		/// The four item prices are cleared first, so any attribute missing from the reply leaves
		/// its price empty.
		/// </summary>
		private void GetPriceXML()
		{
			this.AlbumPrice = "";
			this.CornersPrice= "";
			this.CoverTextPrice= "";
			this.PaperPrice= "";
			// save temp file
			string filepath = string.Format(@"{0}dummy.xml", Path.GetTempPath());
			SaveDummyOrderXML(filepath);

			if(File.Exists(filepath))
			{
				FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs);
				string orderXML = sr.ReadToEnd();
				fs.Flush();
				sr.Close();
				fs.Close();

				// base-64 order xml
				string base64Order = Convert.ToBase64String(Encoding.Default.GetBytes(orderXML));

				OfflineUpload upload = new OfflineUpload(FM, filepath);
				if(upload != null)
				{
					// load the order
					upload.LoadOrderXml();
					// The document's current cover, cover text, corners and paper choices are set
					// on the upload after loading the order XML, so these are the options the
					// returned prices reflect.
					upload.CoverManifestName 	= FM.Doc.CoverManifestName;
					upload.HasCoverText 		= FM.Doc.HasCoverText;
					upload.CoverCorners 		= FM.Doc.CoverCorners;
					upload.PaperBetweenPages 	= FM.Doc.PaperBetweenPages;
					string response = upload.GetPriceXML(base64Order, false);
				
					// The reply is '|'-separated, and its third segment is base-64 XML; with two
					// segments or fewer no prices are read.
					string[] segments0 = response.Split('|');
					if(segments0.Length > 2)
					{
						string response0 = Encoding.Default.GetString(Convert.FromBase64String(segments0[2]));
						
						this.parseResponseXML(response0);
					}
				}
				Application.DoEvents();
				File.Delete(filepath);
			}
		}

		private void parseResponseXML(string response)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while parsing.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(response);
			XmlNode priceNode = xmlDoc.DocumentElement;

			// Only the root element's attributes are read, each overwriting its price only when
			// present: <price album="29.95" paper="3.00"/> sets two prices and leaves the other
			// two empty.
			if(priceNode.Attributes["album"] != null)
				AlbumPrice = priceNode.Attributes["album"].Value;
			if(priceNode.Attributes["covertext"] != null)
				CoverTextPrice = priceNode.Attributes["covertext"].Value;
			if(priceNode.Attributes["corners"] != null)
				CornersPrice = priceNode.Attributes["corners"].Value;
			if(priceNode.Attributes["paper"] != null)
				PaperPrice = priceNode.Attributes["paper"].Value;
		}


		/// <summary>
		/// Writes a placeholder order used only for pricing, with job id "99999", quantity 1 and
		/// fixed name and address values. Only the build, document type, email, language, vendor
		/// ids and GUID come from the program. It returns true once writing completes; write errors
		/// propagate.
		/// </summary>
		private bool SaveDummyOrderXML(string filepath)
		{
			// A null encoding makes XmlTextWriter write UTF-8.
			XmlTextWriter xmlTW = new XmlTextWriter(filepath, null);

			// set some formatting
			xmlTW.Formatting = Formatting.Indented;
			xmlTW.Indentation = 3;
			xmlTW.Namespaces = true;

			xmlTW.WriteStartDocument();

			xmlTW.WriteStartElement("pflorder", "");
			xmlTW.WriteAttributeString("build", FM.Doc.BuildID.ToString());
			xmlTW.WriteAttributeString("type", string.Format("{0:D}", FM.Doc.DocID)); 
			xmlTW.WriteAttributeString("jobid", "99999");
			string email = (FM.Email != null)?FM.Email:"";
			// Emails shorter than five characters, including an empty one, are replaced by
			// "offline".
			if(email.Length < 5)
				email = "offline";
			xmlTW.WriteAttributeString("email", email);
			string lang = Thread.CurrentThread.CurrentUICulture.Name;
			xmlTW.WriteAttributeString("lang", lang);

			string vendor = (ConfigurationSettings.AppSettings["vendor"] != null)? ConfigurationSettings.AppSettings["vendor"]: @"";
			if(vendor == null || (vendor != null && vendor.Length < 1))
				vendor = (string)FM.GetRegValue(@"vendor");
			string subVendor = (string)FM.GetRegValue(@"subvendor");
			xmlTW.WriteAttributeString("vid", vendor);
			xmlTW.WriteAttributeString("svid", subVendor);
			// Without a GUID the literal text "{0}" is written; no formatting is applied to it.
			xmlTW.WriteAttributeString("guid", FM.GUID != null? FM.GUID: "{0}");

			// primary
			xmlTW.WriteStartElement("primary", "");
			{
				xmlTW.WriteAttributeString("firstname", "First");
				xmlTW.WriteAttributeString("initials", "");
				xmlTW.WriteAttributeString("lastname", "Last");
				xmlTW.WriteAttributeString("address1", "Address 1");
				xmlTW.WriteAttributeString("address2", "");
				xmlTW.WriteAttributeString("city", "Uccle");
				xmlTW.WriteAttributeString("state", "");
				xmlTW.WriteAttributeString("postal", "1180");
				xmlTW.WriteAttributeString("country", "Belgium");
				xmlTW.WriteAttributeString("phone1", "");
				xmlTW.WriteAttributeString("birthday", "");
			}
			xmlTW.WriteEndElement(); //primary

			// deliver
			xmlTW.WriteStartElement("deliver", "");
			{
				xmlTW.WriteAttributeString("quantity", string.Format("{0:D}", 1));
				xmlTW.WriteAttributeString("firstname", "First");
				xmlTW.WriteAttributeString("initials", "");
				xmlTW.WriteAttributeString("lastname", "Last");
				xmlTW.WriteAttributeString("address1", "Address 1");
				xmlTW.WriteAttributeString("address2", "");
				xmlTW.WriteAttributeString("city", "Uccle");
				xmlTW.WriteAttributeString("state", "");
				xmlTW.WriteAttributeString("postal", "1180");
				xmlTW.WriteAttributeString("country", "Belgium");
				xmlTW.WriteAttributeString("phone1", "");
				xmlTW.WriteAttributeString("giftnote", "");
				xmlTW.WriteAttributeString("delivery", "post");
			}
			xmlTW.WriteEndElement(); //deliver

			xmlTW.WriteEndElement(); //pflorder			
			xmlTW.WriteEndDocument();
			xmlTW.Flush();
			xmlTW.Close();
			return true;
		}
	}
}
