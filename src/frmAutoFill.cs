/*
 * Runs an auto-fill wizard that puts photos from one folder into empty picture frames of the main
 * form's document, optionally switching the pages in a chosen range to one layout first. The first
 * tab sets a page or card range and, if layouts are available, a layout picked from thumbnail
 * panels built from the documents XML; the second lists the folder's photos in lvwFrom and the
 * chosen ones, in fill order, in lvwTo. Both lists share imageFromList: placeholders are added on
 * the UI thread, and a background thread swaps in real thumbnails through Invoke, with
 * mThumbnailLock keeping its image decoding apart from on-the-spot composition. TotalFrames caps
 * how many photos can be chosen and drives the count labels. Auto Fill stops the running threads,
 * applies the layout, assigns paths in lvwTo order and closes with OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Collections;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MimeVia
{
 /// <summary>
 /// Wizard form whose tab index 0 is the layout step and index 1 the photo step; mActivePage
 /// mirrors the shown tab and is moved only by the Back and Next handlers.
 /// </summary>
 internal class frmAutoFill : System.Windows.Forms.Form, IDisposable
 {
	/// <summary>
	/// Owning main form, cast from the constructor argument; all document, layout XML and explorer
	/// access goes through it via FM, so a non-frmMain argument leaves it null and the constructor
	/// throws on its first use.
	/// </summary>
	private frmMain mFormMain;
	/// <summary>
	/// Replaced by LoadImageList on each successful load; its image order matches the
	/// comma-separated layout names that method stores in the form's Tag.
	/// </summary>
	private ImageList mLayoutThumbs;
	/// <summary>
	/// FileInfo entries of accepted photos from the last browsed folder, in name order;
	/// BuildThumbnailImages turns each into one lvwFrom item.
	/// </summary>
	private ArrayList mFileNames = new ArrayList();
	/// <summary>
	/// Index of the shown tab, kept between 0 and the last tab index by cmdBack_Click and
	/// cmdNext_Click.
	/// </summary>
	private int mActivePage;
	private int img_size = 64;
	/// <summary>
	/// Set once AutoFillPhoto has run; UpdateNavButtons then disables Cancel, Back and Next and
	/// relabels the Auto Fill button.
	/// </summary>
	private bool mAutoFillDone;
	/// <summary>
	/// Whole units in the document, PageCount divided by PagesPerUnit with integer division, e.g.
	/// 25 pages at 2 per unit gives 12; it is the upper bound of both spinners.
	/// </summary>
	private int mChangeablePages = 0;
	/// <summary>
	/// Runs ComposeThumbnails; it is aborted and briefly waited on before a new folder loads, on
	/// Cancel and before auto-fill.
	/// </summary>
	private Thread mThumbnailThread;
	/// <summary>
	/// Keeps frmMain.CreateFittedImage calls from the background thread and from ComposeAThumbnail
	/// on the UI thread from overlapping.
	/// </summary>
	private object mThumbnailLock = new object();
	
	/// <summary>
	/// First page number of the range. For albums the From value is shifted by one, so From 1 is
	/// page 2; otherwise it is the first page of the chosen unit, e.g. From 3 with 2 pages per unit
	/// gives (3 - 1) * 2 + 1 = 5.
	/// </summary>
	private int StartPage
	{
		get
		{	
			int startPage = (int)FromUpDown.Value;
			if(FM.Doc.IsAlbum)
				startPage += 1;
			else
				startPage = (startPage - 1) * FM.Doc.PagesPerUnit + 1;
			return startPage;
		}
	}
	
	/// <summary>
	/// Last page number of the range: for albums To plus one, otherwise the last page of the chosen
	/// unit, e.g. To 3 with 2 pages per unit gives 6. Nothing keeps From at or below To; when it is
	/// above, no page lies in the range and TotalFrames is 0.
	/// </summary>
	private int EndPage
	{
		get
		{
			int endPage = (int)ToUpDown.Value;
			if(FM.Doc.IsAlbum)
				endPage += 1;
			else
				endPage = endPage * FM.Doc.PagesPerUnit;
			return endPage;
		}
	}

	/// <summary>
	/// Photos the fill can take, recomputed on every read, which happens several times per label or
	/// button refresh.
	/// </summary>
	private int TotalFrames
	{
		get
		{
			int startPage = StartPage;
			int endPage = EndPage;
			int counter = 0;
			
			// With a new layout picked, the count comes from that layout's definition, not from
			// the pages' current frames: a layout with 3 editable picture frames over 4 editable
			// pages in range gives 12.
			if(rdoChangeLayout.Checked && pctSelectedLayout != null && pctSelectedLayout.Tag.ToString().Length > 0)
			{
				int selectedLayoutId = int.Parse(pctSelectedLayout.Tag.ToString());
				string xpath;
				XmlNode layoutNode;
				XmlNode frameNode;
				foreach(Page p in FM.Doc.Pages)
				{
					if(p.Editable && p.PageNo >= startPage && p.PageNo <= endPage) 
					{
						// The query does not depend on the page, so every editable page in range
						// adds the same frame count.
						xpath = string.Format(@"//layout[@name='{0:D}']", selectedLayoutId);
						layoutNode = FM.LayoutsXML.DocumentElement.SelectSingleNode(xpath);
						if(layoutNode != null)
						{
							foreach(XmlNode fn in layoutNode.ChildNodes)
							{
								if(String.Equals(fn.Name, @"frame"))
								{
									frameNode = fn;
									if(String.Equals(frameNode.Attributes[@"type"].Value, @"picture")
											&& String.Equals(frameNode.Attributes[@"editable"].Value, @"true"))
									{
										counter += 1;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Keeping layouts: only picture frames that still have no file count, on editable
				// pages in range.
				counter = 0;
				foreach(Page p in FM.Doc.Pages)
					if(p.Editable && p.PageNo >= startPage && p.PageNo <= endPage) 
					foreach(Frame f in p.Frames)
						if(f.IsPicture && f.HasFileLocation == false)
							counter += 1;				
			}
			return counter;
		}
	}
	#region Private Methods
	
	/// <summary>
	/// Localizes captions, sizes the page spinners from the document and shows the current photos
	/// folder shortened to fit its box.
	/// </summary>
	internal frmAutoFill(Form main)
	{
		mFormMain = main as frmMain;
		
		InitializeComponent();
		
		//Double Buffering
		this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
		this.SetStyle(ControlStyles.DoubleBuffer, true);
		this.SetStyle(ControlStyles.UserPaint, true);

        gbPages.Text = RM.GetString("pages");
        lblToPage.Text = string.Format(@"{0}:", RM.GetString("topage"));
        lblFromPage.Text = string.Format(@"{0}:", RM.GetString("frompage"));

		mChangeablePages = mFormMain.Doc.PageCount / mFormMain.Doc.PagesPerUnit;
		
		// Card documents only change wording; the range arithmetic stays the same.
		if(mFormMain.Doc.IsCard) {
            gbPages.Text = RM.GetString("cards");
            lblToPage.Text = string.Format(@"{0}:", RM.GetString("tocard"));
            lblFromPage.Text = string.Format(@"{0}:", RM.GetString("fromcard"));
		}

		FromUpDown.Value = 1;
		FromUpDown.Maximum	= mChangeablePages;
		// Maximum is raised before Value is set because NumericUpDown rejects a value above its
		// maximum; with a single unit both spinners are locked.
		ToUpDown.Maximum  = mChangeablePages;	
		ToUpDown.Value   = mChangeablePages;
		if(mChangeablePages == 1)
		{
			ToUpDown.Enabled = false; 
			FromUpDown.Enabled = false;	
		}
		
		// Both evaluate to false here since neither radio is checked yet; the CheckedChanged
		// handlers keep them in step afterwards.
		optLayouts.Enabled = rdoChangeLayout.Enabled && rdoChangeLayout.Checked;
		optLayoutsWithText.Enabled = rdoChangeLayout.Enabled && rdoChangeLayout.Checked;

        this.Text = RM.GetString("autofill");
        // An empty Tag means no replacement layout is picked; TotalFrames, AutoFillPhoto and
        // rdoChangeLayout_CheckedChanged test for it.
        pctSelectedLayout.Tag = "";
        lblTotalFrames.Text = RM.GetString("totalframes");
        grpSample.Text = RM.GetString("selectedlayout");
        lblLayoutHelp.Text = @"";
        cmdAutoFill.Text = RM.GetString("autofill");
        cmdBrowse.Text = RM.GetString("browse");
        lblBrowseHelp.Text = RM.GetString("selectphotofolder");
        cmdCancel.Text = RM.GetString("cancel");
        cmdBack.Text = RM.GetString("back");
        cmdNext.Text = RM.GetString("next");
        gbLayout.Text = RM.GetString("layout");
        optLayoutsWithText.Text = RM.GetString("layoutswithtextbutton");
        optLayouts.Text = RM.GetString("layoutsbutton");
        rdoChangeLayout.Text = RM.GetString("changelayouts");
        rdoKeepLayout.Text = RM.GetString("keeplayouts");
		// Raises rdoKeepLayout_CheckedChanged, which sets the layout controls and refreshes the
		// count labels.
		rdoKeepLayout.Checked = true;
        lblRequiredPhotos.Text = RM.GetString("requiredphotos");
        lblFromPhotos.Text = RM.GetString("totalavailablephotos");
        lblToPhotos.Text = RM.GetString("autofillselectedphotos");
		txtFolderPath.Text = mFormMain.ExplorerView.PhotosPath;
		folderBrowser.SelectedPath = txtFolderPath.Text;
		// Each pass keeps the first three characters, adds "..." and drops everything before index
		// 8, so the text shrinks by two characters per pass until it fits; folderBrowser keeps the
		// full path.
		using(Graphics g = txtFolderPath.CreateGraphics())
		{
			SizeF fontSize = g.MeasureString(txtFolderPath.Text, txtFolderPath.Font);
						
			if(fontSize.Width > txtFolderPath.Width)
			{
				do
				{
					string startPath = string.Format(@"{0}...",txtFolderPath.Text.Substring(0, 3));
					txtFolderPath.Text = startPath + txtFolderPath.Text.Substring(8);					
					fontSize = g.MeasureString(txtFolderPath.Text, txtFolderPath.Font);
				}while(fontSize.Width > txtFolderPath.Width);
			}
		}
		// The designer sets imageFromList to 16 x 16; both photo lists show 64 x 64 thumbnails.
		img_size = 64;
		imageFromList.ImageSize  = new Size(img_size, img_size);
	}

	/// <summary>
	/// Finalizer path: Dispose(false) skips SuppressFinalize but still disposes the designer
	/// components.
	/// </summary>
	~frmAutoFill()
	{
		Dispose(false);
	}

	/// <summary>
	/// Because the class lists IDisposable again, interface calls such as a using block map to this
	/// method; calls through a Form reference still reach the override below.
	/// </summary>
	public new void Dispose()
	{
		Dispose(true);
	}
	
	/// <summary>
	/// Drops the file list and disposes the designer components before the base form disposes its
	/// controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing)
			GC.SuppressFinalize(this);
		mFileNames = null;
		if(components != null)
			components.Dispose();
		
		base.Dispose(disposing);
	}

    [DllImport(@"user32.dll",CharSet=CharSet.Auto)]
	static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

	[DllImport(@"user32.dll",CharSet=CharSet.Auto)]
	static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
	const int EM_LINESCROLL = 0x00B6; 

	private			System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox grpLine;
	private System.Windows.Forms.Button cmdBack;
	private System.Windows.Forms.Button cmdNext;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.FolderBrowserDialog folderBrowser;
	private System.Windows.Forms.ImageList imageFromList;
	private System.Windows.Forms.ToolTip tlTip;
	private System.Windows.Forms.TabControl tabPage;
	private System.Windows.Forms.TabPage tabPhoto;
	private System.Windows.Forms.TabPage tabLayout;
	private System.Windows.Forms.Label lblToPhotos;
	private System.Windows.Forms.Label lblFromPhotos;
	private System.Windows.Forms.Button cmdBrowse;
	private System.Windows.Forms.Button cmdRemoveAll;
	private System.Windows.Forms.Button cmdRemove;
	private System.Windows.Forms.Button cmdAddAll;
	private System.Windows.Forms.Button cmdAdd;
	private System.Windows.Forms.ListView lvwFrom;
	private System.Windows.Forms.ListView lvwTo;
	private System.Windows.Forms.GroupBox grpSample;
	private System.Windows.Forms.Button cmdAutoFill;
	private System.Windows.Forms.PictureBox pctLogo;
	private System.Windows.Forms.Label lblRequiredPhotos;
	private System.Windows.Forms.RadioButton optLayouts;
	private System.Windows.Forms.RadioButton optLayoutsWithText;
	private System.Windows.Forms.Panel pnlLayouts;
	private System.Windows.Forms.Panel pnlLayoutsWithText;
	private System.Windows.Forms.GroupBox gbLayout;
	private System.Windows.Forms.Label lblBrowseHelp;
	private System.Windows.Forms.TextBox txtFolderPath;
	private System.Windows.Forms.PictureBox pctSelectedLayout;
	private System.Windows.Forms.RadioButton rdoKeepLayout;
	private System.Windows.Forms.RadioButton rdoChangeLayout;
	private System.Windows.Forms.Label lblLayoutHelp;
	private System.Windows.Forms.GroupBox gbOnOff;
	private System.Windows.Forms.Panel pnlBase;
	private System.Windows.Forms.Panel pnlBaseTop;
	private System.Windows.Forms.Label lblTotalFrames;
	private System.Windows.Forms.Label lblFromPage;
	private System.Windows.Forms.Label lblToPage;
	private System.Windows.Forms.NumericUpDown FromUpDown;
	private System.Windows.Forms.NumericUpDown ToUpDown;
	private System.Windows.Forms.GroupBox gbPages;

	/// <summary>
	/// tabLayout is added to tabPage before tabPhoto, which fixes the tab indexes the navigation
	/// uses. Both spinners route Leave to their ValueChanged handlers, so clamping reruns when
	/// focus leaves.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.grpLine = new System.Windows.Forms.GroupBox();
		this.cmdBack = new System.Windows.Forms.Button();
		this.cmdNext = new System.Windows.Forms.Button();
		this.cmdCancel = new System.Windows.Forms.Button();
		this.cmdAutoFill = new System.Windows.Forms.Button();
		this.imageFromList = new System.Windows.Forms.ImageList(this.components);
		this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
		this.mLayoutThumbs = new System.Windows.Forms.ImageList(this.components);
		this.tlTip = new System.Windows.Forms.ToolTip(this.components);
		this.tabPage = new System.Windows.Forms.TabControl();
		this.tabLayout = new System.Windows.Forms.TabPage();
		this.gbLayout = new System.Windows.Forms.GroupBox();
		this.optLayouts = new System.Windows.Forms.RadioButton();
		this.optLayoutsWithText = new System.Windows.Forms.RadioButton();
		this.grpSample = new System.Windows.Forms.GroupBox();
		this.pctSelectedLayout = new System.Windows.Forms.PictureBox();
		this.pnlLayouts = new System.Windows.Forms.Panel();
		this.pnlLayoutsWithText = new System.Windows.Forms.Panel();
		this.gbOnOff = new System.Windows.Forms.GroupBox();
		this.lblLayoutHelp = new System.Windows.Forms.Label();
		this.rdoChangeLayout = new System.Windows.Forms.RadioButton();
		this.rdoKeepLayout = new System.Windows.Forms.RadioButton();
		this.lblFromPage = new System.Windows.Forms.Label();
		this.lblTotalFrames = new System.Windows.Forms.Label();
		this.lblToPage = new System.Windows.Forms.Label();
		this.FromUpDown = new System.Windows.Forms.NumericUpDown();
		this.ToUpDown = new System.Windows.Forms.NumericUpDown();
		this.gbPages = new System.Windows.Forms.GroupBox();
		this.tabPhoto = new System.Windows.Forms.TabPage();
		this.cmdRemoveAll = new System.Windows.Forms.Button();
		this.cmdRemove = new System.Windows.Forms.Button();
		this.cmdAdd = new System.Windows.Forms.Button();
		this.cmdAddAll = new System.Windows.Forms.Button();
		this.cmdBrowse = new System.Windows.Forms.Button();
		this.lblBrowseHelp = new System.Windows.Forms.Label();
		this.txtFolderPath = new System.Windows.Forms.TextBox();
		this.lvwFrom = new System.Windows.Forms.ListView();
		this.lvwTo = new System.Windows.Forms.ListView();
		this.lblToPhotos = new System.Windows.Forms.Label();
		this.lblRequiredPhotos = new System.Windows.Forms.Label();
		this.lblFromPhotos = new System.Windows.Forms.Label();
		this.pctLogo = new System.Windows.Forms.PictureBox();
		this.pnlBase = new System.Windows.Forms.Panel();
		this.pnlBaseTop = new System.Windows.Forms.Panel();
		this.tabPage.SuspendLayout();
		this.tabLayout.SuspendLayout();
		this.gbLayout.SuspendLayout();
		this.grpSample.SuspendLayout();
		this.gbOnOff.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.FromUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.ToUpDown)).BeginInit();
		this.tabPhoto.SuspendLayout();
		this.pnlBase.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpLine
		// 
		this.grpLine.Location = new System.Drawing.Point(4, 384);
		this.grpLine.Name = "grpLine";
		this.grpLine.Size = new System.Drawing.Size(612, 4);
		this.grpLine.TabIndex = 17;
		this.grpLine.TabStop = false;
		this.grpLine.Text = "groupBox1";
		// 
		// cmdBack
		// 
		this.cmdBack.BackColor = System.Drawing.SystemColors.Control;
		this.cmdBack.Enabled = false;
		this.cmdBack.Location = new System.Drawing.Point(360, 520);
		this.cmdBack.Name = "cmdBack";
		this.cmdBack.Size = new System.Drawing.Size(80, 24);
		this.cmdBack.TabIndex = 1;
		this.cmdBack.Text = "Back";
		this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
		// 
		// cmdNext
		// 
		this.cmdNext.BackColor = System.Drawing.SystemColors.Control;
		this.cmdNext.Location = new System.Drawing.Point(448, 520);
		this.cmdNext.Name = "cmdNext";
		this.cmdNext.Size = new System.Drawing.Size(80, 24);
		this.cmdNext.TabIndex = 0;
		this.cmdNext.Text = "Next";
		this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
		// 
		// cmdCancel
		// 
		this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(272, 520);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(80, 24);
		this.cmdCancel.TabIndex = 2;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
		// 
		// cmdAutoFill
		// 
		this.cmdAutoFill.BackColor = System.Drawing.SystemColors.Control;
		this.cmdAutoFill.Enabled = false;
		this.cmdAutoFill.Location = new System.Drawing.Point(584, 520);
		this.cmdAutoFill.Name = "cmdAutoFill";
		this.cmdAutoFill.Size = new System.Drawing.Size(196, 24);
		this.cmdAutoFill.TabIndex = 3;
		this.cmdAutoFill.Text = "Auto Fill";
		this.cmdAutoFill.Click += new System.EventHandler(this.cmdAutoFill_Click);
		// 
		// imageFromList
		// 
		this.imageFromList.ImageSize = new System.Drawing.Size(16, 16);
		this.imageFromList.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// mLayoutThumbs
		// 
		this.mLayoutThumbs.ImageSize = new System.Drawing.Size(48, 48);
		this.mLayoutThumbs.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// tabPage
		// 
		this.tabPage.AllowDrop = true;
		this.tabPage.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
		this.tabPage.Controls.Add(this.tabLayout);
		this.tabPage.Controls.Add(this.tabPhoto);
		this.tabPage.Location = new System.Drawing.Point(-4, 24);
		this.tabPage.Name = "tabPage";
		this.tabPage.SelectedIndex = 0;
		this.tabPage.Size = new System.Drawing.Size(842, 480);
		this.tabPage.TabIndex = 24;
		// 
		// tabLayout
		// 
		this.tabLayout.BackColor = System.Drawing.SystemColors.Window;
		this.tabLayout.Controls.Add(this.gbLayout);
		this.tabLayout.Controls.Add(this.lblFromPage);
		this.tabLayout.Controls.Add(this.lblTotalFrames);
		this.tabLayout.Controls.Add(this.lblToPage);
		this.tabLayout.Controls.Add(this.FromUpDown);
		this.tabLayout.Controls.Add(this.ToUpDown);
		this.tabLayout.Controls.Add(this.gbPages);
		this.tabLayout.Location = new System.Drawing.Point(4, 25);
		this.tabLayout.Name = "tabLayout";
		this.tabLayout.Size = new System.Drawing.Size(834, 451);
		this.tabLayout.TabIndex = 2;
		this.tabLayout.Text = "Select layout";
		// 
		// gbLayout
		// 
		this.gbLayout.Controls.Add(this.optLayouts);
		this.gbLayout.Controls.Add(this.optLayoutsWithText);
		this.gbLayout.Controls.Add(this.grpSample);
		this.gbLayout.Controls.Add(this.pnlLayouts);
		this.gbLayout.Controls.Add(this.pnlLayoutsWithText);
		this.gbLayout.Controls.Add(this.gbOnOff);
		this.gbLayout.Location = new System.Drawing.Point(16, 96);
		this.gbLayout.Name = "gbLayout";
		this.gbLayout.Size = new System.Drawing.Size(768, 344);
		this.gbLayout.TabIndex = 23;
		this.gbLayout.TabStop = false;
		this.gbLayout.Text = "Layout";
		// 
		// optLayouts
		// 
		this.optLayouts.Appearance = System.Windows.Forms.Appearance.Button;
		this.optLayouts.Checked = true;
		this.optLayouts.Enabled = false;
		this.optLayouts.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.optLayouts.Location = new System.Drawing.Point(16, 208);
		this.optLayouts.Name = "optLayouts";
		this.optLayouts.Size = new System.Drawing.Size(216, 21);
		this.optLayouts.TabIndex = 0;
		this.optLayouts.TabStop = true;
		this.optLayouts.Text = "Layouts";
		this.optLayouts.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
		this.optLayouts.CheckedChanged += new System.EventHandler(this.optLayoutsWithoutText_CheckedChanged);
		// 
		// optLayoutsWithText
		// 
		this.optLayoutsWithText.Appearance = System.Windows.Forms.Appearance.Button;
		this.optLayoutsWithText.Enabled = false;
		this.optLayoutsWithText.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.optLayoutsWithText.Location = new System.Drawing.Point(248, 208);
		this.optLayoutsWithText.Name = "optLayoutsWithText";
		this.optLayoutsWithText.Size = new System.Drawing.Size(224, 21);
		this.optLayoutsWithText.TabIndex = 1;
		this.optLayoutsWithText.Text = "Layouts /w Text";
		this.optLayoutsWithText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
		this.optLayoutsWithText.CheckedChanged += new System.EventHandler(this.optLayoutsWithText_CheckedChanged);
		// 
		// grpSample
		// 
		this.grpSample.Controls.Add(this.pctSelectedLayout);
		this.grpSample.Location = new System.Drawing.Point(488, 24);
		this.grpSample.Name = "grpSample";
		this.grpSample.Size = new System.Drawing.Size(264, 176);
		this.grpSample.TabIndex = 16;
		this.grpSample.TabStop = false;
		this.grpSample.Text = "Selected Layout";
		// 
		// pctSelectedLayout
		// 
		this.pctSelectedLayout.Location = new System.Drawing.Point(16, 26);
		this.pctSelectedLayout.Name = "pctSelectedLayout";
		this.pctSelectedLayout.Size = new System.Drawing.Size(232, 141);
		this.pctSelectedLayout.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
		this.pctSelectedLayout.TabIndex = 16;
		this.pctSelectedLayout.TabStop = false;
		// 
		// pnlLayouts
		// 
		this.pnlLayouts.AutoScroll = true;
		this.pnlLayouts.BackColor = System.Drawing.SystemColors.ControlLight;
		this.pnlLayouts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pnlLayouts.CausesValidation = false;
		this.pnlLayouts.Enabled = false;
		this.pnlLayouts.Location = new System.Drawing.Point(16, 240);
		this.pnlLayouts.Name = "pnlLayouts";
		this.pnlLayouts.Size = new System.Drawing.Size(736, 87);
		this.pnlLayouts.TabIndex = 0;
		// 
		// pnlLayoutsWithText
		// 
		this.pnlLayoutsWithText.AutoScroll = true;
		this.pnlLayoutsWithText.BackColor = System.Drawing.SystemColors.ControlLight;
		this.pnlLayoutsWithText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pnlLayoutsWithText.CausesValidation = false;
		this.pnlLayoutsWithText.Enabled = false;
		this.pnlLayoutsWithText.Location = new System.Drawing.Point(16, 240);
		this.pnlLayoutsWithText.Name = "pnlLayoutsWithText";
		this.pnlLayoutsWithText.Size = new System.Drawing.Size(736, 87);
		this.pnlLayoutsWithText.TabIndex = 0;
		// 
		// gbOnOff
		// 
		this.gbOnOff.Controls.Add(this.lblLayoutHelp);
		this.gbOnOff.Controls.Add(this.rdoChangeLayout);
		this.gbOnOff.Controls.Add(this.rdoKeepLayout);
		this.gbOnOff.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.gbOnOff.ForeColor = System.Drawing.SystemColors.ControlText;
		this.gbOnOff.Location = new System.Drawing.Point(16, 24);
		this.gbOnOff.Name = "gbOnOff";
		this.gbOnOff.Size = new System.Drawing.Size(456, 176);
		this.gbOnOff.TabIndex = 4;
		this.gbOnOff.TabStop = false;
		// 
		// lblLayoutHelp
		// 
		this.lblLayoutHelp.BackColor = System.Drawing.Color.Transparent;
		this.lblLayoutHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.lblLayoutHelp.ForeColor = System.Drawing.Color.Red;
		this.lblLayoutHelp.Location = new System.Drawing.Point(16, 104);
		this.lblLayoutHelp.Name = "lblLayoutHelp";
		this.lblLayoutHelp.Size = new System.Drawing.Size(432, 64);
		this.lblLayoutHelp.TabIndex = 25;
		this.lblLayoutHelp.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
		// 
		// rdoChangeLayout
		// 
		this.rdoChangeLayout.Location = new System.Drawing.Point(16, 64);
		this.rdoChangeLayout.Name = "rdoChangeLayout";
		this.rdoChangeLayout.Size = new System.Drawing.Size(432, 32);
		this.rdoChangeLayout.TabIndex = 1;
		this.rdoChangeLayout.Text = "Change every page to the selected layout.";
		this.rdoChangeLayout.CheckedChanged += new System.EventHandler(this.rdoChangeLayout_CheckedChanged);
		// 
		// rdoKeepLayout
		// 
		this.rdoKeepLayout.Location = new System.Drawing.Point(16, 24);
		this.rdoKeepLayout.Name = "rdoKeepLayout";
		this.rdoKeepLayout.Size = new System.Drawing.Size(432, 32);
		this.rdoKeepLayout.TabIndex = 0;
		this.rdoKeepLayout.Text = "Keep the Layouts the same";
		this.rdoKeepLayout.CheckedChanged += new System.EventHandler(this.rdoKeepLayout_CheckedChanged);
		// 
		// lblFromPage
		// 
		this.lblFromPage.Location = new System.Drawing.Point(56, 56);
		this.lblFromPage.Name = "lblFromPage";
		this.lblFromPage.Size = new System.Drawing.Size(136, 16);
		this.lblFromPage.TabIndex = 41;
		this.lblFromPage.Text = "Page";
		this.lblFromPage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// lblTotalFrames
		// 
		this.lblTotalFrames.AutoSize = true;
		this.lblTotalFrames.Location = new System.Drawing.Point(504, 56);
		this.lblTotalFrames.Name = "lblTotalFrames";
		this.lblTotalFrames.Size = new System.Drawing.Size(71, 16);
		this.lblTotalFrames.TabIndex = 42;
		this.lblTotalFrames.Text = "Total Frames";
		// 
		// lblToPage
		// 
		this.lblToPage.Location = new System.Drawing.Point(272, 56);
		this.lblToPage.Name = "lblToPage";
		this.lblToPage.Size = new System.Drawing.Size(128, 16);
		this.lblToPage.TabIndex = 40;
		this.lblToPage.Text = "Page";
		this.lblToPage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// FromUpDown
		// 
		this.FromUpDown.Location = new System.Drawing.Point(200, 56);
		this.FromUpDown.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
		this.FromUpDown.Name = "FromUpDown";
		this.FromUpDown.Size = new System.Drawing.Size(56, 20);
		this.FromUpDown.TabIndex = 38;
		this.FromUpDown.Value = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
		this.FromUpDown.ValueChanged += new System.EventHandler(this.FromUpDown_ValueChanged);
		this.FromUpDown.Leave += new System.EventHandler(this.FromUpDown_ValueChanged);
		// 
		// ToUpDown
		// 
		this.ToUpDown.Location = new System.Drawing.Point(408, 56);
		this.ToUpDown.Minimum = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
		this.ToUpDown.Name = "ToUpDown";
		this.ToUpDown.Size = new System.Drawing.Size(56, 20);
		this.ToUpDown.TabIndex = 39;
		this.ToUpDown.Value = new System.Decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
		this.ToUpDown.ValueChanged += new System.EventHandler(this.ToUpDown_ValueChanged);
		this.ToUpDown.Leave += new System.EventHandler(this.ToUpDown_ValueChanged);
		// 
		// gbPages
		// 
		this.gbPages.Location = new System.Drawing.Point(16, 32);
		this.gbPages.Name = "gbPages";
		this.gbPages.Size = new System.Drawing.Size(768, 56);
		this.gbPages.TabIndex = 43;
		this.gbPages.TabStop = false;
		this.gbPages.Text = "Pages";
		// 
		// tabPhoto
		// 
		this.tabPhoto.AllowDrop = true;
		this.tabPhoto.BackColor = System.Drawing.SystemColors.Window;
		this.tabPhoto.Controls.Add(this.cmdRemoveAll);
		this.tabPhoto.Controls.Add(this.cmdRemove);
		this.tabPhoto.Controls.Add(this.cmdAdd);
		this.tabPhoto.Controls.Add(this.cmdAddAll);
		this.tabPhoto.Controls.Add(this.cmdBrowse);
		this.tabPhoto.Controls.Add(this.lblBrowseHelp);
		this.tabPhoto.Controls.Add(this.txtFolderPath);
		this.tabPhoto.Controls.Add(this.lvwFrom);
		this.tabPhoto.Controls.Add(this.lvwTo);
		this.tabPhoto.Controls.Add(this.lblToPhotos);
		this.tabPhoto.Controls.Add(this.lblRequiredPhotos);
		this.tabPhoto.Controls.Add(this.lblFromPhotos);
		this.tabPhoto.Location = new System.Drawing.Point(4, 25);
		this.tabPhoto.Name = "tabPhoto";
		this.tabPhoto.Size = new System.Drawing.Size(834, 451);
		this.tabPhoto.TabIndex = 1;
		this.tabPhoto.Text = "Select Photo";
		// 
		// cmdRemoveAll
		// 
		this.cmdRemoveAll.BackColor = System.Drawing.SystemColors.Control;
		this.cmdRemoveAll.Enabled = false;
		this.cmdRemoveAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.cmdRemoveAll.Location = new System.Drawing.Point(376, 308);
		this.cmdRemoveAll.Name = "cmdRemoveAll";
		this.cmdRemoveAll.Size = new System.Drawing.Size(45, 20);
		this.cmdRemoveAll.TabIndex = 31;
		this.cmdRemoveAll.Text = "<<";
		this.cmdRemoveAll.Click += new System.EventHandler(this.cmdRemoveAll_Click);
		// 
		// cmdRemove
		// 
		this.cmdRemove.BackColor = System.Drawing.SystemColors.Control;
		this.cmdRemove.Enabled = false;
		this.cmdRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.cmdRemove.Location = new System.Drawing.Point(376, 284);
		this.cmdRemove.Name = "cmdRemove";
		this.cmdRemove.Size = new System.Drawing.Size(45, 20);
		this.cmdRemove.TabIndex = 30;
		this.cmdRemove.Text = "<";
		this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
		// 
		// cmdAdd
		// 
		this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
		this.cmdAdd.Enabled = false;
		this.cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.cmdAdd.Location = new System.Drawing.Point(376, 192);
		this.cmdAdd.Name = "cmdAdd";
		this.cmdAdd.Size = new System.Drawing.Size(45, 20);
		this.cmdAdd.TabIndex = 28;
		this.cmdAdd.Text = ">";
		this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
		// 
		// cmdAddAll
		// 
		this.cmdAddAll.BackColor = System.Drawing.SystemColors.Control;
		this.cmdAddAll.Enabled = false;
		this.cmdAddAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.cmdAddAll.Location = new System.Drawing.Point(376, 216);
		this.cmdAddAll.Name = "cmdAddAll";
		this.cmdAddAll.Size = new System.Drawing.Size(45, 20);
		this.cmdAddAll.TabIndex = 29;
		this.cmdAddAll.Text = ">>";
		this.cmdAddAll.Click += new System.EventHandler(this.cmdAddAll_Click);
		// 
		// cmdBrowse
		// 
		this.cmdBrowse.BackColor = System.Drawing.SystemColors.Control;
		this.cmdBrowse.Location = new System.Drawing.Point(16, 72);
		this.cmdBrowse.Name = "cmdBrowse";
		this.cmdBrowse.Size = new System.Drawing.Size(96, 24);
		this.cmdBrowse.TabIndex = 34;
		this.cmdBrowse.Text = "Browse";
		this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
		// 
		// lblBrowseHelp
		// 
		this.lblBrowseHelp.AllowDrop = true;
		this.lblBrowseHelp.BackColor = System.Drawing.Color.Transparent;
		this.lblBrowseHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblBrowseHelp.ForeColor = System.Drawing.Color.Red;
		this.lblBrowseHelp.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
		this.lblBrowseHelp.Location = new System.Drawing.Point(16, 16);
		this.lblBrowseHelp.Name = "lblBrowseHelp";
		this.lblBrowseHelp.Size = new System.Drawing.Size(768, 48);
		this.lblBrowseHelp.TabIndex = 32;
		this.lblBrowseHelp.Text = "Select a Photo Folder.";
		this.lblBrowseHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// txtFolderPath
		// 
		this.txtFolderPath.BackColor = System.Drawing.SystemColors.Window;
		this.txtFolderPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.txtFolderPath.Enabled = false;
		this.txtFolderPath.Location = new System.Drawing.Point(124, 77);
		this.txtFolderPath.Name = "txtFolderPath";
		this.txtFolderPath.Size = new System.Drawing.Size(660, 13);
		this.txtFolderPath.TabIndex = 33;
		this.txtFolderPath.TabStop = false;
		this.txtFolderPath.Text = "";
		// 
		// lvwFrom
		// 
		this.lvwFrom.AllowDrop = true;
		this.lvwFrom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lvwFrom.FullRowSelect = true;
		this.lvwFrom.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		this.lvwFrom.HideSelection = false;
		this.lvwFrom.LargeImageList = this.imageFromList;
		this.lvwFrom.Location = new System.Drawing.Point(12, 104);
		this.lvwFrom.Name = "lvwFrom";
		this.lvwFrom.Size = new System.Drawing.Size(360, 320);
		this.lvwFrom.TabIndex = 27;
		this.lvwFrom.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwFrom_DragDrop);
		this.lvwFrom.DoubleClick += new System.EventHandler(this.lvwFrom_DoubleClick);
		this.lvwFrom.MouseEnter += new System.EventHandler(this.lvwFrom_MouseEnter);
		this.lvwFrom.SelectedIndexChanged += new System.EventHandler(this.lvwFrom_SelectedIndexChanged);
		this.lvwFrom.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvwFrom_ItemDrag);
		this.lvwFrom.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvwFrom_DragEnter);
		// 
		// lvwTo
		// 
		this.lvwTo.AllowColumnReorder = true;
		this.lvwTo.AllowDrop = true;
		this.lvwTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lvwTo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		this.lvwTo.HideSelection = false;
		this.lvwTo.LargeImageList = this.imageFromList;
		this.lvwTo.Location = new System.Drawing.Point(425, 104);
		this.lvwTo.Name = "lvwTo";
		this.lvwTo.Size = new System.Drawing.Size(360, 320);
		this.lvwTo.TabIndex = 5;
		this.lvwTo.DragOver += new System.Windows.Forms.DragEventHandler(this.lvwTo_DragOver);
		this.lvwTo.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwTo_DragDrop);
		this.lvwTo.DoubleClick += new System.EventHandler(this.lvwTo_DoubleClick);
		this.lvwTo.SelectedIndexChanged += new System.EventHandler(this.lvwTo_SelectedIndexChanged);
		this.lvwTo.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvwTo_ItemDrag);
		this.lvwTo.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvwTo_DragEnter);
		// 
		// lblToPhotos
		// 
		this.lblToPhotos.AutoSize = true;
		this.lblToPhotos.BackColor = System.Drawing.Color.Transparent;
		this.lblToPhotos.Location = new System.Drawing.Point(444, 432);
		this.lblToPhotos.Name = "lblToPhotos";
		this.lblToPhotos.Size = new System.Drawing.Size(109, 16);
		this.lblToPhotos.TabIndex = 36;
		this.lblToPhotos.Text = "Total Selected Photo";
		// 
		// lblRequiredPhotos
		// 
		this.lblRequiredPhotos.Anchor = System.Windows.Forms.AnchorStyles.None;
		this.lblRequiredPhotos.AutoSize = true;
		this.lblRequiredPhotos.BackColor = System.Drawing.Color.Transparent;
		this.lblRequiredPhotos.Location = new System.Drawing.Point(236, 432);
		this.lblRequiredPhotos.Name = "lblRequiredPhotos";
		this.lblRequiredPhotos.Size = new System.Drawing.Size(83, 16);
		this.lblRequiredPhotos.TabIndex = 38;
		this.lblRequiredPhotos.Text = "Required Photo";
		this.lblRequiredPhotos.TextAlign = System.Drawing.ContentAlignment.TopRight;
		// 
		// lblFromPhotos
		// 
		this.lblFromPhotos.Anchor = System.Windows.Forms.AnchorStyles.None;
		this.lblFromPhotos.AutoSize = true;
		this.lblFromPhotos.BackColor = System.Drawing.Color.Transparent;
		this.lblFromPhotos.Location = new System.Drawing.Point(24, 432);
		this.lblFromPhotos.Name = "lblFromPhotos";
		this.lblFromPhotos.Size = new System.Drawing.Size(111, 16);
		this.lblFromPhotos.TabIndex = 35;
		this.lblFromPhotos.Text = "Total Available Photo";
		// 
		// pctLogo
		// 
		this.pctLogo.Dock = System.Windows.Forms.DockStyle.Top;
		this.pctLogo.Location = new System.Drawing.Point(0, 0);
		this.pctLogo.Name = "pctLogo";
		this.pctLogo.Size = new System.Drawing.Size(794, 60);
		this.pctLogo.TabIndex = 25;
		this.pctLogo.TabStop = false;
		// 
		// pnlBase
		// 
		this.pnlBase.BackColor = System.Drawing.Color.Orange;
		this.pnlBase.Controls.Add(this.pnlBaseTop);
		this.pnlBase.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.pnlBase.Location = new System.Drawing.Point(0, 501);
		this.pnlBase.Name = "pnlBase";
		this.pnlBase.Size = new System.Drawing.Size(794, 58);
		this.pnlBase.TabIndex = 55;
		// 
		// pnlBaseTop
		// 
		this.pnlBaseTop.BackColor = System.Drawing.Color.Indigo;
		this.pnlBaseTop.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.pnlBaseTop.Location = new System.Drawing.Point(0, 4);
		this.pnlBaseTop.Name = "pnlBaseTop";
		this.pnlBaseTop.Size = new System.Drawing.Size(794, 54);
		this.pnlBaseTop.TabIndex = 0;
		// 
		// frmAutoFill
		// 
		this.AcceptButton = this.cmdNext;
		this.AllowDrop = true;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.CausesValidation = false;
		this.ClientSize = new System.Drawing.Size(794, 559);
		this.ControlBox = false;
		this.Controls.Add(this.cmdAutoFill);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.cmdNext);
		this.Controls.Add(this.cmdBack);
		this.Controls.Add(this.pnlBase);
		this.Controls.Add(this.pctLogo);
		this.Controls.Add(this.tabPage);
		this.Controls.Add(this.grpLine);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmAutoFill";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Auto-Fill";
		this.Load += new System.EventHandler(this.frmAutoFill_Load);
		this.tabPage.ResumeLayout(false);
		this.tabLayout.ResumeLayout(false);
		this.gbLayout.ResumeLayout(false);
		this.grpSample.ResumeLayout(false);
		this.gbOnOff.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.FromUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.ToUpDown)).EndInit();
		this.tabPhoto.ResumeLayout(false);
		this.pnlBase.ResumeLayout(false);
		this.ResumeLayout(false);

	}

	/// <summary>
	/// Builds a new ResourceManager for the "MimeVia.MimeVia" resources of this assembly on every
	/// read, so each localized lookup creates one.
	/// </summary>
	private ResourceManager RM
	{
		get
		{
			return new ResourceManager(@"MimeVia.MimeVia", System.Reflection.Assembly.GetExecutingAssembly());
		}
	}
	
	void UpdateCulture()
	{
		Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
	}
	
	/// <summary>
	/// Add buttons need room left below TotalFrames; remove buttons need something in lvwTo.
	/// Tooltips are reapplied on every call.
	/// </summary>
	private void UpdateFromToButtons()
	{
		cmdAdd.Enabled = (lvwFrom.SelectedItems.Count > 0 && lvwTo.Items.Count < TotalFrames);
		cmdAddAll.Enabled = (lvwFrom.Items.Count > 0 && lvwTo.Items.Count < TotalFrames);
		cmdRemove.Enabled = (lvwTo.SelectedItems.Count > 0);
		cmdRemoveAll.Enabled = lvwTo.Items.Count > 0;
        tlTip.SetToolTip(cmdAdd, RM.GetString("addselectedphotos"));
        tlTip.SetToolTip(cmdAddAll, RM.GetString("addallphotos"));
        tlTip.SetToolTip(cmdRemove, RM.GetString("removeselectedphoto"));
        tlTip.SetToolTip(cmdRemoveAll, RM.GetString("removeallphotos"));
	}
	
	private void UpdateNavButtons()
	{
		bool Done = true;
		cmdCancel.Enabled = !mAutoFillDone;
		// Back also needs the layout radios enabled; when no layouts load, Load jumps to the photo
		// tab and Back stays off.
		cmdBack.Enabled = (mActivePage > 0 && !mAutoFillDone && rdoChangeLayout.Enabled);
		cmdNext.Enabled = (mActivePage < tabPage.TabPages.Count - 1 && !mAutoFillDone);
		// && binds tighter than ||, so the button is on when not done with at least one chosen
		// photo, or when done.
		cmdAutoFill.Enabled = (mAutoFillDone == false && lvwTo.Items.Count > 0 || mAutoFillDone == Done);
        cmdAutoFill.Text = (mAutoFillDone) ? RM.GetString("done") : RM.GetString("autofill");
        if (cmdAutoFill.Enabled)
		{
			cmdAutoFill.Focus();
		}
	}

	private frmMain FM
	{
		get { return mFormMain; }
	}
	
	private ImageList LayoutThumbs
	{
		get { return mLayoutThumbs; }
		set { mLayoutThumbs = value; }
	}

	private ArrayList FileNames
	{
		get { return mFileNames; }
	}
	
	/// <summary>
	/// Replaces FileNames with the folder's files that the explorer's IsGoodFile accepts, sorted
	/// case-insensitively by name; nothing changes when the folder no longer exists. The progress
	/// bar counts every file, accepted or not.
	/// </summary>
	private void CollectFiles()
	{
		lock(this) 
		{
			if(Directory.Exists(folderBrowser.SelectedPath) == true)
			{
				FileNames.Clear();
				DirectoryInfo dir = new DirectoryInfo(folderBrowser.SelectedPath);
				using(frmProgressBar p = new frmProgressBar(0, dir.GetFiles().Length
                                            , 1, string.Format(@"{0}...", RM.GetString("collectingfiles"))))
				{
					FileInfo[] files = dir.GetFiles();
					Array.Sort(files, delegate(FileInfo a, FileInfo b) { return string.Compare(a.Name, b.Name, true); }); // in name order, as Windows lists them
					if(files != null)
					{
						lock(files)
						{
							foreach(FileInfo f in files)
							{
								if(FM.ExplorerView.IsGoodFile(f.Name) == true)
								{
									FileNames.Add(f);
								}
								p.Next();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills lvwFrom with one item per collected file, drawn as a white square with a gray border
	/// so the list appears at once; ComposeThumbnails later swaps real pictures in at each item's
	/// ImageIndex. Tag keeps the full path, which later becomes a frame's file location.
	/// </summary>
	private void BuildThumbnailImages()
	{
		lvwFrom.Items.Clear();
		GC.Collect(GC.MaxGeneration);
		GC.WaitForPendingFinalizers();
		
		lock(FileNames)
		{
			foreach(FileInfo f in FileNames)
			{
				Image image = new Bitmap(img_size, img_size);
				Graphics graph = Graphics.FromImage(image);
				try
				{
					graph.Clear(Color.White);
					graph.DrawRectangle(Pens.Gray, 0, 0, img_size - 1, img_size - 1);
				}
				finally
				{
					graph.Dispose();
				}
				imageFromList.Images.Add(image);

				ListViewItem item = new ListViewItem();							
				item.Tag = f.FullName;
				item.Text = f.Name;
				// Points at the placeholder just appended to the list shared by both views.
				item.ImageIndex = imageFromList.Images.Count - 1;
				lvwFrom.Items.Add(item);

				// Photos already placed in any frame of the document are shown in red; they can
				// still be chosen.
				foreach(Page p in FM.Doc.Pages)
				{
					foreach(Frame fr in p.Frames)
					{
						if(fr.IsPicture && fr.HasFileLocation && f.FullName == fr.FileLocation)
						{
							item.ForeColor = Color.Red;
						}
					}
				}
			}
		}
		lvwFrom.Update();
		if(lvwFrom.Items.Count > 0)
		{
			// Selecting the first item raises lvwFrom_SelectedIndexChanged, which enables the
			// single-add button.
			lvwFrom.Items[0].Selected = true;
		}
	}
	
	/// <summary>
	/// UI-thread form of one ComposeThumbnails step, used when an item moves while the background
	/// thread still runs so it shows its real picture at once. The whole step holds mThumbnailLock.
	/// </summary>
	private void ComposeAThumbnail(ListViewItem item)
	{
		lock(mThumbnailLock)
		{
		int w = imageFromList.ImageSize.Height;
		Image image = new Bitmap(w, w);
		Graphics graph = Graphics.FromImage(image);
		try
		{
			Image scaledImage = frmMain.CreateFittedImage(item.Tag.ToString(), w, w, InterpolationMode.Low);
			// Centers the fitted image, e.g. a 64 x 48 result at w = 64 is drawn at x 0, y 8.
			int x = (int)((w - scaledImage.Width) / 2);
			int y = (int)((w - scaledImage.Height) / 2);

			graph.Clear(Color.White);
			graph.DrawImage(scaledImage, x, y, scaledImage.Width, scaledImage.Height);
			scaledImage.Dispose();
			scaledImage = null;
			graph.DrawRectangle(Pens.Gray, 0, 0, w - 1, w - 1);
		
			// The image replaces the placeholder in whichever list now holds the item; an item in
			// neither list was discarded, so the image is disposed.
			if(lvwFrom.Items.Contains(item))
			{
				imageFromList.Images[item.ImageIndex] = image;
				lvwFrom.Invalidate(item.Bounds);
				lvwFrom.Update();
			}
			else if(lvwTo.Items.Contains(item))
			{
				imageFromList.Images[item.ImageIndex] = image;
				lvwTo.Invalidate(item.Bounds);
				lvwTo.Update();
			}
			else
			{
				image.Dispose();
				image = null;
			}
		}
		finally
		{
			graph.Dispose();
		}
		}
	}
	
	/// <summary>
	/// Runs on mThumbnailThread: it snapshots lvwFrom's items on the UI thread, builds each fitted
	/// thumbnail off it, and marshals each swap into imageFromList back through Invoke because
	/// controls may be touched only from their own thread. Items moved to lvwTo meanwhile are
	/// updated there.
	/// </summary>
	private void ComposeThumbnails()
	{
		int w = imageFromList.ImageSize.Height;
		
		ListViewItem[] items = null;
		// Invoke blocks until the UI thread has copied the items, so items is filled before the
		// loop starts.
		Invoke((MethodInvoker)delegate
		{
			items = new ListViewItem[lvwFrom.Items.Count];
			lvwFrom.Items.CopyTo(items, 0);
		});
		foreach(ListViewItem item in items)
		{
			Image image = new Bitmap(w, w);
			Graphics graph = Graphics.FromImage(image);
			try
			{
				Image scaledImage;
				// Only decoding is locked; drawing into the local bitmap shares nothing.
				lock(mThumbnailLock)
					scaledImage = frmMain.CreateFittedImage(item.Tag.ToString(), w, w, InterpolationMode.Low);
				int x = (w - scaledImage.Width) / 2;
				int y = (w - scaledImage.Height) / 2;

				graph.Clear(Color.White);
				graph.DrawImage(scaledImage, x, y, scaledImage.Width, scaledImage.Height);
				graph.DrawRectangle(Pens.Gray, 0, 0, w - 1, w - 1);
				scaledImage.Dispose();
				scaledImage = null;

				Invoke((MethodInvoker)delegate
				{
				if(lvwFrom.Items.Contains(item))
				{
					imageFromList.Images[item.ImageIndex] = image;
					lvwFrom.Invalidate(item.Bounds);
					lvwFrom.Update();
				}
				else if(lvwTo.Items.Contains(item))
				{
					imageFromList.Images[item.ImageIndex] = image;
					lvwTo.Invalidate(item.Bounds);
					lvwTo.Update();
				}
				else
				{
					image.Dispose();
					image = null;
				}
				});
			}
			finally
			{
				graph.Dispose();
			}
		}
		// Re-enables navigation after the last thumbnail unless the form is being disposed.
		if(!this.Disposing)
			Invoke(new MethodInvoker(UpdateNavButtons));
	}
	#endregion

	#region Button Events
	/// <summary>
	/// Stops any running thumbnail pass, collects and shows the new folder, builds placeholders and
	/// starts a lowest-priority pass so the dialog stays responsive. Items already in lvwTo stay
	/// there.
	/// </summary>
	private void cmdBrowse_Click(object sender, System.EventArgs e)
	{
		if(folderBrowser.ShowDialog() == DialogResult.OK)
		{
			if(mThumbnailThread != null && mThumbnailThread.IsAlive)
			{
				mThumbnailThread.Abort();
			}
			
			int count = 0;
			// ++count < 20 runs the body for count 1 to 19, so the wait lasts about 1.9 seconds at
			// most.
			while(mThumbnailThread != null && mThumbnailThread.IsAlive && ++count < 20)
			{
				Thread.Sleep(100);
			}

			CollectFiles();
			txtFolderPath.TextAlign = HorizontalAlignment.Left;
			txtFolderPath.Text = folderBrowser.SelectedPath;
			using(Graphics g = txtFolderPath.CreateGraphics())
			{
				SizeF fontSize = g.MeasureString(txtFolderPath.Text, txtFolderPath.Font);
						
				if(fontSize.Width > txtFolderPath.Width)
				{
					do
					{
						string startPath = string.Format(@"{0}...",txtFolderPath.Text.Substring(0, 3));
						txtFolderPath.Text = string.Format(@"{0}{1}", startPath, txtFolderPath.Text.Substring(8));					
						fontSize = g.MeasureString(txtFolderPath.Text, txtFolderPath.Font);
					}while(fontSize.Width > txtFolderPath.Width);
				}
			}
			BuildThumbnailImages();
			mThumbnailThread = new Thread(new ThreadStart(ComposeThumbnails));
			mThumbnailThread.Priority = ThreadPriority.Lowest;
			mThumbnailThread.Start();
			lblFromPhotos.Text	= string.Format("{0}: {1:D}", RM.GetString("availablephotos"), lvwFrom.Items.Count);
			lblToPhotos.Text	 = string.Format("{0}: {1:D}", RM.GetString("autofillselectedphotos"), lvwTo.Items.Count);
			UpdateFromToButtons();
		}
	}

	/// <summary>
	/// The button's DialogResult closes the form; this handler stops the thread first because
	/// ComposeThumbnails calls Invoke on this form.
	/// </summary>
	private void cmdCancel_Click(object sender, System.EventArgs e)
	{
		if(mThumbnailThread != null && mThumbnailThread.IsAlive)
		{
			mThumbnailThread.Abort();
		}
		int count = 0;
		while(mThumbnailThread != null && mThumbnailThread.IsAlive && ++count < 20)
		{
			Thread.Sleep(100);
		}
	}
	
	/// <summary>
	/// The banner's top-left pixel colors the logo background and the bottom strip. Without layout
	/// thumbnails the layout choice is disabled and the wizard moves straight to the photo tab. The
	/// path box is then emptied, though folderBrowser keeps the constructor's path.
	/// </summary>
	private void frmAutoFill_Load(object sender, System.EventArgs e)
	{
		if(File.Exists(frmMain.LogoBannerImage) == true)
		{
			pctLogo.Image = Image.FromFile(frmMain.LogoBannerImage);	
			Bitmap b = new Bitmap(pctLogo.Image);
			pctLogo.BackColor = b.GetPixel(0,0);
			pnlBaseTop.BackColor = pctLogo.BackColor;
			b.Dispose();
			b = null;
		}
		
		if(LoadLayout(false))	// no text
		{
			LoadLayout(true);	// text
			rdoKeepLayout.Enabled = true;
			rdoChangeLayout.Enabled = true;
		}
		else
		{
			rdoKeepLayout.Enabled = false;
			rdoChangeLayout.Enabled = false;
			cmdNext_Click(this, null);
		}
		txtFolderPath.Text = "";
		
		UpdateCountLabels();
	}
	
	/// <summary>
	/// Fills the no-text or with-text panel with one clickable PictureBox per layout thumbnail,
	/// left to right; returns false, leaving the panel empty, when LoadImageList finds nothing.
	/// </summary>
	private bool LoadLayout(bool withText)
	{
		int count = 0;
		
		lock(this) 
		{
			Panel target = withText ? pnlLayoutsWithText : pnlLayouts ;
			target.Controls.Clear();

			if(LoadImageList(withText) == false)
			{
				return false;
			}
			
			// The names sit in the form's Tag in the same order as the images, so layoutIDs[count]
			// names the current thumbnail.
			string[] layoutIDs = Tag.ToString().Split(',');
			int left = 0;
			int spacing = 4;
			int x = spacing;
			int y = spacing;
			int totalWidth = (LayoutThumbs.ImageSize.Width + spacing * 3) * LayoutThumbs.Images.Count;

			// When the row would be wider than the panel, 16 px are taken from each box's height,
			// leaving room below the row.
			if(totalWidth > target.DisplayRectangle.Width)
				left = 16;
				
			int height = target.DisplayRectangle.Height;
			if(FM.Doc.IsWallCalendar)
			{
				if(height < LayoutThumbs.ImageSize.Height)
				{
					height = LayoutThumbs.ImageSize.Height;
				}
			}

			foreach(Image image in LayoutThumbs.Images)
			{
				PictureBox pb = new PictureBox();
				pb.Click += new EventHandler(Layout_Click);
				pb.Tag = layoutIDs[count];
				pb.Location = new Point(x, y);
				// Box height is the panel height less that allowance and 8 px of margins, width
				// keeping the image's aspect: height 85 with the allowance gives 61, and a 96 x 64
				// image becomes 91 x 61. x then advances by width plus 12.
				pb.Size = new Size((int)(((height - left - spacing * 2) * (double)image.Size.Width) / image.Size.Height), height - left - spacing * 2);
				pb.BorderStyle = BorderStyle.FixedSingle;
				pb.SizeMode = PictureBoxSizeMode.StretchImage;
				pb.Image = image;
				pb.Show();
                tlTip.SetToolTip(pb, string.Format("{0}: {1:D}", RM.GetString("layout"), layoutIDs[count]));
				x = x + pb.Width + spacing * 3;
				target.Controls.Add(pb);
				++count;
			}
		}
		if(count <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds the thumbnail list from the document's layout children in the documents XML whose
	/// type matches (1 with text, 0 without) and whose proxy image exists under the startup folder;
	/// a layout without a type attribute matches both panels. On success it sets LayoutThumbs and
	/// the form's Tag to the matching names.
	/// </summary>
	private bool LoadImageList(bool withText)
	{
			ImageList list;
			Panel target = withText ? pnlLayoutsWithText : pnlLayouts ;
			int height = target.DisplayRectangle.Height;
			if(FM.Doc.IsWallCalendar)
			{
				// Wall calendars use thumbnails about twice the panel height, e.g. 85 becomes 154;
				// all are capped at 256.
				height = height * 2 - 16;
			}
			if(height  > 256)
				height = 256;

			string xpath = string.Format("//document[@name='{0}']", FM.Doc.DocID.ToString());
			XmlNode docElement = FM.DocumentsXML.DocumentElement.SelectSingleNode(xpath);
			if(docElement != null)
			{
				list = new ImageList();
				list.ImageSize = new Size(32, 32);
				StringBuilder Layouts = new StringBuilder();
				foreach(XmlNode p in docElement.ChildNodes)
				{
					if(String.Equals(p.Name, @"layout"))
					{
						XmlNode layoutElement = p;
						int target_type = 0;
						int node_type = 0;
						if(layoutElement.Attributes[@"type"] != null)
						{
							node_type = XmlConvert.ToInt32(layoutElement.Attributes[@"type"].Value);
							target_type = withText ? 1 : 0;
						}
						if(layoutElement.Attributes[@"proxy"] != null && node_type == target_type )
						{
							string src = string.Format(@"{0}{1}{2}"
														,Application.StartupPath
														,Path.DirectorySeparatorChar
														,layoutElement.Attributes[@"proxy"].Value);
							if(File.Exists(src))
							{
								Image thumbNail = Image.FromFile(src);
								// Oversized thumbnails are rescaled to that height keeping aspect,
								// e.g. 300 x 200 at height 85 becomes 127 x 85.
								if(thumbNail.Width > height || thumbNail.Height > height)
								{
									double size_ratio = (double)thumbNail.Width / (double)thumbNail.Height;
									thumbNail = new Bitmap(thumbNail, (int)(height * size_ratio), height);
								}
								// The list's ImageSize grows to the largest width and height seen,
								// starting from 32 x 32.
								if(list.ImageSize.Width < thumbNail.Width )
                                {
                                    list.ImageSize = new Size(thumbNail.Width, list.ImageSize.Height);
	                            }
								if(list.ImageSize.Height < thumbNail.Height)
                                {
                                    list.ImageSize = new Size(list.ImageSize.Width, thumbNail.Height);
	                            }

									list.Images.Add(thumbNail);
								Layouts.Append(string.Format(@"{0}{1}", ((Layouts.Length > 0) ? "," : "")
																		, layoutElement.Attributes[@"name"].Value));
							}
						}
					}
				}
				if(list.Images.Count > 0) 
				{
					LayoutThumbs = list;
					Tag = Layouts.ToString();
					return true;
				}
			}
		return false;
	}
	
	/// <summary>
	/// Shows the clicked layout in the preview and keeps its id in pctSelectedLayout.Tag for
	/// TotalFrames and AutoFillPhoto; the preview keeps its height, takes the image's aspect and is
	/// centered in grpSample.
	/// </summary>
	private void Layout_Click(object sender, EventArgs e)
	{
		PictureBox l = sender as PictureBox;
		if(l != null)
		{
			pctSelectedLayout.Image = l.Image;
			pctSelectedLayout.Tag = l.Tag;
			pctSelectedLayout.Size = new Size((int)(((double)pctSelectedLayout.ClientRectangle.Height * pctSelectedLayout.Image.Size.Width) 
														/ pctSelectedLayout.Image.Size.Height), pctSelectedLayout.ClientRectangle.Height);
			pctSelectedLayout.Location = new Point((int)(grpSample.ClientRectangle.Left + ((double)(grpSample.ClientRectangle.Width - pctSelectedLayout.Width) ) / 2), pctSelectedLayout.Top);
			pctSelectedLayout.SizeMode = PictureBoxSizeMode.StretchImage;
			UpdateCountLabels();
			// Re-enables Next, which rdoChangeLayout_CheckedChanged disabled while no layout was
			// picked.
			UpdateNavButtons();
		}
	}

	private void cmdBack_Click(object sender, System.EventArgs e)
	{
		mActivePage -= (mActivePage > 0) ? 1 : 0;
		UpdateNavButtons();
		tabPage.SelectedTab = tabPage.TabPages[mActivePage];
		UpdateFromToButtons();
	}

	private void cmdNext_Click(object sender, System.EventArgs e)
	{
		mActivePage += (mActivePage < tabPage.TabPages.Count - 1) ? 1 : 0;
		UpdateNavButtons();
		tabPage.SelectedTab = tabPage.TabPages[mActivePage];
		UpdateFromToButtons();
	}
	
	/// <summary>
	/// Two passes over the pages, skipping an album's cover. With a new layout picked, each page in
	/// range allowing layout changes gets it and is reset. Then the chosen photos go, in lvwTo
	/// order, to editable picture frames without a file, page by page and frame by frame; frames
	/// that already have a file keep it.
	/// </summary>
	private void AutoFillPhoto()
	{
		UpdateNavButtons();
		cmdCancel.Enabled = false;
		cmdBack.Enabled = false;
		cmdNext.Enabled = false;
		cmdAutoFill.Enabled = false;
		int startPage = StartPage;
		int endPage = EndPage;

		using(frmProgressBar p = new frmProgressBar(0, lvwTo.Items.Count, 1, string.Format(@"{0}...", RM.GetString("finalizing"))))
		{
			if(rdoChangeLayout.Checked && pctSelectedLayout.Tag.ToString().Length > 0)
			{
				// The layout pass adds its pages to the progress bar's range.
				p.Maximum += FM.Doc.Pages.Count;
				foreach(Page g in FM.Doc.Pages)
				{
					// skip the Cover page for albums
					if(!FM.Doc.IsAlbum || (FM.Doc.IsAlbum && FM.BrowseView.CoverPage != g))
					{
						if(g.AllowsLayoutChange && g.PageNo >= startPage && g.PageNo <= endPage)
						{
							// remove photos with the auto-generated naming
							foreach (Frame f in g.Frames)
							{
								// Frames whose file differs from their master and lies under
								// ShoeBoxPath: files named with the _E_ prefix are deleted now
								// after clearing attributes such as read-only, others are added to
								// DeletedFiles.
								if(f.MasterFileLocation != f.FileLocation && f.FileLocation.StartsWith(FM.ShoeBoxPath))
								{
									string fileName = Path.GetFileName(f.FileLocation).ToUpper();
									if(!fileName.StartsWith("_E_"))
									{
										FM.DeletedFiles.Add(f.FileLocation); // make other pages aware
									}
									else
									{
										Application.DoEvents();
										File.SetAttributes(f.FileLocation, FileAttributes.Normal);
										File.Delete(f.FileLocation); //only erase this page if duplication occurs
									}

								}
							}

							lock(g)
							{
								// Set under the page's lock together with the flag and reset that
								// follow.
								g.LayoutID = int.Parse(pctSelectedLayout.Tag.ToString());
								g.NeedsComposing = true;
								g.Reset();
							}
						}
						// Advances once per non-cover page, in range or not.
						p.Next();
					}
				}
			}

			int count = 0;
			foreach(Page g in FM.Doc.Pages)
			{
				// skip the Cover page for albums
				if(!FM.Doc.IsAlbum || (FM.Doc.IsAlbum && FM.BrowseView.CoverPage != g))
				{
					if(g.PageNo >= startPage && g.PageNo <= endPage)
					{
						foreach(Frame f in g.Frames)
						{
							// Once every chosen photo is used the frame loop breaks; later pages
							// are still visited but receive nothing.
							if(count >= lvwTo.Items.Count)
							{
								break;
							}
							if(f.IsPicture && f.Editable)
							{
								if(!f.HasFileLocation)
								{
									// Example: photos A, B, C over page 2 (empty, filled, empty)
									// and page 3 (empty) put A and B on page 2 and C on page 3;
									// master and current path are the same and FitFrame is off.
									f.MasterFileLocation = lvwTo.Items[count++].Tag.ToString();
									f.FileLocation = f.MasterFileLocation;
									f.FitFrame = false;
								}
								p.Next();
							}
						}
					}
				}
			}
		}
		mAutoFillDone = true;
	}
	
	/// <summary>
	/// Stops both main-form draw threads and the thumbnail thread before changing the document,
	/// waits about 1.9 s at most for the thread to end, then has the explorer recompose its
	/// thumbnails, points its tree at the browsed folder and closes with OK.
	/// </summary>
	private void cmdAutoFill_Click(object sender, System.EventArgs e)
	{
		if(mAutoFillDone == false)
		{
			Cursor = Cursors.WaitCursor;
			FM.BrowseView.KillDrawThread();
			FM.ExplorerView.KillDrawThread();
			if(mThumbnailThread != null && mThumbnailThread.IsAlive)
			{
				mThumbnailThread.Abort();
			}
			Application.DoEvents();
			Cursor = Cursors.WaitCursor;
			AutoFillPhoto();
			
			int count = 0;
			while(mThumbnailThread != null && mThumbnailThread.IsAlive && ++count < 20)
			{
				Thread.Sleep(100);
			}

			FM.ExplorerView.ThreadComposeThumbnails();
			FM.ExplorerView.NewTreeNode = folderBrowser.SelectedPath;

			DialogResult = DialogResult.OK;
			Close();
		}
	}

	private void cmdAdd_Click(object sender, System.EventArgs e)
	{
		AddSelected();
	}

	private void cmdAddAll_Click(object sender, System.EventArgs e)
	{
		// Moves items in lvwFrom order until lvwTo holds TotalFrames; the ArrayList copy allows
		// removal while iterating.
		foreach(ListViewItem itm in new ArrayList(lvwFrom.Items))
		{
			if(lvwTo.Items.Count >= TotalFrames)
			{
				break;
			}
			lvwFrom.Items.Remove(itm);
			lvwTo.Items.Add(itm);
			itm.Selected = false;
		}
		UpdateFromToButtons();
		UpdateCountLabels();
		UpdateNavButtons();
	}
	#endregion
	
	#region List Events
	private void lvwFrom_DoubleClick(object sender, System.EventArgs e)
	{
		AddSelected();
	}
	
	private void lvwFrom_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
	{
		DoDragDrop(e.Item, DragDropEffects.Move);
	}

	/// <summary>
	/// From lvwFrom the selection is inserted at the drop point, composing the item's real
	/// thumbnail first if the background pass still runs; from lvwTo it is reordered. e.X and e.Y
	/// are screen coordinates, hence PointToClient.
	/// </summary>
	private void lvwTo_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
	{
		if(e.Effect == DragDropEffects.Move)
		{
			ListViewItem lvitem = e.Data.GetData(typeof(ListViewItem)) as ListViewItem;
			if(lvitem.ListView == lvwFrom)
			{
				if(mThumbnailThread.IsAlive == true)
				{
					Cursor = Cursors.WaitCursor;
					ComposeAThumbnail(lvitem);
					Cursor = Cursors.Default;
				}
				Point cp = lvwTo.PointToClient(new Point(e.X, e.Y));
				AddOrderSelected(lvitem, cp);
			}
			else if(lvitem.ListView == lvwTo)
			{
				Point cp = lvwTo.PointToClient(new Point(e.X, e.Y));
				ReOrderSelected(lvitem, cp);
			}
		}
	}

	/// <summary>
	/// Moves lvwTo's selection to just before the item under the drop point; with nothing there it
	/// scans right along the row, then one item height lower from the left edge, and otherwise
	/// falls back to AddSelected. Example: A B C D E with B and E selected onto D gives A C B E D.
	/// </summary>
	private void ReOrderSelected(ListViewItem lvitem, Point cp)
	{
		if(lvwTo.SelectedItems.Count == 0)
			return;
	
		ListViewItem target = lvwTo.GetItemAt(cp.X, cp.Y);
		
		if(target == null)
		{
			while(cp.X++ < lvwTo.ClientSize.Width)
			{
				target = lvwTo.GetItemAt(cp.X, cp.Y);
				if(target != null)
				{
					break;
				}
			}
			if(target == null)
			{
				cp.X = 0;
				cp.Y = cp.Y + lvitem.Bounds.Height;
				if(cp.Y > lvwTo.ClientSize.Height)
				{
					cp.Y = lvwTo.ClientSize.Height - 1;
				}
				while(cp.X++ < lvwTo.ClientSize.Width)
				{
					target = lvwTo.GetItemAt(cp.X, cp.Y);
					if(target != null)
					{
						break;
					}
				}

				if(target == null)
				{
					AddSelected();
					return;
				}
			}
		}

		int ins_mark_index = target.Index;

		//grab the sel items
		ArrayList selectedItems = new ArrayList(lvwTo.SelectedItems.Count);
		foreach(ListViewItem i in lvwTo.SelectedItems)
			selectedItems.Add(i.Clone());

		//grab the not sel items
		ArrayList old = new ArrayList(Math.Max(0, lvwTo.Items.Count - ins_mark_index - lvwTo.SelectedItems.Count));
		int sz = lvwTo.Items.Count;
		for(int i=ins_mark_index; i<sz; i++)
		{
			ListViewItem lvi = (ListViewItem)lvwTo.Items[i];
			if(!lvi.Selected)
			{
				old.Add(lvi.Clone());
			}
		}
	
		//remove em
		for(int i = ins_mark_index; i < sz ; i++)
			lvwTo.Items.RemoveAt(ins_mark_index);

		foreach(ListViewItem i in new ArrayList(lvwTo.SelectedItems))
			lvwTo.Items.Remove(i);
		
		//add the selected items
		for(int i=0; i<selectedItems.Count; i++)
		{
			ListViewItem x = selectedItems[i] as ListViewItem;
			if(x != null)
				lvwTo.Items.Add(x);
		}
		
		//now adding previously added items
		for(int i=0; i<old.Count; i++)
		{
			ListViewItem o = old[i] as ListViewItem;
			if(o != null)
				lvwTo.Items.Add(o);
		}
		if(selectedItems.Count > 0)
		{
			ListViewItem e = selectedItems[0] as ListViewItem;
			if(e != null)
				e.EnsureVisible();
		}
		UpdateFromToButtons();
		UpdateCountLabels();
		UpdateNavButtons();	
	} 
	
	/// <summary>
	/// Like ReOrderSelected, but the selection comes from lvwFrom: every lvwTo item from the target
	/// on is cut, the selection leaves lvwFrom, and clones of the selection then of the cut items
	/// are appended, putting the photos just before the target.
	/// </summary>
	private void AddOrderSelected(ListViewItem lvitem, Point cp)
	{
		if(lvwFrom.SelectedItems.Count == 0)
			return;
	
		ListViewItem target = lvwTo.GetItemAt(cp.X, cp.Y);
		if(target == null)
		{
			while(cp.X++ < lvwTo.ClientSize.Width)
			{
				target = lvwTo.GetItemAt(cp.X, cp.Y);
				if(target != null)
				{
					break;
				}
			}
			if(target == null)
			{
				cp.X = 0;
				cp.Y = cp.Y + lvitem.Bounds.Height;
				if(cp.Y > lvwTo.ClientSize.Height)
				{
					cp.Y = lvwTo.ClientSize.Height - 1;
				}
				while(cp.X++ < lvwTo.ClientSize.Width)
				{
					target = lvwTo.GetItemAt(cp.X, cp.Y);
					if(target != null)
					{
						break;
					}
				}
				if(target == null)
				{
					AddSelected();
					return;
				}
			}
		}

		int ins_mark_index = target.Index;

		//grab the sel items
		ArrayList selectedItems = new ArrayList(lvwTo.SelectedItems.Count);
		foreach(ListViewItem i in lvwFrom.SelectedItems)
			selectedItems.Add(i.Clone());
	
		//grab the not sel items
		ArrayList old = new ArrayList(lvwTo.Items.Count - ins_mark_index);
		int sz = lvwTo.Items.Count;
		for(int i=ins_mark_index; i<sz; i++)
		{
			ListViewItem lvi = (ListViewItem)lvwTo.Items[i];
			old.Add(lvi.Clone());
		}
	
		//remove em
		for(int i = ins_mark_index; i < sz ; i++)
			lvwTo.Items.RemoveAt(ins_mark_index);

		foreach(ListViewItem i in new ArrayList(lvwFrom.SelectedItems))
			lvwFrom.Items.Remove(i);

		//add the sel items
		for(int i=0; i<selectedItems.Count; i++)
		{
			ListViewItem x = selectedItems[i] as ListViewItem;
			if(x != null)
				lvwTo.Items.Add(x);
		}
		
		//now adding previously added items
		for(int i=0; i<old.Count; i++)
		{
			ListViewItem o = old[i] as ListViewItem;
			if(o != null)
				lvwTo.Items.Add(o);
		}
		if(selectedItems.Count > 0)
		{
			ListViewItem e = selectedItems[0] as ListViewItem;
			if(e != null)
				e.EnsureVisible();
		}
		UpdateFromToButtons();
		UpdateCountLabels();
		UpdateNavButtons();	
	}
	
	/// <summary>
	/// Moves lvwFrom's selection to the end of lvwTo when room remains below TotalFrames, checked
	/// once before the loop; while the thumbnail thread runs, each moved item is composed on the
	/// spot.
	/// </summary>
	private void AddSelected()
	{
		if(lvwFrom.SelectedItems.Count > 0 && lvwTo.Items.Count < TotalFrames)
		{
			foreach(ListViewItem itm in new ArrayList(lvwFrom.SelectedItems))
			{
				lvwFrom.Items.Remove(itm);
				lvwTo.Items.Add(itm);
				if(mThumbnailThread.IsAlive == true)
				{
					Cursor = Cursors.WaitCursor;
					ComposeAThumbnail(itm);
					Cursor = Cursors.Default;
				}

				itm.Selected = false;
				itm.EnsureVisible();
			}
		}
		UpdateFromToButtons();
		UpdateCountLabels();
		UpdateNavButtons();
	}

	private void cmdRemove_Click(object sender, System.EventArgs e)
	{
		RemoveSelected();
	}

	private void cmdRemoveAll_Click(object sender, System.EventArgs e)
	{
		// Returns every lvwTo item to the end of lvwFrom unless one with the same path is already
		// there.
		foreach(ListViewItem itm in new ArrayList(lvwTo.Items))
		{
			lvwTo.Items.Remove(itm);
			AddIfNotExist(lvwFrom, itm);
			itm.Selected = false;
		}
		UpdateFromToButtons();
		UpdateCountLabels();
		UpdateNavButtons();
	}

	private void lvwTo_DoubleClick(object sender, System.EventArgs e)
	{
		RemoveSelected();
	}

	private void lvwTo_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
	{
		DoDragDrop(e.Item, DragDropEffects.Move);
	}
	
	private void lvwFrom_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
	{
		// lvwFrom_DragEnter admits only items from lvwTo, so a drop here returns lvwTo's
		// selection.
		if(e.Effect == DragDropEffects.Move) 
		{
			RemoveSelected();
		}
	}
	
	/// <summary>
	/// Moves lvwTo's selection back to the end of lvwFrom, skipping paths already listed there.
	/// </summary>
	private void RemoveSelected()
	{
		if(lvwTo.SelectedItems.Count > 0)
		{
			foreach(ListViewItem itm in new ArrayList(lvwTo.SelectedItems))
			{
				if(lvwFrom.Items.Contains(itm))
				{
					MessageBox.Show(itm.ToString());
				}
				lvwTo.Items.Remove(itm);
				AddIfNotExist(lvwFrom, itm);
				itm.Selected = false;
			}
		}
		UpdateFromToButtons();
		UpdateCountLabels();
		UpdateNavButtons();
	}
	
	/// <summary>
	/// Compares Tags, the full paths, case-insensitively, so this method never lists the same file
	/// twice in lvw.
	/// </summary>
	private void AddIfNotExist(ListView lvw, ListViewItem item)
	{
		foreach(ListViewItem test in lvw.Items)
		{
			if(test.Tag.ToString().ToUpper() == item.Tag.ToString().ToUpper())
			{
				return;
			}
		}
		lvw.Items.Add(item);
	}
	
	/// <summary>
	/// Required photos is TotalFrames minus the chosen count, floored at 0, e.g. 12 frames with 5
	/// chosen shows 7. lblToPhotos first gets the total-frames text, then is overwritten with the
	/// chosen count.
	/// </summary>
	private void UpdateCountLabels()
	{
		lblTotalFrames.Text = lblToPhotos.Text = string.Format("{0}: {1:D}", RM.GetString("totalframes"),TotalFrames);
		lblFromPhotos.Text	= string.Format("{0}: {1:D}", RM.GetString("availablephotos"), lvwFrom.Items.Count);
		lblRequiredPhotos.Text = string.Format("{0}: {1:D}", RM.GetString("requiredphotos"),
									((TotalFrames > lvwTo.Items.Count ) ? TotalFrames - lvwTo.Items.Count : 0));
		lblToPhotos.Text	 = string.Format("{0}: {1:D}", RM.GetString("autofillselectedphotos"), lvwTo.Items.Count);
	}
	
	private void lvwFrom_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Selecting in one list clears the other's selection, so Add and Remove buttons never act
		// together.
		if(lvwFrom.SelectedItems.Count > 0)
		{
			lvwTo.SelectedItems.Clear();
			GC.Collect(GC.MaxGeneration);
			GC.WaitForPendingFinalizers();
		}
		UpdateFromToButtons();
	}

	private void lvwTo_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		if(lvwTo.SelectedItems.Count > 0)
		{
			lvwFrom.SelectedItems.Clear();
			GC.Collect(GC.MaxGeneration);
			GC.WaitForPendingFinalizers();
		}
		UpdateFromToButtons();
	}
	#endregion

	#region Page two events
	
	private void optChange_CheckChanged(object sender, System.EventArgs e)
	{
	}

	private void optLayoutsWithText_CheckedChanged(object sender, System.EventArgs e)
	{
		if(optLayoutsWithText.Checked)
		{
			pnlLayoutsWithText.BringToFront();
		}
	}

	private void optLayoutsWithoutText_CheckedChanged(object sender, System.EventArgs e)
	{
		pnlLayouts.BringToFront();
	}
	#endregion
	
	private void lvwFrom_MouseEnter(object sender, EventArgs e)
	{
		tlTip.SetToolTip(sender as Control, RM.GetString("cntlshftkeytip"));
	}

	/// <summary>
	/// Only ListViewItem payloads are accepted; lvwTo takes items from either list.
	/// </summary>
	private void lvwTo_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
	{
		e.Effect = DragDropEffects.None;
		if(e.Data.GetDataPresent(typeof(ListViewItem)))
		{
			e.Effect = DragDropEffects.Move;
		}
	}

	private void lvwFrom_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
	{
		e.Effect = DragDropEffects.None;
		if(e.Data.GetDataPresent(typeof(ListViewItem)))
		{
			ListViewItem lvitem = e.Data.GetData(typeof(ListViewItem)) as ListViewItem;
			if(lvitem.ListView == lvwTo)
			{
				e.Effect = DragDropEffects.Move;
			}	
		}
	}

	/// <summary>
	/// Items from lvwFrom may drop anywhere. Reorders within lvwTo auto-scroll when the pointer is
	/// within a margin of the top or bottom edge: a quarter item height, at least 15 px, e.g. 80 px
	/// items give 20 and 40 px items give 15.
	/// </summary>
	private void lvwTo_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
	{
		ListViewItem lvitem = e.Data.GetData(typeof(ListViewItem)) as ListViewItem;
		if(lvitem != null && lvitem.ListView == lvwFrom)
		{
			e.Effect = DragDropEffects.Move;
			return;
		}
		//allow local re-order
		if(e.Data.GetDataPresent(typeof(ListViewItem)))
		{	
			Point pt = lvwTo.PointToClient(new Point(e.X, e.Y));
			int t_margin = lvwTo.Items[0].Bounds.Height / 4;
			if(t_margin < 15)
				t_margin = 15;
			if (pt.Y < t_margin)
			{
				ListViewItem lc = lvwTo.GetItemAt(lvwTo.Items[0].Bounds.Width / 2, pt.Y + lvwTo.Items[0].Bounds.Height / 2);
				if(lc != null)
				{
					e.Effect = DragDropEffects.Move;
					// Scrolls to the item before the one under the pointer when that index is
					// above 0; the 500 ms sleep paces scrolling while the pointer rests in the
					// margin.
					int item_index = lc.Index - 1;
					if(item_index > 0)
					{	
						lvwTo.Items[item_index].EnsureVisible();
						lvwTo.Refresh();
						System.Threading.Thread.Sleep(500);
					}
				}
			} 
			int dn_margin = (lvwTo.ClientSize.Height - t_margin);
			if(pt.Y > dn_margin)
			{
				ListViewItem lc = lvwTo.GetItemAt(lvwTo.Items[0].Bounds.Width / 2, pt.Y - lvwTo.Items[0].Bounds.Height / 2);
				if(lc != null)
				{
					e.Effect = DragDropEffects.Move;
					// Scrolls to the item two past the one near the pointer when it exists.
					int item_index = lc.Index + 2;
					if(item_index < lvwTo.Items.Count)
					{	
						lvwTo.Items[item_index].EnsureVisible();
						lvwTo.Refresh();
					}
					System.Threading.Thread.Sleep(500);
				}
			}
		}
	}

	/// <summary>
	/// Both radio handlers set the same controls from rdoChangeLayout.Checked, since each fires
	/// when either radio changes; keeping layouts needs no choice, so Next is enabled.
	/// </summary>
	private void rdoKeepLayout_CheckedChanged(object sender, System.EventArgs e)
	{
		pctSelectedLayout.Visible = rdoChangeLayout.Checked;
		optLayouts.Enabled = rdoChangeLayout.Checked;
		pnlLayouts.Enabled = rdoChangeLayout.Checked;
		optLayoutsWithText.Enabled = rdoChangeLayout.Checked;
		pnlLayoutsWithText.Enabled = rdoChangeLayout.Checked;
		UpdateCountLabels();
		if(rdoKeepLayout.Checked)
		{
			lblLayoutHelp.Text = "";
			cmdNext.Enabled = true;
		}
	}

	private void rdoChangeLayout_CheckedChanged(object sender, System.EventArgs e)
	{
		pctSelectedLayout.Visible = rdoChangeLayout.Checked;
		optLayouts.Enabled = rdoChangeLayout.Checked;
		pnlLayouts.Enabled = rdoChangeLayout.Checked;
		optLayoutsWithText.Enabled = rdoChangeLayout.Checked;
		pnlLayoutsWithText.Enabled = rdoChangeLayout.Checked;
		UpdateCountLabels();
		if(rdoChangeLayout.Checked)
		{
			lblLayoutHelp.Text = RM.GetString("autofilllayoutstip");
			// Next stays disabled until Layout_Click stores a layout id in the preview's Tag.
			if(pctSelectedLayout.Tag as string == @"")
			{
				cmdNext.Enabled = false;
			}
		}
	}

	/// <summary>
	/// Also runs on Leave; clamps to 1..mChangeablePages and refreshes the counts, which depend on
	/// StartPage.
	/// </summary>
	private void FromUpDown_ValueChanged(object sender, System.EventArgs e)
	{
		if(FromUpDown.Value < 1)
			FromUpDown.Value = 1;
		if(FromUpDown.Value > mChangeablePages)
			FromUpDown.Value = mChangeablePages;
		UpdateCountLabels();
	}

	/// <summary>
	/// Same clamping for the end of the range, which EndPage reads.
	/// </summary>
	private void ToUpDown_ValueChanged(object sender, System.EventArgs e)
	{
		if(ToUpDown.Value < 1)
			ToUpDown.Value = 1;
		if(ToUpDown.Value > mChangeablePages)
			ToUpDown.Value = mChangeablePages;
		UpdateCountLabels();
	}
 }
}
