/*
 * A modal dialog for editing an album's cover options: two cover text lines with a font and a gold
 * or silver foil, a spine title with a two-digit edition number, and a corner style, each shown in
 * a live preview. The constructor reads the starting values from the main form's document and sets
 * text limits and font heights. Load builds two preview Page controls and a spine strip. Every
 * change handler stores the new value in a backing field and redraws through UpdateCoverPicture or
 * DrawSpineText. The OK button steps through the tabs as a wizard and copies the controls into the
 * properties, which the caller reads, only on the last tab. A one-time corners offer, gated by
 * mPopCornersWindow, can appear from Cancel, OK or a tab change.
 */
namespace MimeVia {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Resources;
	using System.Threading;
	using System.Reflection;

	/// <summary>
	/// Dialog form that re-declares IDisposable so that a public new Dispose runs its own font
	/// cleanup. Most setters lock on the form instance, and so do the constructor, Load and
	/// Activated while they copy values between fields and controls.
	/// </summary>
	internal class frmCoverEdit : Form, IDisposable {
		/// <summary>
		/// Main form that owns the document being edited; it is assigned only through FM, which
		/// rejects null.
		/// </summary>
		private frmMain mFormMain;
		/// <summary>
		/// Preview fonts for the cover lines and the spine, built on demand by the matching
		/// properties and released in Dispose.
		/// </summary>
		private Font mCoverLine1Font;
		private Font mCoverLine2Font;
		private Font mSpineLineFont;
		private Font mSpineEditionFont;
		
		/// <summary>
		/// GDI character-set bytes taken from the four fonts when OK completes on the last tab.
		/// </summary>
		private byte mCoverLine1Encoding = 0;
		private byte mCoverLine2Encoding = 0;
		private byte mSpineLineEncoding = 0;
		private byte mSpineEditionEncoding = 0;
		/// <summary>
		/// Family name used for both cover text lines, either chosen in cboTextFont or taken from
		/// the document.
		/// </summary>
		private string mCoverFont = "";
		private string mCoverLine1Text = "";
		private string mCoverLine2Text = "";
		private string mSpineLineText = "";
		/// <summary>
		/// Replaced in the constructor by the document's edition text, or by an empty string when
		/// that is null.
		/// </summary>
		private string mSpineEditionText = "00";
		private CoverFoilIndex mFoilColor = CoverFoilIndex.Gold;
		private CoverCornersIndex mCoverCorners = CoverCornersIndex.None;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		/// <summary>
		/// True while the corners offer may still appear. It is cleared just before the offer is
		/// shown, when a corner style other than None is selected, or when the dialog opens on the
		/// corners tab.
		/// </summary>
		private bool mPopCornersWindow = true;
		/// <summary>
		/// Tab selected at the end of Load. It is reduced by one when the spine tab is removed, so
		/// it keeps pointing at the same page.
		/// </summary>
		private int mStartingTabIndex = 0;
		/// <summary>
		/// Spine and edition text sizes before scaling. DrawSpineText multiplies them by
		/// SpineDisplayScale, and the constructor sets both to 6.
		/// </summary>
		private float mSpineFontHeight = 5.0f;
		private float mEditionFontHeight = 5.0f;
		/// <summary>
		/// Document binding width. It is the divisor in the SpineImage setter, and a value below 1
		/// removes the spine tab.
		/// </summary>
		private int mBindingWidth;
		/// <summary>
		/// Ratio of preview size to real page size, set in ComposeCover and passed to every
		/// DrawCoverPageText call.
		/// </summary>
		private float mCoverDisplayScale = 1.0f;
		/// <summary>
		/// Whole pixels per binding-width unit, set by the SpineImage setter and used to scale the
		/// spine fonts.
		/// </summary>
		private float mSpineDisplayScale = 1.0f;
		/// <summary>
		/// Two previews of the same cover page: one on the cover-text tab and one on the corners
		/// tab.
		/// </summary>
		private Page mCoverPage;
		private Page mCoverCornersPage;
		/// <summary>
		/// Spine preview background: a horizontal strip cut from the cover background by the
		/// SpineImage setter.
		/// </summary>
		private Image mSpineImage;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabControl tabControlCovers;
		private System.Windows.Forms.GroupBox gbSpine;
		private System.Windows.Forms.Label lblSpineTextColor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSpineEdition;
		private System.Windows.Forms.Label lblSpineEdition;
		private System.Windows.Forms.Label lblSpine;
		private System.Windows.Forms.TextBox txtSpine;
		private System.Windows.Forms.PictureBox pbSpine;
		private System.Windows.Forms.GroupBox gbFoilColor;
		private System.Windows.Forms.RadioButton rdoGold;
		private System.Windows.Forms.RadioButton rdoSilver;
		private System.Windows.Forms.GroupBox gbCoverText;
		private System.Windows.Forms.Label lblCoverLine2;
		private System.Windows.Forms.Label lblCoverLine1;
		private System.Windows.Forms.TextBox txtCoverLine2;
		private System.Windows.Forms.TextBox txtCoverLine1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbCorners;
		private System.Windows.Forms.RadioButton rdoNoCorners;
		private System.Windows.Forms.RadioButton rdoRSilverCorners;
		private System.Windows.Forms.RadioButton rdoRGoldCorners;
		private System.Windows.Forms.RadioButton rdoSSilverCorners;
		private System.Windows.Forms.RadioButton rdoSGoldCorners;
		private System.Windows.Forms.Panel pnlCoverFront;
		private System.Windows.Forms.Panel pnlCoverCorners;
		private System.Windows.Forms.ComboBox cboTextFont;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.PictureBox pbIllistration;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Never assigned after its declaration in this class. Each time mCopyToSpine is reset, it
		/// takes this value.
		/// </summary>
		private bool mAutoCopyToSpine = false;
		private bool mCopyToSpine = false;
		private bool mCoverHasSpine = true;
		/// <summary>
		/// Set while InstallFonts fills and selects the font list, so that
		/// cboTextFont_SelectedIndexChanged ignores those programmatic changes.
		/// </summary>
		private bool mInitFonts = false;

		/// <summary>
		/// FM must be set before any font property is read, because every font size uses the
		/// document's PFLToMMMultiplier. If main is not a frmMain, the cast yields null and the FM
		/// setter throws ArgumentException.
		/// </summary>
		internal frmCoverEdit(Form main, int tabindex) {
			InitializeComponent();
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			FM = main as frmMain;
			this.mStartingTabIndex = tabindex;

			// Null document strings become empty strings here, so later Length checks and
			// comparisons never see null.
			lock(this) {
				mCopyToSpine = mAutoCopyToSpine;

				CoverLine1Text = FM.Doc.CoverLine1 != null ? FM.Doc.CoverLine1 : "";
				CoverLine2Text = FM.Doc.CoverLine2 != null ? FM.Doc.CoverLine2 : "";
				SpineLineText = FM.Doc.SpineLine != null ? FM.Doc.SpineLine : "";
				SpineEditionText = FM.Doc.SpineEdition != null ? FM.Doc.SpineEdition : "";

				// Each RM access builds a new ResourceManager. The strings therefore follow the
				// thread's current UI culture at the moment they are read.
				this.Text = RM.GetString("coveroptions");
				cmdOk.Text = RM.GetString("next");
				cmdCancel.Text = RM.GetString("cancel");
				tabPage1.Text = RM.GetString("covertext");
				tabPage2.Text = RM.GetString("spinetext");
				tabPage3.Text = RM.GetString("corners");
				lblFont.Text = String.Format("{0}:", RM.GetString("fontname"));
				lblCoverLine1.Text = RM.GetString("inserttexthere");
				lblCoverLine2.Text = RM.GetString("inserttexthere");
				lblSpine.Text = RM.GetString("inserttexthere");
				lblSpineEdition.Text = RM.GetString("insertnumberhere");
				gbCoverText.Text = RM.GetString("covertextbutton");
				gbFoilColor.Text = RM.GetString("textcolor");
				gbSpine.Text = RM.GetString("spinetext");
				gbCorners.Text = RM.GetString("corners");
				// This is the first read of the spine fonts, so they are created here. For
				// example, a PFLToMMMultiplier of 1.5 gives 9 / 1.5 + 12 = 18 points for the line
				// and 5.5 / 1.5 + 12 ≈ 15.7 points for the edition.
				txtSpine.Font = SpineLineFont;
				txtSpineEdition.Font = SpineEditionFont;
				rdoGold.Text = RM.GetString("gold");
				rdoSilver.Text = RM.GetString("silver");
				rdoSSilverCorners.Text = RM.GetString("squaresilvercorners");
				rdoSGoldCorners.Text = RM.GetString("squaregoldcorners");
				rdoRSilverCorners.Text = RM.GetString("roundsilvercorners");
				rdoRGoldCorners.Text = RM.GetString("roundgoldcorners");
				rdoNoCorners.Text = RM.GetString("nocorners");

				if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding)) {
					CoverFont = FM.Doc.CoverFont;
					InstallFonts();
				} else {
					txtCoverLine1.CharacterCasing = CharacterCasing.Upper;
					txtCoverLine1.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Bold, GraphicsUnit.Point, 0);
					txtCoverLine2.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Bold, GraphicsUnit.Point, 0);
					// Clearing the cached fonts makes the next CoverFont assignment rebuild them
					// from the generic sans-serif family. The second assignment then reads the
					// family name back from a font built from the document's name, so CoverFont
					// holds the family that the font constructor resolved.
					mCoverLine1Font = null;
					mCoverLine2Font = null;
					CoverFont = FM.Doc.CoverFont;
					CoverFont = CoverLine1Font.FontFamily.Name;
					HideFontSelect();
				}
				// Setting these radio buttons raises their CheckedChanged handlers. Because
				// mCoverPage is still null, those handlers only set CoverCorners and
				// mPopCornersWindow and draw nothing. Any saved corner style other than None
				// disables the corners offer.
				CoverCorners = FM.Doc.CoverCorners;
				
				switch (CoverCorners) {
					case CoverCornersIndex.RoundGold:
						mPopCornersWindow = false;
						rdoSSilverCorners.Checked = false;
						rdoSGoldCorners.Checked = false;
						rdoRSilverCorners.Checked = false;
						rdoRGoldCorners.Checked = true;
						rdoNoCorners.Checked = false;
						break;
					case CoverCornersIndex.RoundSilver:
						mPopCornersWindow = false;
						rdoSSilverCorners.Checked = false;
						rdoSGoldCorners.Checked = false;
						rdoRSilverCorners.Checked = true;
						rdoRGoldCorners.Checked = false;
						rdoNoCorners.Checked = false;
						break;
					case CoverCornersIndex.SquareGold:
						mPopCornersWindow = false;
						rdoRSilverCorners.Checked = false;
						rdoRGoldCorners.Checked = false;
						rdoSSilverCorners.Checked = false;
						rdoSGoldCorners.Checked = true;
						rdoNoCorners.Checked = false;
						break;
					case CoverCornersIndex.SquareSilver:
						mPopCornersWindow = false;
						rdoRSilverCorners.Checked = false;
						rdoRGoldCorners.Checked = false;
						rdoSSilverCorners.Checked = true;
						rdoSGoldCorners.Checked = false;
						rdoNoCorners.Checked = false;
						break;
					case CoverCornersIndex.None:
						rdoRSilverCorners.Checked = false;
						rdoRGoldCorners.Checked = false;
						rdoSSilverCorners.Checked = false;
						rdoSGoldCorners.Checked = false;
						rdoNoCorners.Checked = true;
						break;
				}

				// FoilColor is set before the radio buttons below. rdoGold_CheckedChanged then
				// updates the spine colour label, and it skips drawing because no preview exists
				// yet.
				txtCoverLine1.Font = CoverLine1Font;
				FoilColor = FM.Doc.CoverFoil;
				txtCoverLine2.Font = CoverLine2Font;
				rdoGold.Checked = (FoilColor == CoverFoilIndex.Gold);
				rdoSilver.Checked = (FoilColor == CoverFoilIndex.Silver);
				// All five album-size branches assign the same values. With multiple fonts the
				// lines allow 20 and 30 characters at heights 7 and 5; otherwise they allow 19 and
				// 25 at heights 9 and 7. The spine allows 20 characters with both spine heights at
				// 6. These heights are written into the document at once, before OK or Cancel.
				if (FM.Doc.IsSmallAlbum) {
					if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding)) {
						txtCoverLine1.MaxLength = 20;
						txtCoverLine2.MaxLength = 30;
						FM.Doc.CoverLine1FontHeight = 7.0;
						FM.Doc.CoverLine2FontHeight = 5.0;
					}
					else {
						txtCoverLine1.MaxLength = 19;
						txtCoverLine2.MaxLength = 25;
						FM.Doc.CoverLine1FontHeight = 9.0;
						FM.Doc.CoverLine2FontHeight = 7.0;
					}
					txtSpine.MaxLength = 20;
					SpineFontHeight = 6.0f;
					EditionFontHeight = 6.0f;
				} else if (FM.Doc.IsMediumAlbum) {
					if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding)) {
						txtCoverLine1.MaxLength = 20;
						txtCoverLine2.MaxLength = 30;
						FM.Doc.CoverLine1FontHeight = 7.0;
						FM.Doc.CoverLine2FontHeight = 5.0;						       
					}					      
					else {					           
						txtCoverLine1.MaxLength = 19;					        
						txtCoverLine2.MaxLength = 25;
						FM.Doc.CoverLine1FontHeight = 9.0;
						FM.Doc.CoverLine2FontHeight = 7.0;
					}
					txtSpine.MaxLength = 20;
					SpineFontHeight = 6.0f;
					EditionFontHeight = 6.0f;
				} else if (FM.Doc.IsLargeAlbum) {
					if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding)) {
						txtCoverLine1.MaxLength = 20;
						txtCoverLine2.MaxLength = 30;
						FM.Doc.CoverLine1FontHeight = 7.0;
						FM.Doc.CoverLine2FontHeight = 5.0;
					}
					else {
						txtCoverLine1.MaxLength = 19;
						txtCoverLine2.MaxLength = 25;
						FM.Doc.CoverLine1FontHeight = 9.0;
						FM.Doc.CoverLine2FontHeight = 7.0;
					}
					txtSpine.MaxLength = 20;
					SpineFontHeight = 6.0f;
					EditionFontHeight = 6.0f;
				} else if (FM.Doc.IsPromoAlbum) {
					if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding)) {
						txtCoverLine1.MaxLength = 20;
						txtCoverLine2.MaxLength = 30;
						FM.Doc.CoverLine1FontHeight = 7.0;
						FM.Doc.CoverLine2FontHeight = 5.0;
					}
					else {
						txtCoverLine1.MaxLength = 19;
						txtCoverLine2.MaxLength = 25;
						FM.Doc.CoverLine1FontHeight = 9.0;
						FM.Doc.CoverLine2FontHeight = 7.0;
					}
					txtSpine.MaxLength = 20;
					SpineFontHeight = 6.0f;
					EditionFontHeight = 6.0f;
				} else {
					if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding)) {
						txtCoverLine1.MaxLength = 20;
						txtCoverLine2.MaxLength = 30;
						FM.Doc.CoverLine1FontHeight = 7.0;
						FM.Doc.CoverLine2FontHeight = 5.0;
					}
					else {
						txtCoverLine1.MaxLength = 19;
						txtCoverLine2.MaxLength = 25;
						FM.Doc.CoverLine1FontHeight = 9.0;
						FM.Doc.CoverLine2FontHeight = 7.0;
					}
					txtSpine.MaxLength = 20;
					SpineFontHeight = 6.0f;
					EditionFontHeight = 6.0f;
				}
			}
		}
		/// <summary>
		/// The finalizer reaches the same font and container cleanup through Dispose(false).
		/// </summary>
		~frmCoverEdit() {
			this.Dispose(false);
		}
		/// <summary>
		/// Hides Form.Dispose so that an explicit call goes through the override below with
		/// disposing set to true.
		/// </summary>
		public new void Dispose() {
			this.Dispose(true);
		}
		/// <summary>
		/// When disposing is true, finalization is suppressed. The four fonts are released through
		/// their properties, and the designer container through its own Dispose, before the base
		/// Form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				System.GC.SuppressFinalize(this);
			}
			CoverLine1Font.Dispose();
			CoverLine2Font.Dispose();
			SpineLineFont.Dispose();
			SpineEditionFont.Dispose();
			if (components != null) components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer-built layout with three tabs named tabPage1, tabPage2 and tabPage3. cmdOk_Click
		/// and tabControlCovers_SelectedIndexChanged match tabs by these Name values, so renaming a
		/// tab changes how the wizard moves.
		/// </summary>
		private void InitializeComponent() {
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOk = new System.Windows.Forms.Button();
			this.tabControlCovers = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.pnlCoverFront = new System.Windows.Forms.Panel();
			this.gbCoverText = new System.Windows.Forms.GroupBox();
			this.lblCoverLine2 = new System.Windows.Forms.Label();
			this.lblCoverLine1 = new System.Windows.Forms.Label();
			this.txtCoverLine2 = new System.Windows.Forms.TextBox();
			this.txtCoverLine1 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.gbFoilColor = new System.Windows.Forms.GroupBox();
			this.lblFont = new System.Windows.Forms.Label();
			this.cboTextFont = new System.Windows.Forms.ComboBox();
			this.rdoGold = new System.Windows.Forms.RadioButton();
			this.rdoSilver = new System.Windows.Forms.RadioButton();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.gbSpine = new System.Windows.Forms.GroupBox();
			this.pbIllistration = new System.Windows.Forms.PictureBox();
			this.lblSpine = new System.Windows.Forms.Label();
			this.txtSpine = new System.Windows.Forms.TextBox();
			this.pbSpine = new System.Windows.Forms.PictureBox();
			this.lblSpineTextColor = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSpineEdition = new System.Windows.Forms.TextBox();
			this.lblSpineEdition = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.pnlCoverCorners = new System.Windows.Forms.Panel();
			this.gbCorners = new System.Windows.Forms.GroupBox();
			this.rdoSSilverCorners = new System.Windows.Forms.RadioButton();
			this.rdoSGoldCorners = new System.Windows.Forms.RadioButton();
			this.rdoRSilverCorners = new System.Windows.Forms.RadioButton();
			this.rdoRGoldCorners = new System.Windows.Forms.RadioButton();
			this.rdoNoCorners = new System.Windows.Forms.RadioButton();
			this.tabControlCovers.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.gbCoverText.SuspendLayout();
			this.gbFoilColor.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.gbSpine.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.gbCorners.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.None; // set in cmdCancel_Click: under Mono a button's DialogResult closes the dialog before its Click can keep it open
			this.cmdCancel.Location = new System.Drawing.Point(745, 380);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOk
			// 
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.None; // set in cmdOk_Click (see cmdCancel)
			this.cmdOk.Location = new System.Drawing.Point(645, 380);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(80, 24);
			this.cmdOk.TabIndex = 6;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// tabControlCovers
			// 
			this.tabControlCovers.Controls.Add(this.tabPage1);
			this.tabControlCovers.Controls.Add(this.tabPage2);
			this.tabControlCovers.Controls.Add(this.tabPage3);
			this.tabControlCovers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControlCovers.Location = new System.Drawing.Point(0, 10);
			this.tabControlCovers.Name = "tabControlCovers";
			this.tabControlCovers.SelectedIndex = 0;
			this.tabControlCovers.Size = new System.Drawing.Size(875, 350);
			this.tabControlCovers.TabIndex = 51;
			this.tabControlCovers.SelectedIndexChanged += new System.EventHandler(this.tabControlCovers_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.pnlCoverFront);
			this.tabPage1.Controls.Add(this.gbCoverText);
			this.tabPage1.Controls.Add(this.gbFoilColor);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(867, 324);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Cover Text";
			// 
			// pnlCoverFront
			// 
			this.pnlCoverFront.Location = new System.Drawing.Point(448, 24);
			this.pnlCoverFront.Name = "pnlCoverFront";
			this.pnlCoverFront.Size = new System.Drawing.Size(400, 280);
			this.pnlCoverFront.TabIndex = 57;
			// 
			// gbCoverText
			// 
			this.gbCoverText.Controls.Add(this.lblCoverLine2);
			this.gbCoverText.Controls.Add(this.lblCoverLine1);
			this.gbCoverText.Controls.Add(this.txtCoverLine2);
			this.gbCoverText.Controls.Add(this.txtCoverLine1);
			this.gbCoverText.Controls.Add(this.label2);
			this.gbCoverText.Controls.Add(this.label1);
			this.gbCoverText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbCoverText.Location = new System.Drawing.Point(16, 16);
			this.gbCoverText.Name = "gbCoverText";
			this.gbCoverText.Size = new System.Drawing.Size(416, 184);
			this.gbCoverText.TabIndex = 56;
			this.gbCoverText.TabStop = false;
			this.gbCoverText.Text = "Cover Text";
			// 
			// lblCoverLine2
			// 
			this.lblCoverLine2.AutoSize = true;
			this.lblCoverLine2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCoverLine2.Location = new System.Drawing.Point(40, 96);
			this.lblCoverLine2.Name = "lblCoverLine2";
			this.lblCoverLine2.Size = new System.Drawing.Size(85, 16);
			this.lblCoverLine2.TabIndex = 54;
			this.lblCoverLine2.Text = "Insert Text Here";
			// 
			// lblCoverLine1
			// 
			this.lblCoverLine1.AutoSize = true;
			this.lblCoverLine1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCoverLine1.Location = new System.Drawing.Point(40, 32);
			this.lblCoverLine1.Name = "lblCoverLine1";
			this.lblCoverLine1.Size = new System.Drawing.Size(85, 16);
			this.lblCoverLine1.TabIndex = 53;
			this.lblCoverLine1.Text = "Insert Text Here";
			// 
			// txtCoverLine2
			// 
			this.txtCoverLine2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCoverLine2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtCoverLine2.Location = new System.Drawing.Point(40, 112);
			this.txtCoverLine2.MaxLength = 30;
			this.txtCoverLine2.Name = "txtCoverLine2";
			this.txtCoverLine2.Size = new System.Drawing.Size(240, 20);
			this.txtCoverLine2.TabIndex = 101;
			this.txtCoverLine2.Text = "";
			this.txtCoverLine2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtCoverLine2.TextChanged += new System.EventHandler(this.txtCoverLine2_TextChanged);
			// 
			// txtCoverLine1
			// 
			this.txtCoverLine1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCoverLine1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtCoverLine1.Location = new System.Drawing.Point(40, 48);
			this.txtCoverLine1.MaxLength = 20;
			this.txtCoverLine1.Name = "txtCoverLine1";
			this.txtCoverLine1.Size = new System.Drawing.Size(240, 20);
			this.txtCoverLine1.TabIndex = 100;
			this.txtCoverLine1.Text = "";
			this.txtCoverLine1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtCoverLine1.TextChanged += new System.EventHandler(this.txtCoverLine1_TextChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(15, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(20, 25);
			this.label2.TabIndex = 42;
			this.label2.Text = "2";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(15, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(20, 25);
			this.label1.TabIndex = 41;
			this.label1.Text = "1";
			// 
			// gbFoilColor
			// 
			this.gbFoilColor.Controls.Add(this.lblFont);
			this.gbFoilColor.Controls.Add(this.cboTextFont);
			this.gbFoilColor.Controls.Add(this.rdoGold);
			this.gbFoilColor.Controls.Add(this.rdoSilver);
			this.gbFoilColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbFoilColor.Location = new System.Drawing.Point(16, 208);
			this.gbFoilColor.Name = "gbFoilColor";
			this.gbFoilColor.Size = new System.Drawing.Size(416, 96);
			this.gbFoilColor.TabIndex = 55;
			this.gbFoilColor.TabStop = false;
			this.gbFoilColor.Text = "Text Color";
			// 
			// lblFont
			// 
			this.lblFont.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFont.Location = new System.Drawing.Point(16, 56);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(160, 16);
			this.lblFont.TabIndex = 5;
			this.lblFont.Text = "Font:";
			this.lblFont.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboTextFont
			// 
			this.cboTextFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTextFont.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cboTextFont.Location = new System.Drawing.Point(176, 54);
			this.cboTextFont.Name = "cboTextFont";
			this.cboTextFont.Size = new System.Drawing.Size(200, 21);
			this.cboTextFont.TabIndex = 104;
			this.cboTextFont.SelectedIndexChanged += new System.EventHandler(this.cboTextFont_SelectedIndexChanged);
			// 
			// rdoGold
			// 
			this.rdoGold.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoGold.Location = new System.Drawing.Point(20, 25);
			this.rdoGold.Name = "rdoGold";
			this.rdoGold.Size = new System.Drawing.Size(168, 20);
			this.rdoGold.TabIndex = 102;
			this.rdoGold.Text = "Gold";
			this.rdoGold.CheckedChanged += new System.EventHandler(this.rdoGold_CheckedChanged);
			// 
			// rdoSilver
			// 
			this.rdoSilver.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoSilver.Location = new System.Drawing.Point(205, 25);
			this.rdoSilver.Name = "rdoSilver";
			this.rdoSilver.Size = new System.Drawing.Size(165, 20);
			this.rdoSilver.TabIndex = 103;
			this.rdoSilver.Text = "Silver";
			this.rdoSilver.CheckedChanged += new System.EventHandler(this.rdoSilver_CheckedChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.gbSpine);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(867, 324);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Spine Text";
			// 
			// gbSpine
			// 
			this.gbSpine.Controls.Add(this.pbIllistration);
			this.gbSpine.Controls.Add(this.lblSpine);
			this.gbSpine.Controls.Add(this.txtSpine);
			this.gbSpine.Controls.Add(this.pbSpine);
			this.gbSpine.Controls.Add(this.lblSpineTextColor);
			this.gbSpine.Controls.Add(this.label4);
			this.gbSpine.Controls.Add(this.label3);
			this.gbSpine.Controls.Add(this.txtSpineEdition);
			this.gbSpine.Controls.Add(this.lblSpineEdition);
			this.gbSpine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbSpine.Location = new System.Drawing.Point(16, 16);
			this.gbSpine.Name = "gbSpine";
			this.gbSpine.Size = new System.Drawing.Size(824, 288);
			this.gbSpine.TabIndex = 53;
			this.gbSpine.TabStop = false;
			this.gbSpine.Text = "Spine Text";
			// 
			// pbIllistration
			// 
			this.pbIllistration.Location = new System.Drawing.Point(440, 136);
			this.pbIllistration.Name = "pbIllistration";
			this.pbIllistration.Size = new System.Drawing.Size(200, 140);
			this.pbIllistration.TabIndex = 55;
			this.pbIllistration.TabStop = false;
			// 
			// lblSpine
			// 
			this.lblSpine.AutoSize = true;
			this.lblSpine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSpine.Location = new System.Drawing.Point(40, 136);
			this.lblSpine.Name = "lblSpine";
			this.lblSpine.Size = new System.Drawing.Size(85, 16);
			this.lblSpine.TabIndex = 54;
			this.lblSpine.Text = "Insert Text Here";
			// 
			// txtSpine
			// 
			this.txtSpine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSpine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSpine.Location = new System.Drawing.Point(40, 152);
			this.txtSpine.MaxLength = 25;
			this.txtSpine.Name = "txtSpine";
			this.txtSpine.Size = new System.Drawing.Size(336, 20);
			this.txtSpine.TabIndex = 110;
			this.txtSpine.Text = "";
			this.txtSpine.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSpine.TextChanged += new System.EventHandler(this.txtSpine_TextChanged);
			// 
			// pbSpine
			// 
			this.pbSpine.Location = new System.Drawing.Point(16, 16);
			this.pbSpine.Name = "pbSpine";
			this.pbSpine.Size = new System.Drawing.Size(792, 112);
			this.pbSpine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbSpine.TabIndex = 53;
			this.pbSpine.TabStop = false;
			// 
			// lblSpineTextColor
			// 
			this.lblSpineTextColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSpineTextColor.Location = new System.Drawing.Point(40, 264);
			this.lblSpineTextColor.Name = "lblSpineTextColor";
			this.lblSpineTextColor.Size = new System.Drawing.Size(160, 16);
			this.lblSpineTextColor.TabIndex = 48;
			this.lblSpineTextColor.Text = "Text Color Gold";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(15, 216);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(20, 25);
			this.label4.TabIndex = 47;
			this.label4.Text = "4";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(15, 152);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(20, 25);
			this.label3.TabIndex = 46;
			this.label3.Text = "3";
			// 
			// txtSpineEdition
			// 
			this.txtSpineEdition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSpineEdition.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.txtSpineEdition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSpineEdition.Location = new System.Drawing.Point(40, 216);
			this.txtSpineEdition.MaxLength = 2;
			this.txtSpineEdition.Name = "txtSpineEdition";
			this.txtSpineEdition.Size = new System.Drawing.Size(64, 20);
			this.txtSpineEdition.TabIndex = 111;
			this.txtSpineEdition.Text = "";
			this.txtSpineEdition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSpineEdition.TextChanged += new System.EventHandler(this.txtSpineEdition_TextChanged);
			// 
			// lblSpineEdition
			// 
			this.lblSpineEdition.AutoSize = true;
			this.lblSpineEdition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSpineEdition.Location = new System.Drawing.Point(40, 200);
			this.lblSpineEdition.Name = "lblSpineEdition";
			this.lblSpineEdition.Size = new System.Drawing.Size(103, 16);
			this.lblSpineEdition.TabIndex = 45;
			this.lblSpineEdition.Text = "Insert Number Here";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.pnlCoverCorners);
			this.tabPage3.Controls.Add(this.gbCorners);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(867, 324);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Corners";
			// 
			// pnlCoverCorners
			// 
			this.pnlCoverCorners.Location = new System.Drawing.Point(448, 24);
			this.pnlCoverCorners.Name = "pnlCoverCorners";
			this.pnlCoverCorners.Size = new System.Drawing.Size(400, 280);
			this.pnlCoverCorners.TabIndex = 42;
			// 
			// gbCorners
			// 
			this.gbCorners.Controls.Add(this.rdoSSilverCorners);
			this.gbCorners.Controls.Add(this.rdoSGoldCorners);
			this.gbCorners.Controls.Add(this.rdoRSilverCorners);
			this.gbCorners.Controls.Add(this.rdoRGoldCorners);
			this.gbCorners.Controls.Add(this.rdoNoCorners);
			this.gbCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbCorners.Location = new System.Drawing.Point(16, 16);
			this.gbCorners.Name = "gbCorners";
			this.gbCorners.Size = new System.Drawing.Size(416, 184);
			this.gbCorners.TabIndex = 0;
			this.gbCorners.TabStop = false;
			this.gbCorners.Text = "Corners";
			// 
			// rdoSSilverCorners
			// 
			this.rdoSSilverCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoSSilverCorners.Location = new System.Drawing.Point(32, 96);
			this.rdoSSilverCorners.Name = "rdoSSilverCorners";
			this.rdoSSilverCorners.Size = new System.Drawing.Size(376, 24);
			this.rdoSSilverCorners.TabIndex = 124;
			this.rdoSSilverCorners.Text = "Square Silver Corners";
			this.rdoSSilverCorners.CheckedChanged += new System.EventHandler(this.rdoSSilverCorners_CheckedChanged);
			// 
			// rdoSGoldCorners
			// 
			this.rdoSGoldCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoSGoldCorners.Location = new System.Drawing.Point(32, 72);
			this.rdoSGoldCorners.Name = "rdoSGoldCorners";
			this.rdoSGoldCorners.Size = new System.Drawing.Size(376, 24);
			this.rdoSGoldCorners.TabIndex = 123;
			this.rdoSGoldCorners.Text = "Square Gold Corners";
			this.rdoSGoldCorners.CheckedChanged += new System.EventHandler(this.rdoSGoldCorners_CheckedChanged);
			// 
			// rdoRSilverCorners
			// 
			this.rdoRSilverCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoRSilverCorners.Location = new System.Drawing.Point(32, 48);
			this.rdoRSilverCorners.Name = "rdoRSilverCorners";
			this.rdoRSilverCorners.Size = new System.Drawing.Size(376, 24);
			this.rdoRSilverCorners.TabIndex = 122;
			this.rdoRSilverCorners.Text = "Round Silver Corners";
			this.rdoRSilverCorners.CheckedChanged += new System.EventHandler(this.rdoRSilverCorners_CheckedChanged);
			// 
			// rdoRGoldCorners
			// 
			this.rdoRGoldCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoRGoldCorners.Location = new System.Drawing.Point(32, 24);
			this.rdoRGoldCorners.Name = "rdoRGoldCorners";
			this.rdoRGoldCorners.Size = new System.Drawing.Size(376, 24);
			this.rdoRGoldCorners.TabIndex = 121;
			this.rdoRGoldCorners.Text = "Round Gold Corners";
			this.rdoRGoldCorners.CheckedChanged += new System.EventHandler(this.rdoRGoldCorners_CheckedChanged);
			// 
			// rdoNoCorners
			// 
			this.rdoNoCorners.Checked = true;
			this.rdoNoCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoNoCorners.Location = new System.Drawing.Point(32, 120);
			this.rdoNoCorners.Name = "rdoNoCorners";
			this.rdoNoCorners.Size = new System.Drawing.Size(376, 24);
			this.rdoNoCorners.TabIndex = 120;
			this.rdoNoCorners.TabStop = true;
			this.rdoNoCorners.Text = "No Corners";
			this.rdoNoCorners.CheckedChanged += new System.EventHandler(this.rdoNoCorners_CheckedChanged);
			// 
			// frmCoverEdit
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(869, 425);
			this.Controls.Add(this.tabControlCovers);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCoverEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cover Options";
			this.Load += new System.EventHandler(this.frmCoverEdit_Load);
			this.Activated += new System.EventHandler(this.frmCoverEdit_Activated);
			this.tabControlCovers.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.gbCoverText.ResumeLayout(false);
			this.gbFoilColor.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.gbSpine.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.gbCorners.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Looks up localized strings in the "MimeVia.MimeVia" resources of the executing assembly,
		/// creating a new manager on every read.
		/// </summary>
		private ResourceManager RM {
			get {return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly());}
		}
		/// <summary>
		/// Copies the application's culture to the current thread's UI culture, which changes the
		/// language of later RM lookups on that thread.
		/// </summary>
		private void UpdateCulture() {
			Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
		}

		/// <summary>
		/// Main form accessor. A null value throws ArgumentException, and a valid one is stored
		/// under the form lock.
		/// </summary>
		private frmMain FM {
			get { 
				return this.mFormMain; 
			}
			set { 
				if (value == null) {
					throw new ArgumentException();
				} else {
					lock(this) {
						mFormMain = value; 
					}
				}
			}
		}

		/// <summary>
		/// Whole pixels per binding unit, written only by the SpineImage setter.
		/// </summary>
		internal float SpineDisplayScale {
			get {
				return mSpineDisplayScale;
			}
			set {
				mSpineDisplayScale = value;
			}
		}

		internal int BindingWidth {
			get {
				return mBindingWidth;
			}
			set {
				mBindingWidth = value;
			}
		}

		/// <summary>
		/// The encoding, text, foil and corner setters all take the form lock. Their getters read
		/// the fields without it.
		/// </summary>
		internal byte CoverLine1Encoding {
			get {
				return mCoverLine1Encoding;
			}
			set {
				lock (this) {
					mCoverLine1Encoding = value;
				}
			}
		}
		internal byte CoverLine2Encoding {
			get {
				return mCoverLine2Encoding;
			}
			set {
				lock (this) {
					mCoverLine2Encoding = value;
				}
			}
		}
		internal byte SpineLineEncoding {
			get {
				return mSpineLineEncoding;
			}
			set {
				lock (this) {
					mSpineLineEncoding = value;
				}
			}
		}
		internal byte SpineEditionEncoding {
			get {
				return mSpineEditionEncoding;
			}
			set {
				lock (this) {
					mSpineEditionEncoding = value;
				}
			}
		}
		internal string CoverLine1Text {
			get {
				return mCoverLine1Text;
			}
			set {
				lock (this) {
					mCoverLine1Text = value;
				}
			}
		}
		internal string CoverLine2Text {
			get {
				return mCoverLine2Text;
			}
			set {
				lock (this) {
					mCoverLine2Text = value;
				}
			}
		}
		/// <summary>
		/// Spine title size before scaling. DrawSpineText multiplies it by SpineDisplayScale, so 6
		/// × 2 gives 12.
		/// </summary>
		internal float SpineFontHeight {
			get {
				return mSpineFontHeight;
			}
			set {
				mSpineFontHeight = value;
			}
		}
		internal float EditionFontHeight {
			get {
				return mEditionFontHeight;
			}
			set {
				mEditionFontHeight = value;
			}
		}
		internal string SpineLineText {
			get {
				return mSpineLineText;
			}
			set {
				lock (this) {
					mSpineLineText = value;
				}
			}
		}
		internal string SpineEditionText {
			get {
				return mSpineEditionText;
			}
			set {
				lock (this) {
					mSpineEditionText = value;
				}
			}
		}
		/// <summary>
		/// Assigning a name also pushes fresh line fonts into both cover text boxes. This needs the
		/// text boxes to exist and FM to be set.
		/// </summary>
		public string CoverFont {
			get { 
				return mCoverFont; 
			}
			set { 
				mCoverFont = value; 
				txtCoverLine1.Font = CoverLine1Font;
				txtCoverLine2.Font = CoverLine2Font;
			}
		}

		/// <summary>
		/// The first read builds a bold generic sans-serif font, or a regular one if bold is
		/// unavailable. Later reads build a new regular font from CoverFont and replace the cached
		/// one. Both use a size of 9 / PFLToMMMultiplier + 12 points, for example 21 points at a
		/// multiplier of 1.
		/// </summary>
		private Font CoverLine1Font {
			get {
				if (mCoverLine1Font == null) {
					if (FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold)) {
						mCoverLine1Font = new Font(FontFamily.GenericSansSerif, (float)((9.0 / FM.Doc.PFLToMMMultiplier) + 12.0), FontStyle.Bold);
					} else {
						mCoverLine1Font = new Font(FontFamily.GenericSansSerif, (float)((9.0 / FM.Doc.PFLToMMMultiplier) + 12.0));
					}
				} else {
					FontStyle style = FontStyle.Regular;
					mCoverLine1Font = new Font(CoverFont, (float)((9.0 / FM.Doc.PFLToMMMultiplier) + 12.0), style, GraphicsUnit.Point);
				}
				return mCoverLine1Font;
			}
		}
		private Font CoverLine2Font {
			get {
				if (mCoverLine2Font == null) {
					if (FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold)) {
						mCoverLine2Font = new Font(FontFamily.GenericSansSerif, (float)((5.5 / FM.Doc.PFLToMMMultiplier) + 12.0), FontStyle.Bold);
					} else {
						mCoverLine2Font = new Font(FontFamily.GenericSansSerif, (float)((5.5 / FM.Doc.PFLToMMMultiplier) + 12.0));
					}				
				} else {
					FontStyle style = FontStyle.Regular;
					mCoverLine2Font = new Font(CoverFont, (float)((9.0 / FM.Doc.PFLToMMMultiplier) + 12.0), style, GraphicsUnit.Point);
				}
				return mCoverLine2Font;
			}
		}
		private Font SpineLineFont {
			get {
				if (mSpineLineFont == null) {
					if (FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold)) {
						mSpineLineFont = new Font(FontFamily.GenericSansSerif, (float)((9.0 / FM.Doc.PFLToMMMultiplier) + 12.0), FontStyle.Bold);
					} else {
						mSpineLineFont = new Font(FontFamily.GenericSansSerif, (float)((9.0 / FM.Doc.PFLToMMMultiplier) + 12.0));
					}
				} 
				return mSpineLineFont;
			}
		}
		/// <summary>
		/// Built once and cached, at the smaller 5.5 / PFLToMMMultiplier + 12 size.
		/// </summary>
		private Font SpineEditionFont {
			get {
				if (mSpineEditionFont == null) {
					if (FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold)) {
						mSpineEditionFont = new Font(FontFamily.GenericSansSerif, (float)((5.5 / FM.Doc.PFLToMMMultiplier) + 12.0), FontStyle.Bold);
					} else {
						mSpineEditionFont = new Font(FontFamily.GenericSansSerif, (float)((5.5 / FM.Doc.PFLToMMMultiplier) + 12.0));
					}
				} 
				return mSpineEditionFont;
			}
		}
		/// <summary>
		/// Foil colour used for the cover previews, the spine preview and the caller's result.
		/// </summary>
		internal CoverFoilIndex FoilColor {
			get {
				return mFoilColor;
			}
			set {
				lock (this) {
					mFoilColor = value;
				}
			}
		}
		/// <summary>
		/// Corner style drawn on both previews. OK recalculates it from the radio buttons on the
		/// last tab.
		/// </summary>
		internal CoverCornersIndex CoverCorners {
			get {
				return mCoverCorners;
			}
			set {
				lock (this) {
					mCoverCorners = value;
				}
			}
		}
		/// <summary>
		/// Written by ComposeCover. The last call wins, and both panels are 400 × 280.
		/// </summary>
		internal float CoverDisplayScale {
			get {
				return mCoverDisplayScale;
			}
			set {
				mCoverDisplayScale = value;
			}
		}
		/// <summary>
		/// value is the cover background, and BindingWidth must be at least 1. The setter finds the
		/// largest whole scale that fits in the preview box, moves and resizes pbSpine, and keeps a
		/// rotated copy of the image's left strip.
		/// </summary>
		internal Image SpineImage {
			get {
				return mSpineImage;
			}
			set {
				int scaledWidth, scaledHeight;
				int oldWidth, oldHeight;
				int newPanelHeight, newSpineRegion;

				oldWidth = this.pbSpine.Width;
				oldHeight = this.pbSpine.Height;
				// Example: with pbSpine at 792 × 112 and BindingWidth 10, the integer division
				// gives 11 pixels per unit. A 280-pixel-high image at scale 1 and multiplier 1
				// makes scaledWidth 280, so the first width tried is 3080.
				newSpineRegion = oldHeight/BindingWidth;
				scaledWidth = (int)Math.Round((double)((double)(value.Height)/(double)CoverDisplayScale*FM.Doc.PFLToMMMultiplier), 0);
				newPanelHeight = scaledWidth*newSpineRegion;

				// The height is shrunk one pixel at a time until the width fits. In the example
				// the loop stops at height 29, region 2 and width 560, because region 3 would need
				// 840. The loop always ends, because region reaches 0 once the height drops below
				// BindingWidth.
				while (newPanelHeight > this.pbSpine.Width) {
					oldHeight--;
					newSpineRegion = oldHeight/BindingWidth;
					newPanelHeight = scaledWidth*newSpineRegion;
				}

				// The box is centred on its old middle. In the example X becomes 16 + 396 − 280 =
				// 132, and the size becomes 560 × 29.
				this.SpineDisplayScale = (float)newSpineRegion;
				this.pbSpine.SetBounds(this.pbSpine.Location.X+((oldWidth/2)-(newPanelHeight/2)), this.pbSpine.Location.Y,
					newPanelHeight, oldHeight);

				// The bitmap is created with height and width swapped. It receives the image's
				// leftmost columns stretched to full height, and a 90° turn then makes it a
				// horizontal strip the size of pbSpine.
				Image tbitmap = new Bitmap(pbSpine.Height, pbSpine.Width);
				Rectangle tRect = new Rectangle(0, 0, tbitmap.Width, tbitmap.Height);
				Graphics g = Graphics.FromImage(tbitmap);
				try {
					g.DrawImage(value, tRect,
						0, 0, tbitmap.Width, value.Height, GraphicsUnit.Pixel);
				} finally {
					if (g != null) g.Dispose();
				}
				tbitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
				// A copy is kept so that the temporary bitmap can be released straight away.
				mSpineImage = new Bitmap(tbitmap);
				tbitmap.Dispose();
				tbitmap = null;
			}
		}

		/// <summary>
		/// On the first press, while the corners offer is still pending, the offer is shown with
		/// the option price when one is set. Yes selects round gold if no corners were chosen,
		/// keeps the dialog open and moves to the corners tab. Any other answer, and every later
		/// press, cancels the dialog.
		/// </summary>
		private void cmdCancel_Click(System.Object sender, System.EventArgs e) {
			if (mPopCornersWindow) {
				// The flag is cleared before the offer is shown, so it appears at most once per
				// dialog through any path.
				mPopCornersWindow = false;
				using (frmNoBorder page = new frmNoBorder(FM)) {
					if (FM.Doc.OptionPriceCoverCorners.Length > 0) {
						page.WindowText = String.Format("{0}\r\n\r\n{1} = {2}", RM.GetString("addcovercorners"), RM.GetString("thepriceofoption"), FM.Doc.OptionPriceCoverCorners);
					} else {
						page.WindowText = RM.GetString("addcovercorners");
					}
					page.WindowTitle = RM.GetString("covercorners");
					page.ImageFilename = "icons.covercorners.jpg";
					page.ShowCornersText = true;
					if (page.ShowDialog() == DialogResult.Yes) {
						if (rdoNoCorners.Checked) {
							rdoNoCorners.Checked = false;
							rdoRGoldCorners.Checked = true;
						}
						this.DialogResult = DialogResult.None;
						int tabIndex = 2;
						// Removing the spine tab moves the corners tab from index 2 to index 1.
						if (!mCoverHasSpine  || BindingWidth < 1) {
							tabIndex--;
						}
						this.tabControlCovers.SelectedIndex = tabIndex;
						return;
					}
				}
			}
			// Releases the preview pages before the dialog closes with Cancel.
			if (this.mCoverPage != null) {
				this.mCoverPage.Dispose();
			}
			if (this.mCoverCornersPage != null) {
				this.mCoverCornersPage.Dispose();
			}
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Acts as a wizard. On the first two tabs it moves forward and keeps the dialog open. Only
		/// on the last tab does it commit the control values to the properties and close with OK.
		/// </summary>
		private void cmdOk_Click(System.Object sender, System.EventArgs e) {
			// Without a spine tab, index 1 is the corners tab, so the button already reads OK
			// there.
			if (this.tabControlCovers.SelectedTab.Name == "tabPage1") {
				this.DialogResult = DialogResult.None;
				int tabIndex = 1;
				this.tabControlCovers.SelectedIndex = tabIndex;
				this.cmdOk.Text = RM.GetString("next");
				if (!mCoverHasSpine || BindingWidth < 1) {
					this.cmdOk.Text = RM.GetString("ok");
				}
				return;
			} else if (this.tabControlCovers.SelectedTab.Name == "tabPage2") {
				this.DialogResult = DialogResult.None;
				int tabIndex = 2;
				this.tabControlCovers.SelectedIndex = tabIndex;
				this.cmdOk.Text = RM.GetString("ok");
				return;
			} else {
				// The same one-time corners offer as Cancel. Yes returns to the corners tab
				// instead of finishing.
				if (mPopCornersWindow) {
					mPopCornersWindow = false;
					using (frmNoBorder page = new frmNoBorder(FM)) {
						if (FM.Doc.OptionPriceCoverCorners.Length > 0) {
							page.WindowText = String.Format("{0}\r\n\r\n{1} = {2}", RM.GetString("addcovercorners"), RM.GetString("thepriceofoption"), FM.Doc.OptionPriceCoverCorners);
						} else {
							page.WindowText = RM.GetString("addcovercorners");
						}
						page.WindowTitle = RM.GetString("covercorners");
						page.ImageFilename = "icons.covercorners.jpg";
						page.ShowCornersText = true;
						if (page.ShowDialog() == DialogResult.Yes) {
							if (rdoNoCorners.Checked) {
								rdoNoCorners.Checked = false;
								rdoRGoldCorners.Checked = true;
							}
							this.DialogResult = DialogResult.None;
							int tabIndex = 2;
							if (!mCoverHasSpine  || BindingWidth < 1) {
								tabIndex--;
							}
							this.tabControlCovers.SelectedIndex = tabIndex;
							return;
						}
					}
				}
			
				// The encodings come from the fonts' GdiCharSet. Because reading a cover line font
				// rebuilds it from CoverFont, the byte reflects the chosen family.
				this.CoverLine1Encoding = CoverLine1Font.GdiCharSet;
				this.CoverLine1Text = this.txtCoverLine1.Text;
				this.CoverLine2Encoding = CoverLine2Font.GdiCharSet;
				this.CoverLine2Text = this.txtCoverLine2.Text;
				this.SpineLineEncoding = SpineLineFont.GdiCharSet;
				this.SpineEditionEncoding = SpineEditionFont.GdiCharSet;
				if (mCoverHasSpine) {
					this.SpineLineText = this.txtSpine.Text;
					try {
						// The edition is normalized to two digits, so "7" becomes "07". The text
						// box allows only digits and at most two of them, so only an empty box
						// reaches the catch and stores an empty string.
						int tnum = int.Parse(this.txtSpineEdition.Text);
						this.SpineEditionText = tnum.ToString("00");
					} catch {
						this.SpineEditionText = "";
					}
				} else {
					this.SpineLineText = "";
					this.SpineEditionText = "";
				}
				// If neither foil button is checked, silver is stored.
				if (rdoGold.Checked) {
					this.FoilColor = CoverFoilIndex.Gold;
				} else if (rdoSilver.Checked) {
					this.FoilColor = CoverFoilIndex.Silver;
				} else {
					this.FoilColor = CoverFoilIndex.Silver;
				}
				if (rdoRGoldCorners.Checked) {
					this.CoverCorners = CoverCornersIndex.RoundGold;
				} else if (rdoRSilverCorners.Checked) {
					this.CoverCorners = CoverCornersIndex.RoundSilver;
				} else if (rdoSGoldCorners.Checked) {
					this.CoverCorners = CoverCornersIndex.SquareGold;
				} else if (rdoSSilverCorners.Checked) {
					this.CoverCorners = CoverCornersIndex.SquareSilver;
				} else {
					this.CoverCorners = CoverCornersIndex.None;
				}
				// Releases the spine strip and both preview pages before returning OK. SpineImage
				// is not valid after this point.
				if (mSpineImage != null) {
					mSpineImage.Dispose();
				}
				if (this.mCoverPage != null) {
					this.mCoverPage.Dispose();
				}
				if (this.mCoverCornersPage != null) {
					this.mCoverCornersPage.Dispose();
				}
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Setting the text boxes here raises their TextChanged handlers, but mCoverPage is still
		/// null, so those handlers only store the text.
		/// </summary>
		private void frmCoverEdit_Load(System.Object sender, System.EventArgs e) {
			lock (this) {
				// Tells the document's assistant that cover text is being edited.
				FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCoverText;
				this.txtCoverLine1.Text = CoverLine1Text;
				this.txtCoverLine2.Text = CoverLine2Text;
				this.rdoGold.Checked = (FoilColor == CoverFoilIndex.Gold);
				this.rdoSilver.Checked = (FoilColor == CoverFoilIndex.Silver);
			}
			mCoverHasSpine = FM.CoverHasSpine(FM.Doc.CoverBinding);
			BindingWidth = FM.Doc.CoverBindingWidth;
			mCopyToSpine = false;
			// Both previews are copies of the main view's cover page. They are sized into their
			// panels by ComposeCover and drawn from the document's saved values, not from the
			// fields.
			mCoverPage = new Page(FM);
			mCoverCornersPage = new Page(FM);
			this.pnlCoverFront.Controls.Add(mCoverPage);
			this.pnlCoverCorners.Controls.Add(mCoverCornersPage);
			ComposeCover(mCoverPage, FM.BrowseView.CoverPage);
			ComposeCover(mCoverCornersPage, FM.BrowseView.CoverPage);
			mCoverPage.UpdateBackground();
			mCoverPage.ComposeBackground();
			mCoverPage.DrawCoverPageText(FM.Doc.CoverLine1, FM.Doc.CoverLine2, FM.Doc.CoverFoil, CoverDisplayScale, CoverFont);
			mCoverPage.DrawCoverPageCorners(FM.Doc.CoverCorners);
			this.mCoverPage.Show();
			mCoverCornersPage.UpdateBackground();
			mCoverCornersPage.ComposeBackground();
			mCoverCornersPage.DrawCoverPageText(FM.Doc.CoverLine1, FM.Doc.CoverLine2, FM.Doc.CoverFoil, CoverDisplayScale, CoverFont);
			mCoverCornersPage.DrawCoverPageCorners(FM.Doc.CoverCorners);
			this.mCoverCornersPage.Show();
			// When the dialog opens on the corners tab, the button reads OK and the corners offer
			// is suppressed.
			if (mStartingTabIndex == 2) {
				cmdOk.Text = RM.GetString("ok");
				mPopCornersWindow = false;
			}
			// Without a spine, or with a binding width below 1, the spine tab is removed. Its
			// index must not be used after this, and the starting index shifts down, so 2 becomes
			// 1.
			if (!mCoverHasSpine || BindingWidth < 1) {
				tabControlCovers.Controls.RemoveAt(1);
				if (mStartingTabIndex > 0) {
					mStartingTabIndex--;
				}
			} else {
				this.mCopyToSpine = mAutoCopyToSpine;
				this.txtSpine.Text = this.SpineLineText;
				this.txtSpineEdition.Text = this.SpineEditionText;
				// Legend picture loaded from an embedded resource, located by this form's type and
				// the given name.
				string tbitmapLib = "icons.legendeok.jpg";
				pbIllistration.Image = new Bitmap(GetType(), tbitmapLib);
				// The spine strip is cut from the cover background built above, so it must come
				// after ComposeBackground. The spine text is then drawn over it.
				this.SpineImage = this.mCoverPage.BackgroundImage;
				DrawSpineText(this.SpineLineText, this.SpineEditionText, this.FoilColor);
			}
			// Selecting the corners tab here can raise tabControlCovers_SelectedIndexChanged,
			// which may show the corners offer.
			tabControlCovers.SelectedIndex = mStartingTabIndex;
		}

		private void txtCoverLine1_TextChanged(object sender, System.EventArgs e) {
			this.CoverLine1Text = this.txtCoverLine1.Text;
			if (this.mCoverPage != null) {
				this.mCoverPage.UpdateBackground();
				this.mCoverPage.ComposeBackground();
				this.mCoverPage.DrawCoverPageText(this.CoverLine1Text, this.CoverLine2Text, this.FoilColor, CoverDisplayScale, CoverFont);
				this.mCoverPage.DrawCoverPageCorners(this.CoverCorners);
				if (mCoverHasSpine) {
					if ((this.CoverLine1Text.Length == 0 && this.txtSpine.Text.Length == 0) || mCopyToSpine) {
						this.mCopyToSpine = mAutoCopyToSpine;
						this.txtSpine.Text = this.CoverLine1Text;
					}
				}
			}
			if (this.mCoverCornersPage != null) {
				this.mCoverCornersPage.UpdateBackground();
				this.mCoverCornersPage.ComposeBackground();
				this.mCoverCornersPage.DrawCoverPageText(this.CoverLine1Text, this.CoverLine2Text, this.FoilColor, CoverDisplayScale, CoverFont);
				this.mCoverCornersPage.DrawCoverPageCorners(this.CoverCorners);
			}
		}

		private void txtCoverLine2_TextChanged(object sender, System.EventArgs e) {
			this.CoverLine2Text = this.txtCoverLine2.Text;
			UpdateCoverPicture();
		}

		private void txtSpine_TextChanged(object sender, System.EventArgs e) {
			if (mCoverHasSpine && txtSpine.Visible) {
				SpineLineText = this.txtSpine.Text;
				if (SpineLineText != CoverLine1Text) {
					this.mCopyToSpine = false;
				}
				if (this.mCoverPage != null) {
					this.DrawSpineText(this.SpineLineText, this.SpineEditionText, this.FoilColor);
				}
			}
		}
		/// <summary>
		/// Strips every character that is not a digit. For example, typing "a" after "1" leaves "1"
		/// with the caret at the end. Assigning the filtered text raises this handler again, and
		/// that pass finds only digits.
		/// </summary>
		private void txtSpineEdition_TextChanged(object sender, System.EventArgs e) {
			if (mCoverHasSpine && txtSpineEdition.Visible) {
				int selStart = this.txtSpineEdition.SelectionStart;
				int selLen = this.txtSpineEdition.SelectionLength;
				System.Text.StringBuilder tbuf = new System.Text.StringBuilder();
				foreach (char ch in this.txtSpineEdition.Text) {
					switch (ch) {
						case ('0'):
						case ('1'):
						case ('2'):
						case ('3'):
						case ('4'):
						case ('5'):
						case ('6'):
						case ('7'):
						case ('8'):
						case ('9'):
							tbuf.Append(ch);
							break;
						default:
							break;
					}
				}
				this.txtSpineEdition.Text = tbuf.ToString();
				// The caret goes back to its old position if that still falls inside the text, and
				// otherwise to the end.
				if (this.txtSpineEdition.Text.Length > selStart) {
					this.txtSpineEdition.Select(selStart, 0);
				} else {
					this.txtSpineEdition.Select(this.txtSpineEdition.Text.Length, 0);
				}
				SpineEditionText = tbuf.ToString();
				if (this.mCoverPage != null) {
					this.DrawSpineText(this.SpineLineText, this.SpineEditionText, this.FoilColor);
				}
			}
		}

		/// <summary>
		/// Each time the dialog gets focus again, for example after a popup closes, the stored
		/// texts are pushed back into the boxes, which redraws the previews through their
		/// TextChanged handlers.
		/// </summary>
		private void frmCoverEdit_Activated(object sender, System.EventArgs e) {
			lock(this) {
				this.txtCoverLine1.Text = this.CoverLine1Text;
				this.txtCoverLine2.Text = this.CoverLine2Text;
			}
		}

		/// <summary>
		/// CheckedChanged fires for the button being cleared as well as the one being set, so this
		/// handler acts only when rdoGold becomes checked. The same rule applies to rdoSilver.
		/// </summary>
		private void rdoGold_CheckedChanged(object sender, System.EventArgs e) {
			if (this.rdoGold.Checked) {
				this.FoilColor = CoverFoilIndex.Gold;
				this.UpdateCoverPicture();
				if (this.mCoverPage != null) {
					DrawSpineText(this.SpineLineText, this.SpineEditionText, this.FoilColor);
				}
				this.lblSpineTextColor.Text = String.Format("{0}: {1}", RM.GetString("textcolor"), RM.GetString("gold"));
			}
		}
		private void rdoSilver_CheckedChanged(object sender, System.EventArgs e) {
			if (this.rdoSilver.Checked) {
				this.FoilColor = CoverFoilIndex.Silver;
				this.UpdateCoverPicture();
				if (this.mCoverPage != null) {
					DrawSpineText(this.SpineLineText, this.SpineEditionText, this.FoilColor);
				}
				this.lblSpineTextColor.Text = String.Format("{0}: {1}", RM.GetString("textcolor"), RM.GetString("silver"));
			}
		}
		/// <summary>
		/// Does nothing until SpineImage exists. It builds a new image the size of pbSpine and
		/// releases the previous one. spineLine2 must be empty or parse as an integer.
		/// </summary>
		public void DrawSpineText(string spineLine1, string spineLine2, CoverFoilIndex coverFoil) {
			if (this.SpineImage != null) {
				if (pbSpine.Image != null) {
					pbSpine.Image.Dispose();
				}
				Image tbitmap = new Bitmap(this.pbSpine.Width, this.pbSpine.Height);
				//Draw Spine Text
				using (Graphics compoGraph = Graphics.FromImage(tbitmap)) {
					//Background image
					compoGraph.Clear(Color.Black);
					// The background strip is stretched over the whole bitmap, and the black fill
					// covers any area the image leaves uncovered.
					compoGraph.DrawImage(this.SpineImage, new Rectangle(0, 0, tbitmap.Width, tbitmap.Height), 0, 0, this.SpineImage.Width, this.SpineImage.Height, GraphicsUnit.Pixel);
					//Draw spine line
					if (spineLine1.Length > 0) {
						// The title starts at a quarter of the box width and is centred
						// vertically. For example, a height of 6 with a scale of 2 gives a
						// 12-point font, and an unknown foil colour draws in black.
						float tfontHeight = this.SpineFontHeight * this.SpineDisplayScale;
						Font stFont = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold) ? new Font(FontFamily.GenericSansSerif, tfontHeight, FontStyle.Bold) : new Font(FontFamily.GenericSansSerif, tfontHeight);
						SizeF stextSize = compoGraph.MeasureString(spineLine1, stFont);
						Point stPos = new Point();
						stPos.X = (this.pbSpine.Size.Width)/4;
						stPos.Y = (int)((this.pbSpine.Size.Height)/2.0 - stFont.Height/2);
						compoGraph.SmoothingMode = SmoothingMode.AntiAlias;
						Color stColor = Color.Black;
						switch (coverFoil) {
							case (CoverFoilIndex.Gold):
								stColor = Color.Gold;
								break;
							case (CoverFoilIndex.Silver):
								stColor = Color.Silver;
								break;
							default:
								break;
						}
						compoGraph.DrawString(spineLine1, stFont, new SolidBrush(stColor), new RectangleF(stPos, stextSize));
					}
				}

				//Draw edition number
				if (spineLine2.Length > 0) {
					// The edition is re-padded to two digits, so "5" becomes "05".
					int tnum = int.Parse(spineLine2);
					spineLine2 = tnum.ToString("00");
					
					float tfontHeight = EditionFontHeight * SpineDisplayScale;

					// A square copy of the strip's left end, as high as the box, is rotated 270°.
					// The number is centred on it, and it is rotated back 90° and pasted at the
					// left end, so the edition reads across the spine. An unknown foil colour
					// draws in silver here.
					Image stImage = new Bitmap(this.pbSpine.Height, this.pbSpine.Height);
					Graphics txtGraphics = Graphics.FromImage(stImage);
					try {
						txtGraphics.DrawImage(tbitmap, new Rectangle(0, 0, stImage.Width, stImage.Height), 
							0, 0, stImage.Width, stImage.Height, GraphicsUnit.Pixel);
					} finally {
						if (txtGraphics != null) txtGraphics.Dispose();
					}
					stImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

					Graphics ptxtGraphics = Graphics.FromImage(stImage);
					try {
						Font ptFont = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold) ? new Font(FontFamily.GenericSansSerif, tfontHeight, FontStyle.Bold) : new Font(FontFamily.GenericSansSerif, tfontHeight);
						SizeF ptextSize = ptxtGraphics.MeasureString(spineLine2, ptFont);

						Point ptPos = new Point();
						ptPos.X = (int)((this.pbSpine.Size.Height-ptextSize.Width)/2.0);
						ptPos.Y = (int)((this.pbSpine.Size.Height-ptextSize.Height)/2.0);

						ptxtGraphics.SmoothingMode = SmoothingMode.AntiAlias;
						Color ptColor = Color.Silver;
						switch (coverFoil) {
							case (CoverFoilIndex.Gold):
								ptColor = Color.Gold;
								break;
							case (CoverFoilIndex.Silver):
								ptColor = Color.Silver;
								break;
							default:
								break;
						}
						RectangleF trect = new RectangleF(ptPos, ptextSize);
						ptxtGraphics.DrawString(spineLine2, ptFont, new SolidBrush(ptColor), trect);
					} finally {
						if (ptxtGraphics != null) ptxtGraphics.Dispose();
					}
					stImage.RotateFlip(RotateFlipType.Rotate90FlipNone);

					Graphics gtxtGraphics = Graphics.FromImage(tbitmap);
					try {
						gtxtGraphics.DrawImage(stImage, new Rectangle(0, 0, stImage.Width, stImage.Height),
							0, 0, stImage.Width, stImage.Height, GraphicsUnit.Pixel);
					} finally {
						if (gtxtGraphics != null) gtxtGraphics.Dispose();
					}
					stImage.Dispose();
				}
				// The picture box takes ownership of the new bitmap, which is released on the next
				// redraw.
				pbSpine.Image = tbitmap;
			}
		}
		/// <summary>
		/// Skipped if either page is null. Both pages are locked while the source page's identity
		/// and background are copied into the preview.
		/// </summary>
		private void ComposeCover(Page spage, Page wpage) {
			if (spage != null && wpage != null) {
				lock (spage) {
					lock (wpage) {
						spage.Editable = true;
						// The scale fits the page into the panel while keeping its proportions.
						// For example, an 800 × 600 page in a 400 × 280 panel gives 280 / 600 ≈
						// 0.467, a width of about 373 and a left offset of about 13.
						CoverDisplayScale = (float)pnlCoverFront.Height / wpage.Height;
						if (CoverDisplayScale * wpage.Width > pnlCoverFront.Width) {
							CoverDisplayScale = (float)pnlCoverFront.Width / wpage.Width;
						}
						float wHeight = wpage.Height * CoverDisplayScale;
						float wWidth = wpage.Width * CoverDisplayScale;
						float wTop = (pnlCoverFront.Height - wHeight) / 2;
						float wLeft = (pnlCoverFront.Width - wWidth) / 2;

						spage.Editable = true;
						spage.AutoScroll = false;
						spage.NullEmptyTextImage();
						spage.BackgroundProxyString = wpage.BackgroundProxyString;
						spage.BackgroundLuminance = wpage.BackgroundLuminance;
						spage.UpdateBackground();
						spage.ID = wpage.ID;
						spage.PageNo = wpage.PageNo;
						spage.LayoutID = wpage.LayoutID;
						spage.BackColor = wpage.BackColor;
						// The checked conversions throw OverflowException if a scaled bound falls
						// outside the int range.
						checked {
							spage.SetBounds((int)wLeft, (int)wTop, (int)wWidth, (int)wHeight);
						}
					}
				}
			}
		}
		/// <summary>
		/// Unlike the foil handlers, the corner handlers do not test Checked, so they also run for
		/// the button being cleared. OK recalculates CoverCorners from the checked buttons.
		/// </summary>
		private void rdoNoCorners_CheckedChanged(object sender, System.EventArgs e) {
			CoverCorners = CoverCornersIndex.None;
			UpdateCoverPicture();
		}
		private void rdoRGoldCorners_CheckedChanged(object sender, System.EventArgs e) {
			// Changing to any corner style other than None also suppresses the corners offer.
			mPopCornersWindow = false;
			CoverCorners = CoverCornersIndex.RoundGold;
			UpdateCoverPicture();			
		}
		private void rdoRSilverCorners_CheckedChanged(object sender, System.EventArgs e) {
			mPopCornersWindow = false;
			CoverCorners = CoverCornersIndex.RoundSilver;
			UpdateCoverPicture();			
		}
		private void rdoSGoldCorners_CheckedChanged(object sender, System.EventArgs e) {
			mPopCornersWindow = false;
			CoverCorners = CoverCornersIndex.SquareGold;
			UpdateCoverPicture();			
		}
		private void rdoSSilverCorners_CheckedChanged(object sender, System.EventArgs e) {
			mPopCornersWindow = false;
			CoverCorners = CoverCornersIndex.SquareSilver;
			UpdateCoverPicture();			
		}
		/// <summary>
		/// Used when the cover allows only one font, or when none of the offered fonts is
		/// installed.
		/// </summary>
		private void HideFontSelect() {
			this.cboTextFont.Visible = false;
			this.lblFont.Visible = false;
		}
		/// <summary>
		/// Lists only the few named families that are installed, in the order they are found. It
		/// then selects the entry equal to CoverFont, or the first entry if none matches.
		/// mInitFonts stops these selections from redrawing or changing CoverFont.
		/// </summary>
		private void InstallFonts() {
			mInitFonts = true;
			using (Graphics gr = this.CreateGraphics()) {
				FontFamily[] fonts = FontFamily.GetFamilies(gr);
				foreach (object obj in fonts) {
					FontFamily fnt = obj as FontFamily;
					if (fnt != null) {
						string fontname = fnt.Name;
						// string.IsInterned returns null for a name that was never interned. Null
						// matches no case, so that family is skipped.
						switch (string.IsInterned(fontname)) {
							case ("Arial"):
								cboTextFont.Items.Add("Arial");
								break;
							case "Ravie":
								cboTextFont.Items.Add("Ravie");
								break;
							case "Stencil":
								cboTextFont.Items.Add("Stencil");
								break;
							case "Times New Roman":
								cboTextFont.Items.Add("Times New Roman");
								break;
							case "Script MT Bold":
								cboTextFont.Items.Add("Script MT Bold");
								break;
							case "Bauhaus 93":
								cboTextFont.Items.Add("Bauhaus 93");
								break;
						}
					}
				}
				if (cboTextFont.Items.Count == 0) HideFontSelect(); else
				this.cboTextFont.SelectedIndex = 0;
			}
			lock (this.cboTextFont.Items) {
				foreach (string fstr in cboTextFont.Items) {
					if (fstr == CoverFont) {
						cboTextFont.SelectedIndex = cboTextFont.Items.IndexOf(fstr);
						break;
					}
				}
			}
			mInitFonts = false;
		}
		/// <summary>
		/// Applies a font the user picks and redraws both previews.
		/// </summary>
		private void cboTextFont_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!mInitFonts) {
				CoverFont = cboTextFont.SelectedItem.ToString();
				UpdateCoverPicture();
			}
		}
		/// <summary>
		/// Redraws both cover previews from the current fields. It does nothing for a preview that
		/// Load has not created yet.
		/// </summary>
		private void UpdateCoverPicture() {
			if (mCoverPage != null) {
				mCoverPage.UpdateBackground();
				mCoverPage.ComposeBackground();
				mCoverPage.DrawCoverPageText(CoverLine1Text, CoverLine2Text, FoilColor, CoverDisplayScale,CoverFont);
				mCoverPage.DrawCoverPageCorners(CoverCorners);
			}
			if (mCoverCornersPage != null) {
				mCoverCornersPage.UpdateBackground();
				mCoverCornersPage.ComposeBackground();
				mCoverCornersPage.DrawCoverPageText(CoverLine1Text, CoverLine2Text, FoilColor, CoverDisplayScale,CoverFont);
				mCoverCornersPage.DrawCoverPageCorners(CoverCorners);
			}
		}

		/// <summary>
		/// Entering the corners tab can show the corners offer once, but only if both the document
		/// flag and the local flag are set. Both flags are cleared before the CornersHelp hide bit
		/// is checked, so a hidden offer is not tried again. Yes picks round gold when no corners
		/// were chosen.
		/// </summary>
		private void tabControlCovers_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmdOk.Text = RM.GetString("next");
			if (tabControlCovers.SelectedTab.Name == "tabPage3") {
				cmdOk.Text = RM.GetString("ok");
			}
			if (FM.Doc.CoverCornersTabPopup  && mPopCornersWindow) {
				if (tabControlCovers.SelectedTab.Name == "tabPage3") {
					FM.Doc.CoverCornersTabPopup = false;
					mPopCornersWindow = false;
					if ((FM.Doc.HidePopupValue & (int)HidePopupIndex.CornersHelp) == 0 ) {
						using (frmNoBorder page = new frmNoBorder(FM)) {
							if (FM.Doc.OptionPriceCoverCorners.Length > 0) {
								page.WindowText = String.Format("{0}\r\n\r\n{1} = {2}", RM.GetString("addcovercorners"), RM.GetString("thepriceofoption"), FM.Doc.OptionPriceCoverCorners);
							} else {
								page.WindowText = RM.GetString("addcovercorners");
							}
							page.WindowTitle = RM.GetString("covercorners");
							page.ImageFilename = "icons.covercorners.jpg";
							page.ShowCornersText = true;
							if (page.ShowDialog() == DialogResult.Yes) {
								if (rdoNoCorners.Checked) {
									rdoNoCorners.Checked = false;
									rdoRGoldCorners.Checked = true;
								}
								return;
							}
						}
					}
				}
			}
		}
	}
}
