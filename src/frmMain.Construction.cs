/*
 * Holds the main window's fields and its construction and teardown. The constructor first deletes
 * edit files, then builds the designer UI, turns on buffered painting, hooks the docking events,
 * and reads or creates a machine-wide registry key named after the vendor. That key supplies a
 * persistent GUID, a language that becomes the application culture, and an email address. The
 * first command-line argument, if there is one, is kept as the album to open at startup. A
 * finalizer and two Dispose overloads all funnel into Dispose(bool), which releases the designer's
 * component container.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;

namespace MimeVia
{
	internal partial class frmMain : System.Windows.Forms.Form, IDisposable
	{
		/// <summary>
		/// Imported from wininet.dll; the out parameter receives connection flags and the second
		/// argument is reserved and passed as zero.
		/// </summary>
		[DllImport("wininet.dll")]
		private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

		/// <summary>
		/// Returns the native call's answer as is; the flags written to conn are thrown away, so
		/// callers learn only whether Windows reports some connection.
		/// </summary>
		internal static bool IsConnected()
		{
			int conn;

			return InternetGetConnectedState(out conn, 0);
		}
		// Data memebers
		private XmlDocument		mDocumentsXML;
		private XmlDocument		mLayoutsXML;
		private frmSpread		mSpreadView;
		private frmShoebox		mShoeBox;
		private ArrayList		mDeletedFiles;
		/// <summary>
		/// Filled only when the registry key already existed; on a first run it stays null, so the
		/// culture is left unchanged.
		/// </summary>
		private string			mDefaultLanguage;
		/// <summary>
		/// Either the GUID just generated or the one read back; it is null if an existing key has
		/// no GUID value.
		/// </summary>
		private string			mGUID;
		private string			mJobID;
		private string			mConnectID;
		private string			mPrice;
		private string			mEmail;
		private int				mVendorDeliveryOption = -1;
		private DocumentTypeIndex	mDocumentType;
		public int				Instance = 0;
		private string			mABMText = "";
		/// <summary>
		/// Stays empty unless a first command-line argument was supplied.
		/// </summary>
		private string			mStartupAlbum = "";
		private VisualAppearance	mTabAppearance = VisualAppearance.MultiForm;
		private bool			mPCtoPCUpload = false;
		private bool			mUploadOrderCD = false;
		private int				mIgnoreClose = 1;
		// Views
		private frmBrowse		mBrowseView;
		private frmCover		mCoversView;
		private frmBackground	mBackgroundsView;
		private frmLayout		mLayoutsView;
		private frmLayout		mLayoutsTextView;
		private frmExplorer		mExplorerView;
		// Docking
		private DockingManager				mBrowseManager;
		private WindowContent				mBrowseContent = null;
		private DockingManager				mTabsManager;
		private WindowContent			    mTabsContent; 
		private Content						mBrowse;
		private Content						mCovers;
		private Content						mBackgrounds;
		private Content						mLayouts;
		private Content						mLayoutsText;
		private Content						mExplorer;
		// User interface

		private System.Windows.Forms.ToolBar tlbOther;
		private System.Windows.Forms.ToolBarButton tlbCover;
		private System.Windows.Forms.ToolBarButton tlbBackground;
		private System.Windows.Forms.ToolBarButton tlbLayout;
		private System.Windows.Forms.ToolBarButton tlbLayoutText;
		private System.Windows.Forms.ToolBarButton tlbExplorer;
		private System.Windows.Forms.ToolBarButton tbSep1;
		private System.Windows.Forms.ToolBarButton tlbAutoFill;
		private System.Windows.Forms.ToolBarButton tlbCoverText;
		private System.Windows.Forms.ToolBarButton tbSep2;
		private System.Windows.Forms.ToolBarButton tlbSave;
		private System.Windows.Forms.ToolBarButton tlbPlaceOrder;
		private System.Windows.Forms.ToolBarButton toolSeperator5;

		private System.Windows.Forms.OpenFileDialog openDialog;

		private System.Windows.Forms.ContextMenu cntMenu;
		private System.Windows.Forms.MainMenu mnMenu;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.ImageList imgList;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuOpen;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuSaveAs;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuLeft;
		private System.Windows.Forms.MenuItem mnuLRCenter;
		private System.Windows.Forms.MenuItem mnuRight;
		private System.Windows.Forms.MenuItem mnuTop;
		private System.Windows.Forms.MenuItem mnuTBCenter;
		private System.Windows.Forms.MenuItem mnuBottom;
		private System.Windows.Forms.MenuItem mnuRotateLeft;
		private System.Windows.Forms.MenuItem mnuRotateRight;
		private System.Windows.Forms.MenuItem mnuRemove;
		private System.Windows.Forms.MenuItem mnuEditImage;
		private System.Windows.Forms.MenuItem mnuOrder;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpFile;
		private System.Windows.Forms.MenuItem mnuOnlineMovies;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuFit;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuLanguage;
		private System.Windows.Forms.MenuItem mnuLangFrench;
		private System.Windows.Forms.MenuItem mnuLangDutch;
		private System.Windows.Forms.MenuItem mnuLangEnglish;
		private System.Windows.Forms.MenuItem mnuLangGerman;
		private System.Windows.Forms.MenuItem mnuLangItalian;
		private System.Windows.Forms.MenuItem mnuLangSpanish;
		private System.Windows.Forms.MenuItem mnuLangPortuguese;
		private System.Windows.Forms.MenuItem mnuLangPolish;
		private System.Windows.Forms.MenuItem mnuLangDanish;
		private System.Windows.Forms.MenuItem mnuLangNorwegian;
		private System.Windows.Forms.MenuItem mnuLangFinnish;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem mnuPlaceOrder;
		private System.Windows.Forms.MenuItem mnuMyOrders;

		private MenuItem mnuWebSite;
		private MenuItem mnuOnlinePrices;
		private MenuItem mnuShowHideAssistant;
		private MenuItem mnuSepEdit1;
		private MenuItem mnuSepDesign2;
		private MenuItem mnuSepDesign3;
		private MenuItem mnuSepOrder1;
		private MenuItem mnuSepHelp1;
		private MenuItem mnuSepHelp2;
		private MenuItem mnuSepEdit2;
		private MenuItem menuItem2;
		private MenuItem mnuSepEditImage1;
		private MenuItem mnuEditText;
		private MenuItem mnuContentText;
		private MenuItem mnuContentPhoto;
		private MenuItem mnuSepFile3;
		private MenuItem mSepFile2;
		private MenuItem mnuWindowsCovers;
		private MenuItem mnuWindowsBackgrounds;
		private MenuItem mnuWindowsLayouts;
		private MenuItem mnuWindowsLWOText;
		private MenuItem mnuWindowsLWText;
		private MenuItem mnuWindowsExplorer;
		private MenuItem mnuLangSwedish;
		private MenuItem mnuContentPage;
		private MenuItem mnuWindows;
		private MenuItem mnuCheckForUpdate;
		private MenuItem mnuAutoFill;
		private MenuItem mnuRemoveBackground;
		private MenuItem mnuEditCoverText;
		private MenuItem mnuToolsSep1;
		private MenuItem mnuShowHideToolbar;
		private MenuItem mnuShowHideBrowse;

		private bool					mTabsOnBottom = true;
		private bool					mCaptionBars = false;
		private bool					mCloseButtons = false;
		private MenuItem mnuBorderMain;
		private MenuItem mnuBorderLarge;
		private MenuItem mnuBorderSmall;
		private MenuItem mnuBorderEdge;
		private MenuItem mnuBorderNone;
		private MenuItem hmnuFrameFill;
		private MenuItem hmnuFrameStroke;
		private MenuItem hmnuFrameStrokeWeight;
		private MenuItem hmnuFrameStrokeColor;
		private MenuItem mnuStrokeWidthHair;
		private MenuItem mnuStrokeWidthHalf;
		private MenuItem mnuStrokeWidth1;
		private MenuItem mnuStrokeWidth2;
		private MenuItem hmnuFrameColor;
		private MenuItem mnuFillColorWhite;
		private MenuItem mnuFillColorLightGray;
		private MenuItem mnuFillColorBlack;
		private MenuItem mnuFillColorRed;
		private MenuItem mnuFillColorMaroon;
		private MenuItem mnuFillColorGreen;
		private MenuItem mnuFillColorOlive;
		private MenuItem mnuFillColorNavy;
		private MenuItem mnuFillColorPurple;
		private MenuItem mnuFillColorTeal;
		private MenuItem mnuFillColorGray;
		private MenuItem mnuFillColorYellow;
		private MenuItem mnuFillColorLime;
		private MenuItem mnuFillColorBlue;
		private MenuItem mnuFillColorFuchsia;
		private MenuItem mnuFillColorAqua;
		private MenuItem mnuStrokeColorWhite;
		private MenuItem mnuStrokeColorLightGray;
		private MenuItem mnuStrokeColorBlack;
		private MenuItem mnuStrokeColorRed;
		private MenuItem mnuStrokeColorMaroon;
		private MenuItem mnuStrokeColorGreen;
		private MenuItem mnuStrokeColorOlive;
		private MenuItem mnuStrokeColorNavy;
		private MenuItem mnuStrokeColorPurple;
		private MenuItem mnuStrokeColorTeal;
		private MenuItem mnuStrokeColorGray;
		private MenuItem mnuStrokeColorYellow;
		private MenuItem mnuStrokeColorLime;
		private MenuItem mnuStrokeColorBlue;
		private MenuItem mnuStrokeColorFuchsia;
		private MenuItem mnuStrokeColorAqua;
		private MenuItem mnuFrameStroke;
		private MenuItem mnuFrameFill;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MenuItem menuItem7;
		private MenuItem menuItem8;
		private MenuItem menuItem9;
		private MenuItem mnuPhotoRemove;
		private MenuItem mnuDocument;
		private MenuItem mnuContentFrame;
		private MenuItem menuItem10;
		private MenuItem mnuAddPhotoFrame;
		private MenuItem mnuAddTextFrame;
		private MenuItem mnuFrameSep;
		private MenuItem mnuRemoveFrame;
		private MenuItem mnuMoveToFront;
		private MenuItem mnuMoveToBack;
		private MenuItem mnuMoveUpOne;
		private MenuItem mnuMoveBackOne;
		private StatusBar stsBar;
		private StatusBarPanel stsBarPageCount;
		private StatusBarPanel stsBarFrameCount;
		private StatusBarPanel stsBarEmptyFrames;
		private StatusBarPanel stsBarFilledFrames;
		private StatusBarPanel stsBarGoodPhotos;
		private StatusBarPanel stsBarModeratePhotos;
		private StatusBarPanel stsBarBadPhotos;
		private MenuItem mnuFrameSep3;
		private MenuItem mnuFrameSep2;
		private ToolBarButton tlbGetPrice;
		private ColorDialog colorDialog;
		private ToolBarButton tlbPages;
		/// <summary>
		/// Designer container, disposed in Dispose(bool) on both the explicit and the finalizer
		/// path.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The order matters: edit files are removed before any UI exists, and the culture is
		/// changed only after InitializeComponent, so it affects only work done after that point.
		/// </summary>
		internal frmMain(string[] args)
		{
			//
			// Delete any edit files from previous runs
			//
			DeleteEditFiles();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set styles to prevent flickering.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// SetStyle applies to the form itself, not its child controls, so only the form's own
			// painting is buffered.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);

			// Hooked once here, so every content hidden and every tab control created by
			// TabsManager from now on goes to OnContentHiding or OnTabControlCreated.
			TabsManager.ContentHiding          += new DockingManager.ContentHidingHandler(OnContentHiding);
			TabsManager.TabControlCreated      += new DockingManager.TabControlCreatedHandler(OnTabControlCreated);
			tlbOther.BackColor    = VendorColorLightLight;
  		    // Read once so that the open and the create use the same path; for a vendor name V
  		    // both use "Software\V" under HKEY_LOCAL_MACHINE.
  		    string vendorName = VendorName;

			// Get the machine wide registry key for the application
			RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\" + vendorName);

			// The finally closes whichever key was opened or created, even if CreateSubKey or
			// SetValue throws; such an exception still leaves the constructor.
			try 
			{
				// If we are the first instance ever then create the key and generate a GUID
				if (key == null)
				{
					// Create or open the key if it exists
					key = Registry.LocalMachine.CreateSubKey("Software\\" + vendorName);
					// CreateSubKey can return null, in which case nothing is written and mGUID
					// stays unset.
					if (key != null)
					{
						// Builds a 38-character braced, upper-case form such as
						// {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}; this is stored only on the very
						// first run and read back on every later one.
						string guid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
						if (guid != null)
							key.SetValue("GUID", guid);
						// This branch never sets mDefaultLanguage or Email, so the first run keeps
						// the current culture and has no email until one is assigned elsewhere.
						mGUID = guid;
						// Stores the culture name, for example "en-US", which the else branch
						// reads back into mDefaultLanguage on later runs.
						key.SetValue("Language", Application.CurrentCulture.Name);
					}
				}
				else
				{
					// Grab the language and unique identifier
					mGUID = key.GetValue("GUID") as string;
					// The as-casts give null when a value is missing or is not a string, and the
					// null language then skips the culture change below.
					mDefaultLanguage = key.GetValue("Language") as string;
					// Assigned through the Email property rather than the mEmail field, so any
					// logic in its setter runs here too.
					Email = key.GetValue("Email") as string;
				}
			}
			finally
			{
				// The key is null only when both the open and the create failed, so there is
				// nothing to close.
				if (key != null)
					key.Close();
			}

			// Set language based on registry setting
			if (mDefaultLanguage != null)
				Application.CurrentCulture = new System.Globalization.CultureInfo(mDefaultLanguage);

			// The window title is always the vendor name; it does not depend on the registry.
			Text = VendorName;

			// Did we startup with a file specified?
			if (args != null && args.Length > 0)
				mStartupAlbum = args[0];
		}

		/// <summary>
		/// Runs only if Dispose(true) never ran, because that call suppresses finalization.
		/// </summary>
		~frmMain() 
		{
			Dispose(false);
		}

		/// <summary>
		/// Hides Form.Dispose; because the class lists IDisposable again, calls made through
		/// IDisposable also reach this method, and both routes end in Dispose(true).
		/// </summary>
		public new void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Finalization is suppressed only on the explicit path, while the component container and
		/// the base form are disposed on both paths.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				GC.SuppressFinalize(this);
			if (components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
