/*
 * Lets the user crop, retouch and set print options for the photo of one Frame, then writes the
 * results back to that frame. The photo is loaded lazily into HiRes, turned to the frame's
 * rotation. From it come an unfiltered proxy clone sized for pnlImg and a filtered Proxy that
 * previews the slider settings. One-shot effects and red-eye clicks change HiRes at once, while
 * slider filters touch only the proxy until OK replays them on HiRes. The crop lives in CropRect
 * in pnlImg client pixels, driven by the mouse, arrow keys and the crop-shape list through the
 * EditMode state, and HiResCrop converts it back to file pixels for saving and for the quality
 * swatch. The panel shows a washed-out background picture and paints the clear proxy inside the
 * crop shape on top; OK saves a new bitmap when pixels changed and copies crop, border, print and
 * shape settings to the frame, while Cancel and Reset undo parts of that state.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using CSharpFilters;

namespace MimeVia
{
	internal partial class frmEditImage : System.Windows.Forms.Form
	{
		
		#region  Windows Form Designer generated code 
		
		/// <summary>
		/// Parameterless constructor that only builds the controls, so mFormMain and mSourceFrame
		/// stay null; most members read SourceFrame or FM and cannot run until the two-argument
		/// constructor has set them.
		/// </summary>
		public frmEditImage() : base()
		{
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Builds the controls through this() and then records the main form and the frame being
		/// edited; the frame is read throughout Load, the crop and quality code and OK, so it must
		/// not be null.
		/// </summary>
		internal frmEditImage(System.Windows.Forms.Form main, Frame source) : this()
		{
			// A main window of any other type leaves mFormMain null, and FM then returns null to
			// OK, UpdateQuality and the border prompt, which all call through it.
			mFormMain = ((main is frmMain) ? (frmMain) main : null);
			mSourceFrame = source;
		}
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container depends on the disposing flag; the cursor,
			// images and attributes below are released on both paths.
			if (disposing)
			{
				if (! (components == null))
				{
					components.Dispose();
				}
			}
			// RedEyeCursor exists only once the pointer has moved over the panel in red-eye mode.
			if (RedEyeCursor != null)
			{
				RedEyeCursor.Dispose();
			}
			// mProxyClone is read through its field, while HiRes, Proxy, Smoke and SmokeAttributes
			// go through their lazy getters, so any of those four not yet built is created here
			// just before it is disposed.
			mProxyClone.Dispose();
			HiRes.Dispose();
			Proxy.Dispose();
			Smoke.Dispose();
			SmokeAttributes.Dispose();
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chkConstrain;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		/// <summary>
		/// Holds pnlImg, which is docked to fill it, at a fixed 564 by 564.
		/// </summary>
		private System.Windows.Forms.Panel pnlSpread;
		/// <summary>
		/// Preview surface: its BackgroundImage holds the washed-out picture and its Paint handler
		/// draws the clear crop on top; all offset and crop maths use its ClientSize, which the
		/// Fixed3D border makes a little smaller than the panel.
		/// </summary>
		private System.Windows.Forms.Panel pnlImg;
		private System.Windows.Forms.Button btnResetCrop;
		/// <summary>
		/// A 24 by 24 swatch that UpdateQuality colours green, yellow or red, or sets back to the
		/// control colour when there is no crop.
		/// </summary>
		private System.Windows.Forms.Panel pnlQuality;
		private System.Windows.Forms.Label lblEditImageHelp;
		private System.Windows.Forms.TextBox tbImageInfo;
		private System.Windows.Forms.GroupBox gbPhoto;
		/// <summary>
		/// pnlPrintOptions, pnlBorders, pnlPhotoEffects, pnlBrightness, pnlColorCorrection and
		/// pnlSharpen share one position and size; cbPanelSelector_SelectedIndexChanged shows one
		/// and hides the others.
		/// </summary>
		private System.Windows.Forms.Panel pnlPrintOptions;
		private System.Windows.Forms.GroupBox gbAdvanced;
		/// <summary>
		/// Its items are the literal texts Normal and Professional; Load selects by enum name and
		/// OK and UpdateQuality switch on these exact texts, so they are not translated in
		/// UpdateUI.
		/// </summary>
		private System.Windows.Forms.ComboBox cbImageResolution;
		private System.Windows.Forms.Label lblImageResolution;
		private System.Windows.Forms.CheckBox usePrintDefaults;
		/// <summary>
		/// Items are matched by text in OK and by position in Load, so their order must stay
		/// Perceptual, Relative Colorimetric, Absolute Colorimetric, Saturation.
		/// </summary>
		private System.Windows.Forms.ComboBox cbRenderingIntent;
		private System.Windows.Forms.Label lblRenderingIntent;
		/// <summary>
		/// Filled in Load with boxed ints 75 to 100; OK unboxes SelectedItem as int, so only ints
		/// may be added.
		/// </summary>
		private System.Windows.Forms.ComboBox cbJPEGQuality;
		/// <summary>
		/// Filled in Load with boxed doubles 1, 1.5 and 2; OK and UpdateQuality unbox SelectedItem
		/// as double.
		/// </summary>
		private System.Windows.Forms.ComboBox cbSubsampleRate;
		private System.Windows.Forms.Label lblJPEGQuality;
		private System.Windows.Forms.Label lblSubsampleRate;
		private System.Windows.Forms.GroupBox gbBorder;
		private System.Windows.Forms.RadioButton rdoBdrEdge;
		private System.Windows.Forms.RadioButton rdoBdrSmall;
		private System.Windows.Forms.RadioButton rdoBdrLarge;
		private System.Windows.Forms.RadioButton rdoBdrNone;
		private System.Windows.Forms.GroupBox gbPhotoEffects;
		private System.Windows.Forms.Button cmdFlipHorizontal;
		private System.Windows.Forms.Button cmdFlipVertical;
		private System.Windows.Forms.Button cmdGrayscale;
		private System.Windows.Forms.Button cmdSepia;
		/// <summary>
		/// Its items are added by the ExpertMode setter, and their meaning by position changes with
		/// the mode and with whether the frame allows borders.
		/// </summary>
		private System.Windows.Forms.ComboBox cbPanelSelector;
		private System.Windows.Forms.Panel pnlBorders;
		private System.Windows.Forms.Panel pnlPhotoEffects;
		private System.Windows.Forms.Panel pnlBrightness;
		private System.Windows.Forms.Panel pnlColorCorrection;
		private System.Windows.Forms.Panel pnlSharpen;
		private System.Windows.Forms.Label lblEditOptions;
		private System.Windows.Forms.Button cmdPhotoReset;
		private System.Windows.Forms.Label lblResetPhoto;
		private System.Windows.Forms.GroupBox gbBrightness;
		private System.Windows.Forms.Label lblBrightness;
		/// <summary>
		/// Brightness runs from -254 to 254 and starts at 0, the value BuildProxyImage and OK treat
		/// as no change.
		/// </summary>
		private System.Windows.Forms.HScrollBar sbBrightness;
		private System.Windows.Forms.Label lblContrast;
		/// <summary>
		/// Contrast runs from -100 up to the scroll bar's default maximum and starts at 0, which
		/// means no contrast filter.
		/// </summary>
		private System.Windows.Forms.HScrollBar sbContrast;
		private System.Windows.Forms.Label lblGamma;
		private System.Windows.Forms.Label lblGR;
		private System.Windows.Forms.Label lblGG;
		private System.Windows.Forms.Label lblGB;
		/// <summary>
		/// The three gamma bars run from 20 to 500 and start at 100; the handlers divide by 100, so
		/// 100 is gamma 1.0, and with LargeChange 20 the highest value a user can scroll to is 481,
		/// or 4.81.
		/// </summary>
		private System.Windows.Forms.HScrollBar sbGammaB;
		private System.Windows.Forms.HScrollBar sbGammaG;
		private System.Windows.Forms.HScrollBar sbGammaR;
		private System.Windows.Forms.GroupBox gbColorCorrection;
		private System.Windows.Forms.GroupBox gbSharpen;
		private System.Windows.Forms.Label lblCCB;
		private System.Windows.Forms.Label lblCCG;
		private System.Windows.Forms.Label lblCCR;
		/// <summary>
		/// Colour correction per channel runs from -255 to 255 and starts at 0, which skips the
		/// colour filter.
		/// </summary>
		private System.Windows.Forms.HScrollBar sbColorB;
		private System.Windows.Forms.HScrollBar sbColorG;
		private System.Windows.Forms.Label lblColorCorrection;
		private System.Windows.Forms.HScrollBar sbColorR;
		private System.Windows.Forms.Label lblSmooth;
		/// <summary>
		/// The smooth and blur bars and their labels start hidden; their starting values 1 and 4
		/// are the neutral values the filter code skips.
		/// </summary>
		private System.Windows.Forms.HScrollBar sbSmooth;
		private System.Windows.Forms.Label lblSharpen;
		/// <summary>
		/// Sharpen runs from 1 to 20 and starts at 11, which counts as no sharpening.
		/// </summary>
		private System.Windows.Forms.HScrollBar sbSharpen;
		private System.Windows.Forms.Label lblBlur;
		private System.Windows.Forms.HScrollBar sbBlur;
		private System.Windows.Forms.Button cmdExpertMode;
		/// <summary>
		/// Image 0 and image 1 on the expert-mode button mark which mode a click switches to.
		/// </summary>
		private System.Windows.Forms.ImageList imgList;
		private System.Windows.Forms.CheckBox cbLockGamma;
		private System.Windows.Forms.Label lblCropShape;
		private System.Windows.Forms.Label lblQuality;
		/// <summary>
		/// Item positions 0 to 3 equal the CropShape values, which the shape handler and Load rely
		/// on.
		/// </summary>
		private System.Windows.Forms.ComboBox cbCropShape;
		private System.Windows.Forms.ComboBox cbImageEnhance;
		private System.Windows.Forms.Label lblImageEnhance;
		private System.Windows.Forms.Button cmdRedEyeRemoval;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEditImage));
			this.chkConstrain = new System.Windows.Forms.CheckBox();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.pnlSpread = new System.Windows.Forms.Panel();
			this.pnlImg = new System.Windows.Forms.Panel();
			this.lblEditImageHelp = new System.Windows.Forms.Label();
			this.btnResetCrop = new System.Windows.Forms.Button();
			this.pnlQuality = new System.Windows.Forms.Panel();
			this.tbImageInfo = new System.Windows.Forms.TextBox();
			this.gbPhoto = new System.Windows.Forms.GroupBox();
			this.lblCropShape = new System.Windows.Forms.Label();
			this.cbCropShape = new System.Windows.Forms.ComboBox();
			this.pnlPrintOptions = new System.Windows.Forms.Panel();
			this.gbAdvanced = new System.Windows.Forms.GroupBox();
			this.cbImageEnhance = new System.Windows.Forms.ComboBox();
			this.lblImageEnhance = new System.Windows.Forms.Label();
			this.cbImageResolution = new System.Windows.Forms.ComboBox();
			this.lblImageResolution = new System.Windows.Forms.Label();
			this.usePrintDefaults = new System.Windows.Forms.CheckBox();
			this.cbRenderingIntent = new System.Windows.Forms.ComboBox();
			this.lblRenderingIntent = new System.Windows.Forms.Label();
			this.cbJPEGQuality = new System.Windows.Forms.ComboBox();
			this.cbSubsampleRate = new System.Windows.Forms.ComboBox();
			this.lblJPEGQuality = new System.Windows.Forms.Label();
			this.lblSubsampleRate = new System.Windows.Forms.Label();
			this.pnlBorders = new System.Windows.Forms.Panel();
			this.gbBorder = new System.Windows.Forms.GroupBox();
			this.rdoBdrEdge = new System.Windows.Forms.RadioButton();
			this.rdoBdrSmall = new System.Windows.Forms.RadioButton();
			this.rdoBdrLarge = new System.Windows.Forms.RadioButton();
			this.rdoBdrNone = new System.Windows.Forms.RadioButton();
			this.pnlPhotoEffects = new System.Windows.Forms.Panel();
			this.gbPhotoEffects = new System.Windows.Forms.GroupBox();
			this.cmdRedEyeRemoval = new System.Windows.Forms.Button();
			this.cmdSepia = new System.Windows.Forms.Button();
			this.cmdGrayscale = new System.Windows.Forms.Button();
			this.cmdFlipVertical = new System.Windows.Forms.Button();
			this.cmdFlipHorizontal = new System.Windows.Forms.Button();
			this.cbPanelSelector = new System.Windows.Forms.ComboBox();
			this.pnlBrightness = new System.Windows.Forms.Panel();
			this.gbBrightness = new System.Windows.Forms.GroupBox();
			this.cbLockGamma = new System.Windows.Forms.CheckBox();
			this.lblGB = new System.Windows.Forms.Label();
			this.lblGG = new System.Windows.Forms.Label();
			this.lblGR = new System.Windows.Forms.Label();
			this.sbGammaB = new System.Windows.Forms.HScrollBar();
			this.sbGammaG = new System.Windows.Forms.HScrollBar();
			this.lblGamma = new System.Windows.Forms.Label();
			this.sbGammaR = new System.Windows.Forms.HScrollBar();
			this.lblContrast = new System.Windows.Forms.Label();
			this.sbContrast = new System.Windows.Forms.HScrollBar();
			this.lblBrightness = new System.Windows.Forms.Label();
			this.sbBrightness = new System.Windows.Forms.HScrollBar();
			this.pnlColorCorrection = new System.Windows.Forms.Panel();
			this.gbColorCorrection = new System.Windows.Forms.GroupBox();
			this.lblCCB = new System.Windows.Forms.Label();
			this.lblCCG = new System.Windows.Forms.Label();
			this.lblCCR = new System.Windows.Forms.Label();
			this.sbColorB = new System.Windows.Forms.HScrollBar();
			this.sbColorG = new System.Windows.Forms.HScrollBar();
			this.lblColorCorrection = new System.Windows.Forms.Label();
			this.sbColorR = new System.Windows.Forms.HScrollBar();
			this.pnlSharpen = new System.Windows.Forms.Panel();
			this.gbSharpen = new System.Windows.Forms.GroupBox();
			this.lblBlur = new System.Windows.Forms.Label();
			this.sbBlur = new System.Windows.Forms.HScrollBar();
			this.lblSmooth = new System.Windows.Forms.Label();
			this.sbSmooth = new System.Windows.Forms.HScrollBar();
			this.lblSharpen = new System.Windows.Forms.Label();
			this.sbSharpen = new System.Windows.Forms.HScrollBar();
			this.lblEditOptions = new System.Windows.Forms.Label();
			this.cmdPhotoReset = new System.Windows.Forms.Button();
			this.lblResetPhoto = new System.Windows.Forms.Label();
			this.cmdExpertMode = new System.Windows.Forms.Button();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.lblQuality = new System.Windows.Forms.Label();
			this.pnlSpread.SuspendLayout();
			this.gbPhoto.SuspendLayout();
			this.pnlPrintOptions.SuspendLayout();
			this.gbAdvanced.SuspendLayout();
			this.pnlBorders.SuspendLayout();
			this.gbBorder.SuspendLayout();
			this.pnlPhotoEffects.SuspendLayout();
			this.gbPhotoEffects.SuspendLayout();
			this.pnlBrightness.SuspendLayout();
			this.gbBrightness.SuspendLayout();
			this.pnlColorCorrection.SuspendLayout();
			this.gbColorCorrection.SuspendLayout();
			this.pnlSharpen.SuspendLayout();
			this.gbSharpen.SuspendLayout();
			this.SuspendLayout();
			//
			//chkConstrain
			//
			this.chkConstrain.CausesValidation = false;
			this.chkConstrain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkConstrain.Location = new System.Drawing.Point(620, 210);
			this.chkConstrain.Name = "chkConstrain";
			this.chkConstrain.Size = new System.Drawing.Size(350, 20);
			this.chkConstrain.TabIndex = 1;
			this.chkConstrain.TabStop = false;
			this.chkConstrain.Text = "Keep Current Window Proportions";
			//
			//cmdOk
			//
			this.cmdOk.CausesValidation = false;
			this.cmdOk.Location = new System.Drawing.Point(790, 600);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(80, 24);
			this.cmdOk.TabIndex = 1;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			//
			//cmdCancel
			//
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Location = new System.Drawing.Point(890, 600);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			//pnlSpread
			//
			this.pnlSpread.CausesValidation = false;
			this.pnlSpread.Controls.Add(this.pnlImg);
			this.pnlSpread.Location = new System.Drawing.Point(20, 20);
			this.pnlSpread.Name = "pnlSpread";
			this.pnlSpread.Size = new System.Drawing.Size(564, 564);
			this.pnlSpread.TabIndex = 4;
			//
			//pnlImg
			//
			this.pnlImg.BackColor = System.Drawing.SystemColors.Window;
			this.pnlImg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlImg.CausesValidation = false;
			this.pnlImg.Dock = DockStyle.Fill;
			this.pnlImg.Location = new System.Drawing.Point(0, 0);
			this.pnlImg.Name = "pnlImg";
			this.pnlImg.Size = new System.Drawing.Size(564, 564);
			this.pnlImg.TabIndex = 5;
			this.pnlImg.TabStop = true;
			this.pnlImg.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.pnlImg_Invalidated);
			this.pnlImg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlImgMouseUp);
			this.pnlImg.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlImg_Paint);
			this.pnlImg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlImgMouseMove);
			this.pnlImg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlImgMouseDown);
			//
			//lblEditImageHelp
			//
			this.lblEditImageHelp.CausesValidation = false;
			this.lblEditImageHelp.ForeColor = System.Drawing.Color.Black;
			this.lblEditImageHelp.Location = new System.Drawing.Point(620, 40);
			this.lblEditImageHelp.Name = "lblEditImageHelp";
			this.lblEditImageHelp.Size = new System.Drawing.Size(350, 140);
			this.lblEditImageHelp.TabIndex = 5;
			this.lblEditImageHelp.Text = "Click and hold left mouse while dragging the area you want to crop and then click" + " OK.";
			//
			//btnResetCrop
			//
			this.btnResetCrop.Location = new System.Drawing.Point(620, 180);
			this.btnResetCrop.Name = "btnResetCrop";
			this.btnResetCrop.Size = new System.Drawing.Size(110, 24);
			this.btnResetCrop.TabIndex = 6;
			this.btnResetCrop.Text = "Reset Crop";
			this.btnResetCrop.Click += new System.EventHandler(this.btnResetCrop_Click);
			//
			//pnlQuality
			//
			this.pnlQuality.CausesValidation = false;
			this.pnlQuality.Location = new System.Drawing.Point(600, 270);
			this.pnlQuality.Name = "pnlQuality";
			this.pnlQuality.Size = new System.Drawing.Size(24, 24);
			this.pnlQuality.TabIndex = 7;
			//
			//tbImageInfo
			//
			this.tbImageInfo.BackColor = System.Drawing.SystemColors.Control;
			this.tbImageInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbImageInfo.CausesValidation = false;
			this.tbImageInfo.Location = new System.Drawing.Point(620, 90);
			this.tbImageInfo.Multiline = true;
			this.tbImageInfo.Name = "tbImageInfo";
			this.tbImageInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbImageInfo.Size = new System.Drawing.Size(350, 80);
			this.tbImageInfo.TabIndex = 0;
			this.tbImageInfo.TabStop = false;
			this.tbImageInfo.Text = "";
			this.tbImageInfo.Visible = false;
			//
			//gbPhoto
			//
			this.gbPhoto.BackColor = System.Drawing.SystemColors.Control;
			this.gbPhoto.Controls.Add(this.lblCropShape);
			this.gbPhoto.Controls.Add(this.cbCropShape);
			this.gbPhoto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbPhoto.Location = new System.Drawing.Point(600, 20);
			this.gbPhoto.Name = "gbPhoto";
			this.gbPhoto.Size = new System.Drawing.Size(380, 240);
			this.gbPhoto.TabIndex = 10;
			this.gbPhoto.TabStop = false;
			this.gbPhoto.Text = "Photo";
			//
			//lblCropShape
			//
			this.lblCropShape.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCropShape.Location = new System.Drawing.Point(20, 210);
			this.lblCropShape.Name = "lblCropShape";
			this.lblCropShape.Size = new System.Drawing.Size(180, 23);
			this.lblCropShape.TabIndex = 2;
			this.lblCropShape.Text = "Crop Shape";
			this.lblCropShape.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//cbCropShape
			//
			this.cbCropShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCropShape.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbCropShape.Items.AddRange(new object[]{"Rectangle", "Rounded Corners", "Circle", "Oval"});
			this.cbCropShape.Location = new System.Drawing.Point(210, 210);
			this.cbCropShape.Name = "cbCropShape";
			this.cbCropShape.Size = new System.Drawing.Size(150, 21);
			this.cbCropShape.TabIndex = 1;
			this.cbCropShape.SelectedIndexChanged += new System.EventHandler(this.cbCropShape_SelectedIndexChanged);
			//
			//pnlPrintOptions
			//
			this.pnlPrintOptions.Controls.Add(this.gbAdvanced);
			this.pnlPrintOptions.Location = new System.Drawing.Point(600, 370);
			this.pnlPrintOptions.Name = "pnlPrintOptions";
			this.pnlPrintOptions.Size = new System.Drawing.Size(390, 230);
			this.pnlPrintOptions.TabIndex = 11;
			//
			//gbAdvanced
			//
			this.gbAdvanced.Controls.Add(this.cbImageEnhance);
			this.gbAdvanced.Controls.Add(this.lblImageEnhance);
			this.gbAdvanced.Controls.Add(this.cbImageResolution);
			this.gbAdvanced.Controls.Add(this.lblImageResolution);
			this.gbAdvanced.Controls.Add(this.usePrintDefaults);
			this.gbAdvanced.Controls.Add(this.cbRenderingIntent);
			this.gbAdvanced.Controls.Add(this.lblRenderingIntent);
			this.gbAdvanced.Controls.Add(this.cbJPEGQuality);
			this.gbAdvanced.Controls.Add(this.cbSubsampleRate);
			this.gbAdvanced.Controls.Add(this.lblJPEGQuality);
			this.gbAdvanced.Controls.Add(this.lblSubsampleRate);
			this.gbAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbAdvanced.Location = new System.Drawing.Point(20, 10);
			this.gbAdvanced.Name = "gbAdvanced";
			this.gbAdvanced.Size = new System.Drawing.Size(360, 210);
			this.gbAdvanced.TabIndex = 9;
			this.gbAdvanced.TabStop = false;
			this.gbAdvanced.Text = "Advanced Print Options";
			//
			//cbImageEnhance
			//
			this.cbImageEnhance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImageEnhance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbImageEnhance.Items.AddRange(new object[]{"Enhanced", "Not Enhanced"});
			this.cbImageEnhance.Location = new System.Drawing.Point(192, 24);
			this.cbImageEnhance.Name = "cbImageEnhance";
			this.cbImageEnhance.Size = new System.Drawing.Size(160, 21);
			this.cbImageEnhance.TabIndex = 8;
			this.cbImageEnhance.SelectedIndexChanged += new System.EventHandler(this.cbImageEnhance_SelectedIndexChanged);
			//
			//lblImageEnhance
			//
			this.lblImageEnhance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblImageEnhance.Location = new System.Drawing.Point(16, 24);
			this.lblImageEnhance.Name = "lblImageEnhance";
			this.lblImageEnhance.Size = new System.Drawing.Size(168, 23);
			this.lblImageEnhance.TabIndex = 7;
			this.lblImageEnhance.Text = "Image Enhance";
			this.lblImageEnhance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblImageEnhance.UseMnemonic = false;
			//
			//cbImageResolution
			//
			this.cbImageResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImageResolution.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbImageResolution.Items.AddRange(new object[]{"Normal", "Professional"});
			this.cbImageResolution.Location = new System.Drawing.Point(192, 56);
			this.cbImageResolution.Name = "cbImageResolution";
			this.cbImageResolution.Size = new System.Drawing.Size(160, 21);
			this.cbImageResolution.TabIndex = 1;
			this.cbImageResolution.SelectedIndexChanged += new System.EventHandler(this.cbImageResolution_SelectedIndexChanged);
			//
			//lblImageResolution
			//
			this.lblImageResolution.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblImageResolution.Location = new System.Drawing.Point(16, 56);
			this.lblImageResolution.Name = "lblImageResolution";
			this.lblImageResolution.Size = new System.Drawing.Size(168, 23);
			this.lblImageResolution.TabIndex = 0;
			this.lblImageResolution.Text = "Image Resolution";
			this.lblImageResolution.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblImageResolution.UseMnemonic = false;
			//
			//usePrintDefaults
			//
			this.usePrintDefaults.Checked = true;
			this.usePrintDefaults.CheckState = System.Windows.Forms.CheckState.Checked;
			this.usePrintDefaults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.usePrintDefaults.Location = new System.Drawing.Point(16, 180);
			this.usePrintDefaults.Name = "usePrintDefaults";
			this.usePrintDefaults.Size = new System.Drawing.Size(332, 20);
			this.usePrintDefaults.TabIndex = 6;
			this.usePrintDefaults.TabStop = false;
			this.usePrintDefaults.Text = "Use Recommended Settings";
			this.usePrintDefaults.CheckedChanged += new System.EventHandler(this.usePrintDefaults_CheckedChanged);
			//
			//cbRenderingIntent
			//
			this.cbRenderingIntent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRenderingIntent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbRenderingIntent.Items.AddRange(new object[]{"Perceptual", "Relative Colorimetric", "Absolute Colorimetric", "Saturation"});
			this.cbRenderingIntent.Location = new System.Drawing.Point(192, 150);
			this.cbRenderingIntent.Name = "cbRenderingIntent";
			this.cbRenderingIntent.Size = new System.Drawing.Size(160, 21);
			this.cbRenderingIntent.TabIndex = 5;
			this.cbRenderingIntent.SelectedIndexChanged += new System.EventHandler(this.cbRenderingIntent_SelectedIndexChanged);
			//
			//lblRenderingIntent
			//
			this.lblRenderingIntent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRenderingIntent.Location = new System.Drawing.Point(16, 150);
			this.lblRenderingIntent.Name = "lblRenderingIntent";
			this.lblRenderingIntent.Size = new System.Drawing.Size(168, 23);
			this.lblRenderingIntent.TabIndex = 0;
			this.lblRenderingIntent.Text = "Rendering Intent";
			this.lblRenderingIntent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblRenderingIntent.UseMnemonic = false;
			//
			//cbJPEGQuality
			//
			this.cbJPEGQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbJPEGQuality.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbJPEGQuality.Location = new System.Drawing.Point(192, 120);
			this.cbJPEGQuality.Name = "cbJPEGQuality";
			this.cbJPEGQuality.Size = new System.Drawing.Size(160, 21);
			this.cbJPEGQuality.TabIndex = 4;
			this.cbJPEGQuality.SelectedIndexChanged += new System.EventHandler(this.cbJPEGQuality_SelectedIndexChanged);
			//
			//cbSubsampleRate
			//
			this.cbSubsampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSubsampleRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbSubsampleRate.Location = new System.Drawing.Point(192, 88);
			this.cbSubsampleRate.Name = "cbSubsampleRate";
			this.cbSubsampleRate.Size = new System.Drawing.Size(160, 21);
			this.cbSubsampleRate.TabIndex = 3;
			this.cbSubsampleRate.SelectedIndexChanged += new System.EventHandler(this.cbSubsampleRate_SelectedIndexChanged);
			//
			//lblJPEGQuality
			//
			this.lblJPEGQuality.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblJPEGQuality.Location = new System.Drawing.Point(16, 120);
			this.lblJPEGQuality.Name = "lblJPEGQuality";
			this.lblJPEGQuality.Size = new System.Drawing.Size(168, 23);
			this.lblJPEGQuality.TabIndex = 1;
			this.lblJPEGQuality.Text = "JPEG Quality";
			this.lblJPEGQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblJPEGQuality.UseMnemonic = false;
			//
			//lblSubsampleRate
			//
			this.lblSubsampleRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSubsampleRate.Location = new System.Drawing.Point(16, 88);
			this.lblSubsampleRate.Name = "lblSubsampleRate";
			this.lblSubsampleRate.Size = new System.Drawing.Size(168, 23);
			this.lblSubsampleRate.TabIndex = 0;
			this.lblSubsampleRate.Text = "Subsampling";
			this.lblSubsampleRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblSubsampleRate.UseMnemonic = false;
			//
			//pnlBorders
			//
			this.pnlBorders.Controls.Add(this.gbBorder);
			this.pnlBorders.Location = new System.Drawing.Point(600, 370);
			this.pnlBorders.Name = "pnlBorders";
			this.pnlBorders.Size = new System.Drawing.Size(390, 230);
			this.pnlBorders.TabIndex = 12;
			//
			//gbBorder
			//
			this.gbBorder.Controls.Add(this.rdoBdrEdge);
			this.gbBorder.Controls.Add(this.rdoBdrSmall);
			this.gbBorder.Controls.Add(this.rdoBdrLarge);
			this.gbBorder.Controls.Add(this.rdoBdrNone);
			this.gbBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbBorder.Location = new System.Drawing.Point(20, 10);
			this.gbBorder.Name = "gbBorder";
			this.gbBorder.Size = new System.Drawing.Size(360, 150);
			this.gbBorder.TabIndex = 10;
			this.gbBorder.TabStop = false;
			this.gbBorder.Text = "Borders";
			//
			//rdoBdrEdge
			//
			this.rdoBdrEdge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdoBdrEdge.Location = new System.Drawing.Point(16, 70);
			this.rdoBdrEdge.Name = "rdoBdrEdge";
			this.rdoBdrEdge.Size = new System.Drawing.Size(312, 24);
			this.rdoBdrEdge.TabIndex = 18;
			this.rdoBdrEdge.Text = "Border Large w Edge";
			this.rdoBdrEdge.CheckedChanged += new System.EventHandler(this.rdoBdrEdge_CheckedChanged);
			//
			//rdoBdrSmall
			//
			this.rdoBdrSmall.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdoBdrSmall.Location = new System.Drawing.Point(16, 16);
			this.rdoBdrSmall.Name = "rdoBdrSmall";
			this.rdoBdrSmall.Size = new System.Drawing.Size(312, 24);
			this.rdoBdrSmall.TabIndex = 17;
			this.rdoBdrSmall.Text = "Border Small";
			this.rdoBdrSmall.CheckedChanged += new System.EventHandler(this.rdoBdrSmall_CheckedChanged);
			//
			//rdoBdrLarge
			//
			this.rdoBdrLarge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdoBdrLarge.Location = new System.Drawing.Point(16, 44);
			this.rdoBdrLarge.Name = "rdoBdrLarge";
			this.rdoBdrLarge.Size = new System.Drawing.Size(312, 24);
			this.rdoBdrLarge.TabIndex = 16;
			this.rdoBdrLarge.Text = "Border Large";
			this.rdoBdrLarge.CheckedChanged += new System.EventHandler(this.rdoBdrLarge_CheckedChanged);
			//
			//rdoBdrNone
			//
			this.rdoBdrNone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdoBdrNone.Location = new System.Drawing.Point(16, 98);
			this.rdoBdrNone.Name = "rdoBdrNone";
			this.rdoBdrNone.Size = new System.Drawing.Size(312, 24);
			this.rdoBdrNone.TabIndex = 15;
			this.rdoBdrNone.Text = "Border Off";
			this.rdoBdrNone.CheckedChanged += new System.EventHandler(this.rdoBdrNone_CheckedChanged);
			//
			//pnlPhotoEffects
			//
			this.pnlPhotoEffects.Controls.Add(this.gbPhotoEffects);
			this.pnlPhotoEffects.Location = new System.Drawing.Point(600, 370);
			this.pnlPhotoEffects.Name = "pnlPhotoEffects";
			this.pnlPhotoEffects.Size = new System.Drawing.Size(390, 230);
			this.pnlPhotoEffects.TabIndex = 13;
			this.pnlPhotoEffects.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlPhotoEffects_MouseMove);
			//
			//gbPhotoEffects
			//
			this.gbPhotoEffects.Controls.Add(this.cmdRedEyeRemoval);
			this.gbPhotoEffects.Controls.Add(this.cmdSepia);
			this.gbPhotoEffects.Controls.Add(this.cmdGrayscale);
			this.gbPhotoEffects.Controls.Add(this.cmdFlipVertical);
			this.gbPhotoEffects.Controls.Add(this.cmdFlipHorizontal);
			this.gbPhotoEffects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbPhotoEffects.Location = new System.Drawing.Point(20, 10);
			this.gbPhotoEffects.Name = "gbPhotoEffects";
			this.gbPhotoEffects.Size = new System.Drawing.Size(360, 200);
			this.gbPhotoEffects.TabIndex = 0;
			this.gbPhotoEffects.TabStop = false;
			this.gbPhotoEffects.Text = "Photo Effects";
			//
			//cmdRedEyeRemoval
			//
			this.cmdRedEyeRemoval.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRedEyeRemoval.Location = new System.Drawing.Point(20, 150);
			this.cmdRedEyeRemoval.Name = "cmdRedEyeRemoval";
			this.cmdRedEyeRemoval.Size = new System.Drawing.Size(220, 23);
			this.cmdRedEyeRemoval.TabIndex = 4;
			this.cmdRedEyeRemoval.Text = "Red Eye Removal Tool";
			this.cmdRedEyeRemoval.Click += new System.EventHandler(this.cmdRedEyeRemoval_Click);
			//
			//cmdSepia
			//
			this.cmdSepia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdSepia.Location = new System.Drawing.Point(20, 120);
			this.cmdSepia.Name = "cmdSepia";
			this.cmdSepia.Size = new System.Drawing.Size(220, 23);
			this.cmdSepia.TabIndex = 3;
			this.cmdSepia.Text = "Sepia";
			this.cmdSepia.Click += new System.EventHandler(this.cmdSepia_Click);
			//
			//cmdGrayscale
			//
			this.cmdGrayscale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdGrayscale.Location = new System.Drawing.Point(20, 90);
			this.cmdGrayscale.Name = "cmdGrayscale";
			this.cmdGrayscale.Size = new System.Drawing.Size(220, 23);
			this.cmdGrayscale.TabIndex = 2;
			this.cmdGrayscale.Text = "GrayScale";
			this.cmdGrayscale.Click += new System.EventHandler(this.cmdGrayscale_Click);
			//
			//cmdFlipVertical
			//
			this.cmdFlipVertical.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdFlipVertical.Location = new System.Drawing.Point(20, 60);
			this.cmdFlipVertical.Name = "cmdFlipVertical";
			this.cmdFlipVertical.Size = new System.Drawing.Size(220, 23);
			this.cmdFlipVertical.TabIndex = 1;
			this.cmdFlipVertical.Text = "Flip";
			this.cmdFlipVertical.Click += new System.EventHandler(this.cmdFlipVertical_Click);
			//
			//cmdFlipHorizontal
			//
			this.cmdFlipHorizontal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdFlipHorizontal.Location = new System.Drawing.Point(20, 30);
			this.cmdFlipHorizontal.Name = "cmdFlipHorizontal";
			this.cmdFlipHorizontal.Size = new System.Drawing.Size(220, 23);
			this.cmdFlipHorizontal.TabIndex = 0;
			this.cmdFlipHorizontal.Text = "Mirror";
			this.cmdFlipHorizontal.Click += new System.EventHandler(this.cmdFlipHorizontal_Click);
			//
			//cbPanelSelector
			//
			this.cbPanelSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPanelSelector.Location = new System.Drawing.Point(620, 350);
			this.cbPanelSelector.Name = "cbPanelSelector";
			this.cbPanelSelector.Size = new System.Drawing.Size(350, 21);
			this.cbPanelSelector.TabIndex = 14;
			this.cbPanelSelector.SelectedIndexChanged += new System.EventHandler(this.cbPanelSelector_SelectedIndexChanged);
			//
			//pnlBrightness
			//
			this.pnlBrightness.Controls.Add(this.gbBrightness);
			this.pnlBrightness.Location = new System.Drawing.Point(600, 370);
			this.pnlBrightness.Name = "pnlBrightness";
			this.pnlBrightness.Size = new System.Drawing.Size(390, 230);
			this.pnlBrightness.TabIndex = 15;
			//
			//gbBrightness
			//
			this.gbBrightness.Controls.Add(this.cbLockGamma);
			this.gbBrightness.Controls.Add(this.lblGB);
			this.gbBrightness.Controls.Add(this.lblGG);
			this.gbBrightness.Controls.Add(this.lblGR);
			this.gbBrightness.Controls.Add(this.sbGammaB);
			this.gbBrightness.Controls.Add(this.sbGammaG);
			this.gbBrightness.Controls.Add(this.lblGamma);
			this.gbBrightness.Controls.Add(this.sbGammaR);
			this.gbBrightness.Controls.Add(this.lblContrast);
			this.gbBrightness.Controls.Add(this.sbContrast);
			this.gbBrightness.Controls.Add(this.lblBrightness);
			this.gbBrightness.Controls.Add(this.sbBrightness);
			this.gbBrightness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbBrightness.Location = new System.Drawing.Point(20, 10);
			this.gbBrightness.Name = "gbBrightness";
			this.gbBrightness.Size = new System.Drawing.Size(350, 210);
			this.gbBrightness.TabIndex = 3;
			this.gbBrightness.TabStop = false;
			this.gbBrightness.Text = "Brightness";
			//
			//cbLockGamma
			//
			this.cbLockGamma.Checked = true;
			this.cbLockGamma.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbLockGamma.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbLockGamma.Location = new System.Drawing.Point(30, 180);
			this.cbLockGamma.Name = "cbLockGamma";
			this.cbLockGamma.Size = new System.Drawing.Size(290, 20);
			this.cbLockGamma.TabIndex = 14;
			this.cbLockGamma.Text = "Lock Gamma Scroll Bars";
			this.cbLockGamma.CheckedChanged += new System.EventHandler(this.cbLockGamma_CheckedChanged);
			//
			//lblGB
			//
			this.lblGB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGB.Location = new System.Drawing.Point(30, 160);
			this.lblGB.Name = "lblGB";
			this.lblGB.Size = new System.Drawing.Size(20, 20);
			this.lblGB.TabIndex = 13;
			this.lblGB.Text = "B";
			//
			//lblGG
			//
			this.lblGG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGG.Location = new System.Drawing.Point(30, 140);
			this.lblGG.Name = "lblGG";
			this.lblGG.Size = new System.Drawing.Size(20, 20);
			this.lblGG.TabIndex = 12;
			this.lblGG.Text = "G";
			//
			//lblGR
			//
			this.lblGR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGR.Location = new System.Drawing.Point(30, 120);
			this.lblGR.Name = "lblGR";
			this.lblGR.Size = new System.Drawing.Size(20, 20);
			this.lblGR.TabIndex = 11;
			this.lblGR.Text = "R";
			//
			//sbGammaB
			//
			this.sbGammaB.LargeChange = 20;
			this.sbGammaB.Location = new System.Drawing.Point(50, 160);
			this.sbGammaB.Maximum = 500;
			this.sbGammaB.Minimum = 20;
			this.sbGammaB.Name = "sbGammaB";
			this.sbGammaB.Size = new System.Drawing.Size(270, 16);
			this.sbGammaB.TabIndex = 10;
			this.sbGammaB.Value = 100;
			this.sbGammaB.ValueChanged += new System.EventHandler(this.sbGammaB_ValueChanged);
			//
			//sbGammaG
			//
			this.sbGammaG.LargeChange = 20;
			this.sbGammaG.Location = new System.Drawing.Point(50, 140);
			this.sbGammaG.Maximum = 500;
			this.sbGammaG.Minimum = 20;
			this.sbGammaG.Name = "sbGammaG";
			this.sbGammaG.Size = new System.Drawing.Size(270, 16);
			this.sbGammaG.TabIndex = 9;
			this.sbGammaG.Value = 100;
			this.sbGammaG.ValueChanged += new System.EventHandler(this.sbGammaG_ValueChanged);
			//
			//lblGamma
			//
			this.lblGamma.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGamma.Location = new System.Drawing.Point(20, 100);
			this.lblGamma.Name = "lblGamma";
			this.lblGamma.Size = new System.Drawing.Size(290, 20);
			this.lblGamma.TabIndex = 8;
			this.lblGamma.Text = "Gamma";
			//
			//sbGammaR
			//
			this.sbGammaR.LargeChange = 20;
			this.sbGammaR.Location = new System.Drawing.Point(50, 120);
			this.sbGammaR.Maximum = 500;
			this.sbGammaR.Minimum = 20;
			this.sbGammaR.Name = "sbGammaR";
			this.sbGammaR.Size = new System.Drawing.Size(270, 16);
			this.sbGammaR.TabIndex = 7;
			this.sbGammaR.Value = 100;
			this.sbGammaR.ValueChanged += new System.EventHandler(this.sbGammaR_ValueChanged);
			//
			//lblContrast
			//
			this.lblContrast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblContrast.Location = new System.Drawing.Point(20, 60);
			this.lblContrast.Name = "lblContrast";
			this.lblContrast.Size = new System.Drawing.Size(290, 20);
			this.lblContrast.TabIndex = 6;
			this.lblContrast.Text = "Contrast";
			//
			//sbContrast
			//
			this.sbContrast.Location = new System.Drawing.Point(20, 80);
			this.sbContrast.Minimum = -100;
			this.sbContrast.Name = "sbContrast";
			this.sbContrast.Size = new System.Drawing.Size(300, 16);
			this.sbContrast.TabIndex = 5;
			this.sbContrast.ValueChanged += new System.EventHandler(this.sbContrast_ValueChanged);
			//
			//lblBrightness
			//
			this.lblBrightness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblBrightness.Location = new System.Drawing.Point(20, 20);
			this.lblBrightness.Name = "lblBrightness";
			this.lblBrightness.Size = new System.Drawing.Size(290, 20);
			this.lblBrightness.TabIndex = 4;
			this.lblBrightness.Text = "Brightness";
			//
			//sbBrightness
			//
			this.sbBrightness.Location = new System.Drawing.Point(20, 40);
			this.sbBrightness.Maximum = 254;
			this.sbBrightness.Minimum = -254;
			this.sbBrightness.Name = "sbBrightness";
			this.sbBrightness.Size = new System.Drawing.Size(300, 16);
			this.sbBrightness.TabIndex = 3;
			this.sbBrightness.ValueChanged += new System.EventHandler(this.sbBrightness_ValueChanged);
			//
			//pnlColorCorrection
			//
			this.pnlColorCorrection.Controls.Add(this.gbColorCorrection);
			this.pnlColorCorrection.Location = new System.Drawing.Point(600, 370);
			this.pnlColorCorrection.Name = "pnlColorCorrection";
			this.pnlColorCorrection.Size = new System.Drawing.Size(390, 230);
			this.pnlColorCorrection.TabIndex = 16;
			//
			//gbColorCorrection
			//
			this.gbColorCorrection.Controls.Add(this.lblCCB);
			this.gbColorCorrection.Controls.Add(this.lblCCG);
			this.gbColorCorrection.Controls.Add(this.lblCCR);
			this.gbColorCorrection.Controls.Add(this.sbColorB);
			this.gbColorCorrection.Controls.Add(this.sbColorG);
			this.gbColorCorrection.Controls.Add(this.lblColorCorrection);
			this.gbColorCorrection.Controls.Add(this.sbColorR);
			this.gbColorCorrection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbColorCorrection.Location = new System.Drawing.Point(20, 10);
			this.gbColorCorrection.Name = "gbColorCorrection";
			this.gbColorCorrection.Size = new System.Drawing.Size(350, 170);
			this.gbColorCorrection.TabIndex = 0;
			this.gbColorCorrection.TabStop = false;
			this.gbColorCorrection.Text = "Color Correction";
			//
			//lblCCB
			//
			this.lblCCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCCB.Location = new System.Drawing.Point(35, 110);
			this.lblCCB.Name = "lblCCB";
			this.lblCCB.Size = new System.Drawing.Size(20, 20);
			this.lblCCB.TabIndex = 20;
			this.lblCCB.Text = "B";
			//
			//lblCCG
			//
			this.lblCCG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCCG.Location = new System.Drawing.Point(35, 80);
			this.lblCCG.Name = "lblCCG";
			this.lblCCG.Size = new System.Drawing.Size(20, 20);
			this.lblCCG.TabIndex = 19;
			this.lblCCG.Text = "G";
			//
			//lblCCR
			//
			this.lblCCR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCCR.Location = new System.Drawing.Point(35, 50);
			this.lblCCR.Name = "lblCCR";
			this.lblCCR.Size = new System.Drawing.Size(20, 20);
			this.lblCCR.TabIndex = 18;
			this.lblCCR.Text = "R";
			//
			//sbColorB
			//
			this.sbColorB.LargeChange = 20;
			this.sbColorB.Location = new System.Drawing.Point(55, 110);
			this.sbColorB.Maximum = 255;
			this.sbColorB.Minimum = -255;
			this.sbColorB.Name = "sbColorB";
			this.sbColorB.Size = new System.Drawing.Size(270, 16);
			this.sbColorB.TabIndex = 17;
			this.sbColorB.ValueChanged += new System.EventHandler(this.sbColorB_ValueChanged);
			//
			//sbColorG
			//
			this.sbColorG.LargeChange = 20;
			this.sbColorG.Location = new System.Drawing.Point(55, 80);
			this.sbColorG.Maximum = 255;
			this.sbColorG.Minimum = -255;
			this.sbColorG.Name = "sbColorG";
			this.sbColorG.Size = new System.Drawing.Size(270, 16);
			this.sbColorG.TabIndex = 16;
			this.sbColorG.ValueChanged += new System.EventHandler(this.sbColorG_ValueChanged);
			//
			//lblColorCorrection
			//
			this.lblColorCorrection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblColorCorrection.Location = new System.Drawing.Point(25, 30);
			this.lblColorCorrection.Name = "lblColorCorrection";
			this.lblColorCorrection.Size = new System.Drawing.Size(290, 20);
			this.lblColorCorrection.TabIndex = 15;
			this.lblColorCorrection.Text = "Color";
			//
			//sbColorR
			//
			this.sbColorR.LargeChange = 20;
			this.sbColorR.Location = new System.Drawing.Point(55, 50);
			this.sbColorR.Maximum = 255;
			this.sbColorR.Minimum = -255;
			this.sbColorR.Name = "sbColorR";
			this.sbColorR.Size = new System.Drawing.Size(270, 16);
			this.sbColorR.TabIndex = 14;
			this.sbColorR.ValueChanged += new System.EventHandler(this.sbColorR_ValueChanged);
			//
			//pnlSharpen
			//
			this.pnlSharpen.Controls.Add(this.gbSharpen);
			this.pnlSharpen.Location = new System.Drawing.Point(600, 370);
			this.pnlSharpen.Name = "pnlSharpen";
			this.pnlSharpen.Size = new System.Drawing.Size(390, 230);
			this.pnlSharpen.TabIndex = 17;
			//
			//gbSharpen
			//
			this.gbSharpen.Controls.Add(this.lblBlur);
			this.gbSharpen.Controls.Add(this.sbBlur);
			this.gbSharpen.Controls.Add(this.lblSmooth);
			this.gbSharpen.Controls.Add(this.sbSmooth);
			this.gbSharpen.Controls.Add(this.lblSharpen);
			this.gbSharpen.Controls.Add(this.sbSharpen);
			this.gbSharpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbSharpen.Location = new System.Drawing.Point(20, 10);
			this.gbSharpen.Name = "gbSharpen";
			this.gbSharpen.Size = new System.Drawing.Size(350, 170);
			this.gbSharpen.TabIndex = 0;
			this.gbSharpen.TabStop = false;
			this.gbSharpen.Text = "Sharpen";
			//
			//lblBlur
			//
			this.lblBlur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblBlur.Location = new System.Drawing.Point(25, 130);
			this.lblBlur.Name = "lblBlur";
			this.lblBlur.Size = new System.Drawing.Size(290, 20);
			this.lblBlur.TabIndex = 12;
			this.lblBlur.Text = "Blur";
			this.lblBlur.Visible = false;
			//
			//sbBlur
			//
			this.sbBlur.LargeChange = 3;
			this.sbBlur.Location = new System.Drawing.Point(25, 150);
			this.sbBlur.Maximum = 20;
			this.sbBlur.Minimum = 1;
			this.sbBlur.Name = "sbBlur";
			this.sbBlur.Size = new System.Drawing.Size(300, 16);
			this.sbBlur.TabIndex = 11;
			this.sbBlur.Value = 4;
			this.sbBlur.Visible = false;
			this.sbBlur.ValueChanged += new System.EventHandler(this.sbBlur_ValueChanged);
			//
			//lblSmooth
			//
			this.lblSmooth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSmooth.Location = new System.Drawing.Point(25, 90);
			this.lblSmooth.Name = "lblSmooth";
			this.lblSmooth.Size = new System.Drawing.Size(290, 20);
			this.lblSmooth.TabIndex = 10;
			this.lblSmooth.Text = "Smooth";
			this.lblSmooth.Visible = false;
			//
			//sbSmooth
			//
			this.sbSmooth.LargeChange = 3;
			this.sbSmooth.Location = new System.Drawing.Point(25, 110);
			this.sbSmooth.Maximum = 20;
			this.sbSmooth.Minimum = 1;
			this.sbSmooth.Name = "sbSmooth";
			this.sbSmooth.Size = new System.Drawing.Size(300, 16);
			this.sbSmooth.TabIndex = 9;
			this.sbSmooth.Value = 1;
			this.sbSmooth.Visible = false;
			this.sbSmooth.ValueChanged += new System.EventHandler(this.sbSmooth_ValueChanged);
			//
			//lblSharpen
			//
			this.lblSharpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSharpen.Location = new System.Drawing.Point(25, 40);
			this.lblSharpen.Name = "lblSharpen";
			this.lblSharpen.Size = new System.Drawing.Size(290, 20);
			this.lblSharpen.TabIndex = 8;
			this.lblSharpen.Text = "Sharpen";
			//
			//sbSharpen
			//
			this.sbSharpen.LargeChange = 3;
			this.sbSharpen.Location = new System.Drawing.Point(25, 60);
			this.sbSharpen.Maximum = 20;
			this.sbSharpen.Minimum = 1;
			this.sbSharpen.Name = "sbSharpen";
			this.sbSharpen.Size = new System.Drawing.Size(300, 16);
			this.sbSharpen.TabIndex = 7;
			this.sbSharpen.Value = 11;
			this.sbSharpen.ValueChanged += new System.EventHandler(this.sbSharpen_ValueChanged);
			//
			//lblEditOptions
			//
			this.lblEditOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblEditOptions.Location = new System.Drawing.Point(630, 310);
			this.lblEditOptions.Name = "lblEditOptions";
			this.lblEditOptions.Size = new System.Drawing.Size(300, 36);
			this.lblEditOptions.TabIndex = 18;
			this.lblEditOptions.Text = "Select Photo Editing Options";
			this.lblEditOptions.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			//
			//cmdPhotoReset
			//
			this.cmdPhotoReset.Location = new System.Drawing.Point(460, 600);
			this.cmdPhotoReset.Name = "cmdPhotoReset";
			this.cmdPhotoReset.Size = new System.Drawing.Size(110, 23);
			this.cmdPhotoReset.TabIndex = 19;
			this.cmdPhotoReset.Text = "Reset Photo";
			this.cmdPhotoReset.Click += new System.EventHandler(this.cmdPhotoReset_Click);
			//
			//lblResetPhoto
			//
			this.lblResetPhoto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblResetPhoto.Location = new System.Drawing.Point(30, 600);
			this.lblResetPhoto.Name = "lblResetPhoto";
			this.lblResetPhoto.Size = new System.Drawing.Size(420, 23);
			this.lblResetPhoto.TabIndex = 20;
			this.lblResetPhoto.Text = "Click to remove editing changes";
			this.lblResetPhoto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//cmdExpertMode
			//
			this.cmdExpertMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdExpertMode.ImageIndex = 0;
			this.cmdExpertMode.ImageList = imgList;
			this.cmdExpertMode.Location = new System.Drawing.Point(620, 600);
			this.cmdExpertMode.Name = "cmdExpertMode";
			this.cmdExpertMode.Size = new System.Drawing.Size(110, 24);
			this.cmdExpertMode.TabIndex = 21;
			this.cmdExpertMode.Text = "Expert Mode";
			this.cmdExpertMode.Click += new System.EventHandler(this.cmdExpertMode_Click);
			//
			//imgList
			//
			this.imgList.ImageSize = new System.Drawing.Size(16, 16);
			this.imgList.ImageStream = (System.Windows.Forms.ImageListStreamer) (resources.GetObject("imgList.ImageStream"));
			this.imgList.TransparentColor = System.Drawing.Color.Transparent;
			//
			//lblQuality
			//
			this.lblQuality.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuality.Location = new System.Drawing.Point(630, 270);
			this.lblQuality.Name = "lblQuality";
			this.lblQuality.Size = new System.Drawing.Size(340, 30);
			this.lblQuality.TabIndex = 22;
			this.lblQuality.Text = "Picture Quality : green = good; yellow = moderate; red = poor";
			this.lblQuality.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//frmEditImage
			//
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.Text = "Edit Image";
			this.ClientSize = new System.Drawing.Size(994, 635);
			this.ControlBox = false;
			this.Controls.Add(this.lblQuality);
			this.Controls.Add(this.cmdExpertMode);
			this.Controls.Add(this.lblResetPhoto);
			this.Controls.Add(this.cmdPhotoReset);
			this.Controls.Add(this.lblEditOptions);
			this.Controls.Add(this.cbPanelSelector);
			this.Controls.Add(this.tbImageInfo);
			this.Controls.Add(this.pnlQuality);
			this.Controls.Add(this.btnResetCrop);
			this.Controls.Add(this.lblEditImageHelp);
			this.Controls.Add(this.pnlSpread);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.chkConstrain);
			this.Controls.Add(this.gbPhoto);
			this.Controls.Add(this.pnlPhotoEffects);
			this.Controls.Add(this.pnlBorders);
			this.Controls.Add(this.pnlSharpen);
			this.Controls.Add(this.pnlColorCorrection);
			this.Controls.Add(this.pnlBrightness);
			this.Controls.Add(this.pnlPrintOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditImage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmEditImage_KeyDown);
			this.Load += new System.EventHandler(this.frmEditImage_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmEditImage_MouseMove);
			this.MouseEnter += new System.EventHandler(this.frmEditImage_MouseEnter);
			this.pnlSpread.ResumeLayout(false);
			this.gbPhoto.ResumeLayout(false);
			this.pnlPrintOptions.ResumeLayout(false);
			this.gbAdvanced.ResumeLayout(false);
			this.pnlBorders.ResumeLayout(false);
			this.gbBorder.ResumeLayout(false);
			this.pnlPhotoEffects.ResumeLayout(false);
			this.gbPhotoEffects.ResumeLayout(false);
			this.pnlBrightness.ResumeLayout(false);
			this.gbBrightness.ResumeLayout(false);
			this.pnlColorCorrection.ResumeLayout(false);
			this.gbColorCorrection.ResumeLayout(false);
			this.pnlSharpen.ResumeLayout(false);
			this.gbSharpen.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion 
		#region  Routine to handle language selections. 
		/// <summary>
		/// Creates a new ResourceManager over the MimeVia.MimeVia resources of this assembly on
		/// every read, so each RM.GetString call builds its own manager.
		/// </summary>
		private ResourceManager RM
		{
			get
			{
				return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly());
			}
		}
		
		private void UpdateCulture()
		{
			// GetString without a culture argument looks up the current thread's UI culture, so
			// copying the application culture here makes the strings below follow it.
			System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}
		
		/// <summary>
		/// Replaces the designer's English captions with localized strings; Load runs it before the
		/// print combo boxes are filled and before any crop shape is selected.
		/// </summary>
		private void UpdateUI()
		{
			UpdateCulture();
			
			this.Text = RM.GetString("editimage");
			cmdOk.Text = RM.GetString("ok");
			cmdCancel.Text = RM.GetString("cancel");
			chkConstrain.Text = RM.GetString("editimageconstrain");
			lblEditImageHelp.Text = RM.GetString("editimagedescription");
			lblQuality.Text = RM.GetString("editquality");
			
			// Proportions start unchecked; the crop drag reads this box to decide whether the
			// height follows width divided by AspectRatio.
			chkConstrain.CheckState = CheckState.Unchecked;
			
			gbPhoto.Text = RM.GetString("photo");
			gbBorder.Text = RM.GetString("borders");
			gbAdvanced.Text = RM.GetString("advancedprintoptions");
			rdoBdrEdge.Text = RM.GetString("addbordershadow");
			rdoBdrNone.Text = RM.GetString("borderoff");
			rdoBdrSmall.Text = RM.GetString("bordersmall");
			rdoBdrLarge.Text = RM.GetString("borderlarge");
			cmdFlipHorizontal.Text = RM.GetString("mirror");
			cmdGrayscale.Text = RM.GetString("grayscale");
			cmdSepia.Text = RM.GetString("sepia");
			if (mSepiaDisable)
			{
				cmdSepia.Enabled = false;
			}
			cmdRedEyeRemoval.Text = RM.GetString("redeyeremovaltool");
			cmdFlipVertical.Text = RM.GetString("flip");
			gbAdvanced.Text = RM.GetString("advancedprintoptions");
			lblSubsampleRate.Text = RM.GetString("subsampling");
			lblJPEGQuality.Text = RM.GetString("jpegquality");
			lblRenderingIntent.Text = RM.GetString("renderingintent");
			usePrintDefaults.Text = RM.GetString("userecommendedsettings");
			btnResetCrop.Text = RM.GetString("resetcrop");
			gbPhotoEffects.Text = RM.GetString("photoeffects");
			gbBrightness.Text = RM.GetString("brightness");
			gbColorCorrection.Text = RM.GetString("colorcorrection");
			gbSharpen.Text = RM.GetString("sharpen");
			lblGamma.Text = RM.GetString("gamma");
			lblContrast.Text = RM.GetString("contrast");
			lblBrightness.Text = RM.GetString("brightness");
			lblColorCorrection.Text = RM.GetString("color");
			lblBlur.Text = RM.GetString("blur");
			lblSmooth.Text = RM.GetString("smooth");
			lblSharpen.Text = RM.GetString("sharpen");
			lblEditOptions.Text = RM.GetString("selectphotoeditingoptions");
			cmdPhotoReset.Text = RM.GetString("resetphoto");
			lblResetPhoto.Text = RM.GetString("removeeditingchanges");
			
			// The crop-shape items are rebuilt in the fixed order rectangle, rounded corners,
			// circle, oval, because the shape handler and Load map positions to CropShape values;
			// clearing the list also drops any selection until Load sets one.
			lblCropShape.Text = string.Format("{0}:", RM.GetString("cropshape"));
			cbCropShape.Items.Clear();
			cbCropShape.Items.Add(RM.GetString("rectangle"));
			cbCropShape.Items.Add(RM.GetString("roundedcorners"));
			cbCropShape.Items.Add(RM.GetString("circle"));
			cbCropShape.Items.Add(RM.GetString("oval"));
		}
		#endregion 
		
		#region  Image editing 
		/// <summary>
		/// The main form and the frame being edited, both set only by the constructor.
		/// </summary>
		private frmMain mFormMain;
		private Frame mSourceFrame;
		private bool mSepiaDisable;
		
		/// <summary>
		/// Set by the border radio prompts; when true, OK pushes this frame's border to other
		/// frames through BrowseView.UpdateAllBorders.
		/// </summary>
		private bool mApplyToAllBorders;
		/// <summary>
		/// Set by the print-option prompts; when true, OK copies this frame's advanced print
		/// options through BrowseView.UpdateAllAdvancedPrintOptions.
		/// </summary>
		private bool mApplyToAllImageResolution;
		/// <summary>
		/// mAsk gates the apply-to-all prompt in the print-option handlers, and mAskDef is what
		/// cbImageResolution puts back into mAsk after its cascading changes; both start false,
		/// Load sets them true at its end, and usePrintDefaults clears them while it rewrites the
		/// boxes so its own changes never prompt.
		/// </summary>
		private bool mAsk;
		private bool mAskDef;
		/// <summary>
		/// Combo box indices taken at the end of Load as the baseline the handlers compare with; -1
		/// while Load runs keeps every handler from prompting.
		/// </summary>
		private int mImageResolution;
		private int mSubsampleRate;
		private int mJPEGQuality;
		private int mRenderingIntent;
		private int mImageEnhance;
		/// <summary>
		/// Last border choice as 0 off, 1 small, 2 large and 3 large with edge; rdoBdrNone uses it
		/// to re-check the previous button when the user backs out.
		/// </summary>
		private int mBorderSelection;
		private Color mBorderColor;
		private bool mAutoCrop;
		
		/// <summary>
		/// mEditMode drives what mouse events do; RedEyeCursor is the live preview cursor made from
		/// the photo under the pointer, and RedEyeCursorRect places its 28-pixel patch 2 pixels
		/// inside the cursor bitmap.
		/// </summary>
		private Mode mEditMode;
		private Cursor RedEyeCursor;
		private Rectangle RedEyeCursorRect;
		
		/// <summary>
		/// Releases an icon handle such as the one Bitmap.GetHicon returns; the red-eye cursor code
		/// calls it for each cursor it replaces.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr handle);
		
		private BuiltInCropIndex mBuiltInCrop;
		/// <summary>
		/// The last effect or slider applied; OK replays the slider filters on HiRes and saves a
		/// new file only when this is not None.
		/// </summary>
		private CSharpFilters.BitmapFilter.FilterIndex mEffect;
		/// <summary>
		/// Zero means not yet read, and the getter then takes the frame's ratio; the shape handler
		/// overwrites it, with 1 for a circle.
		/// </summary>
		private double mAspectRatio;
		
		/// <summary>
		/// Current slider settings, each with a neutral value (0, 0, gamma 1, sharpen 11, smooth 1,
		/// blur 4, colour 0) at which BuildProxyImage and OK skip that filter; mLockGamma mirrors
		/// the lock box and mUpdateGamma is cleared while one gamma handler moves the other two
		/// bars.
		/// </summary>
		private int mBrightnessValue;
		private sbyte mContrastValue;
		private double mGammaRValue;
		private double mGammaGValue;
		private double mGammaBValue;
		private bool mLockGamma;
		private bool mUpdateGamma;
		
		private int mSharpenValue;
		private int mSmoothValue;
		private int mBlurValue;
		
		private int mColorRValue;
		private int mColorGValue;
		private int mColorBValue;
		
		/// <summary>
		/// Anchor of the current drag and the last pointer position, both in pnlImg client pixels;
		/// stretch and pan move the crop by the difference from LastMouseLocation.
		/// </summary>
		private Point mMouseDownLocation;
		private Point mLastMouseLocation;
		/// <summary>
		/// Crop in pnlImg client pixels, so it includes the proxy's margins; the rectangle
		/// (0,0,0,0) means no crop throughout this class.
		/// </summary>
		private Rectangle mCropRect;
		/// <summary>
		/// mHiRes is the full, turned photo edited in place; mProxy the filtered preview;
		/// mProxyClone the unfiltered preview source; mSmoke a white sheet drawn through
		/// mSmokeAttributes to pale the area outside the crop.
		/// </summary>
		private Image mHiRes;
		private Image mProxy;
		private Image mSmoke;
		private Image mProxyClone;
		private ImageAttributes mSmokeAttributes;
		private bool mExpertMode;
		
		/// <summary>
		/// Idle only chooses a cursor, Crop draws a new rectangle, each Stretch mode moves one
		/// edge, Pan moves the whole crop, and RedEye makes every left click fix a patch of the
		/// photo.
		/// </summary>
		private enum Mode
		{
			Idle,
			Crop,
			StretchLeft,
			StretchTop,
			StretchRight,
			StretchBottom,
			Pan,
			RedEye
		}
		
		/// <summary>
		/// The values equal the item positions in cbCropShape, so a selected index can be compared
		/// with a cast.
		/// </summary>
		private enum CropShape
		{
			Rectangle = 0,
			RoundedCorners = 1,
			Circle = 2,
			Ellipse = 3
		}
		
		/// <summary>
		/// Rebuilds the panel list: expert mode lists effects, brightness, colour, sharpen, borders
		/// when the frame allows them, and print quality; easy mode lists effects, borders when
		/// allowed, and print quality. Setting SelectedIndex to 0 at the end raises
		/// SelectedIndexChanged, which shows the effects panel.
		/// </summary>
		public bool ExpertMode
		{
			get
			{
				return mExpertMode;
			}
			set
			{
				mExpertMode = value;
				
				cbPanelSelector.Items.Clear();
				
				if (mExpertMode)
				{
					cbPanelSelector.Items.Add(RM.GetString("panelselectorPhotoEffects"));
					cbPanelSelector.Items.Add(RM.GetString("brightnessandcontrast"));
					cbPanelSelector.Items.Add(RM.GetString("colorcorrection"));
					cbPanelSelector.Items.Add(RM.GetString("sharpen"));
					
					// The positions after this item shift when borders are not allowed, which is
					// why the selector handler reads AllowPictureBorder as well as ExpertMode.
					if (SourceFrame.AllowPictureBorder)
					{
						cbPanelSelector.Items.Add(RM.GetString("panelselectorBorders"));
					}
					cbPanelSelector.Items.Add(RM.GetString("panelselectorPrintQuality"));
					
					// The button's picture and caption show the mode a click switches to.
					cmdExpertMode.ImageIndex = 1;
					cmdExpertMode.Text = RM.GetString("easymode");
				}
				else
				{
					cbPanelSelector.Items.Add(RM.GetString("panelselectorPhotoEffects"));
					if (SourceFrame.AllowPictureBorder)
					{
						cbPanelSelector.Items.Add(RM.GetString("panelselectorBorders"));
					}
					cbPanelSelector.Items.Add(RM.GetString("panelselectorPrintQuality"));
					
					cmdExpertMode.ImageIndex = 0;
					cmdExpertMode.Text = RM.GetString("expertmode");
				}
				
				cbPanelSelector.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The main form as passed to the constructor, or null if it was not a frmMain.
		/// </summary>
		private frmMain FM
		{
			get
			{
				return mFormMain;
			}
		}
		
		private Frame SourceFrame
		{
			get
			{
				return mSourceFrame;
			}
		}
		
		/// <summary>
		/// Ratio of hi-res width to proxy width, e.g. 2000 / 400 = 5; only widths are used, so both
		/// images are taken to share one shape. Reading it builds HiRes and Proxy when needed.
		/// </summary>
		private double ProxyToHiResScale
		{
			get
			{
				return checked((double) HiRes.Width / Proxy.Width);
			}
		}
		
		/// <summary>
		/// Left margin that centres the proxy in the panel: a client width of 560 and a proxy 400
		/// wide give (560 - 400) / 2 = 80, with half pixels dropped.
		/// </summary>
		private int Xoffset
		{
			get
			{
				return checked((int) (((double) pnlImg.ClientSize.Width - Proxy.Width) / 2));
			}
		}

		/// <summary>
		/// Top margin worked out the same way from the client height and proxy height.
		/// </summary>
		private int Yoffset
		{
			get
			{
				return checked((int) (((double) pnlImg.ClientSize.Height - Proxy.Height) / 2));
			}
		}
		
		private Point ProxyOrigin
		{
			get
			{
				return new Point(Xoffset, Yoffset);
			}
		}
		
		/// <summary>
		/// The proxy's area in panel pixels; crop edits and pointer tests are all checked against
		/// it.
		/// </summary>
		private Rectangle ProxyRect
		{
			get
			{
				return new Rectangle(Xoffset, Yoffset, Proxy.Width, Proxy.Height);
			}
		}
		
		/// <summary>
		/// The setter locks the form while the getter does not; the reads and writes all come from
		/// UI event handlers.
		/// </summary>
		private Point MouseDownLocation
		{
			get
			{
				return mMouseDownLocation;
			}
			set
			{
				lock(this)
				{
					mMouseDownLocation = value;
				}
			}
		}
		
		private Point LastMouseLocation
		{
			get
			{
				return mLastMouseLocation;
			}
			set
			{
				lock(this)
				{
					mLastMouseLocation = value;
				}
			}
		}
		
		/// <summary>
		/// Reads the frame's ratio the first time it is needed while the field is still 0.
		/// </summary>
		private double AspectRatio
		{
			get
			{
				if (mAspectRatio == 0)
				{
					mAspectRatio = SourceFrame.AspectRatio;
				}
				return mAspectRatio;
			}
			set
			{
				mAspectRatio = value;
			}
		}
		
		/// <summary>
		/// Setter locks the form like the other state setters; every change to the crop goes
		/// through here.
		/// </summary>
		private Rectangle CropRect
		{
			get
			{
				return mCropRect;
			}
			set
			{
				lock(this)
				{
					mCropRect = value;
				}
			}
		}
		
		/// <summary>
		/// Loads the photo on first use and returns null if the file is missing. The file's image
		/// is turned by the frame's rotation (90, 180 or 270; any other value leaves it as is) and
		/// drawn into a fresh Bitmap, so the file's image can be disposed at once and the file
		/// released for OK and Reset to delete or replace. Effects and red-eye fixes then write
		/// into this bitmap.
		/// </summary>
		private Image HiRes
		{
			get
			{
				if (mHiRes == default(Image))
				{
					Image imgTemp = File.Exists(SourceFrame.FileLocation) ? Image.FromFile(SourceFrame.FileLocation) : null;
					if (imgTemp != default(Image))
					{
						switch (SourceFrame.Rotation)
						{
							case 90:
								imgTemp.RotateFlip(RotateFlipType.Rotate90FlipNone);
								break;
							case 180:
								imgTemp.RotateFlip(RotateFlipType.Rotate180FlipNone);
								break;
							case 270:
								imgTemp.RotateFlip(RotateFlipType.Rotate270FlipNone);
								break;
						}
						
						// The copy has the turned size, so widths and heights read from HiRes are
						// those of the turned photo.
						mHiRes = new Bitmap(imgTemp.Width, imgTemp.Height);
						using (Graphics graphics = Graphics.FromImage(mHiRes))
						{
							graphics.DrawImage(imgTemp, new Rectangle(0, 0, imgTemp.Width, imgTemp.Height));
						}

						imgTemp.Dispose();
						imgTemp = null;
					}
				}
				return mHiRes;
			}
		}

		private BuiltInCropIndex BuiltInCrop
		{
			get
			{
				return mBuiltInCrop;
			}
			set
			{
				mBuiltInCrop = value;
			}
		}
		
		private CSharpFilters.BitmapFilter.FilterIndex Effect
		{
			get
			{
				return mEffect;
			}
			set
			{
				mEffect = value;
			}
		}
		
		/// <summary>
		/// First read builds the clone and an unfiltered proxy; slider filters appear on it only
		/// after BuildProxyImage runs.
		/// </summary>
		private Image Proxy
		{
			get
			{
				if (mProxy == default(Image))
				{
					BuildProxyCloneImage();
					mProxy = new Bitmap(mProxyClone);
				}
				return mProxy;
			}
		}

		/// <summary>
		/// Remakes mProxy from the unfiltered clone and applies each slider filter not at its
		/// neutral value, so a change starts from clean pixels rather than stacking on the last
		/// preview. Brightness, contrast, gamma, sharpen, smooth, blur and colour run in the same
		/// order OK uses on HiRes, which keeps preview and saved photo alike. Nothing happens
		/// before the clone exists.
		/// </summary>
		private void BuildProxyImage()
		{
			if (mProxyClone != default(Image))
			{
				if (mProxy != default(Image))
				{
					mProxy.Dispose();
					mProxy = null;
				}
				mProxy = new Bitmap(mProxyClone);

				if (mBrightnessValue != 0)
				{
					BitmapFilter.Brightness((Bitmap) mProxy, mBrightnessValue);
				}
				
				if (mContrastValue != 0)
				{
					BitmapFilter.Contrast((Bitmap) mProxy, mContrastValue);
				}

				if (mGammaRValue != 1 || mGammaGValue != 1 || mGammaBValue != 1)
				{
					BitmapFilter.Gamma((Bitmap) mProxy, mGammaRValue, mGammaGValue, mGammaBValue);
				}
				
				// 11 is the sharpen bar's starting value and means no sharpening; likewise smooth
				// 1 and blur 4 below.
				if (mSharpenValue != 11)
				{
					BitmapFilter.Sharpen((Bitmap) mProxy, mSharpenValue);
				}

				if (mSmoothValue != 1)
				{
					BitmapFilter.Smooth((Bitmap) mProxy, mSmoothValue);
				}

				if (mBlurValue != 4)
				{
					BitmapFilter.GaussianBlur((Bitmap) mProxy, mBlurValue);
				}

				if ((mColorRValue != 0) || (mColorGValue != 0) || (mColorBValue != 0))
				{
					BitmapFilter.Color((Bitmap) mProxy, mColorRValue, mColorGValue, mColorBValue);
				}
			}
		}
		
		/// <summary>
		/// Throws away the old clone and builds a new one with frmMain.CreateFittedImage from a
		/// copy of HiRes and pnlImg's client size, then resets mProxy to an unfiltered copy of it;
		/// with no HiRes the clone is only dropped. It runs after each change to HiRes so the
		/// preview follows.
		/// </summary>
		private void BuildProxyCloneImage()
		{
			if (HiRes == default(Image))
			{
				if (mProxyClone != default(Image))
				{
					mProxyClone.Dispose();
					mProxyClone = null;
				}
			}
			
			if (HiRes != default(Image))
			{
				if (mProxyClone != default(Image))
				{
					mProxyClone.Dispose();
					mProxyClone = null;
				}
				
				mProxyClone = frmMain.CreateFittedImage(new Bitmap(HiRes), pnlImg.ClientSize.Width, pnlImg.ClientSize.Height, new Rectangle(0, 0, 0, 0), InterpolationMode.Default, CSharpFilters.BitmapFilter.FilterIndex.None);
				
				if (mProxy != default(Image))
				{
					mProxy.Dispose();
					mProxy = null;
				}
				mProxy = new Bitmap(mProxyClone);
			}
		}

		/// <summary>
		/// A white bitmap the size of the proxy, made once on first read.
		/// </summary>
		private Image Smoke
		{
			get
			{
				if (mSmoke == default(Image))
				{
					mSmoke = new Bitmap(Proxy.Width, Proxy.Height);
					using (Graphics graphics = Graphics.FromImage(mSmoke))
					{
						graphics.Clear(Color.White);
					}
				}
				return mSmoke;
			}
		}

		/// <summary>
		/// The matrix keeps red, green and blue, scales alpha by 0.6 and adds the source alpha to
		/// red; for the opaque white Smoke this draws white at 60% opacity, which pales whatever it
		/// covers.
		/// </summary>
		private ImageAttributes SmokeAttributes
		{
			get
			{
				if (mSmokeAttributes == default(ImageAttributes))
				{
					ColorMatrix colorMatrix = new ColorMatrix(new float[][]{new float[]{1, 0, 0, 0, 0}, new float[]{0, 1, 0, 0, 0}, new float[]{0, 0, 1, 0, 0}, new float[]{1, 0, 0, 0.6f, 0}, new float[]{0, 0, 0, 0, 1}});
					mSmokeAttributes = new ImageAttributes();
					mSmokeAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				}
				return mSmokeAttributes;
			}
		}
		
		/// <summary>
		/// True when inner lies wholly inside outer, because intersecting with outer then leaves it
		/// unchanged: (90,50,100,100) inside (80,40,400,300) stays the same and passes, while
		/// (450,50,100,100) is clipped to width 30 and fails.
		/// </summary>
		private static bool IsInside(Rectangle inner, Rectangle outer)
		{
			Rectangle temp = inner;
			temp.Intersect(outer);
			return temp == inner;
		}

		/// <summary>
		/// Edges count as inside, including the lines at Left + Width and Top + Height, one pixel
		/// past the rectangle's last pixel.
		/// </summary>
		private static bool IsInside(Point location, Rectangle rect)
		{
			return location.X >= rect.Left & location.X <= checked(rect.Left + rect.Width) & location.Y >= rect.Top & location.Y <= checked(rect.Top + rect.Height);
		}

		/// <summary>
		/// Fills the controls from the frame and builds the first preview; the baseline print
		/// indices and mAsk are set last so the handlers raised by this setup do not prompt.
		/// </summary>
		private void frmEditImage_Load(object sender, EventArgs e)
		{
			UpdateUI();
			// Sets mLockGamma from the box and turns on mUpdateGamma, without which the gamma
			// handlers ignore every change.
			cbLockGamma_CheckedChanged(this, EventArgs.Empty);
			// A 28 by 28 patch placed 2 pixels in, leaving a 2-pixel frame in the 32 by 32 cursor
			// bitmap built on mouse move.
			RedEyeCursorRect = new Rectangle(2, 2, 28, 28);
			// Gamma 1, sharpen 11, smooth 1 and blur 4 match the bars' starting values, so no
			// filter runs until a bar moves.
			mGammaRValue = mGammaGValue = mGammaBValue = 1;
			mSharpenValue = 11;
			mSmoothValue = 1;
			mBlurValue = 4;
			
			// print options: the frame's settings, without asking to apply them to all frames
			mImageResolution = mSubsampleRate = mJPEGQuality = mRenderingIntent = mImageEnhance = -1;
			// The items are boxed double and int values, so IndexOf below finds the frame's value
			// only when it equals one of them exactly; Math.Max falls back to the first item
			// otherwise.
			cbSubsampleRate.Items.AddRange(new object[]{1d, 1.5d, 2d});
			cbJPEGQuality.Items.AddRange(new object[]{75, 80, 85, 90, 95, 100});
			// Selecting by enum name works because the resolution items are the literal texts
			// Normal and Professional.
			cbImageResolution.SelectedItem = SourceFrame.ImageResolution.ToString();
			cbImageEnhance.SelectedIndex = (SourceFrame.EnhanceImage == Frame.ImageEnhanceIndex.Enhance) ? 0 : 1;
			cbSubsampleRate.SelectedIndex = Math.Max(cbSubsampleRate.Items.IndexOf(SourceFrame.SubsampleRate), 0);
			cbJPEGQuality.SelectedIndex = Math.Max(cbJPEGQuality.Items.IndexOf(SourceFrame.JPEGQuality), 0);
			// The array lists the intents in the combo box's item order; a value not in it gives
			// -1, which leaves no item selected.
			cbRenderingIntent.SelectedIndex = Array.IndexOf(new Frame.RenderingIntentIndex[]{Frame.RenderingIntentIndex.Perceptual, Frame.RenderingIntentIndex.RelativeColorimetric, Frame.RenderingIntentIndex.AbsoluteColorimetric, Frame.RenderingIntentIndex.Saturation}, SourceFrame.RenderingIntent);
			// The box ends checked only when every option equals the recommended set: Normal,
			// Enhanced, the frame's default subsampling and JPEG quality, and Relative
			// Colorimetric. A change here raises usePrintDefaults_CheckedChanged, whose prompt is
			// skipped because mImageResolution is still -1.
			usePrintDefaults.Checked = (SourceFrame.ImageResolution == Frame.ImageResolutionIndex.Normal) && (SourceFrame.EnhanceImage == Frame.ImageEnhanceIndex.Enhance) && (SourceFrame.SubsampleRate == SourceFrame.SubsampleRateDefault) && (SourceFrame.JPEGQuality == SourceFrame.JPEGQualityDefault) && (SourceFrame.RenderingIntent == Frame.RenderingIntentIndex.RelativeColorimetric);
			cbImageResolution.Enabled = cbSubsampleRate.Enabled = cbJPEGQuality.Enabled = cbRenderingIntent.Enabled = cbImageEnhance.Enabled = !usePrintDefaults.Checked;
			// Baselines taken after all the selections above, so later prompts appear only for
			// changes away from what the frame had.
			mImageResolution = cbImageResolution.SelectedIndex;
			mSubsampleRate = cbSubsampleRate.SelectedIndex;
			mJPEGQuality = cbJPEGQuality.SelectedIndex;
			mRenderingIntent = cbRenderingIntent.SelectedIndex;
			mImageEnhance = cbImageEnhance.SelectedIndex;
			
			// Exactly one button ends up checked: off when no border shows, edge when an edge
			// shows, small for a width of exactly 0.5, and large for any other width.
			rdoBdrNone.Checked = !SourceFrame.ShowPictureBorder;
			rdoBdrEdge.Checked = SourceFrame.ShowPictureBorder && SourceFrame.ShowPictureEdge;
			rdoBdrSmall.Checked = SourceFrame.ShowPictureBorder && !SourceFrame.ShowPictureEdge && (SourceFrame.PictureBorderWidth == 0.5);
			rdoBdrLarge.Checked = SourceFrame.ShowPictureBorder && !SourceFrame.ShowPictureEdge && (SourceFrame.PictureBorderWidth != 0.5);
			
			// the frame's crop (full-resolution pixels of the unrotated photo) shown on the proxy
			if (SourceFrame.CropRect.Width > 0)
			{
				// The stored crop is in pixels of the unturned file while HiRes is already turned,
				// so the rectangle is turned the same way first; for 90 degrees the new left is
				// HiRes.Width - r.Bottom and width and height swap.
				Rectangle r = SourceFrame.CropRect;
				switch (SourceFrame.Rotation)
				{
					case 90:
						r = new Rectangle(HiRes.Width - r.Bottom, r.X, r.Height, r.Width);
						break;
					case 180:
						r = new Rectangle(HiRes.Width - r.Right, HiRes.Height - r.Bottom, r.Width, r.Height);
						break;
					case 270:
						r = new Rectangle(r.Y, HiRes.Height - r.Right, r.Height, r.Width);
						break;
				}
				// Hi-res pixels are then divided by ProxyToHiResScale and shifted by the margins:
				// with scale 5 and margins 80 and 40, (500,300,1000,800) becomes
				// (180,100,200,160).
				CropRect = new Rectangle(Xoffset + (int) Math.Round(r.X / ProxyToHiResScale), Yoffset + (int) Math.Round(r.Y / ProxyToHiResScale), (int) Math.Round(r.Width / ProxyToHiResScale), (int) Math.Round(r.Height / ProxyToHiResScale));
			}
			// Builds the unfiltered preview and background; with no effect HiRes is left
			// untouched.
			LoadTheImage(BitmapFilter.FilterIndex.None, false);
			// Subtracts one from the frame's crop shape to get the list position, with anything
			// below the first item taken as Rectangle; the selection raises the shape handler,
			// which sets BuiltInCrop and AspectRatio and may reshape a square crop.
			cbCropShape.SelectedIndex = Math.Max((int) SourceFrame.BuiltInCrop - 1, 0);
			
			// From here on the print-option handlers may ask whether to apply changes to all
			// frames.
			mAsk = true;
			mAskDef = true;
		}
		
		/// <summary>
		/// Commits the dialog: saves the edited pixels when there are any, then copies crop,
		/// border, print options and crop shape onto the frame and closes with OK.
		/// </summary>
		private void cmdOk_Click(System.Object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			
			string newFileLocation;
			string originalFile = SourceFrame.FileLocation;
			string secondaryFile;
			// the crop is read off the turned preview before the photo is turned back
			Rectangle crop = HiResCrop();
			
			SourceFrame.ClearImage();

			// Effect stays None only when nothing has altered the pixels since load or reset; then
			// the frame keeps its file and only settings are copied. Otherwise the slider filters,
			// which so far touched only the proxy, are now applied to the full photo.
			if (Effect != CSharpFilters.BitmapFilter.FilterIndex.None)
			{
				if (mBrightnessValue != 0)
				{
					BitmapFilter.Brightness((Bitmap) HiRes, mBrightnessValue);
				}
				
				if (mContrastValue != 0)
				{
					BitmapFilter.Contrast((Bitmap) HiRes, mContrastValue);
				}

				if (mGammaRValue != 1 || mGammaGValue != 1 || mGammaBValue != 1)
				{
					BitmapFilter.Gamma((Bitmap) HiRes, mGammaRValue, mGammaGValue, mGammaBValue);
				}
				
				if (mSharpenValue != 11)
				{
					BitmapFilter.Sharpen((Bitmap) HiRes, mSharpenValue);
				}

				if (mSmoothValue != 1)
				{
					BitmapFilter.Smooth((Bitmap) HiRes, mSmoothValue);
				}

				if (mBlurValue != 4)
				{
					BitmapFilter.GaussianBlur((Bitmap) HiRes, mBlurValue);
				}

				if ((mColorRValue != 0) || (mColorGValue != 0) || (mColorBValue != 0))
				{
					BitmapFilter.Color((Bitmap) HiRes, mColorRValue, mColorGValue, mColorBValue);
				}
				
				// The new file sits in the shoebox folder, named with the _E_ prefix and the
				// current tick count in hex, so each save gets a fresh name.
				newFileLocation = string.Format("{0}{1}_E_{2:X}.bmp", FM.ShoeBoxPath, Path.DirectorySeparatorChar, DateTime.Now.Ticks);
				
				// An earlier edit in the shoebox, recognised by the _E_ prefix compared without
				// case, is deleted because the new file replaces it; any other shoebox file is
				// kept and recorded in SavedFileLocation, and files elsewhere are left alone.
				if (File.Exists(originalFile) && originalFile.StartsWith(FM.ShoeBoxPath))
				{
					secondaryFile = string.Format("{0}{1}_E_", FM.ShoeBoxPath, Path.DirectorySeparatorChar);
					if (originalFile.ToUpper().StartsWith(secondaryFile.ToUpper()))
					{
						// Lets pending window messages run before the old file is removed.
						Application.DoEvents();
						// Clearing the attributes first lets File.Delete remove a read-only file.
						File.SetAttributes(originalFile, FileAttributes.Normal);
						File.Delete(originalFile);
					}
					else
					{
						SourceFrame.SavedFileLocation = originalFile;
					}
				}
				
				// HiRes was turned by the frame's rotation when loaded, so it is turned back the
				// other way (90 by 270, 270 by 90) and saved unturned; the frame's rotation is
				// applied again on the next load.
				switch (SourceFrame.Rotation)
				{
					case 90:
						HiRes.RotateFlip(RotateFlipType.Rotate270FlipNone);
						break;
					case 180:
						HiRes.RotateFlip(RotateFlipType.Rotate180FlipNone);
						break;
					case 270:
						HiRes.RotateFlip(RotateFlipType.Rotate90FlipNone);
						break;
				}
				
				// Saved as BMP, matching the .bmp name built above.
				HiRes.Save(newFileLocation, ImageFormat.Bmp);
				originalFile = newFileLocation;
			}
			
			// Without an effect originalFile is still the frame's current path, so the location is
			// unchanged.
			SourceFrame.FileLocation = originalFile;
			SourceFrame.CropRect = crop;
			// The border is first cleared, then whichever button is checked sets width 0.5 for
			// small, 2 for large, and 2 with an edge for large with edge.
			SourceFrame.ShowPictureBorder = false;
			SourceFrame.PictureBorderWidth = 0;
			SourceFrame.ShowPictureEdge = false;
			if (rdoBdrSmall.Checked)
			{
				SourceFrame.ShowPictureBorder = true;
				SourceFrame.PictureBorderWidth = 0.5;
				SourceFrame.ShowPictureEdge = false;
			}
			if (rdoBdrLarge.Checked)
			{
				SourceFrame.ShowPictureBorder = true;
				SourceFrame.PictureBorderWidth = 2;
				SourceFrame.ShowPictureEdge = false;
			}
			if (rdoBdrEdge.Checked)
			{
				SourceFrame.ShowPictureBorder = true;
				SourceFrame.PictureBorderWidth = 2;
				SourceFrame.ShowPictureEdge = true;
			}
			if (rdoBdrNone.Checked)
			{
				SourceFrame.ShowPictureBorder = false;
				SourceFrame.PictureBorderWidth = 0;
				SourceFrame.ShowPictureEdge = false;
			}
			// With no crop the frame's FitFrame is turned off; a crop leaves it as it was.
			if (CropRect == new Rectangle(0, 0, 0, 0))
			{
				SourceFrame.FitFrame = false;
			}
			// The print options are read back by item text; these are the untranslated designer
			// items, so they match the cases here.
			switch (cbImageResolution.SelectedItem.ToString())
			{
				case "Normal":
					SourceFrame.ImageResolution = Frame.ImageResolutionIndex.Normal;
					break;
				case "Professional":
					SourceFrame.ImageResolution = Frame.ImageResolutionIndex.Professional;
					break;
			}
			switch (cbImageEnhance.SelectedItem.ToString())
			{
				case "Enhanced":
					SourceFrame.EnhanceImage = Frame.ImageEnhanceIndex.Enhance;
					break;
				case "Not Enhanced":
					SourceFrame.EnhanceImage = Frame.ImageEnhanceIndex.NotEnhanced;
					break;
			}
			// The items were added as boxed double and int values, so these casts unbox them
			// directly.
			SourceFrame.SubsampleRate = (double) cbSubsampleRate.SelectedItem;
			SourceFrame.JPEGQuality = (int) cbJPEGQuality.SelectedItem;
			switch (cbRenderingIntent.SelectedItem.ToString())
			{
				case "Perceptual":
					SourceFrame.RenderingIntent = Frame.RenderingIntentIndex.Perceptual;
					break;
				case "Absolute Colorimetric":
					SourceFrame.RenderingIntent = Frame.RenderingIntentIndex.AbsoluteColorimetric;
					break;
				case "Relative Colorimetric":
					SourceFrame.RenderingIntent = Frame.RenderingIntentIndex.RelativeColorimetric;
					break;
				case "Saturation":
					SourceFrame.RenderingIntent = Frame.RenderingIntentIndex.Saturation;
					break;
			}
			// Stores the shape chosen in the crop-shape list so Load can select it next time.
			SourceFrame.BuiltInCrop = BuiltInCrop;
			
			// This frame, now fully updated, is the model for other frames, which is why these
			// calls come after every setting is copied.
			if (mApplyToAllBorders)
			{
				FM.BrowseView.UpdateAllBorders(SourceFrame.ShowPictureBorder, this.SourceFrame);
			}
			
			if (mApplyToAllImageResolution)
			{
				FM.BrowseView.UpdateAllAdvancedPrintOptions(this.SourceFrame);
			}
			
			FM.Doc.SetExpertMode(ExpertMode);
			
			// Setting DialogResult closes the form when it was opened with ShowDialog.
			DialogResult = DialogResult.OK;
		}

		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			// AutoCrop is set from outside the form; when it is on, Cancel also clears the frame's
			// crop and turns off FitFrame.
			if (AutoCrop)
			{
				SourceFrame.FitFrame = false;
				SourceFrame.CropRect = new Rectangle(0, 0, 0, 0);
			}
			
			DialogResult = DialogResult.Cancel;
			
			Application.DoEvents();
			this.Hide();
		}
		
		/// <summary>
		/// Setter locks the form like the other state setters.
		/// </summary>
		internal bool AutoCrop
		{
			get
			{
				return mAutoCrop;
			}
			set
			{
				lock(this)
				{
					mAutoCrop = value;
				}
			}
		}

		private Mode EditMode
		{
			get
			{
				return mEditMode;
			}
			set
			{
				lock(this)
				{
					mEditMode = value;
					
					// Returning to Idle also lifts the red-eye button's pressed look, so any
					// handler that resets the mode turns red-eye off visibly.
					if (mEditMode == Mode.Idle)
					{
						cmdRedEyeRemoval.FlatStyle = FlatStyle.Standard;
					}
				}
			}
		}
		
		/// <summary>
		/// Converts CropRect from panel pixels to pixels of the unturned file, undoing the margins,
		/// the proxy's scale and the frame's rotation. Each value is multiplied by
		/// ProxyToHiResScale and rounded: with scale 5, margin 80 and crop X 130, rotation 0 gives
		/// 650 - 400 = 250. The Cut values, the hi-res size of the proxy area left beside the crop,
		/// serve the turned cases. An empty crop, or a rotation other than 0, 90, 180 or 270,
		/// returns (0,0,0,0).
		/// </summary>
		private Rectangle HiResCrop()
		{
			Rectangle returnRect = new Rectangle(0, 0, 0, 0);
			int HiResXoffset = checked((int) Math.Round(Xoffset * ProxyToHiResScale));
			int HiResYoffset = checked((int) Math.Round(Yoffset * ProxyToHiResScale));
			int HiResCropRectX = checked((int) Math.Round(CropRect.X * ProxyToHiResScale));
			int HiResCropRectY = checked((int) Math.Round(CropRect.Y * ProxyToHiResScale));
			int HiResCropRectWidth = checked((int) Math.Round(CropRect.Width * ProxyToHiResScale));
			int HiResCropRectHeight = checked((int) Math.Round(CropRect.Height * ProxyToHiResScale));
			int HiResCutWidth = checked((int) Math.Round((Proxy.Width - CropRect.Width) * ProxyToHiResScale));
			int HiResCutHeight = checked((int) Math.Round((Proxy.Height - CropRect.Height) * ProxyToHiResScale));
			
			// No crop in either direction leaves the result empty.
			if ((HiResCropRectWidth == 0) && (HiResCropRectHeight == 0))
			{
				HiResXoffset = 0;
				HiResYoffset = 0;
			}
			else
			{
				switch (SourceFrame.Rotation)
				{
					case 0:
						returnRect = checked(new Rectangle(HiResCropRectX - HiResXoffset, HiResCropRectY - HiResYoffset, HiResCropRectWidth, HiResCropRectHeight));
						break;
					case 90:
						// At 90 degrees x comes from the crop's top and y from the gap between the
						// crop's right side and the proxy's right side; width and height swap.
						returnRect = checked(new Rectangle(HiResCropRectY - HiResYoffset, HiResCutWidth + HiResXoffset - HiResCropRectX, HiResCropRectHeight, HiResCropRectWidth));
						break;
					case 180:
						// At 180 degrees x and y measure the gaps to the proxy's right and bottom
						// sides.
						returnRect = checked(new Rectangle(HiResCutWidth - HiResCropRectX + HiResXoffset, HiResCutHeight - HiResCropRectY + HiResYoffset, HiResCropRectWidth, HiResCropRectHeight));
						break;
					case 270:
						// At 270 degrees x measures the gap below the crop and y its distance from
						// the proxy's left side; width and height swap.
						returnRect = checked(new Rectangle(HiResCutHeight + HiResYoffset - HiResCropRectY, HiResCropRectX - HiResXoffset, HiResCropRectHeight, HiResCropRectWidth));
						break;
				}
			}
			
			return returnRect;
		}

		/// <summary>
		/// Left button only. In red-eye mode each click fixes a patch of the photo; otherwise the
		/// pointer's spot picks the drag mode, tested in this order: on the crop's left, top, right
		/// or bottom edge, inside the crop, inside the proxy, elsewhere.
		/// </summary>
		private void pnlImgMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Repaints the old crop area from the background, clearing its clear overlay.
				pnlImg.Invalidate(CropRect);
				MouseDownLocation = new Point(e.X, e.Y);
				LastMouseLocation = MouseDownLocation;
				if (EditMode == Mode.RedEye)
				{
					// The patch starts at the pointer scaled to hi-res: pointer (180,90) with
					// margins 80 and 40 and scale 5 gives (500,250). It runs 28 pixels right and
					// down from there rather than being centred on the pointer.
					Rectangle source = new Rectangle(0, 0, RedEyeCursorRect.Width, RedEyeCursorRect.Height);
					Bitmap target = new Bitmap(RedEyeCursorRect.Width, RedEyeCursorRect.Height);
					int HiResXoffset = checked((int) ((e.X - Xoffset) * ProxyToHiResScale));
					int HiResYoffset = checked((int) ((e.Y - Yoffset) * ProxyToHiResScale));

					Rectangle HiResRect = new Rectangle(HiResXoffset, HiResYoffset, RedEyeCursorRect.Width, RedEyeCursorRect.Height);
					
					using (Graphics graphics = Graphics.FromImage(target))
					{
						// White fills any part of the patch that falls outside the photo.
						graphics.Clear(Color.White);
						graphics.DrawImage(HiRes, source, HiResXoffset, HiResYoffset, RedEyeCursorRect.Width, RedEyeCursorRect.Height, GraphicsUnit.Pixel);
					}
					
					BitmapFilter.RedEyeRemove(target);
					
					// The fixed patch goes back into HiRes at the same spot, and the previews are
					// rebuilt with RedEye as the effect, so OK will save a new file.
					using (Graphics graphics = Graphics.FromImage(HiRes))
					{
						graphics.DrawImage(target, HiResRect);
					}
					target.Dispose();
					target = null;
					LoadTheImage(CSharpFilters.BitmapFilter.FilterIndex.RedEye, true);
				}
				else if (e.X == CropRect.Left)
				{
					// Edge hits need the exact pixel column or row of the crop's edge; one pixel
					// off falls through to the inside test and pans instead.
					this.Cursor = Cursors.SizeWE;
					EditMode = Mode.StretchLeft;
				}
				else if (e.Y == CropRect.Top)
				{
					this.Cursor = Cursors.SizeNS;
					EditMode = Mode.StretchTop;
				}
				else if (e.X == checked(CropRect.Left + CropRect.Width))
				{
					this.Cursor = Cursors.SizeWE;
					EditMode = Mode.StretchRight;
				}
				else if (e.Y == checked(CropRect.Top + CropRect.Height))
				{
					this.Cursor = Cursors.SizeNS;
					EditMode = Mode.StretchBottom;
				}
				else if (IsInside(new Point(e.X, e.Y), CropRect))
				{
					// A press inside the crop moves it as a whole.
					this.Cursor = Cursors.SizeAll;
					EditMode = Mode.Pan;
				}
				else if (IsInside(new Point(e.X, e.Y), ProxyRect))
				{
					this.Cursor = Cursors.SizeAll;
					// A press on the proxy outside the crop starts a fresh one; if no crop existed
					// the background is redrawn with the whole proxy washed, and the crop is
					// emptied so the drag grows it from nothing.
					EditMode = Mode.Crop;
					if (CropRect == new Rectangle(0, 0, 0, 0))
					{
						Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
						using (Graphics graphics = Graphics.FromImage(backGroundImage))
						{
							graphics.Clear(Color.White);
							graphics.DrawImage(Proxy, ProxyOrigin);
							graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
						}
						pnlImg.BackgroundImage = backGroundImage;
					}
					CropRect = new Rectangle(0, 0, 0, 0);
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}
		}
		
		private void pnlPhotoEffects_MouseMove(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.Default;
		}
		
		private void frmEditImage_MouseEnter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}
		
		private void frmEditImage_MouseMove(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Acts on EditMode: red-eye refreshes the preview cursor, Idle only chooses a cursor
		/// shape, and the other modes reshape or move CropRect while the left button is held and
		/// then refresh the quality swatch.
		/// </summary>
		private void pnlImgMouseMove(object sender, MouseEventArgs e)
		{
			Rectangle targetRect = new Rectangle(e.X, e.Y, 1, 1);
			switch (EditMode)
			{
				case Mode.RedEye:
					// A 32 by 32 bitmap filled red, with the 28 by 28 hi-res patch under the
					// pointer drawn 2 pixels in, shows the full-resolution pixels a click would
					// fix inside a red frame.
					Bitmap target = checked(new Bitmap(RedEyeCursorRect.Width + 4, RedEyeCursorRect.Height + 4));
					using (Graphics graphics = Graphics.FromImage(target))
					{
						graphics.Clear(Color.Red);
						
						checked
						{
							graphics.DrawImage(HiRes, RedEyeCursorRect, (int) ((e.X - Xoffset) * ProxyToHiResScale), (int) ((e.Y - Yoffset) * ProxyToHiResScale), RedEyeCursorRect.Width, RedEyeCursorRect.Height, GraphicsUnit.Pixel);
						}
					}
					IntPtr handle;
					handle = target.GetHicon();
					// The new cursor is shown before the old one is released, so the form never
					// points at a freed cursor.
					Cursor oldCursor = RedEyeCursor;
					RedEyeCursor = new Cursor(handle);
					this.Cursor = RedEyeCursor;
					if (oldCursor != null)
					{
						// the icon of GetHicon is ours to free on Windows; Mono has no user32
						if (Environment.OSVersion.Platform == PlatformID.Win32NT)
							DestroyIcon(oldCursor.Handle);
						oldCursor.Dispose();
					}
					// The cursor keeps its own icon handle, so the bitmap can go.
					target.Dispose();
					target = null;
					break;
				case Mode.Idle:
					// A circle crop keeps the proportions box checked and disabled whenever the
					// pointer moves in Idle.
					if (cbCropShape.SelectedIndex == (int) CropShape.Circle)
					{
						chkConstrain.Checked = true;
						chkConstrain.Enabled = false;
					}
					// Left or right edge gives the horizontal sizing cursor, top or bottom the
					// vertical one, using the same exact-pixel tests as mouse down.
					if ((e.X == CropRect.Left) || (e.X == checked(CropRect.Left + CropRect.Width)))
					{
						this.Cursor = Cursors.SizeWE;
					}
					else if ((e.Y == CropRect.Top) || (e.Y == checked(CropRect.Top + CropRect.Height)))
					{
						this.Cursor = Cursors.SizeNS;
					}
					else if (targetRect.IntersectsWith(CropRect))
					{
						this.Cursor = Cursors.SizeAll;
					}
					else
					{
						this.Cursor = Cursors.Default;
					}
					break;
				case Mode.Crop:
					if (e.Button == MouseButtons.Left)
					{
						// The pointer must lie in the proxy; moves outside it leave the crop
						// unchanged but still refresh the swatch.
						if (IsInside(targetRect, ProxyRect))
						{
							int mouseX = e.X;
							int mouseY = e.Y;
							int mouseDownX = MouseDownLocation.X;
							int mouseDownY = MouseDownLocation.Y;
							int newWidth = 0;
							int newHeight = 0;
							// Clamps the anchor into the proxy, e.g. an anchor at x 60 with margin
							// 80 moves to 80; the locals mouseDownX and mouseDownY keep the
							// unclamped values until a direction branch reassigns them.
							if (mouseDownX < Xoffset)
							{
								MouseDownLocation = new Point(Xoffset, MouseDownLocation.Y);
							}
							if (mouseDownX > checked(Xoffset + Proxy.Width))
							{
								MouseDownLocation = new Point(checked(Xoffset + Proxy.Width), MouseDownLocation.Y);
							}
							if (mouseDownY < Yoffset)
							{
								MouseDownLocation = new Point(MouseDownLocation.X, Yoffset);
							}
							if (mouseDownY > checked(Yoffset + Proxy.Height))
							{
								MouseDownLocation = new Point(MouseDownLocation.X, checked(Yoffset + Proxy.Height));
							}
							// Pointer clamps mirror the anchor clamps above.
							if (e.X < Xoffset)
							{
								mouseX = Xoffset;
							}
							if (e.Y < Yoffset)
							{
								mouseY = Yoffset;
							}
							if (e.X > checked(Xoffset + Proxy.Width))
							{
								mouseX = checked(Xoffset + Proxy.Width);
							}
							if (e.Y > checked(Yoffset + Proxy.Height))
							{
								mouseY = checked(Yoffset + Proxy.Height);
							}
							// Each branch handles one drag direction from the anchor and gives a
							// top-left corner and size; when constrained the height is width /
							// AspectRatio, truncated, so width 200 at ratio 1.5 gives 133.
							// Dragging upward puts the top at the anchor's Y minus that height. If
							// the pointer is level with or in line with the anchor, no branch
							// matches and the size stays zero.
							if ((mouseX > MouseDownLocation.X) & (mouseY > MouseDownLocation.Y))
							{
								mouseDownX = MouseDownLocation.X;
								mouseDownY = MouseDownLocation.Y;
								newWidth = checked(mouseX - mouseDownX);
								newHeight = (chkConstrain.Checked) ? checked((int) (newWidth / AspectRatio)) : checked(mouseY - mouseDownY);
							}
							else if ((mouseX > MouseDownLocation.X) & (mouseY < MouseDownLocation.Y))
							{
								mouseDownX = MouseDownLocation.X;
								newWidth = checked(mouseX - mouseDownX);
								newHeight = (chkConstrain.Checked) ? checked((int) (newWidth / AspectRatio)) : checked(MouseDownLocation.Y - mouseY);
								mouseDownY = (chkConstrain.Checked) ? checked(MouseDownLocation.Y - newHeight) : mouseY;
							}
							else if ((mouseX < MouseDownLocation.X) & (mouseY < MouseDownLocation.Y))
							{
								mouseDownX = mouseX;
								newWidth = checked(MouseDownLocation.X - mouseDownX);
								newHeight = (chkConstrain.Checked) ? checked((int) (newWidth / AspectRatio)) : checked(MouseDownLocation.Y - mouseY);
								mouseDownY = (chkConstrain.Checked) ? checked(MouseDownLocation.Y - newHeight) : mouseY;
							}
							else if ((mouseX < MouseDownLocation.X) & (mouseY > MouseDownLocation.Y))
							{
								mouseDownX = mouseX;
								mouseDownY = MouseDownLocation.Y;
								newWidth = checked(MouseDownLocation.X - mouseDownX);
								newHeight = (chkConstrain.Checked) ? checked((int) (newWidth / AspectRatio)) : checked(mouseY - mouseDownY);
							}
							// Keeps the corner inside the proxy's top-left margins.
							if (mouseDownX < Xoffset)
							{
								mouseDownX = Xoffset;
							}
							if (mouseDownY < Yoffset)
							{
								mouseDownY = Yoffset;
							}
							// Trims overflow past the right and then the bottom side, recomputing
							// the other side when constrained: anchor x 400 with width 120, margin
							// 80 and proxy width 400 reaches 520 > 480, so width becomes 80 and,
							// at ratio 1.5, height 53.
							if (checked(newWidth + mouseDownX) > (Proxy.Width + Xoffset))
							{
								newWidth = checked((Proxy.Width + Xoffset - mouseDownX));
								newHeight = (chkConstrain.Checked) ? checked((int) (newWidth / AspectRatio)) : newHeight;
							}
							if (checked(newHeight + mouseDownY) > (Proxy.Height + Yoffset))
							{
								newHeight = checked((Proxy.Height + Yoffset - mouseDownY));
								newWidth = (chkConstrain.Checked) ? checked((int) (newHeight * AspectRatio)) : newWidth;
							}
							// The old area is repainted washed before the new crop is set and
							// painted clear.
							pnlImg.Invalidate(CropRect);
							CropRect = new Rectangle(new Point(mouseDownX, mouseDownY), new Size(newWidth, newHeight));
						}
						UpdateQuality();
					}
					break;
				// Moves the left edge by the pointer's change since the last event while the right
				// edge stays put.
				case Mode.StretchLeft:
					if (e.Button == MouseButtons.Left)
					{
						if (IsInside(new Point(e.X, e.Y), ProxyRect))
						{
							pnlImg.Invalidate(CropRect);
							// A circle stays square: the new width is also used as the height and
							// the top moves by half the change to stay centred, so a 100 square at
							// top 200 dragged 10 pixels left becomes a 110 square at top 195. The
							// change is dropped if it would cross the proxy's top or bottom.
							if (BuiltInCrop == BuiltInCropIndex.Circle)
							{
								int newCropWidth = checked(CropRect.Width - (e.X - LastMouseLocation.X));
								int newCropTop = checked(CropRect.Top - ((newCropWidth - CropRect.Height) / 2));
								if ((newCropWidth + newCropTop < Proxy.Height + Yoffset) & (newCropTop > Yoffset))
								{
									CropRect = new Rectangle(new Point(checked(CropRect.Left + (e.X - LastMouseLocation.X)), newCropTop), new Size(checked(CropRect.Width - (e.X - LastMouseLocation.X)), newCropWidth));
								}
							}
							else
							{
								CropRect = new Rectangle(new Point(checked(CropRect.Left + (e.X - LastMouseLocation.X)), CropRect.Top), new Size(checked(CropRect.Width - (e.X - LastMouseLocation.X)), CropRect.Height));
							}
							LastMouseLocation = new Point(e.X, e.Y);
							// The box shows whether the crop now matches the aspect ratio within
							// 0.03: 150 by 100 at ratio 1.5 checks it and 160 by 100 clears it; a
							// zero height gives a non-finite ratio and clears it.
							chkConstrain.Checked = Math.Abs(((double) CropRect.Width / CropRect.Height) - AspectRatio) < 0.03;
						}
						UpdateQuality();
					}
					break;
				// Moves the top edge; for a circle the height also sets the width and the left
				// moves by half the change, within the proxy's sides.
				case Mode.StretchTop:
					if (e.Button == MouseButtons.Left)
					{
						if (IsInside(new Point(e.X, e.Y), ProxyRect))
						{
							pnlImg.Invalidate(CropRect);
							if (BuiltInCrop == BuiltInCropIndex.Circle)
							{
								int newCropHeight = checked(CropRect.Height - (e.Y - LastMouseLocation.Y));
								int newCropLeft = checked(CropRect.Left - ((newCropHeight - CropRect.Width) / 2));
								if ((newCropHeight + newCropLeft < Proxy.Width + Xoffset) & (newCropLeft > Xoffset))
								{
									CropRect = new Rectangle(new Point(newCropLeft, checked(CropRect.Top + (e.Y - LastMouseLocation.Y))), new Size(newCropHeight, checked(CropRect.Height - (e.Y - LastMouseLocation.Y))));
								}
							}
							else
							{
								CropRect = new Rectangle(new Point(CropRect.Left, checked(CropRect.Top + (e.Y - LastMouseLocation.Y))), new Size(CropRect.Width, checked(CropRect.Height - (e.Y - LastMouseLocation.Y))));
							}
							LastMouseLocation = new Point(e.X, e.Y);
							chkConstrain.Checked = Math.Abs(((double) CropRect.Width / CropRect.Height) - AspectRatio) < 0.03;
						}
						UpdateQuality();
					}
					break;
				// Moves the right edge; for a circle the top is re-centred from the new width, as
				// for the left edge.
				case Mode.StretchRight:
					if (e.Button == MouseButtons.Left)
					{
						if (IsInside(new Point(e.X, e.Y), ProxyRect))
						{
							pnlImg.Invalidate(CropRect);
							if (BuiltInCrop == BuiltInCropIndex.Circle)
							{
								int newCropWidth = checked(CropRect.Width + (e.X - LastMouseLocation.X));
								int newCropTop = checked(CropRect.Top - ((newCropWidth - CropRect.Height) / 2));
								if ((newCropWidth + newCropTop < Proxy.Height + Yoffset) & (newCropTop > Yoffset))
								{
									CropRect = new Rectangle(new Point(CropRect.Left, newCropTop), new Size(checked(CropRect.Width + (e.X - LastMouseLocation.X)), newCropWidth));
								}
							}
							else
							{
								CropRect = new Rectangle(new Point(CropRect.Left, CropRect.Top), new Size(checked(CropRect.Width + (e.X - LastMouseLocation.X)), CropRect.Height));
							}
							LastMouseLocation = new Point(e.X, e.Y);
							chkConstrain.Checked = Math.Abs(((double) CropRect.Width / CropRect.Height) - AspectRatio) < 0.03;
						}
						UpdateQuality();
					}
					break;
				// Moves the bottom edge; for a circle the left is re-centred from the new height,
				// as for the top edge.
				case Mode.StretchBottom:
					if (e.Button == MouseButtons.Left)
					{
						if (IsInside(new Point(e.X, e.Y), ProxyRect))
						{
							pnlImg.Invalidate(CropRect);
							if (BuiltInCrop == BuiltInCropIndex.Circle)
							{
								int newCropHeight = checked(CropRect.Height + (e.Y - LastMouseLocation.Y));
								int newCropLeft = checked(CropRect.Left - ((newCropHeight - CropRect.Width) / 2));
								if ((newCropHeight + newCropLeft < Proxy.Width + Xoffset) & (newCropLeft > Xoffset))
								{
									CropRect = new Rectangle(new Point(newCropLeft, CropRect.Top), new Size(newCropHeight, checked(CropRect.Height + (e.Y - LastMouseLocation.Y))));
								}
							}
							else
							{
								CropRect = new Rectangle(new Point(CropRect.Left, CropRect.Top), new Size(CropRect.Width, checked(CropRect.Height + (e.Y - LastMouseLocation.Y))));
							}
							LastMouseLocation = new Point(e.X, e.Y);
							chkConstrain.Checked = Math.Abs(((double) CropRect.Width / CropRect.Height) - AspectRatio) < 0.03;
						}
						UpdateQuality();
					}
					break;
				// Moves the crop by the pointer's change when the whole rectangle stays in the
				// proxy; failing that it tries the horizontal part alone, then the vertical part,
				// so the crop slides along a side instead of stopping. When no move fits,
				// LastMouseLocation is not advanced and the next event measures from the same
				// point.
				case Mode.Pan:
					if (e.Button == MouseButtons.Left)
					{
						Rectangle newCropRect = new Rectangle(new Point(checked(CropRect.Left + (e.X - LastMouseLocation.X)), checked(CropRect.Top + (e.Y - LastMouseLocation.Y))), new Size(CropRect.Width, CropRect.Height));
						if (IsInside(newCropRect, ProxyRect))
						{
							pnlImg.Invalidate(CropRect);
							CropRect = newCropRect;
							LastMouseLocation = new Point(e.X, e.Y);
						}
						else if (IsInside(new Rectangle(new Point(checked(CropRect.Left + (e.X - LastMouseLocation.X)), CropRect.Top), new Size(CropRect.Width, CropRect.Height)), ProxyRect))
						{
							newCropRect = new Rectangle(new Point(checked(CropRect.Left + (e.X - LastMouseLocation.X)), CropRect.Top), new Size(CropRect.Width, CropRect.Height));
							pnlImg.Invalidate(CropRect);
							CropRect = newCropRect;
							LastMouseLocation = new Point(e.X, e.Y);
						}
						else if (IsInside(new Rectangle(new Point(CropRect.Left, checked(CropRect.Top + (e.Y - LastMouseLocation.Y))), new Size(CropRect.Width, CropRect.Height)), ProxyRect))
						{
							newCropRect = new Rectangle(new Point(CropRect.Left, checked(CropRect.Top + (e.Y - LastMouseLocation.Y))), new Size(CropRect.Width, CropRect.Height));
							pnlImg.Invalidate(CropRect);
							CropRect = newCropRect;
							LastMouseLocation = new Point(e.X, e.Y);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Ends a drag: red-eye mode stays on until its button is clicked again, and every other
		/// mode returns to Idle.
		/// </summary>
		private void pnlImgMouseUp(object sender, MouseEventArgs e)
		{
			UpdateQuality();
			// Reset Crop is usable only while a crop exists.
			btnResetCrop.Enabled = CropRect != new Rectangle(0, 0, 0, 0);
			if (EditMode != Mode.RedEye)
			{
				EditMode = Mode.Idle;
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Records effect as Effect, applies it to HiRes and rebuilds the previews, including the
		/// filtered proxy when buildproxy is true. It then disposes the old background and draws a
		/// new one: white, the proxy at its origin, and the wash.
		/// </summary>
		private void LoadTheImage(CSharpFilters.BitmapFilter.FilterIndex effect, bool buildproxy)
		{
			this.Cursor = Cursors.WaitCursor;
			
			Effect = effect;
			ApplyEffectToHiRes(buildproxy);
			
			if ((pnlImg.BackgroundImage != default(Image)))
			{
				pnlImg.BackgroundImage.Dispose();
			}
			
			Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
			using (Graphics graphics = Graphics.FromImage(backGroundImage))
			{
				graphics.Clear(Color.White);
				graphics.DrawImage(Proxy, ProxyOrigin);
				// With a crop the wash covers the whole proxy and Paint draws the crop clear on
				// top; with no crop the wash is aimed at the empty CropRect, so nothing is washed
				// and the whole photo shows plainly.
				if (CropRect != new Rectangle(0, 0, 0, 0))
				{
					graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
				}
				else
				{
					graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
				}
			}
			pnlImg.BackgroundImage = backGroundImage;
			
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Copies the invalidated part of the background straight to the panel's window, so a moved
		/// crop's old area turns washed at once; skipped while the panel is hidden.
		/// </summary>
		private void pnlImg_Invalidated(object sender, InvalidateEventArgs e)
		{
			if (!pnlImg.Visible)
			{
				return;
			}
			using (Graphics graphics = Graphics.FromHwnd(pnlImg.Handle))
			{
				graphics.SetClip(e.InvalidRect);
				graphics.DrawImage(pnlImg.BackgroundImage, 0, 0);
			}
		}

		/// <summary>
		/// Draws the clear proxy over the background, clipped to the crop shape in panel pixels:
		/// the frame's ellipse, rounded-rectangle or circle path, or the plain rectangle, which
		/// clips everything away when the crop is empty. For any other BuiltInCrop value no clip is
		/// set and the whole proxy is drawn. It uses a Graphics made from the panel's handle rather
		/// than e.Graphics.
		/// </summary>
		private void pnlImg_Paint(object sender, PaintEventArgs e)
		{
			using (Graphics graphics = Graphics.FromHwnd(pnlImg.Handle))
			{
				switch (BuiltInCrop)
				{
					case BuiltInCropIndex.Ellipse:
						graphics.SetClip(SourceFrame.GetEllipsePath(CropRect));
						break;
					case BuiltInCropIndex.RoundedCorners:
						graphics.SetClip(SourceFrame.GetRoundedRectanglePath(CropRect));
						break;
					case BuiltInCropIndex.Circle:
						graphics.SetClip(SourceFrame.GetCirclePath(CropRect));
						break;
					case BuiltInCropIndex.Rectangle:
						graphics.SetClip(CropRect);
						break;
				}
				graphics.DrawImage(Proxy, ProxyOrigin);
			}
		}
		
		/// <summary>
		/// Colours pnlQuality by how many hi-res pixels the crop spans across compared with what
		/// the frame needs. The frame's resolution and subsampling take the combo boxes' choices
		/// only while the two multipliers are read and are then put back, so the swatch reflects
		/// unsaved choices without changing the frame; the lock on the frame covers that window.
		/// </summary>
		private void UpdateQuality()
		{
			if (CropRect == new Rectangle(0, 0, 0, 0))
			{
				pnlQuality.BackColor = SystemColors.Control;
				return;
			}
			
			Frame.ImageResolutionIndex origImageResolution;
			double origSubsampleRate;
			double dblPixels;
			double dblModeratePixels;
			double dblPoorPixels;
			Rectangle HiResRect;
			
			lock(SourceFrame)
			{
				origImageResolution = SourceFrame.ImageResolution;
				origSubsampleRate = SourceFrame.SubsampleRate;
				switch (cbImageResolution.SelectedItem.ToString())
				{
					case "Normal":
						SourceFrame.ImageResolution = Frame.ImageResolutionIndex.Normal;
						break;
					case "Professional":
						SourceFrame.ImageResolution = Frame.ImageResolutionIndex.Professional;
						break;
				}
				SourceFrame.SubsampleRate = (double) cbSubsampleRate.SelectedItem;
				
				// The base width is the frame's image rectangle, or its frame rectangle when the
				// image rectangle has no width.
				dblPixels = SourceFrame.ImageRect.Width > 0 ? SourceFrame.ImageRect.Width : SourceFrame.FrameRect.Width;
				dblModeratePixels = dblPixels * FM.Doc.PFLToPixelModerateMultiplier(SourceFrame);
				dblPoorPixels = dblPixels * FM.Doc.PFLToPixelBadMultiplier(SourceFrame);
				
				SourceFrame.ImageResolution = origImageResolution;
				SourceFrame.SubsampleRate = origSubsampleRate;
				
				HiResRect = HiResCrop();
				
				// Green above the moderate limit, yellow above the poor limit, red otherwise: with
				// a base of 300, multipliers of 2 and 1 and a crop 450 hi-res pixels wide, the
				// limits are 600 and 300 and the swatch turns yellow. Only widths are compared.
				if (HiResRect.Width > dblModeratePixels)
				{
					pnlQuality.BackColor = Color.LimeGreen;
				}
				else if (HiResRect.Width > dblPoorPixels)
				{
					pnlQuality.BackColor = Color.Yellow;
				}
				else
				{
					pnlQuality.BackColor = Color.Red;
				}
			}
		}
		
		/// <summary>
		/// Arrow keys are claimed as input so they reach KeyDown to nudge the crop instead of
		/// moving focus between controls.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			bool bIsInputKey = false;
			switch(keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					bIsInputKey = true;
					break;
				default:
					bIsInputKey = base.IsInputKey(keyData);
					break;
			}
			
			return bIsInputKey;
		}

		/// <summary>
		/// Each arrow moves the crop one panel pixel, taken only if the whole crop stays inside the
		/// proxy; other keys leave Handled false and change nothing.
		/// </summary>
		private void frmEditImage_KeyDown(object sender, KeyEventArgs e)
		{
			int x = CropRect.Left;
			int y = CropRect.Top;
			int width = CropRect.Width;
			int height = CropRect.Height;
			
			switch (e.KeyCode)
			{
				case Keys.Left:
					x = checked(x - 1);
					e.Handled = true;
					break;
				case Keys.Up:
					y = checked(y - 1);
					e.Handled = true;
					break;
				case Keys.Right:
					x = checked(x + 1);
					e.Handled = true;
					break;
				case Keys.Down:
					y = checked(y + 1);
					e.Handled = true;
					break;
			}
			
			if (e.Handled)
			{
				Rectangle newCropRect = new Rectangle(x, y, width, height);
				if (IsInside(newCropRect, ProxyRect))
				{
					pnlImg.Invalidate(CropRect);
					CropRect = newCropRect;
				}
			}
		}
		
		/// <summary>
		/// Clears the crop and repaints the whole panel, which with no crop shows the photo
		/// unwashed.
		/// </summary>
		private void btnResetCrop_Click(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			CropRect = new Rectangle(0, 0, 0, 0);
			pnlImg.Invalidate(true);
			UpdateQuality();
		}
		
		/// <summary>
		/// Unchecking enables the print boxes; checking disables them and selects the recommended
		/// set. The switches run on fixed values, so that set is always Normal, Enhanced, the
		/// frame's default subsampling and JPEG quality, and Relative Colorimetric. mAsk and
		/// mAskDef stay false while the boxes change so their handlers stay quiet, and one question
		/// is asked at the end if any box differs from the Load baseline; no difference clears
		/// apply-to-all.
		/// </summary>
		private void usePrintDefaults_CheckedChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;
			
			mAsk = false;
			mAskDef = false;

			this.Cursor = Cursors.WaitCursor;
			
			cbImageResolution.Enabled = true;
			cbSubsampleRate.Enabled = true;
			cbJPEGQuality.Enabled = true;
			cbRenderingIntent.Enabled = true;
			cbImageEnhance.Enabled = true;
			
			if (usePrintDefaults.Checked)
			{
				cbImageResolution.Enabled = false;
				cbSubsampleRate.Enabled = false;
				cbJPEGQuality.Enabled = false;
				cbRenderingIntent.Enabled = false;
				cbImageEnhance.Enabled = false;
				
				string imageResolution = "Normal";
				Frame.ImageResolutionIndex tempImageResolution = Frame.ImageResolutionIndex.Normal;
				string imageEnhance;
				Frame.ImageEnhanceIndex tempImageEnhance = Frame.ImageEnhanceIndex.Enhance;
				string printColor;
				Frame.RenderingIntentIndex tempRenderingIntent;
				
				switch (tempImageResolution)
				{
					case Frame.ImageResolutionIndex.Normal:
						imageResolution = "Normal";
						break;
					case Frame.ImageResolutionIndex.Professional:
						imageResolution = "Professional";
						break;
				}
				cbImageResolution.SelectedItem = imageResolution;

				imageEnhance = "Enhanced";
				switch (tempImageEnhance)
				{
					case Frame.ImageEnhanceIndex.Enhance:
						imageEnhance = "Enhanced";
						break;
					case Frame.ImageEnhanceIndex.NotEnhanced:
						imageEnhance = "Not Enhanced";
						break;
				}
				cbImageEnhance.SelectedItem = imageEnhance;
				
				// Starts at the first item and moves to the frame's default subsampling if the
				// list holds it; JPEG quality below works the same way.
				cbSubsampleRate.SelectedIndex = 0;
				lock(cbSubsampleRate.Items)
				{
					foreach (double i in cbSubsampleRate.Items)
					{
						if (i == SourceFrame.SubsampleRateDefault)
						{
							cbSubsampleRate.SelectedIndex = cbSubsampleRate.Items.IndexOf(i);
							break;
						}
					}
				}
				
				cbJPEGQuality.SelectedIndex = 0;
				lock(cbJPEGQuality.Items)
				{
					foreach (int i in cbJPEGQuality.Items)
					{
						if (i == SourceFrame.JPEGQualityDefault)
						{
							cbJPEGQuality.SelectedIndex = cbJPEGQuality.Items.IndexOf(i);
							break;
						}
					}
				}
				
				printColor = "Relative Colorimetric";
				tempRenderingIntent = Frame.RenderingIntentIndex.RelativeColorimetric;
				switch (tempRenderingIntent)
				{
					case Frame.RenderingIntentIndex.Perceptual:
						printColor = "Perceptual";
						break;
					case Frame.RenderingIntentIndex.AbsoluteColorimetric:
						printColor = "Absolute Colorimetric";
						break;
					case Frame.RenderingIntentIndex.RelativeColorimetric:
						printColor = "Relative Colorimetric";
						break;
					case Frame.RenderingIntentIndex.Saturation:
						printColor = "Saturation";
						break;
				}
				cbRenderingIntent.SelectedItem = printColor;
			}
			
			mAsk = true;
			mAskDef = true;
			
			this.Cursor = Cursors.Default;
			
			// Skipped while Load is still running, when the baseline is -1.
			if (mImageResolution >= 0)
			{
				if ((mImageResolution != cbImageResolution.SelectedIndex) ||
					(mSubsampleRate != cbSubsampleRate.SelectedIndex) ||
					(mJPEGQuality != cbJPEGQuality.SelectedIndex) ||
					(mRenderingIntent != cbRenderingIntent.SelectedIndex) ||
				    (mImageEnhance != cbImageEnhance.SelectedIndex))
				{
					if (!mApplyToAllImageResolution)
					{
						DialogResult dr = MessageBox.Show(RM.GetString("applyadvprintopt"), gbAdvanced.Text, MessageBoxButtons.YesNo);
						mApplyToAllImageResolution = (dr == DialogResult.Yes);
					}
					UpdateQuality();
				}
				else
				{
					mApplyToAllImageResolution = false;
				}
			}
		}

		/// <summary>
		/// Picking a resolution also picks matching defaults: Normal takes the frame's default
		/// subsampling and JPEG quality (the first item if absent), and Professional takes 2 and
		/// 95. mAsk is false while those boxes change so only this handler may prompt, and is then
		/// restored from mAskDef.
		/// </summary>
		private void cbImageResolution_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		EditMode = Mode.Idle;
		
		ComboBox cb = sender as ComboBox;
		
		if (cb != default(ComboBox))
		{
			mAsk = false;
			
				switch (cbImageResolution.SelectedItem.ToString())
				{
					case "Normal":
						cbSubsampleRate.SelectedIndex = 0;
						lock(cbSubsampleRate.Items)
						{
							foreach (double i in cbSubsampleRate.Items)
							{
								if (i == SourceFrame.SubsampleRateDefault)
								{
									cbSubsampleRate.SelectedIndex = cbSubsampleRate.Items.IndexOf(i);
									break;
								}
							}
						}
						
						cbJPEGQuality.SelectedIndex = 0;
						lock(cbJPEGQuality.Items)
						{
							foreach (int i in cbJPEGQuality.Items)
							{
								if (i == SourceFrame.JPEGQualityDefault)
								{
									cbJPEGQuality.SelectedIndex = cbJPEGQuality.Items.IndexOf(i);
									break;
								}
							}
						}
						break;
					case "Professional":
						lock(cbSubsampleRate.Items)
						{
							foreach (double i in cbSubsampleRate.Items)
							{
								// 2 and 95 are both in the lists built by Load, at positions 2 and
								// 4.
								if (i == 2)
								{
									cbSubsampleRate.SelectedIndex = cbSubsampleRate.Items.IndexOf(i);
									break;
								}
							}
						}
						
						lock(cbJPEGQuality.Items)
						{
							foreach (int i in cbJPEGQuality.Items)
							{
								if (i == 95)
								{
									cbJPEGQuality.SelectedIndex = cbJPEGQuality.Items.IndexOf(i);
									break;
								}
							}
						}
						break;
				}
			}
			
			// Restores prompting unless usePrintDefaults is running, which holds mAskDef false.
			mAsk = mAskDef;
			
			// Prompts only when the resolution differs from the Load baseline and apply-to-all has
			// not been chosen yet; returning to the baseline clears that choice.
			if (mImageResolution >= 0)
			{
				if (mImageResolution != cbImageResolution.SelectedIndex)
				{
					if (!mApplyToAllImageResolution && mAsk)
					{
						DialogResult dr = MessageBox.Show(RM.GetString("applyadvprintopt"), gbAdvanced.Text, MessageBoxButtons.YesNo);
						mApplyToAllImageResolution = (dr == DialogResult.Yes);
					}
					if (mAsk)
					{
						UpdateQuality();
					}
				}
				else
				{
					mApplyToAllImageResolution = false;
				}
			}
		}
		
		/// <summary>
		/// After Load, a change away from the baseline index asks once whether to apply to all
		/// frames and refreshes the swatch, unless mAsk is false because another handler is driving
		/// the change; returning to the baseline clears apply-to-all.
		/// </summary>
		private void cbSubsampleRate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if (mSubsampleRate >= 0)
			{
				if (mSubsampleRate != cbSubsampleRate.SelectedIndex)
				{
					if (!mApplyToAllImageResolution && mAsk)
					{
						DialogResult dr = MessageBox.Show(RM.GetString("applyadvprintopt"), gbAdvanced.Text, MessageBoxButtons.YesNo);
						mApplyToAllImageResolution = (dr == DialogResult.Yes);
					}
					if (mAsk)
					{
						UpdateQuality();
					}
				}
				else
				{
					mApplyToAllImageResolution = false;
				}
			}
		}

		/// <summary>
		/// Same pattern as subsampling, for JPEG quality.
		/// </summary>
		private void cbJPEGQuality_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if (mJPEGQuality >= 0)
			{
				if (mJPEGQuality != cbJPEGQuality.SelectedIndex)
				{
					if (!mApplyToAllImageResolution && mAsk)
					{
						DialogResult dr = MessageBox.Show(RM.GetString("applyadvprintopt"), gbAdvanced.Text, MessageBoxButtons.YesNo);
						mApplyToAllImageResolution = (dr == DialogResult.Yes);
					}
					if (mAsk)
					{
						UpdateQuality();
					}
				}
				else
				{
					mApplyToAllImageResolution = false;
				}
			}
		}

		/// <summary>
		/// Same pattern as subsampling, for rendering intent; this one does not enter the swatch
		/// calculation, but UpdateQuality still runs.
		/// </summary>
		private void cbRenderingIntent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;
		
			if (mRenderingIntent >= 0)
			{
				if (mRenderingIntent != cbRenderingIntent.SelectedIndex)
				{
					if (!mApplyToAllImageResolution && mAsk)
					{
						DialogResult dr = MessageBox.Show(RM.GetString("applyadvprintopt"), gbAdvanced.Text, MessageBoxButtons.YesNo);
						mApplyToAllImageResolution = (dr == DialogResult.Yes);
					}
					if (mAsk)
					{
						UpdateQuality();
					}
				}
				else
				{
					mApplyToAllImageResolution = false;
				}
			}
		}
		
		/// <summary>
		/// Records choice 3 and asks about other frames when the frame does not already have a
		/// width-2 border with an edge; when this button is being unchecked the else branch clears
		/// apply-to-all.
		/// </summary>
		private void rdoBdrEdge_CheckedChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;

			if (rdoBdrEdge.Checked)
			{
				mBorderSelection = 3;
			}
			if (rdoBdrEdge.Checked && ((2 != SourceFrame.PictureBorderWidth) || (!SourceFrame.ShowPictureEdge)) && !mApplyToAllBorders)
			{
				DialogResult dr = MessageBox.Show(RM.GetString("applyborder"), this.Text, MessageBoxButtons.YesNo);
				mApplyToAllBorders = (dr == DialogResult.Yes);
			}
			else
			{
				mApplyToAllBorders = false;
			}
		}
		
		/// <summary>
		/// Turning the border off for a frame that shows one first opens the frmNoBorder warning;
		/// answering No re-checks the previous button from mBorderSelection (small when it was 0 or
		/// 1) and stops. Otherwise the choice is recorded as 0 and the apply-to-all question
		/// follows.
		/// </summary>
		private void rdoBdrNone_CheckedChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;

			if (rdoBdrNone.Checked && (SourceFrame.ShowPictureBorder && !mApplyToAllBorders))
			{
				if (rdoBdrNone.Checked)
				{
					using (frmNoBorder ofNoBorder = new frmNoBorder(FM))
					{
						ofNoBorder.WindowText = RM.GetString("noborderwarning");
						ofNoBorder.WindowTitle = RM.GetString("borders");
						ofNoBorder.ImageFilename = "icons.borders.jpg";
						if (ofNoBorder.ShowDialog() == DialogResult.No)
						{
							switch (mBorderSelection)
							{
								case 2:
									rdoBdrLarge.Checked = true;
									break;
								case 3:
									rdoBdrEdge.Checked = true;
									break;
								default:
									rdoBdrSmall.Checked = true;
									break;
							}
							return;
						}
					}
					
					mBorderSelection = 0;
				}
				DialogResult dr = MessageBox.Show(RM.GetString("applyborder"), this.Text, MessageBoxButtons.YesNo);
				mApplyToAllBorders = (dr == DialogResult.Yes);
			}
			else
			{
				mApplyToAllBorders = false;
			}
		}
		
		/// <summary>
		/// Records choice 1 and asks about other frames when the frame's width is not already 0.5.
		/// </summary>
		private void rdoBdrSmall_CheckedChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;

			if (rdoBdrSmall.Checked)
			{
				mBorderSelection = 1;
			}
			if (rdoBdrSmall.Checked && (0.5 != SourceFrame.PictureBorderWidth) && !mApplyToAllBorders)
			{
				DialogResult dr = MessageBox.Show(RM.GetString("applyborder"), this.Text, MessageBoxButtons.YesNo);
				mApplyToAllBorders = (dr == DialogResult.Yes);
			}
			else
			{
				mApplyToAllBorders = false;
			}
		}
		
		/// <summary>
		/// Records choice 2 and asks about other frames unless the frame already has a width-2
		/// border without an edge.
		/// </summary>
		private void rdoBdrLarge_CheckedChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;

			if (rdoBdrLarge.Checked)
			{
				mBorderSelection = 2;
			}
			if (rdoBdrLarge.Checked && ((2 != SourceFrame.PictureBorderWidth) || (SourceFrame.ShowPictureEdge)) && !mApplyToAllBorders)
			{
				DialogResult dr = MessageBox.Show(RM.GetString("applyborder"), this.Text, MessageBoxButtons.YesNo);
				mApplyToAllBorders = (dr == DialogResult.Yes);
			}
			else
			{
				mApplyToAllBorders = false;
			}
		}
		
		/// <summary>
		/// Scans the installed GDI+ encoders and returns the last one whose MIME type matches
		/// exactly, such as image/jpeg, or null when none does.
		/// </summary>
		private ImageCodecInfo GetEncoder(string mimetype)
		{
			ImageCodecInfo encoder = null;
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			if (encoders != null)
			{
				lock(encoders)
				{
					foreach (ImageCodecInfo e in encoders)
					{
						if (e.MimeType == mimetype)
						{
							encoder = e;
						}
					}
				}
			}
			return encoder;
		}
		
		/// <summary>
		/// Each effect button marks itself pressed with the flat style and applies its filter to
		/// HiRes at once; another click applies it again, so two mirrors give back the unmirrored
		/// photo.
		/// </summary>
		private void cmdFlipHorizontal_Click(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			cmdFlipHorizontal.FlatStyle = FlatStyle.Flat;
			LoadTheImage(CSharpFilters.BitmapFilter.FilterIndex.Mirror, true);
		}
		
		private void cmdGrayscale_Click(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			cmdGrayscale.FlatStyle = FlatStyle.Flat;
			LoadTheImage(CSharpFilters.BitmapFilter.FilterIndex.GrayScale, true);
		}
		
		private void cmdSepia_Click(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			cmdSepia.FlatStyle = FlatStyle.Flat;
			LoadTheImage(CSharpFilters.BitmapFilter.FilterIndex.Sepia, true);
		}
		
		private void cmdFlipVertical_Click(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			cmdFlipVertical.FlatStyle = FlatStyle.Flat;
			LoadTheImage(CSharpFilters.BitmapFilter.FilterIndex.Flip, true);
		}
		
		/// <summary>
		/// Toggles red-eye mode; while it is on, the pointer over the panel becomes the patch
		/// preview and each click fixes a patch.
		/// </summary>
		private void cmdRedEyeRemoval_Click(object sender, EventArgs e)
		{
			if (EditMode != Mode.RedEye)
			{
				cmdRedEyeRemoval.FlatStyle = FlatStyle.Flat;
				EditMode = Mode.RedEye;
			}
			else
			{
				cmdRedEyeRemoval.FlatStyle = FlatStyle.Standard;
				EditMode = Mode.Idle;
			}
		}
		
		/// <summary>
		/// Shows the one panel matching the selected item. The ExpertMode setter builds four
		/// different lists depending on mode and on AllowPictureBorder, so each switch here must
		/// follow its list's order; an index a list does not have leaves the panels as they were.
		/// </summary>
		private void cbPanelSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			int newSelection = cbPanelSelector.SelectedIndex;
			
			if (ExpertMode)
			{
				if (SourceFrame.AllowPictureBorder)
				{
					switch (newSelection)
					{
						case 0: // Photo Effects selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = true;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 1: // Brightness selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = true;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 2: // Color Correction selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = true;
							pnlSharpen.Visible = false;
							break;
						case 3: // Sharpen Selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = true;
							break;
						case 4: // Borders Selected
							pnlBorders.Visible = true;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 5: // Advanced Print quality Selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = true;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
					}
				}
				else
				{
					switch (newSelection)
					{
						case 0: // Photo Effects selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = true;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 1: // Brightness selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = true;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 2: // Color Correction selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = true;
							pnlSharpen.Visible = false;
							break;
						case 3: // Sharpen Selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = true;
							break;
						case 4: // Advanced Print quality Selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = true;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
					}
				}
			}
			else
			{
				if (SourceFrame.AllowPictureBorder)
				{
					switch (newSelection)
					{
						case 0: // Photo Effects selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = true;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 1: // Borders selected
							pnlBorders.Visible = true;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 2: // Advanced Print quality Selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = true;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
					}
				}
				else
				{
					switch (newSelection)
					{
						case 0: // Photo Effects selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = true;
							pnlPrintOptions.Visible = false;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
						case 1: // Advanced Print quality Selected
							pnlBorders.Visible = false;
							pnlPhotoEffects.Visible = false;
							pnlPrintOptions.Visible = true;
							pnlBrightness.Visible = false;
							pnlColorCorrection.Visible = false;
							pnlSharpen.Visible = false;
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Drops every edit: lifts the effect buttons, disposes HiRes so it reloads from file, puts
		/// all bars back to neutral, removes an edited shoebox copy, points the frame back at its
		/// master file, rebuilds the previews and clears the crop.
		/// </summary>
		private void cmdPhotoReset_Click(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			cmdFlipHorizontal.FlatStyle = FlatStyle.Standard;
			cmdGrayscale.FlatStyle = FlatStyle.Standard;
			cmdSepia.FlatStyle = FlatStyle.Standard;
			if (mSepiaDisable)
			{
				cmdSepia.Enabled = false;
			}
			cmdFlipVertical.FlatStyle = FlatStyle.Standard;
			// Nulling the field makes the next HiRes read load the file again.
			mHiRes.Dispose();
			mHiRes = null;
			mGammaRValue = 1;
			mGammaGValue = 1;
			mGammaBValue = 1;
			// Setting each bar raises its ValueChanged handler, which rebuilds the proxy from the
			// existing clone; LoadTheImage below replaces that result.
			sbGammaR.Value = 100;
			sbGammaG.Value = 100;
			sbGammaB.Value = 100;
			mBrightnessValue = 0;
			sbBrightness.Value = mBrightnessValue;
			mContrastValue = 0;
			sbContrast.Value = mContrastValue;
			mSharpenValue = 11;
			sbSharpen.Value = mSharpenValue;
			mSmoothValue = 1;
			sbSmooth.Value = mSmoothValue;
			mBlurValue = 4;
			sbBlur.Value = mBlurValue;
			mColorRValue = 0;
			sbColorR.Value = mColorRValue;
			mColorGValue = 0;
			sbColorG.Value = mColorGValue;
			mColorBValue = 0;
			sbColorB.Value = mColorBValue;

			// The current file is deleted only when it is a shoebox copy different from the
			// master; the master file is never removed here.
			if ((SourceFrame.MasterFileLocation != default(string)) && SourceFrame.HasFileLocation && (SourceFrame.MasterFileLocation != SourceFrame.FileLocation) && SourceFrame.FileLocation.StartsWith(FM.ShoeBoxPath))
			{
				Application.DoEvents();
				File.SetAttributes(SourceFrame.FileLocation, FileAttributes.Normal);
				File.Delete(SourceFrame.FileLocation);
			}
			
			// FileLocation changes before LoadTheImage because the HiRes getter reads it.
			SourceFrame.FileLocation = SourceFrame.MasterFileLocation;
			
			LoadTheImage(BitmapFilter.FilterIndex.None, false);
			// Clears the crop and repaints.
			btnResetCrop_Click(this, new EventArgs());
		}
		
		/// <summary>
		/// Applies the one-shot effects (grayscale, mirror, flip, sepia) to HiRes in place; any
		/// other Effect, such as RedEye or a slider's, changes nothing here. The clone is always
		/// rebuilt from HiRes, and the filtered proxy only when buildproxy is true.
		/// </summary>
		private void ApplyEffectToHiRes(bool buildproxy)
		{
			if ((HiRes != default(Image)) && (Effect != CSharpFilters.BitmapFilter.FilterIndex.None))
			{
				switch (Effect)
				{
					case BitmapFilter.FilterIndex.GrayScale:
						BitmapFilter.GrayScale((Bitmap) HiRes);
						break;
					case BitmapFilter.FilterIndex.Mirror:
						BitmapFilter.Flip((Bitmap) HiRes, true, false);
						break;
					case BitmapFilter.FilterIndex.Flip:
						BitmapFilter.Flip((Bitmap) HiRes, false, true);
						break;
					case BitmapFilter.FilterIndex.Sepia:
						BitmapFilter.Sepia((Bitmap) HiRes);
						break;
				}
			}
			BuildProxyCloneImage();
			if (buildproxy)
			{
				BuildProxyImage();
			}
		}
		
		// a slider's new value replaces the filtered proxy and the picture shown from it
		private void DropSliderImages()
		{
			// The caller replaces both right after, with BuildProxyImage and a newly drawn
			// background.
			if (mProxy != default(Image))
			{
				mProxy.Dispose();
			}
			if (pnlImg.BackgroundImage != default(Image))
			{
				pnlImg.BackgroundImage.Dispose();
			}
		}
		
		/// <summary>
		/// Stores the bar's value, rebuilds the filtered proxy and draws a new background: white,
		/// filtered proxy, wash, then the filtered proxy again clipped to the crop so the crop area
		/// is clear in the background itself. Nothing happens until the clone exists.
		/// </summary>
		private void sbBrightness_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Brightness;
				mBrightnessValue = sbBrightness.Value;
				DropSliderImages();
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					// With no crop the clip is empty and this second draw adds nothing.
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}

		/// <summary>
		/// Works like the brightness handler, for contrast.
		/// </summary>
		private void sbContrast_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Contrast;
				// The bar's range of -100 to its default maximum of 100 fits in an sbyte.
				mContrastValue = (sbyte) sbContrast.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// With the lock on, the other two bars and their gammas follow this one; mLockGamma and
		/// mUpdateGamma are cleared meanwhile so the other handlers return at once and the preview
		/// is built a single time. Moving R to 150 sets G and B to 150 and all three gammas to 1.5.
		/// </summary>
		private void sbGammaR_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)) && mUpdateGamma)
			{
				if (mLockGamma)
				{
					mLockGamma = false;
					mUpdateGamma = false;
					sbGammaG.Value = sbGammaR.Value;
					sbGammaB.Value = sbGammaR.Value;
					mGammaGValue = sbGammaR.Value / 100d;
					mGammaBValue = sbGammaR.Value / 100d;
					mLockGamma = true;
					mUpdateGamma = true;
				}
				Effect = BitmapFilter.FilterIndex.Gamma;
				mGammaRValue = sbGammaR.Value / 100d;
				DropSliderImages();
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}

		/// <summary>
		/// Same as the red gamma handler, led by the green bar.
		/// </summary>
		private void sbGammaG_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)) && mUpdateGamma)
			{
				if (mLockGamma)
				{
					mLockGamma = false;
					mUpdateGamma = false;
					sbGammaR.Value = sbGammaG.Value;
					sbGammaB.Value = sbGammaG.Value;
					mGammaRValue = sbGammaG.Value / 100d;
					mGammaBValue = sbGammaG.Value / 100d;
					mLockGamma = true;
					mUpdateGamma = true;
				}
				Effect = BitmapFilter.FilterIndex.Gamma;
				mGammaGValue = sbGammaG.Value / 100d;
				DropSliderImages();
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// Same as the red gamma handler, led by the blue bar.
		/// </summary>
		private void sbGammaB_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)) && mUpdateGamma)
			{
				if (mLockGamma)
				{
					mLockGamma = false;
					mUpdateGamma = false;
					sbGammaG.Value = sbGammaB.Value;
					sbGammaR.Value = sbGammaB.Value;
					mGammaGValue = sbGammaB.Value / 100d;
					mGammaRValue = sbGammaB.Value / 100d;
					mLockGamma = true;
					mUpdateGamma = true;
				}
				Effect = BitmapFilter.FilterIndex.Gamma;
				mGammaBValue = sbGammaB.Value / 100d;
				DropSliderImages();
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// Works like the brightness handler, for sharpening; 11 leaves the preview unsharpened.
		/// </summary>
		private void sbSharpen_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Sharpen;
				mSharpenValue = sbSharpen.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// Works like the brightness handler, for smoothing; 1 leaves the preview unsmoothed.
		/// </summary>
		private void sbSmooth_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Smooth;
				mSmoothValue = sbSmooth.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// Works like the brightness handler, for Gaussian blur; 4 leaves the preview unblurred.
		/// </summary>
		private void sbBlur_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Blur;
				mBlurValue = sbBlur.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// Works like the brightness handler; the three colour bars share one filter, which runs
		/// when any of them is not 0.
		/// </summary>
		private void sbColorR_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Color;
				mColorRValue = sbColorR.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}

		/// <summary>
		/// Same as the red colour handler, for green.
		/// </summary>
		private void sbColorG_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Color;
				mColorGValue = sbColorG.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}

		/// <summary>
		/// Same as the red colour handler, for blue.
		/// </summary>
		private void sbColorB_ValueChanged(object sender, EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if ((mProxyClone != default(Image)) && (Smoke != default(Image)))
			{
				Effect = BitmapFilter.FilterIndex.Color;
				mColorBValue = sbColorB.Value;
				BuildProxyImage();
				Image backGroundImage = new Bitmap(pnlImg.ClientSize.Width, pnlImg.ClientSize.Height);
				using (Graphics graphics = Graphics.FromImage(backGroundImage))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(mProxy, ProxyOrigin);
					if (CropRect != new Rectangle(0, 0, 0, 0))
					{
						graphics.DrawImage(Smoke, ProxyRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					else
					{
						graphics.DrawImage(Smoke, CropRect, 0, 0, Smoke.Width, Smoke.Height, GraphicsUnit.Pixel, SmokeAttributes);
					}
					graphics.SetClip(CropRect);
					graphics.DrawImage(mProxy, ProxyOrigin);
				}
				pnlImg.BackgroundImage = backGroundImage;
			}
		}
		
		/// <summary>
		/// Flipping the property rebuilds the panel list and shows the effects panel.
		/// </summary>
		private void cmdExpertMode_Click(object sender, EventArgs e)
		{
			ExpertMode = !ExpertMode;
		}
		
		/// <summary>
		/// Also re-enables gamma updates, which Load relies on by calling this once.
		/// </summary>
		private void cbLockGamma_CheckedChanged(object sender, System.EventArgs e)
		{
			mLockGamma = cbLockGamma.Checked;
			mUpdateGamma = true;
		}
		
		/// <summary>
		/// Applies a crop shape: sets BuiltInCrop, which Paint uses to clip the clear area, and the
		/// ratio that constrained drags follow, then reshapes the crop if needed and refreshes the
		/// swatch.
		/// </summary>
		private void cbCropShape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pnlImg.Invalidate();
			
			switch (cbCropShape.SelectedIndex)
			{
				// Oval
				case (int) CropShape.Ellipse:
					
					BuiltInCrop = BuiltInCropIndex.Ellipse;
					
					// Non-circle shapes take the frame's ratio again; a square crop, as a circle
					// leaves behind, is cut to that ratio around its centre: 120 by 120 at ratio
					// 1.5 becomes 120 by 80 with the top moved down 20, and at 0.75 becomes 90 by
					// 120 with the left moved right 15.
					AspectRatio = SourceFrame.AspectRatio;
					
					int newLeft;
					int newTop;
					if (CropRect.Width == CropRect.Height)
					{
						if (AspectRatio < 1)
						{
							newLeft = checked(CropRect.Left + (CropRect.Width - (int) (CropRect.Width * AspectRatio)) / 2);
							CropRect = new Rectangle(new Point(newLeft, CropRect.Top), new Size((int) (CropRect.Width * AspectRatio), CropRect.Height));
						}
						else
						{
							newTop = checked(CropRect.Top + (CropRect.Height - (int) (CropRect.Height / AspectRatio)) / 2);
							CropRect = new Rectangle(new Point(CropRect.Left, newTop), new Size(CropRect.Width, (int) (CropRect.Height / AspectRatio)));
						}
					}
					
					chkConstrain.Enabled = true;
					
					break;
					
				// Circle
				case (int) CropShape.Circle:
					
					// A circle uses ratio 1 and trims the longer side around the centre: 200 by
					// 120 becomes 120 by 120 with the left moved right 40. The proportions box is
					// then forced on and disabled.
					BuiltInCrop = BuiltInCropIndex.Circle;
					
					AspectRatio = 1;
					
					if (CropRect.Width > CropRect.Height)
					{
						CropRect = new Rectangle(new Point(checked(checked(CropRect.Left + (CropRect.Width / 2)) - (CropRect.Height / 2)), CropRect.Top), new Size(CropRect.Height, CropRect.Height));
					}
					else if (CropRect.Width < CropRect.Height)
					{
						CropRect = new Rectangle(new Point(CropRect.Left, checked(checked(CropRect.Top + (CropRect.Height / 2)) - (CropRect.Width / 2))), new Size(CropRect.Width, CropRect.Width));
					}
					
					chkConstrain.Checked = true;
					chkConstrain.Enabled = false;
					
					break;

				// Rounded Corners
				case (int) CropShape.RoundedCorners:
					
					// Rounded corners reshape a square crop to the frame's ratio exactly as the
					// oval does.
					BuiltInCrop = BuiltInCropIndex.RoundedCorners;
					
					AspectRatio = SourceFrame.AspectRatio;
					
					if (CropRect.Width == CropRect.Height)
					{
						if (AspectRatio < 1)
						{
							newLeft = checked(CropRect.Left + (CropRect.Width - (int) (CropRect.Width * AspectRatio)) / 2);
							CropRect = new Rectangle(new Point(newLeft, CropRect.Top), new Size((int) (CropRect.Width * AspectRatio), CropRect.Height));
						}
						else
						{
							newTop = checked(CropRect.Top + (CropRect.Height - (int) (CropRect.Height / AspectRatio)) / 2);
							CropRect = new Rectangle(new Point(CropRect.Left, newTop), new Size(CropRect.Width, (int) (CropRect.Height / AspectRatio)));
						}
					}
					
					chkConstrain.Enabled = true;
					
					break;

				// Rectangle
				default:
					
					// Any other position, including the first, is treated as a plain rectangle,
					// reshaped like the oval.
					BuiltInCrop = BuiltInCropIndex.Rectangle;
					
					AspectRatio = SourceFrame.AspectRatio;

					if (CropRect.Width == CropRect.Height)
					{
						if (AspectRatio < 1)
						{
							newLeft = checked(CropRect.Left + (CropRect.Width - (int) (CropRect.Width * AspectRatio)) / 2);
							CropRect = new Rectangle(new Point(newLeft, CropRect.Top), new Size((int) (CropRect.Width * AspectRatio), CropRect.Height));
						}
						else
						{
							newTop = checked(CropRect.Top + (CropRect.Height - (int) (CropRect.Height / AspectRatio)) / 2);
							CropRect = new Rectangle(new Point(CropRect.Left, newTop), new Size(CropRect.Width, (int) (CropRect.Height / AspectRatio)));
						}
					}
					
					chkConstrain.Enabled = true;
					
					break;
			}

			// Repaints the reshaped crop clear in its new shape.
			pnlImg.Invalidate(CropRect);
			UpdateQuality();
		}

		/// <summary>
		/// Same pattern as the other print boxes, for image enhancement.
		/// </summary>
		private void cbImageEnhance_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EditMode = Mode.Idle;
			
			if (mImageEnhance >= 0)
			{
				if (mImageEnhance != cbImageEnhance.SelectedIndex)
				{
					if (!mApplyToAllImageResolution && mAsk)
					{
						DialogResult dr = MessageBox.Show(RM.GetString("applyadvprintopt"), gbAdvanced.Text, MessageBoxButtons.YesNo);
						mApplyToAllImageResolution = (dr == DialogResult.Yes);
					}
					if (mAsk)
					{
						UpdateQuality();
					}
				}
				else
				{
					mApplyToAllImageResolution = false;
				}
			}
		}
		#endregion 
		
	}
}
