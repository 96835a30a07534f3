using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Text;
using MimeVia;
using AxSHDocVw;
using ExpTreeLib;  // TreeView for Address

namespace MimeVia
{
	internal partial class frmSpread : System.Windows.Forms.Form, System.IDisposable
	{
		private		frmMain					mFormMain ;
		private		DocIDIndex				mDocID ;
		private		DocIDIndex 				mNewDocID ;
		private		System.Windows.Forms.SaveFileDialog		saveDialog ;
		private		System.Windows.Forms.Panel				pnlSpread ;
		private		System.Windows.Forms.Panel				pnlNavRegion ;
		private		System.Windows.Forms.Button				cmdHome ;
		private		System.Windows.Forms.Button				cmdBack ;
		private		System.Windows.Forms.Label				lblSpread ;
		private		System.Windows.Forms.Button				cmdNext ;
		private		System.Windows.Forms.Button				cmdEnd ;
		private		System.Windows.Forms.Panel				pnlAssistant ;
		private		System.Windows.Forms.Label				assistantLabel ;
		private		AxSHDocVw.AxWebBrowser					axWebAssistant ;
		private		System.Windows.Forms.Button				cmdShowHideAssistant ;
		private		System.Windows.Forms.ToolBar			tlbExpert ;
		private		System.Windows.Forms.ImageList			imgList ;
		private		System.Windows.Forms.ToolBarButton		tlbexMoveToBack ;
		private		System.Windows.Forms.ToolBarButton		tlbexMoveToFront ;
		private		System.Windows.Forms.ToolBarButton		tlbexAddPhoto ;
		private		System.Windows.Forms.ToolBarButton		tlbexAddText ;
		private		System.Windows.Forms.ToolBarButton		tlbexGrid ;
		private		System.Windows.Forms.ToolBarButton		tlbexExpertMode ;
		private		System.Windows.Forms.ToolBarButton		tlbexSep2 ;
		private		System.Windows.Forms.ToolBarButton		tlbexSep3 ;
		private		System.Windows.Forms.ToolBarButton		tlbexSep4 ;
		private		System.Windows.Forms.ToolBarButton		tlbexSep5 ;
		private		System.Windows.Forms.ToolBarButton		tlbexSep1 ;
		private		System.Windows.Forms.ToolBarButton		tlbexSep0 ;
		private		System.Windows.Forms.ToolBarButton		tlbexPreview ;
		private		System.Windows.Forms.CheckBox			cmdPaperInPages ;
		private		System.Windows.Forms.Button				cmdPhotoText ;
		private		System.Windows.Forms.Button				cmdPhotoOnly ;
		private		System.Windows.Forms.Button				cmdTextOnly ;
		private		System.Windows.Forms.ToolTip			toolTipPhotoText ;
		private		System.Windows.Forms.ToolTip			toolTipPhotoOnly ;
		private		System.Windows.Forms.ToolTip			toolTipTextOnly ;
		private		Assistant				mAssistant ;
		private		bool					mSaveBackgroundInABM = true ;
        private bool useHTTPs = false;
        private int mHTTPErrorCount = 0 ;

		private		bool					mDisplayLandscape = false ;

		private		bool					mNeedsSaving = false ;
		private		bool     				mIsDirty = true ;   // first draw should be a full draw
		
		private		bool					mOfflineOrder = false ;
		private		bool					mUploading = false ;
        private     bool                    mSaving = false;
		private		bool					mIsV30Document = false ;
		private		bool					mIsUnsupported = false ;
		private		bool					mShowCoverNotAvailable = false ;
		
		private		frmUploadProgress		mActiveProgress = null ;
		
		//	187			Start year for cal can't be the current year

		private		int						mStartYear = DateTime.Now.Year+1 ;
		private		int						mStartMonth = 1 ;
		private		int						mStartWeekday = 0 ;
		private     int 					mCardSetCount = 10 ;
		private		int						mCardSetMultiplier = 1 ;
		private		int						mPagesPerUnit = 1 ;
		
		private		string					mOptionPriceAlbum = "" ;
		private		string					mOptionPricePaper = "" ;
		private		string					mOptionPriceCoverText = "" ;
		private		string					mOptionPriceCoverCorners = "" ;
		private		int						mHidePopupValue = 0 ;
		private		bool					mCoverRequired = false ;
		
		private		bool					mPreviewMode = false ;
		private		bool					mToolBarVisible = true ;
		private		bool					mBrowseVisible = true ;
		private		bool					mExpertMode = false ;
		private		bool					mShowGrid = false ;
		private		bool					mPreventRedraw = false ;
		private		bool					mAddPhotoWarning = true ;
		private		bool					mLayoutExpertModePopup = true ;
		private		bool					mPlacePhotoExpertModePopup = true ;
		private		bool					mCoverCornersTabPopup = true ;

		private		string					mCoverLabel = "" ;
		private		string					mCoverProxy = "" ;
		private		CoverFoilIndex			mCoverFoilColor = CoverFoilIndex.Gold ;
		private		byte					mCoverLine1Encoding = 0 ;
		private		byte					mCoverLine2Encoding = 0 ;
		private		CoverCornersIndex		mCoverCorners = CoverCornersIndex.None ;
		private		string					mCoverFont = "" ;
		private		string					mCoverLine1 = "" ;
		private		string					mCoverLine2 = "" ;
		private		double					mCoverLine1FontHeight = 7.0 ;
		private		double					mCoverLine2FontHeight = 5.0 ;
		
		private		byte					mSpineLineEncoding = 0 ;
		private		byte					mSpineEditionEncoding = 0 ;
		private		string					mSpineLine = "" ;
		private		string					mSpineEdition = "" ;
		private		BindingIndex			mCoverBinding = BindingIndex.None ;
		private		bool					mPaperBetweenPages = false ;
		private		string					mCoverManifestName = null ;

		private		Page					mSavedLeft = null ;
		private		Page					mWorkingLeft = null ;

		private		Page					mSavedRight = null ;
		private		Page					mWorkingRight = null ;
		
		private		int						mTotalPictureAdded = 0 ;
		private		int						mLoadedPageCount = 0 ;

		private		int						mThumbWidth = 320 ;	// thumbnail dimension in AssetsManifest
		private		int						mThumbHeight = 320 ;

		private		string					mFileName = null ;
		private		System.ComponentModel.IContainer	components = null ;
		
		internal		frmSpread( System.Windows.Forms.Form main )
		{
			mFormMain = main as frmMain ;
			
			InitializeComponent();

			SetStyle( System.Windows.Forms.ControlStyles.DoubleBuffer, true ) ;
			SetStyle( System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true ) ;
			SetStyle( System.Windows.Forms.ControlStyles.UserPaint, true ) ;
			
			// filled (Dock in frmSpread_Load), not maximized: Mono shows a maximized MDI child's parent menu
			// as a copy made once (MdiWindowManager.MaximizedMenu) that never follows EnableMenus/UpdateMenus
			FormBorderStyle = FormBorderStyle.None ;
    		ControlBox = false ;
    		
    		saveDialog.AddExtension = true ;
    		saveDialog.Filter = string.Format ("{0} (*.abm)|*.abm", RM.GetString("album") ) ;
			UpdateUI();
			
			FM.Instance++;

		}

		~frmSpread()
		{
			this.Dispose( false ) ;
		}
		public new void Dispose()
		{
			this.Dispose(true) ;
		}
		protected override void Dispose(bool disposing)
		{
			if (Assistant != null)
				Assistant.Dispose() ;
			if( disposing )
			{
				GC.SuppressFinalize(this);
			}
			if(components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSpread));
			this.saveDialog = new System.Windows.Forms.SaveFileDialog();
			this.pnlSpread = new System.Windows.Forms.Panel();
			this.pnlAssistant = new System.Windows.Forms.Panel();
			this.axWebAssistant = new AxSHDocVw.AxWebBrowser();
			this.assistantLabel = new System.Windows.Forms.Label();
			this.pnlNavRegion = new System.Windows.Forms.Panel();
			this.cmdTextOnly = new System.Windows.Forms.Button();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.cmdPhotoOnly = new System.Windows.Forms.Button();
			this.cmdPhotoText = new System.Windows.Forms.Button();
			this.cmdShowHideAssistant = new System.Windows.Forms.Button();
			this.cmdPaperInPages = new System.Windows.Forms.CheckBox();
			this.cmdHome = new System.Windows.Forms.Button();
			this.cmdBack = new System.Windows.Forms.Button();
			this.lblSpread = new System.Windows.Forms.Label();
			this.cmdNext = new System.Windows.Forms.Button();
			this.cmdEnd = new System.Windows.Forms.Button();
			this.tlbExpert = new System.Windows.Forms.ToolBar();
			this.tlbexPreview = new System.Windows.Forms.ToolBarButton();
			this.tlbexSep0 = new System.Windows.Forms.ToolBarButton();
			this.tlbexExpertMode = new System.Windows.Forms.ToolBarButton();
			this.tlbexSep1 = new System.Windows.Forms.ToolBarButton();
			this.tlbexAddPhoto = new System.Windows.Forms.ToolBarButton();
			this.tlbexSep2 = new System.Windows.Forms.ToolBarButton();
			this.tlbexAddText = new System.Windows.Forms.ToolBarButton();
			this.tlbexSep3 = new System.Windows.Forms.ToolBarButton();
			this.tlbexMoveToBack = new System.Windows.Forms.ToolBarButton();
			this.tlbexSep4 = new System.Windows.Forms.ToolBarButton();
			this.tlbexMoveToFront = new System.Windows.Forms.ToolBarButton();
			this.tlbexSep5 = new System.Windows.Forms.ToolBarButton();
			this.tlbexGrid = new System.Windows.Forms.ToolBarButton();
			this.toolTipPhotoText = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipPhotoOnly = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipTextOnly = new System.Windows.Forms.ToolTip(this.components);
			this.pnlAssistant.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebAssistant)).BeginInit();
			this.pnlNavRegion.SuspendLayout();
			this.SuspendLayout();
			// 
			// saveDialog
			// 
			this.saveDialog.DefaultExt = "abm";
			this.saveDialog.Filter = "Album File|*.abm";
			this.saveDialog.ShowHelp = true;
			this.saveDialog.Title = "Save Album File";
			// 
			// pnlSpread
			// 
			this.pnlSpread.BackColor = System.Drawing.Color.AliceBlue;
			this.pnlSpread.CausesValidation = false;
			this.pnlSpread.Location = new System.Drawing.Point(0, 30);
			this.pnlSpread.Name = "pnlSpread";
			this.pnlSpread.Size = new System.Drawing.Size(500, 500);
			this.pnlSpread.TabIndex = 0;
			this.pnlSpread.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.pnlSpread_Invalidated);
			this.pnlSpread.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSpread_Paint);
			// 
			// pnlAssistant
			// 
			this.pnlAssistant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlAssistant.CausesValidation = false;
			this.pnlAssistant.Controls.Add(this.axWebAssistant);
			this.pnlAssistant.Controls.Add(this.assistantLabel);
			this.pnlAssistant.Location = new System.Drawing.Point(495, 30);
			this.pnlAssistant.Name = "pnlAssistant";
			this.pnlAssistant.Size = new System.Drawing.Size(300, 500);
			this.pnlAssistant.TabIndex = 0;
			this.pnlAssistant.Visible = false;
			this.pnlAssistant.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.pnlAssistant_Invalidated);
			// 
			// axWebAssistant
			// 
			this.axWebAssistant.CausesValidation = false;
			this.axWebAssistant.ContainingControl = this;
			this.axWebAssistant.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.axWebAssistant.Enabled = true;
			this.axWebAssistant.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.axWebAssistant.Location = new System.Drawing.Point(0, 4);
			this.axWebAssistant.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebAssistant.OcxState")));
			this.axWebAssistant.Size = new System.Drawing.Size(300, 496);
			this.axWebAssistant.TabIndex = 1;
			this.axWebAssistant.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.axWebAssistant_DocumentComplete);
			// 
			// assistantLabel
			// 
			this.assistantLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.assistantLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(175)), ((System.Byte)(22)));
			this.assistantLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.assistantLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.assistantLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.assistantLabel.Image = ((System.Drawing.Image)(resources.GetObject("assistantLabel.Image")));
			this.assistantLabel.Location = new System.Drawing.Point(0, 0);
			this.assistantLabel.Name = "assistantLabel";
			this.assistantLabel.Size = new System.Drawing.Size(300, 36);
			this.assistantLabel.TabIndex = 0;
			this.assistantLabel.Text = "Assistant";
			this.assistantLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.assistantLabel.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.assistantLabel_Invalidated);
			// 
			// pnlNavRegion
			// 
			this.pnlNavRegion.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(243)), ((System.Byte)(225)));
			this.pnlNavRegion.CausesValidation = false;
			this.pnlNavRegion.Controls.Add(this.cmdTextOnly);
			this.pnlNavRegion.Controls.Add(this.cmdPhotoOnly);
			this.pnlNavRegion.Controls.Add(this.cmdPhotoText);
			this.pnlNavRegion.Controls.Add(this.cmdShowHideAssistant);
			this.pnlNavRegion.Controls.Add(this.cmdPaperInPages);
			this.pnlNavRegion.Controls.Add(this.cmdHome);
			this.pnlNavRegion.Controls.Add(this.cmdBack);
			this.pnlNavRegion.Controls.Add(this.lblSpread);
			this.pnlNavRegion.Controls.Add(this.cmdNext);
			this.pnlNavRegion.Controls.Add(this.cmdEnd);
			this.pnlNavRegion.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlNavRegion.Location = new System.Drawing.Point(0, 534);
			this.pnlNavRegion.Name = "pnlNavRegion";
			this.pnlNavRegion.Size = new System.Drawing.Size(794, 34);
			this.pnlNavRegion.TabIndex = 27;
			this.pnlNavRegion.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.pnlNavRegion_Invalidated);
			// 
			// cmdTextOnly
			// 
			this.cmdTextOnly.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdTextOnly.BackColor = System.Drawing.SystemColors.Control;
			this.cmdTextOnly.ImageIndex = 12;
			this.cmdTextOnly.ImageList = this.imgList;
			this.cmdTextOnly.Location = new System.Drawing.Point(120, 0);
			this.cmdTextOnly.Name = "cmdTextOnly";
			this.cmdTextOnly.Size = new System.Drawing.Size(40, 26);
			this.cmdTextOnly.TabIndex = 10;
			this.cmdTextOnly.Visible = false;
			this.cmdTextOnly.Click += new System.EventHandler(this.cmdTextOnly_Click);
			// 
			// imgList
			// 
			this.imgList.ImageSize = new System.Drawing.Size(16, 16);
			this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
			this.imgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmdPhotoOnly
			// 
			this.cmdPhotoOnly.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdPhotoOnly.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPhotoOnly.ImageIndex = 11;
			this.cmdPhotoOnly.ImageList = this.imgList;
			this.cmdPhotoOnly.Location = new System.Drawing.Point(72, 0);
			this.cmdPhotoOnly.Name = "cmdPhotoOnly";
			this.cmdPhotoOnly.Size = new System.Drawing.Size(40, 26);
			this.cmdPhotoOnly.TabIndex = 9;
			this.cmdPhotoOnly.Visible = false;
			this.cmdPhotoOnly.Click += new System.EventHandler(this.cmdPhotoOnly_Click);
			// 
			// cmdPhotoText
			// 
			this.cmdPhotoText.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdPhotoText.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPhotoText.ImageIndex = 10;
			this.cmdPhotoText.ImageList = this.imgList;
			this.cmdPhotoText.Location = new System.Drawing.Point(24, 0);
			this.cmdPhotoText.Name = "cmdPhotoText";
			this.cmdPhotoText.Size = new System.Drawing.Size(40, 26);
			this.cmdPhotoText.TabIndex = 8;
			this.cmdPhotoText.Visible = false;
			this.cmdPhotoText.Click += new System.EventHandler(this.cmdPhotoText_Click);
			// 
			// cmdShowHideAssistant
			// 
			this.cmdShowHideAssistant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdShowHideAssistant.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(175)), ((System.Byte)(22)));
			this.cmdShowHideAssistant.CausesValidation = false;
			this.cmdShowHideAssistant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdShowHideAssistant.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdShowHideAssistant.Location = new System.Drawing.Point(688, 5);
			this.cmdShowHideAssistant.Name = "cmdShowHideAssistant";
			this.cmdShowHideAssistant.Size = new System.Drawing.Size(98, 24);
			this.cmdShowHideAssistant.TabIndex = 6;
			this.cmdShowHideAssistant.Text = "Assistant Hide";
			this.cmdShowHideAssistant.Click += new System.EventHandler(this.cmdShowHideAssistant_Click);
			// 
			// cmdPaperInPages
			// 
			this.cmdPaperInPages.BackColor = System.Drawing.Color.Transparent;
			this.cmdPaperInPages.CausesValidation = false;
			this.cmdPaperInPages.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cmdPaperInPages.Location = new System.Drawing.Point(5, 4);
			this.cmdPaperInPages.Name = "cmdPaperInPages";
			this.cmdPaperInPages.Size = new System.Drawing.Size(163, 24);
			this.cmdPaperInPages.TabIndex = 0;
			this.cmdPaperInPages.Text = "Paper between pages";
			this.cmdPaperInPages.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cmdPaperInPages.Click += new System.EventHandler(this.cmdPaperInPages_Click);
			// 
			// cmdHome
			// 
			this.cmdHome.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdHome.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(243)), ((System.Byte)(225)));
			this.cmdHome.CausesValidation = false;
			this.cmdHome.Location = new System.Drawing.Point(184, 4);
			this.cmdHome.Name = "cmdHome";
			this.cmdHome.Size = new System.Drawing.Size(80, 24);
			this.cmdHome.TabIndex = 1;
			this.cmdHome.Text = "Home";
			this.cmdHome.Click += new System.EventHandler(this.cmdHome_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdBack.CausesValidation = false;
			this.cmdBack.Location = new System.Drawing.Point(272, 4);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Size = new System.Drawing.Size(80, 24);
			this.cmdBack.TabIndex = 2;
			this.cmdBack.Tag = "";
			this.cmdBack.Text = "Back";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// lblSpread
			// 
			this.lblSpread.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.lblSpread.AutoSize = true;
			this.lblSpread.BackColor = System.Drawing.Color.Transparent;
			this.lblSpread.CausesValidation = false;
			this.lblSpread.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSpread.Location = new System.Drawing.Point(360, 5);
			this.lblSpread.Name = "lblSpread";
			this.lblSpread.Size = new System.Drawing.Size(35, 16);
			this.lblSpread.TabIndex = 0;
			this.lblSpread.Text = "Cover";
			this.lblSpread.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdNext
			// 
			this.cmdNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdNext.CausesValidation = false;
			this.cmdNext.Location = new System.Drawing.Point(413, 4);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Size = new System.Drawing.Size(80, 24);
			this.cmdNext.TabIndex = 3;
			this.cmdNext.Text = "Next";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdEnd
			// 
			this.cmdEnd.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdEnd.CausesValidation = false;
			this.cmdEnd.Location = new System.Drawing.Point(501, 4);
			this.cmdEnd.Name = "cmdEnd";
			this.cmdEnd.Size = new System.Drawing.Size(80, 24);
			this.cmdEnd.TabIndex = 4;
			this.cmdEnd.Text = "End";
			this.cmdEnd.Click += new System.EventHandler(this.cmdEnd_Click);
			// 
			// tlbExpert
			// 
			this.tlbExpert.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tlbExpert.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                          this.tlbexPreview,
                                                                                          this.tlbexSep0,
                                                                                          this.tlbexExpertMode,
                                                                                          this.tlbexSep1,
                                                                                          this.tlbexAddPhoto,
                                                                                          this.tlbexSep2,
                                                                                          this.tlbexAddText,
                                                                                          this.tlbexSep3,
                                                                                          this.tlbexMoveToBack,
                                                                                          this.tlbexSep4,
                                                                                          this.tlbexMoveToFront,
                                                                                          this.tlbexSep5,
                                                                                          this.tlbexGrid});
			this.tlbExpert.DropDownArrows = true;
			this.tlbExpert.ImageList = this.imgList;
			this.tlbExpert.Location = new System.Drawing.Point(0, 0);
			this.tlbExpert.Name = "tlbExpert";
			this.tlbExpert.ShowToolTips = true;
			this.tlbExpert.Size = new System.Drawing.Size(794, 29);
			this.tlbExpert.TabIndex = 28;
			this.tlbExpert.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tlbExpert.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbExpert_ButtonClick);
			// 
			// tlbexPreview
			// 
			this.tlbexPreview.ImageIndex = 8;
			this.tlbexPreview.Tag = "Preview";
			this.tlbexPreview.Text = "Preview";
			this.tlbexPreview.ToolTipText = "Preview";
			// 
			// tlbexSep0
			// 
			this.tlbexSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbexExpertMode
			// 
			this.tlbexExpertMode.ImageIndex = 0;
			this.tlbexExpertMode.Tag = "ExpertMode";
			this.tlbexExpertMode.Text = "Expert Mode";
			this.tlbexExpertMode.ToolTipText = "Expert Mode";
			// 
			// tlbexSep1
			// 
			this.tlbexSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbexAddPhoto
			// 
			this.tlbexAddPhoto.ImageIndex = 4;
			this.tlbexAddPhoto.Tag = "AddPhoto";
			this.tlbexAddPhoto.ToolTipText = "Add Photo Frame";
			// 
			// tlbexSep2
			// 
			this.tlbexSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbexAddText
			// 
			this.tlbexAddText.ImageIndex = 5;
			this.tlbexAddText.Tag = "AddText";
			this.tlbexAddText.ToolTipText = "Add Text Frame";
			// 
			// tlbexSep3
			// 
			this.tlbexSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbexMoveToBack
			// 
			this.tlbexMoveToBack.ImageIndex = 2;
			this.tlbexMoveToBack.Tag = "MoveToBack";
			this.tlbexMoveToBack.ToolTipText = "Move To Back";
			// 
			// tlbexSep4
			// 
			this.tlbexSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbexMoveToFront
			// 
			this.tlbexMoveToFront.ImageIndex = 3;
			this.tlbexMoveToFront.Tag = "MoveToFront";
			this.tlbexMoveToFront.ToolTipText = "Move To Front";
			// 
			// tlbexSep5
			// 
			this.tlbexSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbexGrid
			// 
			this.tlbexGrid.ImageIndex = 6;
			this.tlbexGrid.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tlbexGrid.Tag = "Grid";
			this.tlbexGrid.ToolTipText = "Hide Grid";
			// 
			// frmSpread
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(794, 568);
			this.ControlBox = false;
			this.Controls.Add(this.tlbExpert);
			this.Controls.Add(this.pnlAssistant);
			this.Controls.Add(this.pnlNavRegion);
			this.Controls.Add(this.pnlSpread);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "frmSpread";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Spread";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSpread_Closing);
			this.SizeChanged += new System.EventHandler(this.frmSpread_SizeChanged);
			this.Load += new System.EventHandler(this.frmSpread_Load);
			this.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.frmSpread_Invalidated);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmSpread_DragEnter);
			this.pnlAssistant.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axWebAssistant)).EndInit();
			this.pnlNavRegion.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		// frmSpread Private Methods ---------------------------------------------------------------------------------------
		private	System.Resources.ResourceManager RM
		{
			get
			{
				return new System.Resources.ResourceManager("MimeVia.MimeVia",
															System.Reflection.Assembly.GetExecutingAssembly()) ;
			}
		}
		private	void UpdateCulture()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture =
									System.Windows.Forms.Application.CurrentCulture ;
		}
		private	frmMain	FM
		{
			get {  return mFormMain ; }
		}

	}
}
