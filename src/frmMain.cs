/*
 * Builds the main MDI window with its menus, toolbar and status bar, and wires their events to
 * handlers.
 */
namespace MimeVia
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Resources;
	using AxSHDocVw;
	using System.Windows.Forms;
	using Crownwood.DotNetMagic.Controls;
	using Crownwood.DotNetMagic.Common;
	
	internal partial class frmMain : Form
	{
		/// <summary>
		/// Layout stays suspended and the status panels stay in init until every property is set.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(frmMain));
			this.mnMenu = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuOpen = new System.Windows.Forms.MenuItem();
			this.mSepFile2 = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuSepFile3 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuAutoFill = new System.Windows.Forms.MenuItem();
			this.mnuDocument = new System.Windows.Forms.MenuItem();
			this.mnuEditCoverText = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuContentPage = new System.Windows.Forms.MenuItem();
			this.mnuRemoveBackground = new System.Windows.Forms.MenuItem();
			this.mnuAddPhotoFrame = new System.Windows.Forms.MenuItem();
			this.mnuAddTextFrame = new System.Windows.Forms.MenuItem();
			this.mnuContentFrame = new System.Windows.Forms.MenuItem();
			this.mnuRemove = new System.Windows.Forms.MenuItem();
			this.mnuFrameSep3 = new System.Windows.Forms.MenuItem();
			this.mnuMoveToFront = new System.Windows.Forms.MenuItem();
			this.mnuMoveUpOne = new System.Windows.Forms.MenuItem();
			this.mnuMoveBackOne = new System.Windows.Forms.MenuItem();
			this.mnuMoveToBack = new System.Windows.Forms.MenuItem();
			this.mnuFrameSep2 = new System.Windows.Forms.MenuItem();
			this.mnuRemoveFrame = new System.Windows.Forms.MenuItem();
			this.mnuFrameSep = new System.Windows.Forms.MenuItem();
			this.hmnuFrameFill = new System.Windows.Forms.MenuItem();
			this.mnuFrameFill = new System.Windows.Forms.MenuItem();
			this.hmnuFrameColor = new System.Windows.Forms.MenuItem();
			this.mnuFillColorWhite = new System.Windows.Forms.MenuItem();
			this.mnuFillColorLightGray = new System.Windows.Forms.MenuItem();
			this.mnuFillColorGray = new System.Windows.Forms.MenuItem();
			this.mnuFillColorBlack = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuFillColorRed = new System.Windows.Forms.MenuItem();
			this.mnuFillColorGreen = new System.Windows.Forms.MenuItem();
			this.mnuFillColorBlue = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuFillColorMaroon = new System.Windows.Forms.MenuItem();
			this.mnuFillColorOlive = new System.Windows.Forms.MenuItem();
			this.mnuFillColorNavy = new System.Windows.Forms.MenuItem();
			this.mnuFillColorPurple = new System.Windows.Forms.MenuItem();
			this.mnuFillColorTeal = new System.Windows.Forms.MenuItem();
			this.mnuFillColorYellow = new System.Windows.Forms.MenuItem();
			this.mnuFillColorLime = new System.Windows.Forms.MenuItem();
			this.mnuFillColorAqua = new System.Windows.Forms.MenuItem();
			this.mnuFillColorFuchsia = new System.Windows.Forms.MenuItem();
			this.hmnuFrameStroke = new System.Windows.Forms.MenuItem();
			this.mnuFrameStroke = new System.Windows.Forms.MenuItem();
			this.hmnuFrameStrokeColor = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorWhite = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorLightGray = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorGray = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorBlack = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorRed = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorGreen = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorBlue = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorMaroon = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorOlive = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorNavy = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorPurple = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorTeal = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorYellow = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorLime = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorAqua = new System.Windows.Forms.MenuItem();
			this.mnuStrokeColorFuchsia = new System.Windows.Forms.MenuItem();
			this.hmnuFrameStrokeWeight = new System.Windows.Forms.MenuItem();
			this.mnuStrokeWidthHair = new System.Windows.Forms.MenuItem();
			this.mnuStrokeWidthHalf = new System.Windows.Forms.MenuItem();
			this.mnuStrokeWidth1 = new System.Windows.Forms.MenuItem();
			this.mnuStrokeWidth2 = new System.Windows.Forms.MenuItem();
			this.mnuContentPhoto = new System.Windows.Forms.MenuItem();
			this.mnuFit = new System.Windows.Forms.MenuItem();
			this.mnuEditImage = new System.Windows.Forms.MenuItem();
			this.mnuBorderMain = new System.Windows.Forms.MenuItem();
			this.mnuBorderSmall = new System.Windows.Forms.MenuItem();
			this.mnuBorderLarge = new System.Windows.Forms.MenuItem();
			this.mnuBorderEdge = new System.Windows.Forms.MenuItem();
			this.mnuBorderNone = new System.Windows.Forms.MenuItem();
			this.mnuSepEditImage1 = new System.Windows.Forms.MenuItem();
			this.mnuRotateLeft = new System.Windows.Forms.MenuItem();
			this.mnuRotateRight = new System.Windows.Forms.MenuItem();
			this.mnuSepDesign2 = new System.Windows.Forms.MenuItem();
			this.mnuLeft = new System.Windows.Forms.MenuItem();
			this.mnuLRCenter = new System.Windows.Forms.MenuItem();
			this.mnuRight = new System.Windows.Forms.MenuItem();
			this.mnuSepDesign3 = new System.Windows.Forms.MenuItem();
			this.mnuTop = new System.Windows.Forms.MenuItem();
			this.mnuTBCenter = new System.Windows.Forms.MenuItem();
			this.mnuBottom = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnuPhotoRemove = new System.Windows.Forms.MenuItem();
			this.mnuContentText = new System.Windows.Forms.MenuItem();
			this.mnuEditText = new System.Windows.Forms.MenuItem();
			this.mnuSepEdit1 = new System.Windows.Forms.MenuItem();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuSepEdit2 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuOrder = new System.Windows.Forms.MenuItem();
			this.mnuPlaceOrder = new System.Windows.Forms.MenuItem();
			this.mnuSepOrder1 = new System.Windows.Forms.MenuItem();
			this.mnuMyOrders = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuShowHideToolbar = new System.Windows.Forms.MenuItem();
			this.mnuShowHideBrowse = new System.Windows.Forms.MenuItem();
			this.mnuToolsSep1 = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuLanguage = new System.Windows.Forms.MenuItem();
			this.mnuLangDanish = new System.Windows.Forms.MenuItem();
			this.mnuLangDutch = new System.Windows.Forms.MenuItem();
			this.mnuLangEnglish = new System.Windows.Forms.MenuItem();
			this.mnuLangFrench = new System.Windows.Forms.MenuItem();
			this.mnuLangFinnish = new System.Windows.Forms.MenuItem();
			this.mnuLangGerman = new System.Windows.Forms.MenuItem();
			this.mnuLangItalian = new System.Windows.Forms.MenuItem();
			this.mnuLangNorwegian = new System.Windows.Forms.MenuItem();
			this.mnuLangPolish = new System.Windows.Forms.MenuItem();
			this.mnuLangPortuguese = new System.Windows.Forms.MenuItem();
			this.mnuLangSpanish = new System.Windows.Forms.MenuItem();
			this.mnuLangSwedish = new System.Windows.Forms.MenuItem();
			this.mnuWindows = new System.Windows.Forms.MenuItem();
			this.mnuWindowsCovers = new System.Windows.Forms.MenuItem();
			this.mnuWindowsBackgrounds = new System.Windows.Forms.MenuItem();
			this.mnuWindowsLayouts = new System.Windows.Forms.MenuItem();
			this.mnuWindowsLWOText = new System.Windows.Forms.MenuItem();
			this.mnuWindowsLWText = new System.Windows.Forms.MenuItem();
			this.mnuWindowsExplorer = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuShowHideAssistant = new System.Windows.Forms.MenuItem();
			this.mnuOnlineMovies = new System.Windows.Forms.MenuItem();
			this.mnuHelpFile = new System.Windows.Forms.MenuItem();
			this.mnuSepHelp1 = new System.Windows.Forms.MenuItem();
			this.mnuWebSite = new System.Windows.Forms.MenuItem();
			this.mnuOnlinePrices = new System.Windows.Forms.MenuItem();
			this.mnuSepHelp2 = new System.Windows.Forms.MenuItem();
			this.mnuCheckForUpdate = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.cntMenu = new System.Windows.Forms.ContextMenu();
			this.toolSeperator5 = new System.Windows.Forms.ToolBarButton();
			this.tlbOther = new System.Windows.Forms.ToolBar();
			this.tlbCover = new System.Windows.Forms.ToolBarButton();
			this.tlbBackground = new System.Windows.Forms.ToolBarButton();
			this.tlbLayout = new System.Windows.Forms.ToolBarButton();
			this.tlbLayoutText = new System.Windows.Forms.ToolBarButton();
			this.tlbExplorer = new System.Windows.Forms.ToolBarButton();
			this.tbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tlbAutoFill = new System.Windows.Forms.ToolBarButton();
			this.tlbPages = new System.Windows.Forms.ToolBarButton();
			this.tlbCoverText = new System.Windows.Forms.ToolBarButton();
			this.tbSep2 = new System.Windows.Forms.ToolBarButton();
			this.tlbSave = new System.Windows.Forms.ToolBarButton();
			this.tlbPlaceOrder = new System.Windows.Forms.ToolBarButton();
			this.tlbGetPrice = new System.Windows.Forms.ToolBarButton();
			this.openDialog = new System.Windows.Forms.OpenFileDialog();
			this.stsBar = new System.Windows.Forms.StatusBar();
			this.stsBarPageCount = new System.Windows.Forms.StatusBarPanel();
			this.stsBarFrameCount = new System.Windows.Forms.StatusBarPanel();
			this.stsBarEmptyFrames = new System.Windows.Forms.StatusBarPanel();
			this.stsBarFilledFrames = new System.Windows.Forms.StatusBarPanel();
			this.stsBarGoodPhotos = new System.Windows.Forms.StatusBarPanel();
			this.stsBarModeratePhotos = new System.Windows.Forms.StatusBarPanel();
			this.stsBarBadPhotos = new System.Windows.Forms.StatusBarPanel();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			((System.ComponentModel.ISupportInitialize)(this.stsBarPageCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarFrameCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarEmptyFrames)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarFilledFrames)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarGoodPhotos)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarModeratePhotos)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarBadPhotos)).BeginInit();
			this.SuspendLayout();
			// 
			// mnMenu
			// 
			this.mnMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.mnuFile,
																				   this.mnuEdit,
																				   this.mnuOrder,
																				   this.mnuTools,
																				   this.mnuLanguage,
																				   this.mnuWindows,
																				   this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuNew,
																					this.mnuOpen,
																					this.mSepFile2,
																					this.mnuSave,
																					this.mnuSaveAs,
																					this.mnuSepFile3,
																					this.mnuExit});
			this.mnuFile.Text = "&File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuNew
			// 
			this.mnuNew.Index = 0;
			this.mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuNew.Text = "&New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// mnuOpen
			// 
			this.mnuOpen.Index = 1;
			this.mnuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuOpen.Text = "&Open...";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// mSepFile2
			// 
			this.mSepFile2.Index = 2;
			this.mSepFile2.Text = "-";
			// 
			// mnuSave
			// 
			this.mnuSave.Enabled = false;
			this.mnuSave.Index = 3;
			this.mnuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuSave.Text = "&Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// mnuSaveAs
			// 
			this.mnuSaveAs.Enabled = false;
			this.mnuSaveAs.Index = 4;
			this.mnuSaveAs.Text = "Save As...";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			// 
			// mnuSepFile3
			// 
			this.mnuSepFile3.Index = 5;
			this.mnuSepFile3.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 6;
			this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuAutoFill,
																					this.mnuDocument,
																					this.mnuEditCoverText,
																					this.menuItem10,
																					this.mnuContentPage,
																					this.mnuContentFrame,
																					this.mnuContentPhoto,
																					this.mnuContentText,
																					this.mnuSepEdit1,
																					this.mnuCut,
																					this.mnuCopy,
																					this.menuItem5,
																					this.mnuSepEdit2,
																					this.menuItem6,
																					this.menuItem2});
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// mnuAutoFill
			// 
			this.mnuAutoFill.Index = 0;
			this.mnuAutoFill.Text = "Auto-&Fill";
			this.mnuAutoFill.Click += new System.EventHandler(this.mnuAutoFill_Click);
			// 
			// mnuDocument
			// 
			this.mnuDocument.Index = 1;
			this.mnuDocument.Text = "Pages";
			this.mnuDocument.Click += new System.EventHandler(this.mnuDocument_Click);
			// 
			// mnuEditCoverText
			// 
			this.mnuEditCoverText.Enabled = false;
			this.mnuEditCoverText.Index = 2;
			this.mnuEditCoverText.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuEditCoverText.Text = "Cover Options";
			this.mnuEditCoverText.Click += new System.EventHandler(this.mnuCoverText_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 3;
			this.menuItem10.Text = "-";
			// 
			// mnuContentPage
			// 
			this.mnuContentPage.Enabled = false;
			this.mnuContentPage.Index = 4;
			this.mnuContentPage.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuRemoveBackground,
																							this.mnuAddPhotoFrame,
																							this.mnuAddTextFrame});
			this.mnuContentPage.Text = "P&age";
			// 
			// mnuRemoveBackground
			// 
			this.mnuRemoveBackground.Enabled = false;
			this.mnuRemoveBackground.Index = 0;
			this.mnuRemoveBackground.Text = "Remove Background";
			this.mnuRemoveBackground.Click += new System.EventHandler(this.mnuRemoveBackground_Click);
			// 
			// mnuAddPhotoFrame
			// 
			this.mnuAddPhotoFrame.Enabled = false;
			this.mnuAddPhotoFrame.Index = 1;
			this.mnuAddPhotoFrame.Text = "Add Photo Frame";
			this.mnuAddPhotoFrame.Visible = false;
			this.mnuAddPhotoFrame.Click += new System.EventHandler(this.mnuAddPhotoFrame_Click);
			// 
			// mnuAddTextFrame
			// 
			this.mnuAddTextFrame.Enabled = false;
			this.mnuAddTextFrame.Index = 2;
			this.mnuAddTextFrame.Text = "Add Text Frame";
			this.mnuAddTextFrame.Visible = false;
			this.mnuAddTextFrame.Click += new System.EventHandler(this.mnuAddTextFrame_Click);
			// 
			// mnuContentFrame
			// 
			this.mnuContentFrame.Enabled = false;
			this.mnuContentFrame.Index = 5;
			this.mnuContentFrame.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuRemove,
																							this.mnuFrameSep3,
																							this.mnuMoveToFront,
																							this.mnuMoveUpOne,
																							this.mnuMoveBackOne,
																							this.mnuMoveToBack,
																							this.mnuFrameSep2,
																							this.mnuRemoveFrame,
																							this.mnuFrameSep,
																							this.hmnuFrameFill,
																							this.hmnuFrameStroke});
			this.mnuContentFrame.Text = "&Frame";
			this.mnuContentFrame.Popup += new System.EventHandler(this.mnuDesign_Popup);
			this.mnuContentPhoto.Popup += new System.EventHandler(this.mnuDesign_Popup);
			// 
			// mnuRemove
			// 
			this.mnuRemove.Enabled = false;
			this.mnuRemove.Index = 0;
			this.mnuRemove.Text = "&Remove Content";
			this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
			// 
			// mnuFrameSep3
			// 
			this.mnuFrameSep3.Index = 1;
			this.mnuFrameSep3.Text = "-";
			// 
			// mnuMoveToFront
			// 
			this.mnuMoveToFront.Enabled = false;
			this.mnuMoveToFront.Index = 2;
			this.mnuMoveToFront.Text = "MoveTo Front";
			this.mnuMoveToFront.Click += new System.EventHandler(this.mnuMoveToFront_Click);
			// 
			// mnuMoveUpOne
			// 
			this.mnuMoveUpOne.Enabled = false;
			this.mnuMoveUpOne.Index = 3;
			this.mnuMoveUpOne.Text = "Move Up One";
			this.mnuMoveUpOne.Click += new System.EventHandler(this.mnuMoveUpOne_Click);
			// 
			// mnuMoveBackOne
			// 
			this.mnuMoveBackOne.Enabled = false;
			this.mnuMoveBackOne.Index = 4;
			this.mnuMoveBackOne.Text = "Move Back One";
			this.mnuMoveBackOne.Click += new System.EventHandler(this.mnuMoveBackOne_Click);
			// 
			// mnuMoveToBack
			// 
			this.mnuMoveToBack.Enabled = false;
			this.mnuMoveToBack.Index = 5;
			this.mnuMoveToBack.Text = "Move To Back";
			this.mnuMoveToBack.Click += new System.EventHandler(this.mnuMoveToBack_Click);
			// 
			// mnuFrameSep2
			// 
			this.mnuFrameSep2.Index = 6;
			this.mnuFrameSep2.Text = "-";
			// 
			// mnuRemoveFrame
			// 
			this.mnuRemoveFrame.Enabled = false;
			this.mnuRemoveFrame.Index = 7;
			this.mnuRemoveFrame.Text = "Remove Frame";
			this.mnuRemoveFrame.Click += new System.EventHandler(this.mnuRemoveFrame_Click);
			// 
			// mnuFrameSep
			// 
			this.mnuFrameSep.Index = 8;
			this.mnuFrameSep.Text = "-";
			// 
			// hmnuFrameFill
			// 
			this.hmnuFrameFill.Enabled = false;
			this.hmnuFrameFill.Index = 9;
			this.hmnuFrameFill.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuFrameFill,
																						  this.hmnuFrameColor});
			this.hmnuFrameFill.Text = "Fill";
			// 
			// mnuFrameFill
			// 
			this.mnuFrameFill.Index = 0;
			this.mnuFrameFill.Text = "On";
			this.mnuFrameFill.Click += new System.EventHandler(this.mnuFrameFill_Click);
			// 
			// hmnuFrameColor
			// 
			this.hmnuFrameColor.Index = 1;
			this.hmnuFrameColor.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuFillColorWhite,
																							this.mnuFillColorLightGray,
																							this.mnuFillColorGray,
																							this.mnuFillColorBlack,
																							this.menuItem7,
																							this.mnuFillColorRed,
																							this.mnuFillColorGreen,
																							this.mnuFillColorBlue,
																							this.menuItem8,
																							this.mnuFillColorMaroon,
																							this.mnuFillColorOlive,
																							this.mnuFillColorNavy,
																							this.mnuFillColorPurple,
																							this.mnuFillColorTeal,
																							this.mnuFillColorYellow,
																							this.mnuFillColorLime,
																							this.mnuFillColorAqua,
																							this.mnuFillColorFuchsia});
			this.hmnuFrameColor.Text = "Color";
			// 
			// mnuFillColorWhite
			// 
			this.mnuFillColorWhite.Index = 0;
			this.mnuFillColorWhite.Text = "White";
			this.mnuFillColorWhite.Click += new System.EventHandler(this.mnuFillColorWhite_Click);
			// 
			// mnuFillColorLightGray
			// 
			this.mnuFillColorLightGray.Index = 1;
			this.mnuFillColorLightGray.Text = "Light Gray";
			this.mnuFillColorLightGray.Click += new System.EventHandler(this.mnuFillColorLightGray_Click);
			// 
			// mnuFillColorGray
			// 
			this.mnuFillColorGray.Index = 2;
			this.mnuFillColorGray.Text = "Gray";
			this.mnuFillColorGray.Click += new System.EventHandler(this.mnuFillColorGray_Click);
			// 
			// mnuFillColorBlack
			// 
			this.mnuFillColorBlack.Index = 3;
			this.mnuFillColorBlack.Text = "Black";
			this.mnuFillColorBlack.Click += new System.EventHandler(this.mnuFillColorBlack_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 4;
			this.menuItem7.Text = "-";
			// 
			// mnuFillColorRed
			// 
			this.mnuFillColorRed.Index = 5;
			this.mnuFillColorRed.Text = "Red";
			this.mnuFillColorRed.Click += new System.EventHandler(this.mnuFillColorRed_Click);
			// 
			// mnuFillColorGreen
			// 
			this.mnuFillColorGreen.Index = 6;
			this.mnuFillColorGreen.Text = "Green";
			this.mnuFillColorGreen.Click += new System.EventHandler(this.mnuFillColorGreen_Click);
			// 
			// mnuFillColorBlue
			// 
			this.mnuFillColorBlue.Index = 7;
			this.mnuFillColorBlue.Text = "Blue";
			this.mnuFillColorBlue.Click += new System.EventHandler(this.mnuFillColorBlue_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 8;
			this.menuItem8.Text = "-";
			// 
			// mnuFillColorMaroon
			// 
			this.mnuFillColorMaroon.Index = 9;
			this.mnuFillColorMaroon.Text = "Maroon";
			this.mnuFillColorMaroon.Click += new System.EventHandler(this.mnuFillColorMaroon_Click);
			// 
			// mnuFillColorOlive
			// 
			this.mnuFillColorOlive.Index = 10;
			this.mnuFillColorOlive.Text = "Olive";
			this.mnuFillColorOlive.Click += new System.EventHandler(this.mnuFillColorOlive_Click);
			// 
			// mnuFillColorNavy
			// 
			this.mnuFillColorNavy.Index = 11;
			this.mnuFillColorNavy.Text = "Navy";
			this.mnuFillColorNavy.Click += new System.EventHandler(this.mnuFillColorNavy_Click);
			// 
			// mnuFillColorPurple
			// 
			this.mnuFillColorPurple.Index = 12;
			this.mnuFillColorPurple.Text = "Purple";
			this.mnuFillColorPurple.Click += new System.EventHandler(this.mnuFillColorPurple_Click);
			// 
			// mnuFillColorTeal
			// 
			this.mnuFillColorTeal.Index = 13;
			this.mnuFillColorTeal.Text = "Teal";
			this.mnuFillColorTeal.Click += new System.EventHandler(this.mnuFillColorTeal_Click);
			// 
			// mnuFillColorYellow
			// 
			this.mnuFillColorYellow.Index = 14;
			this.mnuFillColorYellow.Text = "Yellow";
			this.mnuFillColorYellow.Click += new System.EventHandler(this.mnuFillColorYellow_Click);
			// 
			// mnuFillColorLime
			// 
			this.mnuFillColorLime.Index = 15;
			this.mnuFillColorLime.Text = "Lime";
			this.mnuFillColorLime.Click += new System.EventHandler(this.mnuFillColorLime_Click);
			// 
			// mnuFillColorAqua
			// 
			this.mnuFillColorAqua.Index = 16;
			this.mnuFillColorAqua.Text = "Aqua";
			this.mnuFillColorAqua.Click += new System.EventHandler(this.mnuFillColorAqua_Click);
			// 
			// mnuFillColorFuchsia
			// 
			this.mnuFillColorFuchsia.Index = 17;
			this.mnuFillColorFuchsia.Text = "Fuchsia";
			this.mnuFillColorFuchsia.Click += new System.EventHandler(this.mnuFillColorFuchsia_Click);
			// 
			// hmnuFrameStroke
			// 
			this.hmnuFrameStroke.Enabled = false;
			this.hmnuFrameStroke.Index = 10;
			this.hmnuFrameStroke.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.mnuFrameStroke,
																							 this.hmnuFrameStrokeColor,
																							 this.hmnuFrameStrokeWeight});
			this.hmnuFrameStroke.Text = "Stroke";
			// 
			// mnuFrameStroke
			// 
			this.mnuFrameStroke.Index = 0;
			this.mnuFrameStroke.Text = "On";
			this.mnuFrameStroke.Click += new System.EventHandler(this.mnuFrameStroke_Click);
			// 
			// hmnuFrameStrokeColor
			// 
			this.hmnuFrameStrokeColor.Index = 1;
			this.hmnuFrameStrokeColor.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.mnuStrokeColorWhite,
																								 this.mnuStrokeColorLightGray,
																								 this.mnuStrokeColorGray,
																								 this.mnuStrokeColorBlack,
																								 this.menuItem3,
																								 this.mnuStrokeColorRed,
																								 this.mnuStrokeColorGreen,
																								 this.mnuStrokeColorBlue,
																								 this.menuItem4,
																								 this.mnuStrokeColorMaroon,
																								 this.mnuStrokeColorOlive,
																								 this.mnuStrokeColorNavy,
																								 this.mnuStrokeColorPurple,
																								 this.mnuStrokeColorTeal,
																								 this.mnuStrokeColorYellow,
																								 this.mnuStrokeColorLime,
																								 this.mnuStrokeColorAqua,
																								 this.mnuStrokeColorFuchsia});
			this.hmnuFrameStrokeColor.Text = "Color";
			// 
			// mnuStrokeColorWhite
			// 
			this.mnuStrokeColorWhite.Index = 0;
			this.mnuStrokeColorWhite.Text = "White";
			this.mnuStrokeColorWhite.Click += new System.EventHandler(this.mnuStrokeColorWhite_Click);
			// 
			// mnuStrokeColorLightGray
			// 
			this.mnuStrokeColorLightGray.Index = 1;
			this.mnuStrokeColorLightGray.Text = "Light Gray";
			this.mnuStrokeColorLightGray.Click += new System.EventHandler(this.mnuStrokeColorLightGray_Click);
			// 
			// mnuStrokeColorGray
			// 
			this.mnuStrokeColorGray.Index = 2;
			this.mnuStrokeColorGray.Text = "Gray";
			this.mnuStrokeColorGray.Click += new System.EventHandler(this.mnuStrokeColorGray_Click);
			// 
			// mnuStrokeColorBlack
			// 
			this.mnuStrokeColorBlack.Index = 3;
			this.mnuStrokeColorBlack.Text = "Black";
			this.mnuStrokeColorBlack.Click += new System.EventHandler(this.mnuStrokeColorBlack_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.Text = "-";
			// 
			// mnuStrokeColorRed
			// 
			this.mnuStrokeColorRed.Index = 5;
			this.mnuStrokeColorRed.Text = "Red";
			this.mnuStrokeColorRed.Click += new System.EventHandler(this.mnuStrokeColorRed_Click);
			// 
			// mnuStrokeColorGreen
			// 
			this.mnuStrokeColorGreen.Index = 6;
			this.mnuStrokeColorGreen.Text = "Green";
			this.mnuStrokeColorGreen.Click += new System.EventHandler(this.mnuStrokeColorGreen_Click);
			// 
			// mnuStrokeColorBlue
			// 
			this.mnuStrokeColorBlue.Index = 7;
			this.mnuStrokeColorBlue.Text = "Blue";
			this.mnuStrokeColorBlue.Click += new System.EventHandler(this.mnuStrokeColorBlue_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 8;
			this.menuItem4.Text = "-";
			// 
			// mnuStrokeColorMaroon
			// 
			this.mnuStrokeColorMaroon.Index = 9;
			this.mnuStrokeColorMaroon.Text = "Maroon";
			this.mnuStrokeColorMaroon.Click += new System.EventHandler(this.mnuStrokeColorMaroon_Click);
			// 
			// mnuStrokeColorOlive
			// 
			this.mnuStrokeColorOlive.Index = 10;
			this.mnuStrokeColorOlive.Text = "Olive";
			this.mnuStrokeColorOlive.Click += new System.EventHandler(this.mnuStrokeColorOlive_Click);
			// 
			// mnuStrokeColorNavy
			// 
			this.mnuStrokeColorNavy.Index = 11;
			this.mnuStrokeColorNavy.Text = "Navy";
			this.mnuStrokeColorNavy.Click += new System.EventHandler(this.mnuStrokeColorNavy_Click);
			// 
			// mnuStrokeColorPurple
			// 
			this.mnuStrokeColorPurple.Index = 12;
			this.mnuStrokeColorPurple.Text = "Purple";
			this.mnuStrokeColorPurple.Click += new System.EventHandler(this.mnuStrokeColorPurple_Click);
			// 
			// mnuStrokeColorTeal
			// 
			this.mnuStrokeColorTeal.Index = 13;
			this.mnuStrokeColorTeal.Text = "Teal";
			this.mnuStrokeColorTeal.Click += new System.EventHandler(this.mnuStrokeColorTeal_Click);
			// 
			// mnuStrokeColorYellow
			// 
			this.mnuStrokeColorYellow.Index = 14;
			this.mnuStrokeColorYellow.Text = "Yellow";
			this.mnuStrokeColorYellow.Click += new System.EventHandler(this.mnuStrokeColorYellow_Click);
			// 
			// mnuStrokeColorLime
			// 
			this.mnuStrokeColorLime.Index = 15;
			this.mnuStrokeColorLime.Text = "Lime";
			this.mnuStrokeColorLime.Click += new System.EventHandler(this.mnuStrokeColorLime_Click);
			// 
			// mnuStrokeColorAqua
			// 
			this.mnuStrokeColorAqua.Index = 16;
			this.mnuStrokeColorAqua.Text = "Aqua";
			this.mnuStrokeColorAqua.Click += new System.EventHandler(this.mnuStrokeColorAqua_Click);
			// 
			// mnuStrokeColorFuchsia
			// 
			this.mnuStrokeColorFuchsia.Index = 17;
			this.mnuStrokeColorFuchsia.Text = "Fuchsia";
			this.mnuStrokeColorFuchsia.Click += new System.EventHandler(this.mnuStrokeColorFuchsia_Click);
			// 
			// hmnuFrameStrokeWeight
			// 
			this.hmnuFrameStrokeWeight.Index = 2;
			this.hmnuFrameStrokeWeight.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								   this.mnuStrokeWidthHair,
																								   this.mnuStrokeWidthHalf,
																								   this.mnuStrokeWidth1,
																								   this.mnuStrokeWidth2});
			this.hmnuFrameStrokeWeight.Text = "Width";
			// 
			// mnuStrokeWidthHair
			// 
			this.mnuStrokeWidthHair.Index = 0;
			this.mnuStrokeWidthHair.Text = "0.25";
			this.mnuStrokeWidthHair.Click += new System.EventHandler(this.mnuStrokeWidthHair_Click);
			// 
			// mnuStrokeWidthHalf
			// 
			this.mnuStrokeWidthHalf.Index = 1;
			this.mnuStrokeWidthHalf.Text = "0.50";
			this.mnuStrokeWidthHalf.Click += new System.EventHandler(this.mnuStrokeWidthHalf_Click);
			// 
			// mnuStrokeWidth1
			// 
			this.mnuStrokeWidth1.Index = 2;
			this.mnuStrokeWidth1.Text = "1";
			this.mnuStrokeWidth1.Click += new System.EventHandler(this.mnuStrokeWidth1_Click);
			// 
			// mnuStrokeWidth2
			// 
			this.mnuStrokeWidth2.Index = 3;
			this.mnuStrokeWidth2.Text = "2";
			this.mnuStrokeWidth2.Click += new System.EventHandler(this.mnuStrokeWidth2_Click);
			// 
			// mnuContentPhoto
			// 
			this.mnuContentPhoto.Enabled = false;
			this.mnuContentPhoto.Index = 6;
			this.mnuContentPhoto.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuFit,
																							this.mnuEditImage,
																							this.mnuBorderMain,
																							this.mnuSepEditImage1,
																							this.mnuRotateLeft,
																							this.mnuRotateRight,
																							this.mnuSepDesign2,
																							this.mnuLeft,
																							this.mnuLRCenter,
																							this.mnuRight,
																							this.mnuSepDesign3,
																							this.mnuTop,
																							this.mnuTBCenter,
																							this.mnuBottom,
																							this.menuItem9,
																							this.mnuPhotoRemove});
			this.mnuContentPhoto.Text = "Ph&oto";
			// 
			// mnuFit
			// 
			this.mnuFit.Enabled = false;
			this.mnuFit.Index = 0;
			this.mnuFit.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.mnuFit.Text = "&Fit Frame";
			this.mnuFit.Click += new System.EventHandler(this.mnuFitFrame_Click);
			// 
			// mnuEditImage
			// 
			this.mnuEditImage.Enabled = false;
			this.mnuEditImage.Index = 1;
			this.mnuEditImage.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuEditImage.Text = "&Edit";
			this.mnuEditImage.Click += new System.EventHandler(this.mnuEditImage_Click);
			// 
			// mnuBorderMain
			// 
			this.mnuBorderMain.Enabled = false;
			this.mnuBorderMain.Index = 2;
			this.mnuBorderMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.mnuBorderSmall,
																						   this.mnuBorderLarge,
																						   this.mnuBorderEdge,
																						   this.mnuBorderNone});
			this.mnuBorderMain.Text = "Borders";
			// 
			// mnuBorderSmall
			// 
			this.mnuBorderSmall.Index = 0;
			this.mnuBorderSmall.Text = "Border Small";
			this.mnuBorderSmall.Click += new System.EventHandler(this.mnuBorderSmall_Click);
			// 
			// mnuBorderLarge
			// 
			this.mnuBorderLarge.Index = 1;
			this.mnuBorderLarge.Text = "Border Large";
			this.mnuBorderLarge.Click += new System.EventHandler(this.mnuBorderLarge_Click);
			// 
			// mnuBorderEdge
			// 
			this.mnuBorderEdge.Index = 2;
			this.mnuBorderEdge.Text = "Border Edge";
			this.mnuBorderEdge.Click += new System.EventHandler(this.mnuBorderEdge_Click);
			// 
			// mnuBorderNone
			// 
			this.mnuBorderNone.Index = 3;
			this.mnuBorderNone.Text = "Border Off";
			this.mnuBorderNone.Click += new System.EventHandler(this.mnuBorderNone_Click);
			// 
			// mnuSepEditImage1
			// 
			this.mnuSepEditImage1.Enabled = false;
			this.mnuSepEditImage1.Index = 3;
			this.mnuSepEditImage1.Text = "-";
			// 
			// mnuRotateLeft
			// 
			this.mnuRotateLeft.Enabled = false;
			this.mnuRotateLeft.Index = 4;
			this.mnuRotateLeft.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.mnuRotateLeft.Text = "Rotate &Left";
			this.mnuRotateLeft.Click += new System.EventHandler(this.mnuRotateLeft_Click);
			// 
			// mnuRotateRight
			// 
			this.mnuRotateRight.Enabled = false;
			this.mnuRotateRight.Index = 5;
			this.mnuRotateRight.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftR;
			this.mnuRotateRight.Text = "Rotate &Right";
			this.mnuRotateRight.Click += new System.EventHandler(this.mnuRotateRight_Click);
			// 
			// mnuSepDesign2
			// 
			this.mnuSepDesign2.Index = 6;
			this.mnuSepDesign2.Text = "-";
			// 
			// mnuLeft
			// 
			this.mnuLeft.Enabled = false;
			this.mnuLeft.Index = 7;
			this.mnuLeft.Text = "Align Left";
			this.mnuLeft.Click += new System.EventHandler(this.mnuLeft_Click);
			// 
			// mnuLRCenter
			// 
			this.mnuLRCenter.Checked = true;
			this.mnuLRCenter.Enabled = false;
			this.mnuLRCenter.Index = 8;
			this.mnuLRCenter.Text = "Align Center";
			this.mnuLRCenter.Click += new System.EventHandler(this.mnuLRCenter_Click);
			// 
			// mnuRight
			// 
			this.mnuRight.Enabled = false;
			this.mnuRight.Index = 9;
			this.mnuRight.Text = "Align Right";
			this.mnuRight.Click += new System.EventHandler(this.mnuRight_Click);
			// 
			// mnuSepDesign3
			// 
			this.mnuSepDesign3.Index = 10;
			this.mnuSepDesign3.Text = "-";
			// 
			// mnuTop
			// 
			this.mnuTop.Enabled = false;
			this.mnuTop.Index = 11;
			this.mnuTop.Text = "Allign Top";
			this.mnuTop.Click += new System.EventHandler(this.mnuTop_Click);
			// 
			// mnuTBCenter
			// 
			this.mnuTBCenter.Checked = true;
			this.mnuTBCenter.Enabled = false;
			this.mnuTBCenter.Index = 12;
			this.mnuTBCenter.Text = "Align Center";
			this.mnuTBCenter.Click += new System.EventHandler(this.mnuTBCenter_Click);
			// 
			// mnuBottom
			// 
			this.mnuBottom.Enabled = false;
			this.mnuBottom.Index = 13;
			this.mnuBottom.Text = "Align Bottom";
			this.mnuBottom.Click += new System.EventHandler(this.mnuBottom_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 14;
			this.menuItem9.Text = "-";
			// 
			// mnuPhotoRemove
			// 
			this.mnuPhotoRemove.Index = 15;
			this.mnuPhotoRemove.Text = "Remove";
			this.mnuPhotoRemove.Click += new System.EventHandler(this.mnuPhotoRemove_Click);
			// 
			// mnuContentText
			// 
			this.mnuContentText.Enabled = false;
			this.mnuContentText.Index = 7;
			this.mnuContentText.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuEditText});
			this.mnuContentText.Text = "Te&xt";
			// 
			// mnuEditText
			// 
			this.mnuEditText.Enabled = false;
			this.mnuEditText.Index = 0;
			this.mnuEditText.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuEditText.Text = "&Edit";
			this.mnuEditText.Click += new System.EventHandler(this.mnuEditText_Click);
			// 
			// mnuSepEdit1
			// 
			this.mnuSepEdit1.Enabled = false;
			this.mnuSepEdit1.Index = 8;
			this.mnuSepEdit1.Text = "-";
			// 
			// mnuCut
			// 
			this.mnuCut.Enabled = false;
			this.mnuCut.Index = 9;
			this.mnuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mnuCut.Text = "Cu&t";
			// 
			// mnuCopy
			// 
			this.mnuCopy.Enabled = false;
			this.mnuCopy.Index = 10;
			this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuCopy.Text = "&Copy";
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = false;
			this.menuItem5.Index = 11;
			this.menuItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItem5.Text = "&Paste";
			// 
			// mnuSepEdit2
			// 
			this.mnuSepEdit2.Enabled = false;
			this.mnuSepEdit2.Index = 12;
			this.mnuSepEdit2.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Enabled = false;
			this.menuItem6.Index = 13;
			this.menuItem6.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuItem6.Text = "Undo";
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = false;
			this.menuItem2.Index = 14;
			this.menuItem2.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuItem2.Text = "Redo";
			// 
			// mnuOrder
			// 
			this.mnuOrder.Index = 2;
			this.mnuOrder.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuPlaceOrder,
																					 this.mnuSepOrder1,
																					 this.mnuMyOrders});
			this.mnuOrder.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
			this.mnuOrder.Text = "&Order";
			this.mnuOrder.Popup += new System.EventHandler(this.mnuOrder_Popup);
			// 
			// mnuPlaceOrder
			// 
			this.mnuPlaceOrder.Enabled = false;
			this.mnuPlaceOrder.Index = 0;
			this.mnuPlaceOrder.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnuPlaceOrder.Text = "&Order...";
			this.mnuPlaceOrder.Click += new System.EventHandler(this.mnuPlaceOrder_Click);
			// 
			// mnuSepOrder1
			// 
			this.mnuSepOrder1.Index = 1;
			this.mnuSepOrder1.Text = "-";
			// 
			// mnuMyOrders
			// 
			this.mnuMyOrders.Index = 2;
			this.mnuMyOrders.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.mnuMyOrders.Text = "&My Orders...";
			this.mnuMyOrders.Click += new System.EventHandler(this.mnuMyOrders_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 3;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuShowHideToolbar,
																					 this.mnuShowHideBrowse,
																					 this.mnuToolsSep1,
																					 this.mnuOptions});
			this.mnuTools.Text = "&Tools";
			this.mnuTools.Popup += new System.EventHandler(this.mnuTools_Popup);
			// 
			// mnuShowHideToolbar
			// 
			this.mnuShowHideToolbar.Index = 0;
			this.mnuShowHideToolbar.Text = "Hide Toolbar";
			this.mnuShowHideToolbar.Click += new System.EventHandler(this.mnuShowHideToolbar_Click);
			// 
			// mnuShowHideBrowse
			// 
			this.mnuShowHideBrowse.Index = 1;
			this.mnuShowHideBrowse.Text = "Hide Browse View";
			this.mnuShowHideBrowse.Click += new System.EventHandler(this.mnuShowHideBrowse_Click);
			// 
			// mnuToolsSep1
			// 
			this.mnuToolsSep1.Index = 2;
			this.mnuToolsSep1.Text = "-";
			// 
			// mnuOptions
			// 
			this.mnuOptions.Enabled = false;
			this.mnuOptions.Index = 3;
			this.mnuOptions.Text = "&Options";
			// 
			// mnuLanguage
			// 
			this.mnuLanguage.Index = 4;
			this.mnuLanguage.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuLangDanish,
																						this.mnuLangDutch,
																						this.mnuLangEnglish,
																						this.mnuLangFrench,
																						this.mnuLangFinnish,
																						this.mnuLangGerman,
																						this.mnuLangItalian,
																						this.mnuLangNorwegian,
																						this.mnuLangPolish,
																						this.mnuLangPortuguese,
																						this.mnuLangSpanish,
																						this.mnuLangSwedish});
			this.mnuLanguage.Text = "&Language";
			this.mnuLanguage.Popup += new System.EventHandler(this.mnuLanguage_Popup);
			// 
			// mnuLangDanish
			// 
			this.mnuLangDanish.Enabled = false;
			this.mnuLangDanish.Index = 0;
			this.mnuLangDanish.Text = "&Danish";
			this.mnuLangDanish.Click += new System.EventHandler(this.mnuLangDanish_Click);
			// 
			// mnuLangDutch
			// 
			this.mnuLangDutch.Index = 1;
			this.mnuLangDutch.Text = "&Dutch";
			this.mnuLangDutch.Click += new System.EventHandler(this.mnuLangDutch_Click);
			// 
			// mnuLangEnglish
			// 
			this.mnuLangEnglish.Index = 2;
			this.mnuLangEnglish.Text = "&English";
			this.mnuLangEnglish.Click += new System.EventHandler(this.mnuLangEnglish_Click);
			// 
			// mnuLangFrench
			// 
			this.mnuLangFrench.Index = 3;
			this.mnuLangFrench.Text = "&French";
			this.mnuLangFrench.Click += new System.EventHandler(this.mnuLangFrench_Click);
			// 
			// mnuLangFinnish
			// 
			this.mnuLangFinnish.Enabled = false;
			this.mnuLangFinnish.Index = 4;
			this.mnuLangFinnish.Text = "&Finnish";
			// 
			// mnuLangGerman
			// 
			this.mnuLangGerman.Index = 5;
			this.mnuLangGerman.Text = "&German";
			this.mnuLangGerman.Click += new System.EventHandler(this.mnuLangGerman_Click);
			// 
			// mnuLangItalian
			// 
			this.mnuLangItalian.Index = 6;
			this.mnuLangItalian.Text = "&Italian";
			this.mnuLangItalian.Click += new System.EventHandler(this.mnuLangItalian_Click);
			// 
			// mnuLangNorwegian
			// 
			this.mnuLangNorwegian.Enabled = false;
			this.mnuLangNorwegian.Index = 7;
			this.mnuLangNorwegian.Text = "&Norwegian";
			this.mnuLangNorwegian.Click += new System.EventHandler(this.mnuLangNorwegian_Click);
			// 
			// mnuLangPolish
			// 
			this.mnuLangPolish.Enabled = false;
			this.mnuLangPolish.Index = 8;
			this.mnuLangPolish.Text = "&Polish";
			this.mnuLangPolish.Click += new System.EventHandler(this.mnuLangPolish_Click);
			// 
			// mnuLangPortuguese
			// 
			this.mnuLangPortuguese.Index = 9;
			this.mnuLangPortuguese.Text = "&Portuguese";
			this.mnuLangPortuguese.Click += new System.EventHandler(this.mnuLangPortuguese_Click);
			// 
			// mnuLangSpanish
			// 
			this.mnuLangSpanish.Index = 10;
			this.mnuLangSpanish.Text = "&Spanish";
			this.mnuLangSpanish.Click += new System.EventHandler(this.mnuLangSpanish_Click);
			// 
			// mnuLangSwedish
			// 
			this.mnuLangSwedish.Enabled = false;
			this.mnuLangSwedish.Index = 11;
			this.mnuLangSwedish.Text = "S&wedish";
			// 
			// mnuWindows
			// 
			this.mnuWindows.Index = 5;
			this.mnuWindows.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuWindowsCovers,
																						this.mnuWindowsBackgrounds,
																						this.mnuWindowsLayouts,
																						this.mnuWindowsExplorer});
			this.mnuWindows.Text = "&Windows";
			this.mnuWindows.Popup += new System.EventHandler(this.mnuWindows_Popup);
			// 
			// mnuWindowsCovers
			// 
			this.mnuWindowsCovers.Enabled = false;
			this.mnuWindowsCovers.Index = 0;
			this.mnuWindowsCovers.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuWindowsCovers.Text = "&Covers";
			this.mnuWindowsCovers.Click += new System.EventHandler(this.mnuWindowsCovers_Click);
			// 
			// mnuWindowsBackgrounds
			// 
			this.mnuWindowsBackgrounds.Index = 1;
			this.mnuWindowsBackgrounds.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.mnuWindowsBackgrounds.Text = "&Backgrounds";
			this.mnuWindowsBackgrounds.Click += new System.EventHandler(this.mnuWindowsBackgrounds_Click);
			// 
			// mnuWindowsLayouts
			// 
			this.mnuWindowsLayouts.Index = 2;
			this.mnuWindowsLayouts.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.mnuWindowsLWOText,
																							  this.mnuWindowsLWText});
			this.mnuWindowsLayouts.Text = "&Layouts";
			// 
			// mnuWindowsLWOText
			// 
			this.mnuWindowsLWOText.Index = 0;
			this.mnuWindowsLWOText.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.mnuWindowsLWOText.Text = "&Without Text";
			this.mnuWindowsLWOText.Click += new System.EventHandler(this.mnuWindowsLWOText_Click);
			// 
			// mnuWindowsLWText
			// 
			this.mnuWindowsLWText.Index = 1;
			this.mnuWindowsLWText.Shortcut = System.Windows.Forms.Shortcut.F8;
			this.mnuWindowsLWText.Text = "With &Text";
			this.mnuWindowsLWText.Click += new System.EventHandler(this.mnuWindowsLWText_Click);
			// 
			// mnuWindowsExplorer
			// 
			this.mnuWindowsExplorer.Index = 3;
			this.mnuWindowsExplorer.Shortcut = System.Windows.Forms.Shortcut.F9;
			this.mnuWindowsExplorer.Text = "My &Photos";
			this.mnuWindowsExplorer.Click += new System.EventHandler(this.mnuWindowsPhotos_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 6;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuShowHideAssistant,
																					this.mnuOnlineMovies,
																					this.mnuHelpFile,
																					this.mnuSepHelp1,
																					this.mnuWebSite,
																					this.mnuOnlinePrices,
																					this.mnuSepHelp2,
																					this.mnuCheckForUpdate,
																					this.mnuAbout});
			this.mnuHelp.Text = "&Help";
			this.mnuHelp.Popup += new System.EventHandler(this.mnuHelp_Popup);
			// 
			// mnuShowHideAssistant
			// 
			this.mnuShowHideAssistant.Index = 0;
			this.mnuShowHideAssistant.Shortcut = System.Windows.Forms.Shortcut.ShiftF1;
			this.mnuShowHideAssistant.Text = "Hide &Assistant";
			this.mnuShowHideAssistant.Click += new System.EventHandler(this.mnuShowHideAssistant_Click);
			// 
			// mnuOnlineMovies
			// 
			this.mnuOnlineMovies.Enabled = false;
			this.mnuOnlineMovies.Index = 1;
			this.mnuOnlineMovies.Text = "Online &Movies";
			this.mnuOnlineMovies.Click += new System.EventHandler(this.mnuOnlineMovies_Click);
			// 
			// mnuHelpFile
			// 
			this.mnuHelpFile.Index = 2;
			this.mnuHelpFile.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mnuHelpFile.Text = "&Help";
			this.mnuHelpFile.Click += new System.EventHandler(this.mnuHelpFile_Click);
			// 
			// mnuSepHelp1
			// 
			this.mnuSepHelp1.Index = 3;
			this.mnuSepHelp1.Text = "-";
			// 
			// mnuWebSite
			// 
			this.mnuWebSite.Enabled = false;
			this.mnuWebSite.Index = 4;
			this.mnuWebSite.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftW;
			this.mnuWebSite.Text = "&Web Site";
			this.mnuWebSite.Click += new System.EventHandler(this.mnuWebSite_Click);
			// 
			// mnuOnlinePrices
			// 
			this.mnuOnlinePrices.Enabled = false;
			this.mnuOnlinePrices.Index = 5;
			this.mnuOnlinePrices.Shortcut = System.Windows.Forms.Shortcut.CtrlShift4;
			this.mnuOnlinePrices.Text = "Onlline &Prices";
			this.mnuOnlinePrices.Click += new System.EventHandler(this.mnuOnlinePrices_Click);
			// 
			// mnuSepHelp2
			// 
			this.mnuSepHelp2.Index = 6;
			this.mnuSepHelp2.Text = "-";
			// 
			// mnuCheckForUpdate
			// 
			this.mnuCheckForUpdate.Enabled = false;
			this.mnuCheckForUpdate.Index = 7;
			this.mnuCheckForUpdate.Text = "Check for Update";
			this.mnuCheckForUpdate.Click += new System.EventHandler(this.mnuCheckForUpdate_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 8;
			this.mnuAbout.Text = "About &Editor.com";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// imgList
			// 
			this.imgList.ImageSize = new System.Drawing.Size(16, 16);
			this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
			this.imgList.TransparentColor = System.Drawing.Color.Empty;
			// 
			// toolSeperator5
			// 
			this.toolSeperator5.Enabled = false;
			this.toolSeperator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolSeperator5.ToolTipText = "testing";
			// 
			// tlbOther
			// 
			this.tlbOther.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.tlbOther.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbOther.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.tlbCover,
																						this.tlbBackground,
																						this.tlbLayout,
																						this.tlbLayoutText,
																						this.tlbExplorer,
																						this.tbSep1,
																						this.tlbAutoFill,
																						this.tlbPages,
																						this.tlbCoverText,
																						this.tbSep2,
																						this.tlbSave,
																						this.tlbPlaceOrder,
																						this.tlbGetPrice});
			this.tlbOther.DropDownArrows = true;
			this.tlbOther.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tlbOther.ImageList = this.imgList;
			this.tlbOther.Location = new System.Drawing.Point(0, 0);
			this.tlbOther.Name = "tlbOther";
			this.tlbOther.ShowToolTips = true;
			this.tlbOther.Size = new System.Drawing.Size(992, 42);
			this.tlbOther.TabIndex = 1;
			this.tlbOther.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.tlbOther_Invalidated);
			this.tlbOther.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbOther_ButtonClick);
			this.tlbOther.VisibleChanged += new System.EventHandler(this.tlbOther_VisibleChanged);
			this.tlbOther.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tlbOther_MouseMove);
			this.tlbOther.Resize += new System.EventHandler(this.tlbOther_Resize);
			// 
			// tlbCover
			// 
			this.tlbCover.ImageIndex = 1;
			this.tlbCover.Tag = "Cover";
			this.tlbCover.Text = "Covers";
			this.tlbCover.ToolTipText = "Covers";
			// 
			// tlbBackground
			// 
			this.tlbBackground.ImageIndex = 5;
			this.tlbBackground.Tag = "Background";
			this.tlbBackground.Text = "Backgrounds";
			this.tlbBackground.ToolTipText = "Backgrounds";
			// 
			// tlbLayout
			// 
			this.tlbLayout.ImageIndex = 7;
			this.tlbLayout.Tag = "Layout";
			this.tlbLayout.Text = "Layouts";
			this.tlbLayout.ToolTipText = "Layouts without Text";
			// 
			// tlbLayoutText
			// 
			this.tlbLayoutText.ImageIndex = 9;
			this.tlbLayoutText.Tag = "LayoutText";
			this.tlbLayoutText.Text = "Layout /w Text";
			this.tlbLayoutText.ToolTipText = "Layouts with Text";
			// 
			// tlbExplorer
			// 
			this.tlbExplorer.ImageIndex = 13;
			this.tlbExplorer.Tag = "Explorer";
			this.tlbExplorer.Text = "My Photos";
			this.tlbExplorer.ToolTipText = "My Photos";
			// 
			// tbSep1
			// 
			this.tbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbAutoFill
			// 
			this.tlbAutoFill.ImageIndex = 11;
			this.tlbAutoFill.Tag = "Auto-Fill";
			this.tlbAutoFill.Text = "Auto-Fill";
			this.tlbAutoFill.ToolTipText = "Auto-Fill";
			// 
			// tlbPages
			// 
			this.tlbPages.ImageIndex = 7;
			this.tlbPages.Tag = "Document";
			this.tlbPages.Text = "Pages";
			// 
			// tlbCoverText
			// 
			this.tlbCoverText.ImageIndex = 3;
			this.tlbCoverText.Tag = "Cover Options";
			this.tlbCoverText.Text = "Cover Options";
			this.tlbCoverText.ToolTipText = "Cover Options";
			// 
			// tbSep2
			// 
			this.tbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbSave
			// 
			this.tlbSave.ImageIndex = 15;
			this.tlbSave.Tag = "Save";
			this.tlbSave.Text = "Save";
			this.tlbSave.ToolTipText = "Save";
			// 
			// tlbPlaceOrder
			// 
			this.tlbPlaceOrder.ImageIndex = 17;
			this.tlbPlaceOrder.Tag = "Order";
			this.tlbPlaceOrder.Text = "Order";
			this.tlbPlaceOrder.ToolTipText = "Order Album";
			// 
			// tlbGetPrice
			// 
			this.tlbGetPrice.ImageIndex = 20;
			this.tlbGetPrice.Tag = "GetPrice";
			this.tlbGetPrice.Text = "Get Price";
			this.tlbGetPrice.ToolTipText = "Get Price";
			// 
			// stsBar
			// 
			this.stsBar.CausesValidation = false;
			this.stsBar.Cursor = System.Windows.Forms.Cursors.No;
			this.stsBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.stsBar.Location = new System.Drawing.Point(0, 669);
			this.stsBar.Name = "stsBar";
			this.stsBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																					  this.stsBarPageCount,
																					  this.stsBarFrameCount,
																					  this.stsBarEmptyFrames,
																					  this.stsBarFilledFrames,
																					  this.stsBarGoodPhotos,
																					  this.stsBarModeratePhotos,
																					  this.stsBarBadPhotos});
			this.stsBar.ShowPanels = true;
			this.stsBar.Size = new System.Drawing.Size(992, 20);
			this.stsBar.SizingGrip = false;
			this.stsBar.TabIndex = 3;
			// 
			// stsBarPageCount
			// 
			this.stsBarPageCount.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarPageCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarPageCount.MinWidth = 32;
			this.stsBarPageCount.Text = "Pages";
			this.stsBarPageCount.Width = 45;
			// 
			// stsBarFrameCount
			// 
			this.stsBarFrameCount.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarFrameCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarFrameCount.MinWidth = 32;
			this.stsBarFrameCount.Text = "Page";
			this.stsBarFrameCount.Width = 40;
			// 
			// stsBarEmptyFrames
			// 
			this.stsBarEmptyFrames.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarEmptyFrames.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarEmptyFrames.MinWidth = 32;
			this.stsBarEmptyFrames.Text = "Picture Space";
			this.stsBarEmptyFrames.Width = 82;
			// 
			// stsBarFilledFrames
			// 
			this.stsBarFilledFrames.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarFilledFrames.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarFilledFrames.MinWidth = 32;
			this.stsBarFilledFrames.Text = "Filled Frames";
			this.stsBarFilledFrames.Width = 81;
			// 
			// stsBarGoodPhotos
			// 
			this.stsBarGoodPhotos.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarGoodPhotos.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarGoodPhotos.Icon = ((System.Drawing.Icon)(resources.GetObject("stsBarGoodPhotos.Icon")));
			this.stsBarGoodPhotos.MinWidth = 32;
			this.stsBarGoodPhotos.Text = "Good Pictures";
			this.stsBarGoodPhotos.Width = 105;
			// 
			// stsBarModeratePhotos
			// 
			this.stsBarModeratePhotos.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarModeratePhotos.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarModeratePhotos.Icon = ((System.Drawing.Icon)(resources.GetObject("stsBarModeratePhotos.Icon")));
			this.stsBarModeratePhotos.MinWidth = 32;
			this.stsBarModeratePhotos.Text = "Moderate Pictures";
			this.stsBarModeratePhotos.Width = 124;
			// 
			// stsBarBadPhotos
			// 
			this.stsBarBadPhotos.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.stsBarBadPhotos.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.stsBarBadPhotos.Icon = ((System.Drawing.Icon)(resources.GetObject("stsBarBadPhotos.Icon")));
			this.stsBarBadPhotos.MinWidth = 32;
			this.stsBarBadPhotos.Text = "Bad Pictures";
			this.stsBarBadPhotos.Width = 97;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Menu;
			this.ClientSize = new System.Drawing.Size(992, 689);
			this.Controls.Add(this.stsBar);
			this.Controls.Add(this.tlbOther);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = System.Windows.Forms.ImeMode.On;
			this.IsMdiContainer = true;
			this.Menu = this.mnMenu;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TicTacPhoto";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.MdiChildActivate += new System.EventHandler(this.frmMain_MdiChildActivate);
			((System.ComponentModel.ISupportInitialize)(this.stsBarPageCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarFrameCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarEmptyFrames)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarFilledFrames)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarGoodPhotos)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarModeratePhotos)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stsBarBadPhotos)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
