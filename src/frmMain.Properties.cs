/*
 * Gathers the main form's shared state and lookups: child windows, docking managers and tab
 * contents that are created on first read, XML documents loaded from the startup folder, and
 * settings read from appSettings. Reading a docking content such as Covers or Browse first creates
 * its view through the matching view property. It then registers that view with one of two docking
 * managers, so each window is built and added once for the life of the form. The remaining members
 * map document IDs and cover bindings to icon resource names, localized product names and cover
 * feature flags, and check whether the keyboard language is one of the enabled languages.
 */
namespace MimeVia
{
	using System;
	using System.Configuration;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Data;
	using System.IO;
	using ExpTreeLib;
	using System.Reflection; 
	using System.Resources ;
	using System.Security.AccessControl;
	using System.Security.Principal;
	using System.Windows.Forms.VisualStyles;
	using System.Xml;
	using Crownwood.DotNetMagic.Docking;
	using Crownwood.DotNetMagic.Common;
	using System.Text;

	internal partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts false and changes only through the Loaded setter.
		/// </summary>
		private bool mLoaded = false;

		/// <summary>
		/// Builds a new ResourceManager over the "MimeVia.MimeVia" resources of the executing
		/// assembly on every read, so each RM.GetString call in the tab contents and AlbumTypeName
		/// constructs one.
		/// </summary>
		private System.Resources.ResourceManager RM
		{
			get
			{
				Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager("MimeVia.MimeVia", thisExe);	
				return resources;
			}
		}
		/// <summary>
		/// The getter reads BrowseView's selected page, which creates the browse view if it does
		/// not exist yet. The setter stores nothing: when the browse view is visible the page takes
		/// real focus, otherwise UpdatePageGotFocus runs the page's got-focus update without moving
		/// focus. A null value throws in either branch.
		/// </summary>
		private Page SelectedPage
		{
			get 
			{ 
				return BrowseView.SelectPage;
			}
			set 
			{ 
				if (BrowseView.Visible)
				{
					value.Focus();
				}
				else
				{
					value.UpdatePageGotFocus();
				}
			}
		}

		/// <summary>
		/// Created on first read, so callers never get null and all of them share one list.
		/// </summary>
		internal System.Collections.ArrayList DeletedFiles
		{
			get 
			{ 			
				if (mDeletedFiles == null)
				{
					mDeletedFiles = new ArrayList();
				}

				return mDeletedFiles;
			}
		
		}
		/// <summary>
		/// Created on first read with this form as owner, then hidden and cleared before it is
		/// returned, so the first caller gets an empty, hidden shoebox window.
		/// </summary>
		internal frmShoebox ShoeBox
		{
			get
			{
				if (mShoeBox == null)
				{
					
					mShoeBox = new frmShoebox(this);
					lock(mShoeBox )
					{
						mShoeBox.Hide();
						mShoeBox.ClearObjects();
					}
					
				}
			
				return mShoeBox;
			}
		}
		/// <summary>
		/// Loads documents.xml from the startup folder on first read. The field is assigned before
		/// Load runs, so if the file is missing or malformed, Load throws and later reads return
		/// that empty document without loading again. Setting null makes the next read load from
		/// disk again.
		/// </summary>
		internal System.Xml.XmlDocument DocumentsXML
		{
			get
			{
				if (mDocumentsXML == null)
				{
					mDocumentsXML = new System.Xml.XmlDocument();
					lock(mDocumentsXML)
					{
						mDocumentsXML.Load(String.Format("{0}{1}documents.xml", 
						Application.StartupPath, 
						Path.DirectorySeparatorChar));								
					}
				}
				
				return mDocumentsXML;
			}
			set
			{
				mDocumentsXML = value;
			}			
		}

		/// <summary>
		/// Same pattern as DocumentsXML, for layouts.xml in the startup folder, including the empty
		/// document left behind when Load throws.
		/// </summary>
		internal System.Xml.XmlDocument LayoutsXML
		{
			get
			{
				if (mLayoutsXML == null)
				{
					mLayoutsXML = new System.Xml.XmlDocument();
					lock(mLayoutsXML)
					{			
						mLayoutsXML.Load(String.Format("{0}{1}layouts.xml", 
							Application.StartupPath, 
							Path.DirectorySeparatorChar));
					}					
				}
				
				return mLayoutsXML;
			}
			set
			{
				mLayoutsXML = value;
			}			
		}
		internal frmSpread Doc
		{
			get{return mSpreadView;}
			set{mSpreadView = value;}
		}

		internal System.Windows.Forms.StatusBar StsBar
		{
			get{return this.stsBar;}			
		}

		internal bool UploadOrderCD
		{
			get{return mUploadOrderCD;}
			set{mUploadOrderCD = value;}
		}

		internal bool PCtoPCUpload
		{
			get
			{
				return mPCtoPCUpload;
			}
			set
			{
				mPCtoPCUpload = value;
			}
		}
		/// <summary>
		/// Ends with a separator, so file names can be appended directly; with startup folder
		/// C:\App this gives C:\App\images\.
		/// </summary>
		internal static string ImagesPath
		{
			get{return String.Format("{0}{1}images{1}",  Application.StartupPath,  Path.DirectorySeparatorChar);}			
		}

		/// <summary>
		/// Uses the "webhost" appSetting when the key exists, otherwise a built-in default host. An
		/// empty value still counts as present and is returned as is.
		/// </summary>
		internal string VendorWebHost
		{
			get
			{
				if (ConfigurationSettings.AppSettings["webhost"] ==null)
				{
					return "www.albumshop.example";
				}
				else
				{
					return ConfigurationSettings.AppSettings["webhost"];
				}
			}
		}
	
		/// <summary>
		/// Uses the "vendorname" appSetting when the key exists, otherwise the built-in default
		/// name; an empty value is returned as is.
		/// </summary>
		internal string VendorName
		{
			get
			{
				if (ConfigurationSettings.AppSettings["vendorname"] ==null)
				{
					return "AlbumShop";
				}
				else
				{
					return ConfigurationSettings.AppSettings["vendorname"];
				}
			}
		}
		/// <summary>
		/// Creates the ShoeBox folder under the startup path on any read where it is absent, so
		/// callers can write there at once. Unlike ImagesPath there is no trailing separator, and
		/// CreateDirectory throws if the folder cannot be made.
		/// </summary>
		internal string ShoeBoxPath
		{
			get
			{
				String shoeboxpath = 
					String.Format("{0}{1}{2}", 
						Application.StartupPath, 
						Path.DirectorySeparatorChar, 
						"ShoeBox");
				if ( !Directory.Exists(shoeboxpath) )
				{
					Directory.CreateDirectory(shoeboxpath);
				}
				return shoeboxpath;
			}
		}
		internal System.Windows.Forms.ToolBarButton CoversButton
		{
			get{return tlbCover;}
		}
		internal System.Windows.Forms.ToolBarButton BackgroundsButton
		{
			get{return tlbBackground;}
		}
		internal System.Windows.Forms.ToolBarButton LayoutsButton
		{
			get{return tlbLayout;}
		}
		internal System.Windows.Forms.ToolBarButton LayoutsTextButton
		{
			get{return tlbLayoutText;}
		}
		internal System.Windows.Forms.ToolBarButton ExplorerButton
		{
			get{return tlbExplorer;}
		}
		internal int MinimumAlbumVersion
		{
			get
			{
				return 2225;
			}
		}
		internal int MinimumWallCalendarVersion
		{
			get
			{
				return 2505;
			}
		}
		/// <summary>
		/// Each view property creates its form once, passing this form as owner, and keeps that
		/// instance for the form's lifetime.
		/// </summary>
		internal frmBrowse BrowseView
		{			
			get
			{				
				if (mBrowseView == null)
				{
					mBrowseView= new frmBrowse(this);				
				}

				return mBrowseView;
			}
		}

		internal frmCover CoversView
		{
			get
			{
				if (mCoversView == null)
				{
					mCoversView = new frmCover(this);
				}
				return mCoversView;				
			}			
		}

		internal frmBackground BackgroundsView
		{
			get
			{
				if (mBackgroundsView == null)
				{
					mBackgroundsView = new frmBackground(this);
				}
				return mBackgroundsView;				
			}			
		}
		/// <summary>
		/// LayoutsView and LayoutsTextView are separate frmLayout instances that differ only in the
		/// flag, false here and true there, and each gets its own tab.
		/// </summary>
		internal frmLayout LayoutsView
		{
			get
			{			
				if (mLayoutsView == null)
				{					
					mLayoutsView = new frmLayout(this, false);
				}
				return mLayoutsView;				
			}			
		}
		internal frmLayout LayoutsTextView
		{
			get
			{
				if (mLayoutsTextView == null)
				{
					mLayoutsTextView = new frmLayout(this, true);
				}
				return mLayoutsTextView;				
			}			
		}
		internal frmExplorer ExplorerView
		{
			get
			{
				if (mExplorerView == null)
				{
					mExplorerView = new frmExplorer(this);
				}
				return mExplorerView;				
			}			
		}

		/// <summary>
		/// TabsManager and BrowseManager are two independent DockingManagers on this form, both in
		/// Office2003 style. Browse is added to BrowseManager and the five tool tabs to
		/// TabsManager.
		/// </summary>
		internal Crownwood.DotNetMagic.Docking.DockingManager TabsManager
		{
			get
			{
				if (mTabsManager == null)
				{
					mTabsManager = new Crownwood.DotNetMagic.Docking.DockingManager(this, Crownwood.DotNetMagic.Common.VisualStyle.Office2003);
				}
				return mTabsManager;				
			}			
		}
		internal Crownwood.DotNetMagic.Docking.DockingManager BrowseManager
		{
			get
			{
				if (mBrowseManager == null)
				{
					
					mBrowseManager = new Crownwood.DotNetMagic.Docking.DockingManager(this, Crownwood.DotNetMagic.Common.VisualStyle.Office2003);
				}
				return mBrowseManager;		
			}			
		}
		private Crownwood.DotNetMagic.Docking.WindowContent BrowseContent
		{
			get{return mBrowseContent;}
			set{mBrowseContent = value;}
		}
		private Crownwood.DotNetMagic.Docking.WindowContent TabsContent
		{
			get{return mTabsContent; }
			set{mTabsContent = value;}
		}
				
		/// <summary>
		/// The first read creates BrowseView and adds it to BrowseManager with the fixed title
		/// "Browse" and the Browse icon; later reads return the same Content, so it is never added
		/// twice.
		/// </summary>
		internal Crownwood.DotNetMagic.Docking.Content Browse
		{
			get
			{
				if (mBrowse ==null)
				{
					mBrowse = BrowseManager.Contents.Add(BrowseView, "Browse",imgList, (int)IconIndex.Browse);
				}
				return mBrowse;
			}			
		}	
		internal Crownwood.DotNetMagic.Docking.Content Covers
		{
			get
			{
				if (mCovers ==null)
				{
					// The tab title comes from the "coverbutton" resource.
					// ResourceManager.GetString returns null for a missing key, so a missing entry
					// gives a tab with no title rather than an exception.
					mCovers = TabsManager.Contents.Add(CoversView,RM.GetString("coverbutton"),imgList,(int)IconIndex.Covers);
				}
				return mCovers;
			}			
		}		
		internal Crownwood.DotNetMagic.Docking.Content Backgrounds
		{
			get
			{
				if (mBackgrounds ==null)
				{
					// Same add-once pattern as Covers, placing BackgroundsView under the
					// "backgroundbutton" resource title.
					mBackgrounds = TabsManager.Contents.Add(BackgroundsView,RM.GetString("backgroundbutton"),imgList,(int)IconIndex.Backgrounds);
				}
				return mBackgrounds;
			}			
		}		
		internal Crownwood.DotNetMagic.Docking.Content Layouts
		{
			get
			{
				if (mLayouts ==null)
				{
					mLayouts = TabsManager.Contents.Add(LayoutsView,RM.GetString("layoutsbutton"),imgList,(int)IconIndex.Layouts);
				}
				return mLayouts;
			}			
		}		
		internal Crownwood.DotNetMagic.Docking.Content LayoutsText
		{
			get
			{
				if (mLayoutsText ==null)
				{
					// Uses LayoutsTextView, the frmLayout built with the true flag, so this tab is
					// separate from Layouts.
					mLayoutsText = TabsManager.Contents.Add(LayoutsTextView,RM.GetString("layoutswithtextbutton"),imgList,(int)IconIndex.LayoutsText);
				}
				return mLayoutsText;
			}			
		}		
		internal Crownwood.DotNetMagic.Docking.Content Explorer
		{
			get
			{
				if (mExplorer ==null)
				{
					mExplorer = TabsManager.Contents.Add(ExplorerView,RM.GetString("myphotosbutton"),imgList,(int)IconIndex.Explorer);
				}
				return mExplorer;
			}			
		}		

		/// <summary>
		/// Enables both the toolbar and menu Save together so they stay in step; nothing here
		/// disables them again.
		/// </summary>
		public void SetSaveButton()
		{
			tlbSave.Enabled = true;
			mnuSave.Enabled = true;
		}
		internal System.Windows.Forms.ToolBar OtherToolBar
		{
			get{return this.tlbOther;}			
		}
		
		internal string ConnectID
		{
			get{return mConnectID;}
			set{mConnectID = value;}
		}
		/// <summary>
		/// Read-only here; only code inside the class assigns mGUID.
		/// </summary>
		internal string GUID
		{
			get
			{									
				return mGUID;
			}
		}
		internal string DefaultLanguage
		{
			get
			{									
				return mDefaultLanguage;
			}
		}
		internal string JobID
		{
			get
			{									
				return mJobID;
			}
			set
			{									
				mJobID=value;
			}
		}

		internal string Price
		{
			get
			{									
				return mPrice;
			}
			set
			{									
				mPrice=value;
			}
		}
		internal string Email
		{
			get
			{									
				return mEmail;
			}
			set
			{									
				mEmail=value;
			}
		}
		
		internal static Color TTPColorGold
		{
			get
			{									
				return Color.FromArgb(252,175,22);
			}
		}

		/// <summary>
		/// Fixed RGB values built fresh on each read, and the variants below follow the same
		/// pattern; none of them is cached.
		/// </summary>
		internal static Color VendorColor
		{
			get
			{									
				return Color.FromArgb(102,0,102);
			}
		}

		internal static Color VendorColorLight
		{
			get
			{									
				return Color.FromArgb(179,148,179);
			}
		}

		internal static Color VendorColorDark
		{
			get
			{									
				return Color.FromArgb(51,20,51);
			}
		}

		internal static Color VendorColorShadow
		{
			get
			{									
				return Color.FromArgb(230,220,230);
			}
		}

		internal static Color VendorColorLightLight
		{
			get
			{									
				return Color.FromArgb(217,202,217);
			}
		}

		internal static Color VendorColorPaper
		{
			get
			{									
				return Color.FromArgb(250,247,250);
			}
		}

		/// <summary>
		/// Maps the current input language's two-letter ISO code to an index, then returns true
		/// only when the language menu item for that index is enabled. For example, a German
		/// keyboard gives "de", then 1, and the result is mnuLangGerman.Enabled. A code missing
		/// from the twelve-entry table, such as "ja", gives false. The table is rebuilt on every
		/// read.
		/// </summary>
		internal bool IsSupportedTextLanguage
		{
			get
			{
				
				bool supported = false;
				Hashtable ht = new Hashtable(24,0.5f);					
				ht.Add("en", 0);
				ht.Add("de", 1);
				ht.Add("es", 2);
				ht.Add("fr", 3);
				ht.Add("it", 4);
				ht.Add("nl", 5);
				ht.Add("pt", 6);

				ht.Add("da", 7);
				ht.Add("fi", 8);
				ht.Add("nb", 9);
				ht.Add("pl", 10);
				ht.Add("sv", 11);
				
				string twoletter = InputLanguage.CurrentInputLanguage.Culture.TwoLetterISOLanguageName;
				if (twoletter == "iv") twoletter = (Application.CurrentCulture.Name == "") ? "en" : Application.CurrentCulture.TwoLetterISOLanguageName; // Mono/X11 reports no keyboard language: the program's language (English when none is set)
				// The Hashtable indexer returns null for an unknown key, which leaves supported
				// false. Stored values are boxed ints, so the cast in the switch matches them.
				object val = ht[twoletter];

				if (val !=null)
				{
					switch ((int)val)
					{			
						case 0:
							if (mnuLangEnglish.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 1:
							if (mnuLangGerman.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 2:
							if (mnuLangSpanish.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 3:
							if (mnuLangFrench.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 4:
							if (mnuLangItalian.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 5:
							if (mnuLangDutch.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 6:
							if (mnuLangPortuguese.Enabled == true)
							{
								supported=true;
							}			
							break;

						case 7:
							if (mnuLangDanish.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 8:
							if (mnuLangFinnish.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 9:
							if (mnuLangNorwegian.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 10:
							if (mnuLangPolish.Enabled == true)
							{
								supported=true;
							}			
							break;
						case 11:
							if (mnuLangSwedish.Enabled == true)
							{
								supported=true;
							}			
							break;
					}
					
				}
				return supported;
			}
		}

		/// <summary>
		/// True when the "allowofflineorder" key exists and is not exactly "0". A missing key or
		/// "0" gives false, while any other text, including "", "false" or " 0", gives true.
		/// </summary>
		internal bool IsOfflineVendor
		{
			get
			{
				bool tmp = false;
				String allowArtistOrder = "0";
				if (ConfigurationSettings.AppSettings["allowofflineorder"]!= null)
				{
					allowArtistOrder = ConfigurationSettings.AppSettings["allowofflineorder"];
				}
				if (allowArtistOrder !="0")
				{
					tmp = true;
				}
				return tmp;
			}
		}

		/// <summary>
		/// Same rule as IsOfflineVendor, applied to the "firstorderpickup" key.
		/// </summary>
		internal bool IsFirstPickupVendor
		{
			get
			{
				bool tmp = false;
				String firstOrderIsPickup = "0";
				if (ConfigurationSettings.AppSettings["firstorderpickup"]!= null)
				{
					firstOrderIsPickup = ConfigurationSettings.AppSettings["firstorderpickup"];
				}
				if (firstOrderIsPickup !="0")
				{
					tmp = true;
				}
				return tmp;
			}
		}

		/// <summary>
		/// The getter normalises and writes back. A negative value becomes 2, and any value becomes
		/// 2 when IsOfflineVendor is false. For example, after setting 1 with allowofflineorder
		/// missing, the next read returns 2 and the field now holds 2. A set value survives only
		/// while offline ordering is enabled.
		/// </summary>
		internal int VendorDeliveryOption
		{
			get
			{
				if (mVendorDeliveryOption < 0)
				{
					// not set to CD or FTP yet
					// so set to normal order placement
					mVendorDeliveryOption = 2;
				}
				if (!IsOfflineVendor)
				{
					mVendorDeliveryOption = 2;
				}
				return mVendorDeliveryOption;
			}
			set
			{
				mVendorDeliveryOption = value;
			}
		}

		internal bool Loaded
		{
			get
			{
				return mLoaded;
			}
			set
			{
				mLoaded = value;
			}
		}

		private string ABMText
		{
			get
			{
				return mABMText;
			}
			set
			{
				mABMText = value;
			}
		}
		private string StartupAlbum
		{
			get
			{
				return mStartupAlbum;
			}
			set
			{
				mStartupAlbum = value;
			}
		}
		/// <summary>
		/// Built from ImagesPath, so with startup folder C:\App it is C:\App\images\logobanner.gif;
		/// the file is not checked for existence.
		/// </summary>
		internal static string LogoBannerImage
		{
			get
			{
				string images = ImagesPath;
				return String.Format("{0}logobanner.gif",  images);
			}
		}
		internal static string SplashImage
		{
			get
			{
				string images = ImagesPath;
				return String.Format("{0}splash.jpg",  images);
			}
		}
		/// <summary>
		/// Concatenates "icons.", a size prefix or product name, a binding suffix and ".jpg". For
		/// example, DM40 with Case gives icons.md_case.jpg and WCAL with None gives icons.wcal.jpg.
		/// An ID or binding not listed adds nothing, so an unlisted ID with Clamp gives
		/// icons.clamp.jpg.
		/// </summary>
		internal string DisplayFileName(DocIDIndex index,BindingIndex coverbinding)
		{
			StringBuilder FileName = new StringBuilder();

			FileName.Append(String.Format(@"icons."));

			switch(index)
			{
				case DocIDIndex.DS20:
				case DocIDIndex.DS40:
				case DocIDIndex.DS60:
				case DocIDIndex.DS80:
				case DocIDIndex.S30:
				case DocIDIndex.S40:
				case DocIDIndex.S50:
				case DocIDIndex.S60:
				case DocIDIndex.S70:
				case DocIDIndex.S80:
				case DocIDIndex.S100:
				case DocIDIndex.S120:
					FileName.Append(@"sm_");
					break;
				case DocIDIndex.DM20:
				case DocIDIndex.DM40:
				case DocIDIndex.DM60:
				case DocIDIndex.DM80:
				case DocIDIndex.M30:
				case DocIDIndex.M40:
				case DocIDIndex.M50:
				case DocIDIndex.M60:
				case DocIDIndex.M70:
				case DocIDIndex.M80:
				case DocIDIndex.M100:
				case DocIDIndex.M120:
					FileName.Append(@"md_");
					break;
				case DocIDIndex.DL20:
				case DocIDIndex.DL40:
				case DocIDIndex.DL60:
				case DocIDIndex.DL80:
				case DocIDIndex.L30:
				case DocIDIndex.L40:
				case DocIDIndex.L50:
				case DocIDIndex.L60:
				case DocIDIndex.L70:
				case DocIDIndex.L80:
				case DocIDIndex.L100:
				case DocIDIndex.L120:
					FileName.Append(@"lg_");
					break;
				// PROMO uses the small-album icon prefix, although AlbumTypeName gives it its own
				// name.
				case DocIDIndex.PROMO:
					FileName.Append(@"sm_");
					break;
				case DocIDIndex.WCAL:
					FileName.Append(@"wcal");
					break;
				case DocIDIndex.DCAL:
					FileName.Append(@"dcal");
					break;
				case DocIDIndex.PC01:
				case DocIDIndex.PC02:
				case DocIDIndex.PC05:
				case DocIDIndex.PC10:
				case DocIDIndex.PC20:
					FileName.Append(@"pcard");
					break;
				case DocIDIndex.FCP01:
				case DocIDIndex.FCP02:
				case DocIDIndex.FCP05:
				case DocIDIndex.FCP10:
				case DocIDIndex.FCP20:
					FileName.Append(@"fcard-portrait");
					break;
				case DocIDIndex.FCL01:
				case DocIDIndex.FCL02:
				case DocIDIndex.FCL05:
				case DocIDIndex.FCL10:
				case DocIDIndex.FCL20:
					FileName.Append(@"fcard-landscape");
					break;
								
			}
			// None appends nothing, so calendars and cards without a binding end directly in
			// ".jpg".
			switch(coverbinding)
			{			
				case BindingIndex.None:
					FileName.Append(@"");
					break;
				case BindingIndex.Clamp:
					FileName.Append(@"clamp");
					break;
				case BindingIndex.WireO:
					FileName.Append(@"wireo");
					break;			
				case BindingIndex.Perfect:
					FileName.Append(@"perfect");
					break;
				case BindingIndex.Case:
					FileName.Append(@"case");
					break;
				case BindingIndex.Jacket:
					FileName.Append(@"jacket");
					break;
				case BindingIndex.Special:
					FileName.Append(@"special");
					break;
				
			}
			FileName.Append(@".jpg");
			return FileName.ToString();
		}
		/// <summary>
		/// Returns the localized product name from RM, keyed by the same ID groups as
		/// DisplayFileName. Portrait and landscape folded cards both map to "greetingcard". An
		/// unlisted ID returns "", and a missing resource key returns null.
		/// </summary>
		public string AlbumTypeName(DocIDIndex DocID)
		{
			string tmp = "";
		
			switch(DocID)
			{
				case DocIDIndex.DS20:
				case DocIDIndex.DS40:
				case DocIDIndex.DS60:
				case DocIDIndex.DS80:
				case DocIDIndex.S30:
				case DocIDIndex.S40:
				case DocIDIndex.S50:
				case DocIDIndex.S60:
				case DocIDIndex.S70:
				case DocIDIndex.S80:
				case DocIDIndex.S100:
				case DocIDIndex.S120:
					tmp = RM.GetString("smallalbum");
					break;
				case DocIDIndex.PROMO:
					tmp = RM.GetString("promoalbum");
					break;
				case DocIDIndex.DM20:
				case DocIDIndex.DM40:
				case DocIDIndex.DM60:
				case DocIDIndex.DM80:
				case DocIDIndex.M30:
				case DocIDIndex.M40:
				case DocIDIndex.M50:
				case DocIDIndex.M60:
				case DocIDIndex.M70:
				case DocIDIndex.M80:
				case DocIDIndex.M100:
				case DocIDIndex.M120:
					tmp = RM.GetString("mediumalbum");
					break;

				case DocIDIndex.DL20:
				case DocIDIndex.DL40:
				case DocIDIndex.DL60:
				case DocIDIndex.DL80:
				case DocIDIndex.L30:
				case DocIDIndex.L40:
				case DocIDIndex.L50:
				case DocIDIndex.L60:
				case DocIDIndex.L70:
				case DocIDIndex.L80:
				case DocIDIndex.L100:
				case DocIDIndex.L120:
					tmp = RM.GetString("largealbum");
					break;
				case DocIDIndex.WCAL:
					tmp =  RM.GetString("wallcalendar");
					break;
				case DocIDIndex.DCAL:
					tmp =  RM.GetString("desktopcalendar");
					break;
				case DocIDIndex.PC01:
				case DocIDIndex.PC02:
				case DocIDIndex.PC05:
				case DocIDIndex.PC10:
				case DocIDIndex.PC20:
					tmp =  RM.GetString("postcard");
					break;
				case DocIDIndex.FCP01:
				case DocIDIndex.FCP02:
				case DocIDIndex.FCP05:
				case DocIDIndex.FCP10:
				case DocIDIndex.FCP20:
					tmp =  RM.GetString("greetingcard");
					break;
				case DocIDIndex.FCL01:
				case DocIDIndex.FCL02:
				case DocIDIndex.FCL05:
				case DocIDIndex.FCL10:
				case DocIDIndex.FCL20:
					tmp =  RM.GetString("greetingcard");
					break;
			}
			return tmp;
		}
		/// <summary>
		/// Only Case returns true; every other binding, listed or not, falls through to false.
		/// </summary>
		public bool CoverHasSpine(BindingIndex CoverBinding)
		{
			bool tmp = false;
			switch(CoverBinding)
			{
				case BindingIndex.Case:
					tmp = true;
					break;
				case BindingIndex.Clamp:
				case BindingIndex.WireO:
				case BindingIndex.Perfect:
				case BindingIndex.Jacket:
				case BindingIndex.Special:
					break;
			}
			return tmp;
		}

		/// <summary>
		/// Same decision as CoverHasSpine: Case alone gives true.
		/// </summary>
		public bool CoverHasMultipleFonts(BindingIndex CoverBinding)
		{
			bool tmp = false;
			switch(CoverBinding)
			{
				case BindingIndex.Case:
					tmp = true;
					break;
				case BindingIndex.Clamp:
				case BindingIndex.WireO:
				case BindingIndex.Perfect:
				case BindingIndex.Jacket:
				case BindingIndex.Special:
					break;
			}
			return tmp;

		}
		/// <summary>
		/// Same decision again: Case alone gives true, and all other bindings give false.
		/// </summary>
		public bool CoverHasPaperInPages(BindingIndex CoverBinding)
		{
			bool tmp = false;
			switch(CoverBinding)
			{
				case BindingIndex.Case:
					tmp = true;
					break;
				case BindingIndex.Clamp:
				case BindingIndex.WireO:
				case BindingIndex.Perfect:
				case BindingIndex.Jacket:
				case BindingIndex.Special:
					break;
			}
			return tmp;
		}
		/// <summary>
		/// The setter stores the value while holding a lock on the form instance, but the getter
		/// reads without that lock.
		/// </summary>
		public DocumentTypeIndex DocumentType
		{
			get{return mDocumentType;}
			set
			{
				lock(this)
				{
					mDocumentType=value;
				}
			}
		}
	}
}
