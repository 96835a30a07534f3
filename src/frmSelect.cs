/*
 * Runs a wizard dialog that collects the kind of new document to create (an album in three sizes
 * or a promotional one, a wall or desk calendar, a postcard or a folded card) and its settings,
 * then writes them into the frmSpread passed in. Seven step panels share one position and size;
 * cmdNext_Click and cmdBack_Click move between them by checking which panel is visible and which
 * type radio button is checked. cmdOk and cmdNext sit on the same spot, and each step chooses
 * which one can be clicked by bringing it to front. SetDocID turns the current choices into the
 * product code kept in mDocID, which both the online price lookup and cmdOk_Click read. All
 * visible text comes from the "MimeVia.MimeVia" resources through RM.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Configuration;
using System.Reflection;
using AxSHDocVw;
using ExpTreeLib;

namespace MimeVia
{
	internal class frmSelect : System.Windows.Forms.Form
	{
        /// <summary>
        /// Owning main window, cast with as, so it is null when a form of any other type is passed;
        /// FM reads it for the cursor, the price lookup and picture resource names.
        /// </summary>
        private frmMain mFormMain;
        /// <summary>
        /// Document being configured; cmdNext_Click fills its option prices, cmdOk_Click writes the
        /// chosen settings into it, and the card handlers read its CardSetCount to size card sets.
        /// </summary>
        private frmSpread mDocument;
        /// <summary>
        /// Product code for the current selection, recomputed by SetDocID before each price lookup
        /// and before cmdOk_Click copies it into the document; it keeps its default until SetDocID
        /// first runs.
        /// </summary>
        private DocIDIndex mDocID;
        private System.Windows.Forms.PictureBox pctLogo;
        /// <summary>
        /// First wizard step, holding the document type buttons; it is the only step panel visible
        /// when the form opens, and cmdBack_Click treats it as the start of the wizard.
        /// </summary>
        private System.Windows.Forms.Panel pnlType;
		private System.Windows.Forms.Label lblNew;
		private System.Windows.Forms.Panel pnlPage;
		private System.Windows.Forms.Label lblType;
		/// <summary>
		/// Placed at the same point and size as cmdNext, so only whichever of the two was last
		/// brought to front can be clicked; its DialogResult of OK closes the dialog when it is
		/// shown modally.
		/// </summary>
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdNext;
		private System.Windows.Forms.Button cmdBack;
		private System.Windows.Forms.Label lblCalendar;
		private System.Windows.Forms.Panel pnlCalendar;
		private System.Windows.Forms.Button btnShowOnlineMovies;
		private System.Windows.Forms.Panel pnlBase;
		private System.Windows.Forms.Panel pnlBaseTop;
		private System.Windows.Forms.TextBox txtPagesNote;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton optSmall;
		private System.Windows.Forms.RadioButton optMedium;
		private System.Windows.Forms.RadioButton optPromo;
		private System.Windows.Forms.RadioButton optLarge;
		private System.Windows.Forms.RadioButton optWallCal;
		private System.Windows.Forms.RadioButton optDeskCal;
		private System.Windows.Forms.RadioButton optFoldedCard;
		private System.Windows.Forms.RadioButton optPostCard;
		private System.Windows.Forms.GroupBox gbCalendars;
		private System.Windows.Forms.GroupBox gbAlbums;
		private System.Windows.Forms.Panel pnlAlbumOptions;
		private System.Windows.Forms.RadioButton opt120;
		private System.Windows.Forms.RadioButton opt100;
		private System.Windows.Forms.RadioButton opt80;
		private System.Windows.Forms.RadioButton opt70;
		private System.Windows.Forms.RadioButton opt60;
		private System.Windows.Forms.RadioButton opt50;
		private System.Windows.Forms.RadioButton opt40;
		private System.Windows.Forms.RadioButton opt30;
		private System.Windows.Forms.Label lblType2;
		private System.Windows.Forms.RadioButton rdoPaperYes;
		private System.Windows.Forms.RadioButton rdoPaperNo;
		private System.Windows.Forms.PictureBox picPaper;
		private System.Windows.Forms.Label lblPaperInPages;
		private System.Windows.Forms.PictureBox picDocument2;
		private System.Windows.Forms.Label lblCurrentSelection2;
		private System.Windows.Forms.PictureBox picDocument1;
		private System.Windows.Forms.Label lblCurrentSelection1;
		private System.Windows.Forms.PictureBox picDocument3;
		private System.Windows.Forms.Label lblCurrentSelection3;
		private System.Windows.Forms.PictureBox picAlbumHelper1;
		private System.Windows.Forms.PictureBox picAlbumHelper2;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.GroupBox gbPages;
		private System.Windows.Forms.GroupBox gbStartPeriod;
		private System.Windows.Forms.Label lblWeekStart;
		private System.Windows.Forms.Label lblMonth;
		private System.Windows.Forms.Label lblyear;
		private System.Windows.Forms.ComboBox cboWeekStart;
		private System.Windows.Forms.ComboBox cboMonth;
		/// <summary>
		/// Start year for calendars, limited by the designer to 1900 through 3000 and read only, so
		/// it changes only through its arrows; the constructor picks its first value.
		/// </summary>
		private System.Windows.Forms.NumericUpDown spnYear;
		private System.Windows.Forms.Label lblDeskCalendarTop2;
		private System.Windows.Forms.Label lblDeskCalendarBot2;
		private System.Windows.Forms.Label lblDeskCalendarBot1;
		private System.Windows.Forms.Label lblDeskCalendarTop1;
		private System.Windows.Forms.Label lblWallCalendarTop2;
		private System.Windows.Forms.Label lblWallCalendarBot2;
		private System.Windows.Forms.Label lblWallCalendarBot1;
		private System.Windows.Forms.Label lblWallCalendarTop1;
		private System.Windows.Forms.Label lblPaperOptions;
		private System.Windows.Forms.TextBox txtAlbummiddle1;
		private System.Windows.Forms.TextBox txtAlbumtop1;
		private System.Windows.Forms.TextBox txtAlbummiddle2;
		private System.Windows.Forms.TextBox txtAlbumtop2;
		private System.Windows.Forms.TextBox txtAlbumbottom1;
		private System.Windows.Forms.TextBox txtAlbumbottom2;
		private System.Windows.Forms.Label lblPaperNotAvailable;
        private System.Windows.Forms.TextBox txtDash31;
        private System.Windows.Forms.TextBox txtDash21;
        private System.Windows.Forms.TextBox txtDash11;
        private System.Windows.Forms.TextBox txtDash12;
        private System.Windows.Forms.TextBox txtDash22;
        private System.Windows.Forms.TextBox txtDash32;
        private Label lblOptionPricePaper;
        private GroupBox gbCards;
        private Panel pnlCardPages;
        private Label lblCurrentSelection4;
        private PictureBox picDocument4;
        private Label lblType3;
        private GroupBox gbCardPages;
        private RadioButton opt10Cards;
        private RadioButton opt20Cards;
        private RadioButton opt1Card;
        private Label lblWallCalendarMid1;
        private Label lblWallCalendarMid2;
        private RadioButton opt4Cards;
        private RadioButton opt2Cards;
        private Label lblCardOptions;
        private PictureBox picCardOrientation;
        private Label lblType4;
        private GroupBox gbCardOrientation;
        private Label lblCardOrientation;
        private RadioButton rdoLandscape;
        private RadioButton rdoPortrait;
        private Panel pnlCardOrientation;
        private Label lblPostCardsNote;
        private Label lblCardsInfo1;
        private Label lblCardsInfo2;
        private Label lblCardsInfo3;
        private Panel pnlCoverCorners;
        private Label lblCoverCorners;
        private PictureBox picCoverCorners;
        private Label lblType5;
        private GroupBox gbCCOptions;
        private Label lblCornersOptions;
        private Label lblSScorner;
        private Label lblRScorner;
        private Label lblRGcorner;
        private Label lblSGcorner;
        private RadioButton rdoNoCorners;
        private Label lblOptionPriceCorners;
        private RadioButton rdoSSilverCorners;
        private RadioButton rdoRSilverCorners;
        private RadioButton rdoSGoldCorners;
        private RadioButton rdoRGoldCorners;
        private Label lblCornersInfo;
        /// <summary>
        /// Designer container released in Dispose; it stays null unless the designer adds
        /// components to it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Button btnShowOnlinePrice;

		/// <summary>
		/// Builds the controls, turns on double buffering, picks a default calendar year and
		/// replaces every visible text with a localized string. Any failure along the way, such as
		/// a missing resource, is shown in a message box, and texts that come after the failing
		/// step keep their designer English defaults.
		/// </summary>
		internal frmSelect(System.Windows.Forms.Form main, System.Windows.Forms.Form document)
		{
			this.mFormMain = main as frmMain;
            this.mDocument = document as frmSpread;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Together these three styles make the form paint everything itself into an off-screen
            // buffer, so swapping whole panels does not flicker.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

			try
			{
                string holder, htemp;
                // From August on the next year is offered: in September of year Y the spinner
                // shows Y + 1, while in July it stays at Y.
                if (DateTime.Now.Month > 7)
                {
                    spnYear.Value = DateTime.Now.Year + 1;
                }
                else
                {
                    spnYear.Value = DateTime.Now.Year;
                }
				this.Text = RM.GetString("selectdocumenttype");
                btnShowOnlinePrice.Text = RM.GetString("pricing");
                btnShowOnlineMovies.Text = RM.GetString("showmovie");
                // The pricing and movie buttons start disabled in the designer and are enabled and
                // highlighted in orange only when frmMain reports a connection.
                if (frmMain.IsConnected())
                 {
                     btnShowOnlineMovies.Enabled = true;
                     btnShowOnlineMovies.BackColor = Color.Orange;
                     btnShowOnlineMovies.ForeColor = Color.Black;
                     btnShowOnlinePrice.Enabled = true;
                     btnShowOnlinePrice.BackColor = Color.Orange;
                     btnShowOnlinePrice.ForeColor = Color.Black;
                 }
                gbAlbums.Text = RM.GetString("albums");
				gbCalendars.Text = RM.GetString("calendars");
                gbCards.Text = RM.GetString("cards");
                gbOptions.Text = RM.GetString("options");
                gbCCOptions.Text = RM.GetString("options");
                gbPages.Text = RM.GetString("pages");
				gbStartPeriod.Text = RM.GetString("startperiod");
				optSmall.Text = RM.GetString("smallalbum");
				optMedium.Text = RM.GetString("mediumalbum");
				optLarge.Text = RM.GetString("largealbum");
				optPromo.Text = RM.GetString("promoalbum");
				optWallCal.Text = RM.GetString("wallcalendar");
				optDeskCal.Text = RM.GetString("desktopcalendar");
				optPostCard.Text = RM.GetString("postcard");
				optFoldedCard.Text = RM.GetString("greetingcard");
				txtAlbumtop1.Text = RM.GetString("openingalbumtop");
				txtAlbummiddle1.Text = RM.GetString("openingalbummiddle");
				txtAlbumbottom1.Text = RM.GetString("openingalbumbottom");
				lblWallCalendarBot1.Text = RM.GetString("openingwallcalbottom");
                lblWallCalendarBot2.Text = RM.GetString("openingwallcalbottom");
                lblWallCalendarTop1.Text = RM.GetString("openingwallcaltop");
                lblWallCalendarTop2.Text = RM.GetString("openingwallcaltop");
                lblWallCalendarMid1.Text = RM.GetString("openingwallcalmiddle");
                lblWallCalendarMid2.Text = RM.GetString("openingwallcalmiddle");
                lblDeskCalendarBot1.Text = RM.GetString("openingdeskcalbottom");
                lblDeskCalendarBot2.Text = RM.GetString("openingdeskcalbottom");
                lblDeskCalendarTop1.Text = RM.GetString("openingdeskcaltop");
                lblDeskCalendarTop2.Text = RM.GetString("openingdeskcaltop");
				opt30.Text = string.Format("30 {0}",RM.GetString("pages"));
				opt40.Text = string.Format("40 {0}", RM.GetString("pages"));
				opt50.Text = string.Format("50 {0}", RM.GetString("pages"));
				opt60.Text = string.Format("60 {0}", RM.GetString("pages"));
				opt70.Text = string.Format("70 {0}", RM.GetString("pages"));
				opt80.Text = string.Format("80 {0}", RM.GetString("pages"));
				opt100.Text = string.Format("100 {0}", RM.GetString("pages"));
				opt120.Text = string.Format("120 {0}", RM.GetString("pages"));
				txtPagesNote.Text = RM.GetString("pagesnote");
				lblPaperInPages.Text = RM.GetString("paperinpages");
				rdoPaperYes.Text = RM.GetString("yes");
				rdoPaperNo.Text = RM.GetString("no");
    			lblPaperOptions.Text = RM.GetString("openingpaperinpages");
				lblPaperNotAvailable.Text = RM.GetString("papernotavailable");
                // The "addcovercorners" text is cut before its last question mark, then before the
                // last carriage return ahead of that; for "Intro\r\nAdd corners?" the label gets
                // "Intro". With no question mark or no carriage return, LastIndexOf returns -1,
                // Substring throws, and the catch below reports it.
                holder = RM.GetString("addcovercorners");
                htemp = holder.Substring(0,holder.LastIndexOf("?"));
                lblCornersInfo.Text = htemp.Substring(0,htemp.LastIndexOf("\r"));
                lblCornersOptions.Text = RM.GetString("openingcovercorners");
                lblCoverCorners.Text = " " + RM.GetString("covercorners");
                lblSGcorner.Text = RM.GetString("squaregoldcorners");
                lblSScorner.Text = RM.GetString("squaresilvercorners");
                lblRGcorner.Text = RM.GetString("roundgoldcorners");
                lblRScorner.Text = RM.GetString("roundsilvercorners");
                rdoSSilverCorners.Text = RM.GetString("squaresilvercorners");
                rdoSGoldCorners.Text = RM.GetString("squaregoldcorners");
                rdoRSilverCorners.Text = RM.GetString("roundsilvercorners");
                rdoRGoldCorners.Text = RM.GetString("roundgoldcorners");
                rdoNoCorners.Text = RM.GetString("nocorners");
				cmdOk.Text = RM.GetString("ok");
				cmdNext.Text = RM.GetString("next");
				cmdBack.Text = RM.GetString("back");
				lblNew.Text = RM.GetString("newdocument");
				lblyear.Text = RM.GetString("year");
				lblMonth.Text = RM.GetString("month");
				// Designer items are replaced by localized names with January at index 0, which
				// lets cmdOk_Click store SelectedIndex + 1 as a month number from 1 to 12.
				cboMonth.Items.Clear();
				cboMonth.Items.AddRange(
					new object[] {RM.GetString("january"),
					RM.GetString("february"),
					RM.GetString("march"),
					RM.GetString("april"),
					RM.GetString("may"),
					RM.GetString("june"),
					RM.GetString("july"),
					RM.GetString("august"),
					RM.GetString("september"),
					RM.GetString("october"),
					RM.GetString("november"),
					RM.GetString("december")});
				cboMonth.SelectedIndex = 0;
				lblWeekStart.Text = RM.GetString("weekstart");
				// Weekday list begins with Sunday at index 0; index 1 is preselected, and
				// cmdOk_Click stores the raw index as StartWeekday.
				this.cboWeekStart.Items.Clear();
				this.cboWeekStart.Items.AddRange(
					new object[] {RM.GetString("sun"),
					RM.GetString("mon"),
					RM.GetString("tue"),
					RM.GetString("wed"),
					RM.GetString("thu"),
					RM.GetString("fri"),
					RM.GetString("sat")});
				this.cboWeekStart.SelectedIndex = 1;
			}
			catch (Exception ex)
			{
				// Texts assigned before the failing call stay localized; the remaining ones keep
				// their designer values.
				MessageBox.Show(string.Format("{0}\n{1}",RM.GetString("errorinstallation"),ex.Message));
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Finalization is suppressed only for explicit disposal; designer components and
				// then the base form's controls are released in either case.
				GC.SuppressFinalize(this);
			}
			
			if (components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSelect));
            this.pnlType = new System.Windows.Forms.Panel();
            this.lblWallCalendarMid1 = new System.Windows.Forms.Label();
            this.txtDash12 = new System.Windows.Forms.TextBox();
            this.txtDash22 = new System.Windows.Forms.TextBox();
            this.txtDash32 = new System.Windows.Forms.TextBox();
            this.txtAlbumbottom1 = new System.Windows.Forms.TextBox();
            this.lblWallCalendarBot1 = new System.Windows.Forms.Label();
            this.lblWallCalendarTop1 = new System.Windows.Forms.Label();
            this.lblDeskCalendarBot1 = new System.Windows.Forms.Label();
            this.lblDeskCalendarTop1 = new System.Windows.Forms.Label();
            this.lblNew = new System.Windows.Forms.Label();
            this.txtAlbummiddle1 = new System.Windows.Forms.TextBox();
            this.txtAlbumtop1 = new System.Windows.Forms.TextBox();
            this.picAlbumHelper1 = new System.Windows.Forms.PictureBox();
            this.lblCurrentSelection1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.optSmall = new System.Windows.Forms.RadioButton();
            this.optMedium = new System.Windows.Forms.RadioButton();
            this.optPromo = new System.Windows.Forms.RadioButton();
            this.optLarge = new System.Windows.Forms.RadioButton();
            this.optWallCal = new System.Windows.Forms.RadioButton();
            this.optDeskCal = new System.Windows.Forms.RadioButton();
            this.optFoldedCard = new System.Windows.Forms.RadioButton();
            this.optPostCard = new System.Windows.Forms.RadioButton();
            this.gbAlbums = new System.Windows.Forms.GroupBox();
            this.gbCalendars = new System.Windows.Forms.GroupBox();
            this.gbCards = new System.Windows.Forms.GroupBox();
            this.lblCardsInfo1 = new System.Windows.Forms.Label();
            this.picDocument1 = new System.Windows.Forms.PictureBox();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.pnlPage = new System.Windows.Forms.Panel();
            this.txtDash11 = new System.Windows.Forms.TextBox();
            this.txtDash21 = new System.Windows.Forms.TextBox();
            this.txtDash31 = new System.Windows.Forms.TextBox();
            this.txtAlbumbottom2 = new System.Windows.Forms.TextBox();
            this.txtAlbummiddle2 = new System.Windows.Forms.TextBox();
            this.txtAlbumtop2 = new System.Windows.Forms.TextBox();
            this.picAlbumHelper2 = new System.Windows.Forms.PictureBox();
            this.lblCurrentSelection2 = new System.Windows.Forms.Label();
            this.picDocument2 = new System.Windows.Forms.PictureBox();
            this.lblType = new System.Windows.Forms.Label();
            this.gbPages = new System.Windows.Forms.GroupBox();
            this.txtPagesNote = new System.Windows.Forms.TextBox();
            this.opt30 = new System.Windows.Forms.RadioButton();
            this.opt40 = new System.Windows.Forms.RadioButton();
            this.opt50 = new System.Windows.Forms.RadioButton();
            this.opt60 = new System.Windows.Forms.RadioButton();
            this.opt70 = new System.Windows.Forms.RadioButton();
            this.opt80 = new System.Windows.Forms.RadioButton();
            this.opt100 = new System.Windows.Forms.RadioButton();
            this.opt120 = new System.Windows.Forms.RadioButton();
            this.pctLogo = new System.Windows.Forms.PictureBox();
            this.cmdBack = new System.Windows.Forms.Button();
            this.pnlCalendar = new System.Windows.Forms.Panel();
            this.lblWallCalendarMid2 = new System.Windows.Forms.Label();
            this.lblWallCalendarBot2 = new System.Windows.Forms.Label();
            this.lblWallCalendarTop2 = new System.Windows.Forms.Label();
            this.lblDeskCalendarBot2 = new System.Windows.Forms.Label();
            this.lblDeskCalendarTop2 = new System.Windows.Forms.Label();
            this.gbStartPeriod = new System.Windows.Forms.GroupBox();
            this.cboWeekStart = new System.Windows.Forms.ComboBox();
            this.cboMonth = new System.Windows.Forms.ComboBox();
            this.spnYear = new System.Windows.Forms.NumericUpDown();
            this.lblWeekStart = new System.Windows.Forms.Label();
            this.lblMonth = new System.Windows.Forms.Label();
            this.lblyear = new System.Windows.Forms.Label();
            this.lblCurrentSelection3 = new System.Windows.Forms.Label();
            this.picDocument3 = new System.Windows.Forms.PictureBox();
            this.lblCalendar = new System.Windows.Forms.Label();
            this.btnShowOnlineMovies = new System.Windows.Forms.Button();
            this.btnShowOnlinePrice = new System.Windows.Forms.Button();
            this.pnlBase = new System.Windows.Forms.Panel();
            this.pnlBaseTop = new System.Windows.Forms.Panel();
            this.pnlAlbumOptions = new System.Windows.Forms.Panel();
            this.lblPaperInPages = new System.Windows.Forms.Label();
            this.picPaper = new System.Windows.Forms.PictureBox();
            this.lblType2 = new System.Windows.Forms.Label();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.lblOptionPricePaper = new System.Windows.Forms.Label();
            this.lblPaperNotAvailable = new System.Windows.Forms.Label();
            this.lblPaperOptions = new System.Windows.Forms.Label();
            this.rdoPaperNo = new System.Windows.Forms.RadioButton();
            this.rdoPaperYes = new System.Windows.Forms.RadioButton();
            this.pnlCardPages = new System.Windows.Forms.Panel();
            this.lblCardsInfo3 = new System.Windows.Forms.Label();
            this.lblCurrentSelection4 = new System.Windows.Forms.Label();
            this.picDocument4 = new System.Windows.Forms.PictureBox();
            this.lblType3 = new System.Windows.Forms.Label();
            this.gbCardPages = new System.Windows.Forms.GroupBox();
            this.lblPostCardsNote = new System.Windows.Forms.Label();
            this.opt2Cards = new System.Windows.Forms.RadioButton();
            this.opt1Card = new System.Windows.Forms.RadioButton();
            this.opt4Cards = new System.Windows.Forms.RadioButton();
            this.opt10Cards = new System.Windows.Forms.RadioButton();
            this.opt20Cards = new System.Windows.Forms.RadioButton();
            this.pnlCardOrientation = new System.Windows.Forms.Panel();
            this.lblCardsInfo2 = new System.Windows.Forms.Label();
            this.lblCardOptions = new System.Windows.Forms.Label();
            this.picCardOrientation = new System.Windows.Forms.PictureBox();
            this.lblType4 = new System.Windows.Forms.Label();
            this.gbCardOrientation = new System.Windows.Forms.GroupBox();
            this.lblCardOrientation = new System.Windows.Forms.Label();
            this.rdoLandscape = new System.Windows.Forms.RadioButton();
            this.rdoPortrait = new System.Windows.Forms.RadioButton();
            this.pnlCoverCorners = new System.Windows.Forms.Panel();
            this.lblCoverCorners = new System.Windows.Forms.Label();
            this.lblCornersInfo = new System.Windows.Forms.Label();
            this.lblSScorner = new System.Windows.Forms.Label();
            this.lblRScorner = new System.Windows.Forms.Label();
            this.lblRGcorner = new System.Windows.Forms.Label();
            this.lblSGcorner = new System.Windows.Forms.Label();
            this.picCoverCorners = new System.Windows.Forms.PictureBox();
            this.lblType5 = new System.Windows.Forms.Label();
            this.gbCCOptions = new System.Windows.Forms.GroupBox();
            this.rdoNoCorners = new System.Windows.Forms.RadioButton();
            this.rdoSSilverCorners = new System.Windows.Forms.RadioButton();
            this.rdoRSilverCorners = new System.Windows.Forms.RadioButton();
            this.lblOptionPriceCorners = new System.Windows.Forms.Label();
            this.lblCornersOptions = new System.Windows.Forms.Label();
            this.rdoSGoldCorners = new System.Windows.Forms.RadioButton();
            this.rdoRGoldCorners = new System.Windows.Forms.RadioButton();
            this.pnlType.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlPage.SuspendLayout();
            this.gbPages.SuspendLayout();
            this.pnlCalendar.SuspendLayout();
            this.gbStartPeriod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnYear)).BeginInit();
            this.pnlBase.SuspendLayout();
            this.pnlAlbumOptions.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.pnlCardPages.SuspendLayout();
            this.gbCardPages.SuspendLayout();
            this.pnlCardOrientation.SuspendLayout();
            this.gbCardOrientation.SuspendLayout();
            this.pnlCoverCorners.SuspendLayout();
            this.gbCCOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlType
            // 
            this.pnlType.Controls.Add(this.lblWallCalendarMid1);
            this.pnlType.Controls.Add(this.txtDash12);
            this.pnlType.Controls.Add(this.txtDash22);
            this.pnlType.Controls.Add(this.txtDash32);
            this.pnlType.Controls.Add(this.txtAlbumbottom1);
            this.pnlType.Controls.Add(this.lblWallCalendarBot1);
            this.pnlType.Controls.Add(this.lblWallCalendarTop1);
            this.pnlType.Controls.Add(this.lblDeskCalendarBot1);
            this.pnlType.Controls.Add(this.lblDeskCalendarTop1);
            this.pnlType.Controls.Add(this.lblNew);
            this.pnlType.Controls.Add(this.txtAlbummiddle1);
            this.pnlType.Controls.Add(this.txtAlbumtop1);
            this.pnlType.Controls.Add(this.picAlbumHelper1);
            this.pnlType.Controls.Add(this.lblCurrentSelection1);
            this.pnlType.Controls.Add(this.panel1);
            this.pnlType.Controls.Add(this.lblCardsInfo1);
            this.pnlType.Controls.Add(this.picDocument1);
            this.pnlType.Location = new System.Drawing.Point(16, 68);
            this.pnlType.Name = "pnlType";
            this.pnlType.Size = new System.Drawing.Size(880, 344);
            this.pnlType.TabIndex = 1;
            // 
            // lblWallCalendarMid1
            // 
            this.lblWallCalendarMid1.Location = new System.Drawing.Point(240, 192);
            this.lblWallCalendarMid1.Name = "lblWallCalendarMid1";
            this.lblWallCalendarMid1.Size = new System.Drawing.Size(144, 64);
            this.lblWallCalendarMid1.TabIndex = 96;
            this.lblWallCalendarMid1.Text = "Personalize the days of your calendar.";
            this.lblWallCalendarMid1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWallCalendarMid1.Visible = false;
            // 
            // txtDash12
            // 
            this.txtDash12.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDash12.Location = new System.Drawing.Point(526, 224);
            this.txtDash12.Multiline = true;
            this.txtDash12.Name = "txtDash12";
            this.txtDash12.Size = new System.Drawing.Size(8, 40);
            this.txtDash12.TabIndex = 95;
            this.txtDash12.Text = "-";
            this.txtDash12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDash22
            // 
            this.txtDash22.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDash22.Location = new System.Drawing.Point(526, 272);
            this.txtDash22.Multiline = true;
            this.txtDash22.Name = "txtDash22";
            this.txtDash22.Size = new System.Drawing.Size(8, 24);
            this.txtDash22.TabIndex = 94;
            this.txtDash22.Text = "-";
            this.txtDash22.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDash32
            // 
            this.txtDash32.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDash32.Location = new System.Drawing.Point(526, 312);
            this.txtDash32.Multiline = true;
            this.txtDash32.Name = "txtDash32";
            this.txtDash32.Size = new System.Drawing.Size(8, 24);
            this.txtDash32.TabIndex = 93;
            this.txtDash32.Text = "-";
            this.txtDash32.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAlbumbottom1
            // 
            this.txtAlbumbottom1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAlbumbottom1.Location = new System.Drawing.Point(536, 312);
            this.txtAlbumbottom1.Multiline = true;
            this.txtAlbumbottom1.Name = "txtAlbumbottom1";
            this.txtAlbumbottom1.Size = new System.Drawing.Size(128, 24);
            this.txtAlbumbottom1.TabIndex = 88;
            this.txtAlbumbottom1.Text = "up to 1080 photos";
            // 
            // lblWallCalendarBot1
            // 
            this.lblWallCalendarBot1.Location = new System.Drawing.Point(240, 264);
            this.lblWallCalendarBot1.Name = "lblWallCalendarBot1";
            this.lblWallCalendarBot1.Size = new System.Drawing.Size(136, 56);
            this.lblWallCalendarBot1.TabIndex = 87;
            this.lblWallCalendarBot1.Text = "You can choose a starting month for your calendar.";
            this.lblWallCalendarBot1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWallCalendarBot1.Visible = false;
            // 
            // lblWallCalendarTop1
            // 
            this.lblWallCalendarTop1.Location = new System.Drawing.Point(240, 144);
            this.lblWallCalendarTop1.Name = "lblWallCalendarTop1";
            this.lblWallCalendarTop1.Size = new System.Drawing.Size(136, 40);
            this.lblWallCalendarTop1.TabIndex = 86;
            this.lblWallCalendarTop1.Text = "13 pages (33 x 25 cm) up to 80 photos.";
            this.lblWallCalendarTop1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWallCalendarTop1.Visible = false;
            // 
            // lblDeskCalendarBot1
            // 
            this.lblDeskCalendarBot1.Location = new System.Drawing.Point(256, 144);
            this.lblDeskCalendarBot1.Name = "lblDeskCalendarBot1";
            this.lblDeskCalendarBot1.Size = new System.Drawing.Size(296, 24);
            this.lblDeskCalendarBot1.TabIndex = 85;
            this.lblDeskCalendarBot1.Text = "You can choose a starting month for your calendar.";
            this.lblDeskCalendarBot1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDeskCalendarBot1.Visible = false;
            // 
            // lblDeskCalendarTop1
            // 
            this.lblDeskCalendarTop1.Location = new System.Drawing.Point(256, 110);
            this.lblDeskCalendarTop1.Name = "lblDeskCalendarTop1";
            this.lblDeskCalendarTop1.Size = new System.Drawing.Size(296, 24);
            this.lblDeskCalendarTop1.TabIndex = 84;
            this.lblDeskCalendarTop1.Text = "One picture for each month of the year.";
            this.lblDeskCalendarTop1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDeskCalendarTop1.Visible = false;
            // 
            // lblNew
            // 
            this.lblNew.AutoSize = true;
            this.lblNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNew.Location = new System.Drawing.Point(16, 16);
            this.lblNew.Name = "lblNew";
            this.lblNew.Size = new System.Drawing.Size(99, 18);
            this.lblNew.TabIndex = 8;
            this.lblNew.Text = "New Document";
            // 
            // txtAlbummiddle1
            // 
            this.txtAlbummiddle1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAlbummiddle1.Location = new System.Drawing.Point(536, 272);
            this.txtAlbummiddle1.Multiline = true;
            this.txtAlbummiddle1.Name = "txtAlbummiddle1";
            this.txtAlbummiddle1.Size = new System.Drawing.Size(128, 24);
            this.txtAlbummiddle1.TabIndex = 82;
            this.txtAlbummiddle1.Text = "in 30 to 120 pages";
            // 
            // txtAlbumtop1
            // 
            this.txtAlbumtop1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAlbumtop1.Location = new System.Drawing.Point(536, 224);
            this.txtAlbumtop1.Multiline = true;
            this.txtAlbumtop1.Name = "txtAlbumtop1";
            this.txtAlbumtop1.Size = new System.Drawing.Size(144, 40);
            this.txtAlbumtop1.TabIndex = 81;
            this.txtAlbumtop1.Text = "Covers in leather and linen 6 colors per type";
            // 
            // picAlbumHelper1
            // 
            this.picAlbumHelper1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picAlbumHelper1.BackgroundImage")));
            this.picAlbumHelper1.Location = new System.Drawing.Point(672, 200);
            this.picAlbumHelper1.Name = "picAlbumHelper1";
            this.picAlbumHelper1.Size = new System.Drawing.Size(216, 130);
            this.picAlbumHelper1.TabIndex = 83;
            this.picAlbumHelper1.TabStop = false;
            // 
            // lblCurrentSelection1
            // 
            this.lblCurrentSelection1.BackColor = System.Drawing.Color.Orange;
            this.lblCurrentSelection1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentSelection1.ForeColor = System.Drawing.SystemColors.Window;
            this.lblCurrentSelection1.Location = new System.Drawing.Point(224, 58);
            this.lblCurrentSelection1.Name = "lblCurrentSelection1";
            this.lblCurrentSelection1.Size = new System.Drawing.Size(144, 16);
            this.lblCurrentSelection1.TabIndex = 80;
            this.lblCurrentSelection1.Text = "Document";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.optSmall);
            this.panel1.Controls.Add(this.optMedium);
            this.panel1.Controls.Add(this.optPromo);
            this.panel1.Controls.Add(this.optLarge);
            this.panel1.Controls.Add(this.optWallCal);
            this.panel1.Controls.Add(this.optDeskCal);
            this.panel1.Controls.Add(this.optFoldedCard);
            this.panel1.Controls.Add(this.optPostCard);
            this.panel1.Controls.Add(this.gbAlbums);
            this.panel1.Controls.Add(this.gbCalendars);
            this.panel1.Controls.Add(this.gbCards);
            this.panel1.Location = new System.Drawing.Point(8, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(184, 296);
            this.panel1.TabIndex = 78;
            // 
            // optSmall
            // 
            this.optSmall.Checked = true;
            this.optSmall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optSmall.Location = new System.Drawing.Point(16, 24);
            this.optSmall.Name = "optSmall";
            this.optSmall.Size = new System.Drawing.Size(152, 24);
            this.optSmall.TabIndex = 10;
            this.optSmall.TabStop = true;
            this.optSmall.Tag = "1";
            this.optSmall.Text = "Small Album";
            this.optSmall.CheckedChanged += new System.EventHandler(this.optSmall_CheckedChanged);
            // 
            // optMedium
            // 
            this.optMedium.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optMedium.Location = new System.Drawing.Point(16, 48);
            this.optMedium.Name = "optMedium";
            this.optMedium.Size = new System.Drawing.Size(152, 20);
            this.optMedium.TabIndex = 11;
            this.optMedium.Tag = "2";
            this.optMedium.Text = "Medium Album";
            this.optMedium.CheckedChanged += new System.EventHandler(this.optMedium_CheckedChanged);
            // 
            // optPromo
            // 
            this.optPromo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optPromo.Location = new System.Drawing.Point(16, 96);
            this.optPromo.Name = "optPromo";
            this.optPromo.Size = new System.Drawing.Size(152, 20);
            this.optPromo.TabIndex = 16;
            this.optPromo.Tag = "6";
            this.optPromo.Text = "Promotional Album";
            this.optPromo.CheckedChanged += new System.EventHandler(this.optPromo_CheckedChanged);
            // 
            // optLarge
            // 
            this.optLarge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optLarge.Location = new System.Drawing.Point(16, 72);
            this.optLarge.Name = "optLarge";
            this.optLarge.Size = new System.Drawing.Size(152, 20);
            this.optLarge.TabIndex = 12;
            this.optLarge.Tag = "3";
            this.optLarge.Text = "Large Album";
            this.optLarge.CheckedChanged += new System.EventHandler(this.optLarge_CheckedChanged);
            // 
            // optWallCal
            // 
            this.optWallCal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optWallCal.Location = new System.Drawing.Point(16, 152);
            this.optWallCal.Name = "optWallCal";
            this.optWallCal.Size = new System.Drawing.Size(152, 20);
            this.optWallCal.TabIndex = 13;
            this.optWallCal.Tag = "4";
            this.optWallCal.Text = "Wall Calendar";
            this.optWallCal.CheckedChanged += new System.EventHandler(this.optWallCal_CheckedChanged);
            // 
            // optDeskCal
            // 
            this.optDeskCal.BackColor = System.Drawing.SystemColors.Window;
            this.optDeskCal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optDeskCal.Location = new System.Drawing.Point(16, 176);
            this.optDeskCal.Name = "optDeskCal";
            this.optDeskCal.Size = new System.Drawing.Size(152, 20);
            this.optDeskCal.TabIndex = 14;
            this.optDeskCal.Tag = "5";
            this.optDeskCal.Text = "Desk Calendar";
            this.optDeskCal.CheckedChanged += new System.EventHandler(this.optDeskCal_CheckedChanged);
            // 
            // optFoldedCard
            // 
            this.optFoldedCard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optFoldedCard.Location = new System.Drawing.Point(16, 256);
            this.optFoldedCard.Name = "optFoldedCard";
            this.optFoldedCard.Size = new System.Drawing.Size(152, 20);
            this.optFoldedCard.TabIndex = 15;
            this.optFoldedCard.Text = "Folded Card";
            this.optFoldedCard.CheckedChanged += new System.EventHandler(this.optFoldedCard_CheckedChanged);
            // 
            // optPostCard
            // 
            this.optPostCard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optPostCard.Location = new System.Drawing.Point(16, 232);
            this.optPostCard.Name = "optPostCard";
            this.optPostCard.Size = new System.Drawing.Size(152, 20);
            this.optPostCard.TabIndex = 17;
            this.optPostCard.Text = "Postcard";
            this.optPostCard.CheckedChanged += new System.EventHandler(this.optPostCard_CheckedChanged);
            // 
            // gbAlbums
            // 
            this.gbAlbums.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbAlbums.Location = new System.Drawing.Point(8, 8);
            this.gbAlbums.Name = "gbAlbums";
            this.gbAlbums.Size = new System.Drawing.Size(168, 120);
            this.gbAlbums.TabIndex = 18;
            this.gbAlbums.TabStop = false;
            this.gbAlbums.Text = "Albums";
            // 
            // gbCalendars
            // 
            this.gbCalendars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCalendars.Location = new System.Drawing.Point(8, 136);
            this.gbCalendars.Name = "gbCalendars";
            this.gbCalendars.Size = new System.Drawing.Size(168, 72);
            this.gbCalendars.TabIndex = 19;
            this.gbCalendars.TabStop = false;
            this.gbCalendars.Text = "Calendars";
            // 
            // gbCards
            // 
            this.gbCards.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCards.Location = new System.Drawing.Point(8, 216);
            this.gbCards.Name = "gbCards";
            this.gbCards.Size = new System.Drawing.Size(168, 72);
            this.gbCards.TabIndex = 20;
            this.gbCards.TabStop = false;
            this.gbCards.Text = "Cards";
            // 
            // lblCardsInfo1
            // 
            this.lblCardsInfo1.BackColor = System.Drawing.Color.Transparent;
            this.lblCardsInfo1.Location = new System.Drawing.Point(232, 96);
            this.lblCardsInfo1.Name = "lblCardsInfo1";
            this.lblCardsInfo1.Size = new System.Drawing.Size(240, 240);
            this.lblCardsInfo1.TabIndex = 97;
            this.lblCardsInfo1.Text = "Cards come in sets of 10.";
            this.lblCardsInfo1.Visible = false;
            // 
            // picDocument1
            // 
            this.picDocument1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picDocument1.BackgroundImage")));
            this.picDocument1.Location = new System.Drawing.Point(216, 8);
            this.picDocument1.Name = "picDocument1";
            this.picDocument1.Size = new System.Drawing.Size(648, 330);
            this.picDocument1.TabIndex = 79;
            this.picDocument1.TabStop = false;
            // 
            // cmdOk
            // 
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(168, 432);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(120, 24);
            this.cmdOk.TabIndex = 30;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNext.Location = new System.Drawing.Point(168, 432);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(120, 24);
            this.cmdNext.TabIndex = 31;
            this.cmdNext.Text = "Next";
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // pnlPage
            // 
            this.pnlPage.Controls.Add(this.txtDash11);
            this.pnlPage.Controls.Add(this.txtDash21);
            this.pnlPage.Controls.Add(this.txtDash31);
            this.pnlPage.Controls.Add(this.txtAlbumbottom2);
            this.pnlPage.Controls.Add(this.txtAlbummiddle2);
            this.pnlPage.Controls.Add(this.txtAlbumtop2);
            this.pnlPage.Controls.Add(this.picAlbumHelper2);
            this.pnlPage.Controls.Add(this.lblCurrentSelection2);
            this.pnlPage.Controls.Add(this.picDocument2);
            this.pnlPage.Controls.Add(this.lblType);
            this.pnlPage.Controls.Add(this.gbPages);
            this.pnlPage.Location = new System.Drawing.Point(16, 68);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Size = new System.Drawing.Size(880, 344);
            this.pnlPage.TabIndex = 10;
            this.pnlPage.Visible = false;
            // 
            // txtDash11
            // 
            this.txtDash11.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDash11.Location = new System.Drawing.Point(526, 224);
            this.txtDash11.Multiline = true;
            this.txtDash11.Name = "txtDash11";
            this.txtDash11.Size = new System.Drawing.Size(8, 40);
            this.txtDash11.TabIndex = 92;
            this.txtDash11.Text = "-";
            this.txtDash11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDash21
            // 
            this.txtDash21.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDash21.Location = new System.Drawing.Point(526, 272);
            this.txtDash21.Multiline = true;
            this.txtDash21.Name = "txtDash21";
            this.txtDash21.Size = new System.Drawing.Size(8, 24);
            this.txtDash21.TabIndex = 91;
            this.txtDash21.Text = "-";
            this.txtDash21.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDash31
            // 
            this.txtDash31.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDash31.Location = new System.Drawing.Point(526, 312);
            this.txtDash31.Multiline = true;
            this.txtDash31.Name = "txtDash31";
            this.txtDash31.Size = new System.Drawing.Size(8, 24);
            this.txtDash31.TabIndex = 90;
            this.txtDash31.Text = "-";
            this.txtDash31.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAlbumbottom2
            // 
            this.txtAlbumbottom2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAlbumbottom2.Location = new System.Drawing.Point(536, 312);
            this.txtAlbumbottom2.Multiline = true;
            this.txtAlbumbottom2.Name = "txtAlbumbottom2";
            this.txtAlbumbottom2.Size = new System.Drawing.Size(128, 24);
            this.txtAlbumbottom2.TabIndex = 89;
            this.txtAlbumbottom2.Text = "up to 1080 photos";
            // 
            // txtAlbummiddle2
            // 
            this.txtAlbummiddle2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAlbummiddle2.Location = new System.Drawing.Point(536, 272);
            this.txtAlbummiddle2.Multiline = true;
            this.txtAlbummiddle2.Name = "txtAlbummiddle2";
            this.txtAlbummiddle2.Size = new System.Drawing.Size(128, 24);
            this.txtAlbummiddle2.TabIndex = 87;
            this.txtAlbummiddle2.Text = "in 30 to 120 pages";
            // 
            // txtAlbumtop2
            // 
            this.txtAlbumtop2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAlbumtop2.Location = new System.Drawing.Point(536, 224);
            this.txtAlbumtop2.Multiline = true;
            this.txtAlbumtop2.Name = "txtAlbumtop2";
            this.txtAlbumtop2.Size = new System.Drawing.Size(144, 40);
            this.txtAlbumtop2.TabIndex = 86;
            this.txtAlbumtop2.Text = "Covers in leather and linen 6 colors per type";
            // 
            // picAlbumHelper2
            // 
            this.picAlbumHelper2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picAlbumHelper2.BackgroundImage")));
            this.picAlbumHelper2.Location = new System.Drawing.Point(672, 200);
            this.picAlbumHelper2.Name = "picAlbumHelper2";
            this.picAlbumHelper2.Size = new System.Drawing.Size(216, 130);
            this.picAlbumHelper2.TabIndex = 88;
            this.picAlbumHelper2.TabStop = false;
            // 
            // lblCurrentSelection2
            // 
            this.lblCurrentSelection2.BackColor = System.Drawing.Color.Orange;
            this.lblCurrentSelection2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentSelection2.ForeColor = System.Drawing.SystemColors.Window;
            this.lblCurrentSelection2.Location = new System.Drawing.Point(224, 58);
            this.lblCurrentSelection2.Name = "lblCurrentSelection2";
            this.lblCurrentSelection2.Size = new System.Drawing.Size(144, 16);
            this.lblCurrentSelection2.TabIndex = 85;
            this.lblCurrentSelection2.Text = "Document";
            this.lblCurrentSelection2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picDocument2
            // 
            this.picDocument2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picDocument2.BackgroundImage")));
            this.picDocument2.Location = new System.Drawing.Point(216, 8);
            this.picDocument2.Name = "picDocument2";
            this.picDocument2.Size = new System.Drawing.Size(648, 330);
            this.picDocument2.TabIndex = 84;
            this.picDocument2.TabStop = false;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType.Location = new System.Drawing.Point(16, 16);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(36, 18);
            this.lblType.TabIndex = 8;
            this.lblType.Text = "Type";
            // 
            // gbPages
            // 
            this.gbPages.Controls.Add(this.txtPagesNote);
            this.gbPages.Controls.Add(this.opt30);
            this.gbPages.Controls.Add(this.opt40);
            this.gbPages.Controls.Add(this.opt50);
            this.gbPages.Controls.Add(this.opt60);
            this.gbPages.Controls.Add(this.opt70);
            this.gbPages.Controls.Add(this.opt80);
            this.gbPages.Controls.Add(this.opt100);
            this.gbPages.Controls.Add(this.opt120);
            this.gbPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbPages.Location = new System.Drawing.Point(8, 48);
            this.gbPages.Name = "gbPages";
            this.gbPages.Size = new System.Drawing.Size(184, 288);
            this.gbPages.TabIndex = 83;
            this.gbPages.TabStop = false;
            this.gbPages.Text = "Pages";
            // 
            // txtPagesNote
            // 
            this.txtPagesNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPagesNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPagesNote.Location = new System.Drawing.Point(8, 208);
            this.txtPagesNote.Multiline = true;
            this.txtPagesNote.Name = "txtPagesNote";
            this.txtPagesNote.Size = new System.Drawing.Size(168, 72);
            this.txtPagesNote.TabIndex = 17;
            this.txtPagesNote.Text = "NB: You can increase or reduce the number of pages of your album during the creat" +
                "ion. ";
            // 
            // opt30
            // 
            this.opt30.BackColor = System.Drawing.SystemColors.Window;
            this.opt30.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt30.Location = new System.Drawing.Point(16, 16);
            this.opt30.Name = "opt30";
            this.opt30.Size = new System.Drawing.Size(152, 20);
            this.opt30.TabIndex = 9;
            this.opt30.Tag = "30";
            this.opt30.Text = "30 Pages";
            // 
            // opt40
            // 
            this.opt40.BackColor = System.Drawing.SystemColors.Window;
            this.opt40.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt40.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt40.Location = new System.Drawing.Point(16, 40);
            this.opt40.Name = "opt40";
            this.opt40.Size = new System.Drawing.Size(152, 20);
            this.opt40.TabIndex = 10;
            this.opt40.Tag = "40";
            this.opt40.Text = "40 Pages";
            // 
            // opt50
            // 
            this.opt50.BackColor = System.Drawing.SystemColors.Window;
            this.opt50.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt50.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt50.Location = new System.Drawing.Point(16, 64);
            this.opt50.Name = "opt50";
            this.opt50.Size = new System.Drawing.Size(152, 20);
            this.opt50.TabIndex = 11;
            this.opt50.Tag = "50";
            this.opt50.Text = "50 Pages";
            // 
            // opt60
            // 
            this.opt60.BackColor = System.Drawing.SystemColors.Window;
            this.opt60.Checked = true;
            this.opt60.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt60.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt60.Location = new System.Drawing.Point(16, 88);
            this.opt60.Name = "opt60";
            this.opt60.Size = new System.Drawing.Size(152, 20);
            this.opt60.TabIndex = 12;
            this.opt60.TabStop = true;
            this.opt60.Tag = "60";
            this.opt60.Text = "60 Pages";
            // 
            // opt70
            // 
            this.opt70.BackColor = System.Drawing.SystemColors.Window;
            this.opt70.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt70.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt70.Location = new System.Drawing.Point(16, 112);
            this.opt70.Name = "opt70";
            this.opt70.Size = new System.Drawing.Size(152, 20);
            this.opt70.TabIndex = 13;
            this.opt70.Tag = "70";
            this.opt70.Text = "70 Pages";
            // 
            // opt80
            // 
            this.opt80.BackColor = System.Drawing.SystemColors.Window;
            this.opt80.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt80.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt80.Location = new System.Drawing.Point(16, 136);
            this.opt80.Name = "opt80";
            this.opt80.Size = new System.Drawing.Size(152, 20);
            this.opt80.TabIndex = 14;
            this.opt80.Tag = "80";
            this.opt80.Text = "80 Pages";
            // 
            // opt100
            // 
            this.opt100.BackColor = System.Drawing.SystemColors.Window;
            this.opt100.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt100.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt100.Location = new System.Drawing.Point(16, 160);
            this.opt100.Name = "opt100";
            this.opt100.Size = new System.Drawing.Size(152, 20);
            this.opt100.TabIndex = 15;
            this.opt100.Tag = "100";
            this.opt100.Text = "100 Pages";
            // 
            // opt120
            // 
            this.opt120.BackColor = System.Drawing.SystemColors.Window;
            this.opt120.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt120.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt120.Location = new System.Drawing.Point(16, 184);
            this.opt120.Name = "opt120";
            this.opt120.Size = new System.Drawing.Size(152, 20);
            this.opt120.TabIndex = 16;
            this.opt120.Tag = "120";
            this.opt120.Text = "120 Pages";
            // 
            // pctLogo
            // 
            this.pctLogo.Location = new System.Drawing.Point(0, 0);
            this.pctLogo.Name = "pctLogo";
            this.pctLogo.Size = new System.Drawing.Size(904, 56);
            this.pctLogo.TabIndex = 53;
            this.pctLogo.TabStop = false;
            // 
            // cmdBack
            // 
            this.cmdBack.BackColor = System.Drawing.SystemColors.Control;
            this.cmdBack.Location = new System.Drawing.Point(32, 432);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Size = new System.Drawing.Size(120, 24);
            this.cmdBack.TabIndex = 7;
            this.cmdBack.Text = "Back";
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // pnlCalendar
            // 
            this.pnlCalendar.Controls.Add(this.lblWallCalendarMid2);
            this.pnlCalendar.Controls.Add(this.lblWallCalendarBot2);
            this.pnlCalendar.Controls.Add(this.lblWallCalendarTop2);
            this.pnlCalendar.Controls.Add(this.lblDeskCalendarBot2);
            this.pnlCalendar.Controls.Add(this.lblDeskCalendarTop2);
            this.pnlCalendar.Controls.Add(this.gbStartPeriod);
            this.pnlCalendar.Controls.Add(this.lblCurrentSelection3);
            this.pnlCalendar.Controls.Add(this.picDocument3);
            this.pnlCalendar.Controls.Add(this.lblCalendar);
            this.pnlCalendar.Location = new System.Drawing.Point(16, 68);
            this.pnlCalendar.Name = "pnlCalendar";
            this.pnlCalendar.Size = new System.Drawing.Size(880, 344);
            this.pnlCalendar.TabIndex = 34;
            this.pnlCalendar.Visible = false;
            // 
            // lblWallCalendarMid2
            // 
            this.lblWallCalendarMid2.Location = new System.Drawing.Point(240, 192);
            this.lblWallCalendarMid2.Name = "lblWallCalendarMid2";
            this.lblWallCalendarMid2.Size = new System.Drawing.Size(144, 64);
            this.lblWallCalendarMid2.TabIndex = 71;
            this.lblWallCalendarMid2.Text = "Personalize the days of your calendar.";
            this.lblWallCalendarMid2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWallCalendarMid2.Visible = false;
            // 
            // lblWallCalendarBot2
            // 
            this.lblWallCalendarBot2.Location = new System.Drawing.Point(240, 264);
            this.lblWallCalendarBot2.Name = "lblWallCalendarBot2";
            this.lblWallCalendarBot2.Size = new System.Drawing.Size(136, 56);
            this.lblWallCalendarBot2.TabIndex = 70;
            this.lblWallCalendarBot2.Text = "You can choose a starting month for your calendar.";
            this.lblWallCalendarBot2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWallCalendarBot2.Visible = false;
            // 
            // lblWallCalendarTop2
            // 
            this.lblWallCalendarTop2.Location = new System.Drawing.Point(240, 144);
            this.lblWallCalendarTop2.Name = "lblWallCalendarTop2";
            this.lblWallCalendarTop2.Size = new System.Drawing.Size(136, 40);
            this.lblWallCalendarTop2.TabIndex = 69;
            this.lblWallCalendarTop2.Text = "13 pages (33 x 25 cm) up to 80 photos.";
            this.lblWallCalendarTop2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWallCalendarTop2.Visible = false;
            // 
            // lblDeskCalendarBot2
            // 
            this.lblDeskCalendarBot2.Location = new System.Drawing.Point(256, 144);
            this.lblDeskCalendarBot2.Name = "lblDeskCalendarBot2";
            this.lblDeskCalendarBot2.Size = new System.Drawing.Size(296, 24);
            this.lblDeskCalendarBot2.TabIndex = 68;
            this.lblDeskCalendarBot2.Text = "You can choose a starting month for your calendar.";
            this.lblDeskCalendarBot2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDeskCalendarBot2.Visible = false;
            // 
            // lblDeskCalendarTop2
            // 
            this.lblDeskCalendarTop2.Location = new System.Drawing.Point(256, 110);
            this.lblDeskCalendarTop2.Name = "lblDeskCalendarTop2";
            this.lblDeskCalendarTop2.Size = new System.Drawing.Size(296, 24);
            this.lblDeskCalendarTop2.TabIndex = 67;
            this.lblDeskCalendarTop2.Text = "One picture for each month of the year.";
            this.lblDeskCalendarTop2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDeskCalendarTop2.Visible = false;
            // 
            // gbStartPeriod
            // 
            this.gbStartPeriod.Controls.Add(this.cboWeekStart);
            this.gbStartPeriod.Controls.Add(this.cboMonth);
            this.gbStartPeriod.Controls.Add(this.spnYear);
            this.gbStartPeriod.Controls.Add(this.lblWeekStart);
            this.gbStartPeriod.Controls.Add(this.lblMonth);
            this.gbStartPeriod.Controls.Add(this.lblyear);
            this.gbStartPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbStartPeriod.Location = new System.Drawing.Point(8, 48);
            this.gbStartPeriod.Name = "gbStartPeriod";
            this.gbStartPeriod.Size = new System.Drawing.Size(184, 288);
            this.gbStartPeriod.TabIndex = 66;
            this.gbStartPeriod.TabStop = false;
            this.gbStartPeriod.Text = "Starting Period";
            // 
            // cboWeekStart
            // 
            this.cboWeekStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWeekStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboWeekStart.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.cboWeekStart.Location = new System.Drawing.Point(40, 160);
            this.cboWeekStart.Name = "cboWeekStart";
            this.cboWeekStart.Size = new System.Drawing.Size(96, 21);
            this.cboWeekStart.TabIndex = 72;
            // 
            // cboMonth
            // 
            this.cboMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMonth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMonth.Items.AddRange(new object[] {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"});
            this.cboMonth.Location = new System.Drawing.Point(40, 104);
            this.cboMonth.Name = "cboMonth";
            this.cboMonth.Size = new System.Drawing.Size(96, 21);
            this.cboMonth.TabIndex = 71;
            // 
            // spnYear
            // 
            this.spnYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.spnYear.Location = new System.Drawing.Point(40, 48);
            this.spnYear.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.spnYear.Minimum = new decimal(new int[] {
            1900,
            0,
            0,
            0});
            this.spnYear.Name = "spnYear";
            this.spnYear.ReadOnly = true;
            this.spnYear.Size = new System.Drawing.Size(96, 20);
            this.spnYear.TabIndex = 70;
            this.spnYear.Value = new decimal(new int[] {
            2005,
            0,
            0,
            0});
            // 
            // lblWeekStart
            // 
            this.lblWeekStart.AutoSize = true;
            this.lblWeekStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWeekStart.Location = new System.Drawing.Point(24, 144);
            this.lblWeekStart.Name = "lblWeekStart";
            this.lblWeekStart.Size = new System.Drawing.Size(24, 16);
            this.lblWeekStart.TabIndex = 68;
            this.lblWeekStart.Text = "Day";
            // 
            // lblMonth
            // 
            this.lblMonth.AutoSize = true;
            this.lblMonth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonth.Location = new System.Drawing.Point(24, 88);
            this.lblMonth.Name = "lblMonth";
            this.lblMonth.Size = new System.Drawing.Size(36, 16);
            this.lblMonth.TabIndex = 69;
            this.lblMonth.Text = "Month";
            // 
            // lblyear
            // 
            this.lblyear.AutoSize = true;
            this.lblyear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblyear.Location = new System.Drawing.Point(24, 32);
            this.lblyear.Name = "lblyear";
            this.lblyear.Size = new System.Drawing.Size(28, 16);
            this.lblyear.TabIndex = 67;
            this.lblyear.Text = "Year";
            // 
            // lblCurrentSelection3
            // 
            this.lblCurrentSelection3.BackColor = System.Drawing.Color.Orange;
            this.lblCurrentSelection3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentSelection3.ForeColor = System.Drawing.SystemColors.Window;
            this.lblCurrentSelection3.Location = new System.Drawing.Point(224, 58);
            this.lblCurrentSelection3.Name = "lblCurrentSelection3";
            this.lblCurrentSelection3.Size = new System.Drawing.Size(144, 16);
            this.lblCurrentSelection3.TabIndex = 65;
            this.lblCurrentSelection3.Text = "Document";
            // 
            // picDocument3
            // 
            this.picDocument3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picDocument3.BackgroundImage")));
            this.picDocument3.Location = new System.Drawing.Point(216, 8);
            this.picDocument3.Name = "picDocument3";
            this.picDocument3.Size = new System.Drawing.Size(648, 330);
            this.picDocument3.TabIndex = 64;
            this.picDocument3.TabStop = false;
            // 
            // lblCalendar
            // 
            this.lblCalendar.AutoSize = true;
            this.lblCalendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalendar.Location = new System.Drawing.Point(16, 16);
            this.lblCalendar.Name = "lblCalendar";
            this.lblCalendar.Size = new System.Drawing.Size(61, 18);
            this.lblCalendar.TabIndex = 8;
            this.lblCalendar.Text = "Calendar";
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
            this.btnShowOnlineMovies.TabIndex = 20;
            this.btnShowOnlineMovies.Text = "Watch Instructional Movies";
            this.btnShowOnlineMovies.Click += new System.EventHandler(this.btnShowOnlineMovies_Click);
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
            this.btnShowOnlinePrice.TabIndex = 19;
            this.btnShowOnlinePrice.Text = "Pricing";
            this.btnShowOnlinePrice.Click += new System.EventHandler(this.btnShowOnlinePrice_Click);
            // 
            // pnlBase
            // 
            this.pnlBase.BackColor = System.Drawing.Color.Orange;
            this.pnlBase.Controls.Add(this.pnlBaseTop);
            this.pnlBase.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBase.Location = new System.Drawing.Point(0, 414);
            this.pnlBase.Name = "pnlBase";
            this.pnlBase.Size = new System.Drawing.Size(898, 58);
            this.pnlBase.TabIndex = 54;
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
            // pnlAlbumOptions
            // 
            this.pnlAlbumOptions.Controls.Add(this.lblPaperInPages);
            this.pnlAlbumOptions.Controls.Add(this.picPaper);
            this.pnlAlbumOptions.Controls.Add(this.lblType2);
            this.pnlAlbumOptions.Controls.Add(this.gbOptions);
            this.pnlAlbumOptions.Location = new System.Drawing.Point(16, 68);
            this.pnlAlbumOptions.Name = "pnlAlbumOptions";
            this.pnlAlbumOptions.Size = new System.Drawing.Size(880, 344);
            this.pnlAlbumOptions.TabIndex = 55;
            this.pnlAlbumOptions.Visible = false;
            // 
            // lblPaperInPages
            // 
            this.lblPaperInPages.BackColor = System.Drawing.Color.Orange;
            this.lblPaperInPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPaperInPages.ForeColor = System.Drawing.SystemColors.Window;
            this.lblPaperInPages.Location = new System.Drawing.Point(224, 58);
            this.lblPaperInPages.Name = "lblPaperInPages";
            this.lblPaperInPages.Size = new System.Drawing.Size(280, 16);
            this.lblPaperInPages.TabIndex = 85;
            this.lblPaperInPages.Text = "Paper Between Pages";
            this.lblPaperInPages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picPaper
            // 
            this.picPaper.Image = ((System.Drawing.Image)(resources.GetObject("picPaper.Image")));
            this.picPaper.Location = new System.Drawing.Point(216, 56);
            this.picPaper.Name = "picPaper";
            this.picPaper.Size = new System.Drawing.Size(648, 280);
            this.picPaper.TabIndex = 84;
            this.picPaper.TabStop = false;
            // 
            // lblType2
            // 
            this.lblType2.AutoSize = true;
            this.lblType2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType2.Location = new System.Drawing.Point(16, 16);
            this.lblType2.Name = "lblType2";
            this.lblType2.Size = new System.Drawing.Size(36, 18);
            this.lblType2.TabIndex = 8;
            this.lblType2.Text = "Type";
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.lblOptionPricePaper);
            this.gbOptions.Controls.Add(this.lblPaperNotAvailable);
            this.gbOptions.Controls.Add(this.lblPaperOptions);
            this.gbOptions.Controls.Add(this.rdoPaperNo);
            this.gbOptions.Controls.Add(this.rdoPaperYes);
            this.gbOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbOptions.Location = new System.Drawing.Point(8, 48);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new System.Drawing.Size(184, 288);
            this.gbOptions.TabIndex = 83;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Options";
            // 
            // lblOptionPricePaper
            // 
            this.lblOptionPricePaper.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOptionPricePaper.Location = new System.Drawing.Point(16, 88);
            this.lblOptionPricePaper.Name = "lblOptionPricePaper";
            this.lblOptionPricePaper.Size = new System.Drawing.Size(128, 40);
            this.lblOptionPricePaper.TabIndex = 22;
            this.lblOptionPricePaper.Text = "The price for this option =";
            // 
            // lblPaperNotAvailable
            // 
            this.lblPaperNotAvailable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPaperNotAvailable.Location = new System.Drawing.Point(16, 184);
            this.lblPaperNotAvailable.Name = "lblPaperNotAvailable";
            this.lblPaperNotAvailable.Size = new System.Drawing.Size(152, 88);
            this.lblPaperNotAvailable.TabIndex = 21;
            this.lblPaperNotAvailable.Text = "Paper not available for cardboard covers.";
            // 
            // lblPaperOptions
            // 
            this.lblPaperOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPaperOptions.Location = new System.Drawing.Point(16, 24);
            this.lblPaperOptions.Name = "lblPaperOptions";
            this.lblPaperOptions.Size = new System.Drawing.Size(152, 56);
            this.lblPaperOptions.TabIndex = 20;
            this.lblPaperOptions.Text = "Have tissue paper placed between album pages like old time albums.";
            this.lblPaperOptions.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // rdoPaperNo
            // 
            this.rdoPaperNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoPaperNo.Location = new System.Drawing.Point(24, 160);
            this.rdoPaperNo.Name = "rdoPaperNo";
            this.rdoPaperNo.Size = new System.Drawing.Size(72, 16);
            this.rdoPaperNo.TabIndex = 19;
            this.rdoPaperNo.Text = "No";
            // 
            // rdoPaperYes
            // 
            this.rdoPaperYes.Checked = true;
            this.rdoPaperYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoPaperYes.Location = new System.Drawing.Point(24, 136);
            this.rdoPaperYes.Name = "rdoPaperYes";
            this.rdoPaperYes.Size = new System.Drawing.Size(72, 16);
            this.rdoPaperYes.TabIndex = 18;
            this.rdoPaperYes.TabStop = true;
            this.rdoPaperYes.Text = "Yes";
            // 
            // pnlCardPages
            // 
            this.pnlCardPages.Controls.Add(this.lblCardsInfo3);
            this.pnlCardPages.Controls.Add(this.lblCurrentSelection4);
            this.pnlCardPages.Controls.Add(this.picDocument4);
            this.pnlCardPages.Controls.Add(this.lblType3);
            this.pnlCardPages.Controls.Add(this.gbCardPages);
            this.pnlCardPages.Location = new System.Drawing.Point(16, 68);
            this.pnlCardPages.Name = "pnlCardPages";
            this.pnlCardPages.Size = new System.Drawing.Size(880, 344);
            this.pnlCardPages.TabIndex = 56;
            this.pnlCardPages.Visible = false;
            // 
            // lblCardsInfo3
            // 
            this.lblCardsInfo3.BackColor = System.Drawing.Color.Transparent;
            this.lblCardsInfo3.Location = new System.Drawing.Point(232, 96);
            this.lblCardsInfo3.Name = "lblCardsInfo3";
            this.lblCardsInfo3.Size = new System.Drawing.Size(240, 240);
            this.lblCardsInfo3.TabIndex = 99;
            this.lblCardsInfo3.Text = "Cards come in sets of 10.";
            // 
            // lblCurrentSelection4
            // 
            this.lblCurrentSelection4.BackColor = System.Drawing.Color.Orange;
            this.lblCurrentSelection4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentSelection4.ForeColor = System.Drawing.SystemColors.Window;
            this.lblCurrentSelection4.Location = new System.Drawing.Point(224, 58);
            this.lblCurrentSelection4.Name = "lblCurrentSelection4";
            this.lblCurrentSelection4.Size = new System.Drawing.Size(144, 16);
            this.lblCurrentSelection4.TabIndex = 85;
            this.lblCurrentSelection4.Text = "Document";
            this.lblCurrentSelection4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picDocument4
            // 
            this.picDocument4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picDocument4.BackgroundImage")));
            this.picDocument4.Location = new System.Drawing.Point(216, 8);
            this.picDocument4.Name = "picDocument4";
            this.picDocument4.Size = new System.Drawing.Size(648, 330);
            this.picDocument4.TabIndex = 84;
            this.picDocument4.TabStop = false;
            // 
            // lblType3
            // 
            this.lblType3.AutoSize = true;
            this.lblType3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType3.Location = new System.Drawing.Point(16, 16);
            this.lblType3.Name = "lblType3";
            this.lblType3.Size = new System.Drawing.Size(36, 18);
            this.lblType3.TabIndex = 8;
            this.lblType3.Text = "Type";
            // 
            // gbCardPages
            // 
            this.gbCardPages.Controls.Add(this.lblPostCardsNote);
            this.gbCardPages.Controls.Add(this.opt2Cards);
            this.gbCardPages.Controls.Add(this.opt1Card);
            this.gbCardPages.Controls.Add(this.opt4Cards);
            this.gbCardPages.Controls.Add(this.opt10Cards);
            this.gbCardPages.Controls.Add(this.opt20Cards);
            this.gbCardPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCardPages.Location = new System.Drawing.Point(8, 48);
            this.gbCardPages.Name = "gbCardPages";
            this.gbCardPages.Size = new System.Drawing.Size(184, 288);
            this.gbCardPages.TabIndex = 83;
            this.gbCardPages.TabStop = false;
            this.gbCardPages.Text = "Cards";
            // 
            // lblPostCardsNote
            // 
            this.lblPostCardsNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPostCardsNote.Location = new System.Drawing.Point(16, 16);
            this.lblPostCardsNote.Name = "lblPostCardsNote";
            this.lblPostCardsNote.Size = new System.Drawing.Size(152, 80);
            this.lblPostCardsNote.TabIndex = 24;
            this.lblPostCardsNote.Text = "Postcards come in sets of 20.";
            this.lblPostCardsNote.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // opt2Cards
            // 
            this.opt2Cards.BackColor = System.Drawing.SystemColors.Window;
            this.opt2Cards.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt2Cards.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt2Cards.Location = new System.Drawing.Point(16, 136);
            this.opt2Cards.Name = "opt2Cards";
            this.opt2Cards.Size = new System.Drawing.Size(152, 28);
            this.opt2Cards.TabIndex = 23;
            this.opt2Cards.Tag = "30";
            this.opt2Cards.Text = "2 Cards";
            // 
            // opt1Card
            // 
            this.opt1Card.BackColor = System.Drawing.SystemColors.Window;
            this.opt1Card.Checked = true;
            this.opt1Card.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt1Card.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt1Card.Location = new System.Drawing.Point(16, 104);
            this.opt1Card.Name = "opt1Card";
            this.opt1Card.Size = new System.Drawing.Size(152, 28);
            this.opt1Card.TabIndex = 22;
            this.opt1Card.TabStop = true;
            this.opt1Card.Tag = "30";
            this.opt1Card.Text = "1 Card";
            // 
            // opt4Cards
            // 
            this.opt4Cards.BackColor = System.Drawing.SystemColors.Window;
            this.opt4Cards.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt4Cards.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt4Cards.Location = new System.Drawing.Point(16, 168);
            this.opt4Cards.Name = "opt4Cards";
            this.opt4Cards.Size = new System.Drawing.Size(152, 28);
            this.opt4Cards.TabIndex = 9;
            this.opt4Cards.Tag = "30";
            this.opt4Cards.Text = "4 Cards";
            // 
            // opt10Cards
            // 
            this.opt10Cards.BackColor = System.Drawing.SystemColors.Window;
            this.opt10Cards.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt10Cards.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt10Cards.Location = new System.Drawing.Point(16, 200);
            this.opt10Cards.Name = "opt10Cards";
            this.opt10Cards.Size = new System.Drawing.Size(152, 28);
            this.opt10Cards.TabIndex = 10;
            this.opt10Cards.Tag = "40";
            this.opt10Cards.Text = "10 Cards";
            // 
            // opt20Cards
            // 
            this.opt20Cards.BackColor = System.Drawing.SystemColors.Window;
            this.opt20Cards.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.opt20Cards.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opt20Cards.Location = new System.Drawing.Point(16, 232);
            this.opt20Cards.Name = "opt20Cards";
            this.opt20Cards.Size = new System.Drawing.Size(152, 28);
            this.opt20Cards.TabIndex = 11;
            this.opt20Cards.Tag = "50";
            this.opt20Cards.Text = "20 Cards";
            // 
            // pnlCardOrientation
            // 
            this.pnlCardOrientation.Controls.Add(this.lblCardsInfo2);
            this.pnlCardOrientation.Controls.Add(this.lblCardOptions);
            this.pnlCardOrientation.Controls.Add(this.picCardOrientation);
            this.pnlCardOrientation.Controls.Add(this.lblType4);
            this.pnlCardOrientation.Controls.Add(this.gbCardOrientation);
            this.pnlCardOrientation.Location = new System.Drawing.Point(16, 68);
            this.pnlCardOrientation.Name = "pnlCardOrientation";
            this.pnlCardOrientation.Size = new System.Drawing.Size(880, 344);
            this.pnlCardOrientation.TabIndex = 57;
            this.pnlCardOrientation.Visible = false;
            // 
            // lblCardsInfo2
            // 
            this.lblCardsInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lblCardsInfo2.Location = new System.Drawing.Point(232, 96);
            this.lblCardsInfo2.Name = "lblCardsInfo2";
            this.lblCardsInfo2.Size = new System.Drawing.Size(240, 240);
            this.lblCardsInfo2.TabIndex = 98;
            this.lblCardsInfo2.Text = "Cards come in sets of 10.";
            // 
            // lblCardOptions
            // 
            this.lblCardOptions.BackColor = System.Drawing.Color.Orange;
            this.lblCardOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCardOptions.ForeColor = System.Drawing.SystemColors.Window;
            this.lblCardOptions.Location = new System.Drawing.Point(224, 58);
            this.lblCardOptions.Name = "lblCardOptions";
            this.lblCardOptions.Size = new System.Drawing.Size(280, 16);
            this.lblCardOptions.TabIndex = 85;
            this.lblCardOptions.Text = "Card Orientation";
            this.lblCardOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picCardOrientation
            // 
            this.picCardOrientation.Image = ((System.Drawing.Image)(resources.GetObject("picCardOrientation.Image")));
            this.picCardOrientation.Location = new System.Drawing.Point(216, 8);
            this.picCardOrientation.Name = "picCardOrientation";
            this.picCardOrientation.Size = new System.Drawing.Size(648, 330);
            this.picCardOrientation.TabIndex = 84;
            this.picCardOrientation.TabStop = false;
            // 
            // lblType4
            // 
            this.lblType4.AutoSize = true;
            this.lblType4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType4.Location = new System.Drawing.Point(16, 16);
            this.lblType4.Name = "lblType4";
            this.lblType4.Size = new System.Drawing.Size(36, 18);
            this.lblType4.TabIndex = 8;
            this.lblType4.Text = "Type";
            // 
            // gbCardOrientation
            // 
            this.gbCardOrientation.Controls.Add(this.lblCardOrientation);
            this.gbCardOrientation.Controls.Add(this.rdoLandscape);
            this.gbCardOrientation.Controls.Add(this.rdoPortrait);
            this.gbCardOrientation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCardOrientation.Location = new System.Drawing.Point(8, 48);
            this.gbCardOrientation.Name = "gbCardOrientation";
            this.gbCardOrientation.Size = new System.Drawing.Size(184, 288);
            this.gbCardOrientation.TabIndex = 83;
            this.gbCardOrientation.TabStop = false;
            this.gbCardOrientation.Text = "Options";
            // 
            // lblCardOrientation
            // 
            this.lblCardOrientation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCardOrientation.Location = new System.Drawing.Point(16, 24);
            this.lblCardOrientation.Name = "lblCardOrientation";
            this.lblCardOrientation.Size = new System.Drawing.Size(152, 48);
            this.lblCardOrientation.TabIndex = 20;
            this.lblCardOrientation.Text = "2 choices Portrait or Landscape";
            this.lblCardOrientation.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // rdoLandscape
            // 
            this.rdoLandscape.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoLandscape.Location = new System.Drawing.Point(16, 104);
            this.rdoLandscape.Name = "rdoLandscape";
            this.rdoLandscape.Size = new System.Drawing.Size(152, 16);
            this.rdoLandscape.TabIndex = 19;
            this.rdoLandscape.Text = "Landscape";
            this.rdoLandscape.CheckedChanged += new System.EventHandler(this.rdoLandscape_CheckedChanged);
            // 
            // rdoPortrait
            // 
            this.rdoPortrait.Checked = true;
            this.rdoPortrait.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoPortrait.Location = new System.Drawing.Point(16, 80);
            this.rdoPortrait.Name = "rdoPortrait";
            this.rdoPortrait.Size = new System.Drawing.Size(152, 16);
            this.rdoPortrait.TabIndex = 18;
            this.rdoPortrait.TabStop = true;
            this.rdoPortrait.Text = "Portrait";
            this.rdoPortrait.CheckedChanged += new System.EventHandler(this.rdoPortrait_CheckedChanged);
            // 
            // pnlCoverCorners
            // 
            this.pnlCoverCorners.Controls.Add(this.lblCoverCorners);
            this.pnlCoverCorners.Controls.Add(this.lblCornersInfo);
            this.pnlCoverCorners.Controls.Add(this.lblSScorner);
            this.pnlCoverCorners.Controls.Add(this.lblRScorner);
            this.pnlCoverCorners.Controls.Add(this.lblRGcorner);
            this.pnlCoverCorners.Controls.Add(this.lblSGcorner);
            this.pnlCoverCorners.Controls.Add(this.picCoverCorners);
            this.pnlCoverCorners.Controls.Add(this.lblType5);
            this.pnlCoverCorners.Controls.Add(this.gbCCOptions);
            this.pnlCoverCorners.Location = new System.Drawing.Point(16, 68);
            this.pnlCoverCorners.Name = "pnlCoverCorners";
            this.pnlCoverCorners.Size = new System.Drawing.Size(880, 344);
            this.pnlCoverCorners.TabIndex = 58;
            this.pnlCoverCorners.Visible = false;
            // 
            // lblCoverCorners
            // 
            this.lblCoverCorners.BackColor = System.Drawing.Color.Orange;
            this.lblCoverCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCoverCorners.ForeColor = System.Drawing.Color.White;
            this.lblCoverCorners.Location = new System.Drawing.Point(216, 24);
            this.lblCoverCorners.Name = "lblCoverCorners";
            this.lblCoverCorners.Size = new System.Drawing.Size(640, 24);
            this.lblCoverCorners.TabIndex = 85;
            this.lblCoverCorners.Text = "Cover Corners";
            this.lblCoverCorners.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCornersInfo
            // 
            this.lblCornersInfo.Location = new System.Drawing.Point(216, 96);
            this.lblCornersInfo.Name = "lblCornersInfo";
            this.lblCornersInfo.Size = new System.Drawing.Size(152, 240);
            this.lblCornersInfo.TabIndex = 90;
            this.lblCornersInfo.Text = "Cover Corners";
            // 
            // lblSScorner
            // 
            this.lblSScorner.BackColor = System.Drawing.SystemColors.Window;
            this.lblSScorner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSScorner.Location = new System.Drawing.Point(752, 40);
            this.lblSScorner.Name = "lblSScorner";
            this.lblSScorner.Size = new System.Drawing.Size(96, 56);
            this.lblSScorner.TabIndex = 89;
            this.lblSScorner.Text = "Square Silver Corners";
            this.lblSScorner.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblRScorner
            // 
            this.lblRScorner.BackColor = System.Drawing.SystemColors.Window;
            this.lblRScorner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRScorner.Location = new System.Drawing.Point(752, 192);
            this.lblRScorner.Name = "lblRScorner";
            this.lblRScorner.Size = new System.Drawing.Size(96, 48);
            this.lblRScorner.TabIndex = 88;
            this.lblRScorner.Text = "Round Silver Corners";
            this.lblRScorner.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblRGcorner
            // 
            this.lblRGcorner.BackColor = System.Drawing.SystemColors.Window;
            this.lblRGcorner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRGcorner.Location = new System.Drawing.Point(648, 192);
            this.lblRGcorner.Name = "lblRGcorner";
            this.lblRGcorner.Size = new System.Drawing.Size(96, 48);
            this.lblRGcorner.TabIndex = 87;
            this.lblRGcorner.Text = "Round Gold Corners";
            this.lblRGcorner.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblSGcorner
            // 
            this.lblSGcorner.BackColor = System.Drawing.SystemColors.Window;
            this.lblSGcorner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSGcorner.Location = new System.Drawing.Point(648, 40);
            this.lblSGcorner.Name = "lblSGcorner";
            this.lblSGcorner.Size = new System.Drawing.Size(96, 56);
            this.lblSGcorner.TabIndex = 86;
            this.lblSGcorner.Text = "Square Gold Corners";
            this.lblSGcorner.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // picCoverCorners
            // 
            this.picCoverCorners.Image = ((System.Drawing.Image)(resources.GetObject("picCoverCorners.Image")));
            this.picCoverCorners.Location = new System.Drawing.Point(360, 32);
            this.picCoverCorners.Name = "picCoverCorners";
            this.picCoverCorners.Size = new System.Drawing.Size(512, 344);
            this.picCoverCorners.TabIndex = 84;
            this.picCoverCorners.TabStop = false;
            // 
            // lblType5
            // 
            this.lblType5.AutoSize = true;
            this.lblType5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType5.Location = new System.Drawing.Point(16, 16);
            this.lblType5.Name = "lblType5";
            this.lblType5.Size = new System.Drawing.Size(36, 18);
            this.lblType5.TabIndex = 8;
            this.lblType5.Text = "Type";
            // 
            // gbCCOptions
            // 
            this.gbCCOptions.Controls.Add(this.rdoNoCorners);
            this.gbCCOptions.Controls.Add(this.rdoSSilverCorners);
            this.gbCCOptions.Controls.Add(this.rdoRSilverCorners);
            this.gbCCOptions.Controls.Add(this.lblOptionPriceCorners);
            this.gbCCOptions.Controls.Add(this.lblCornersOptions);
            this.gbCCOptions.Controls.Add(this.rdoSGoldCorners);
            this.gbCCOptions.Controls.Add(this.rdoRGoldCorners);
            this.gbCCOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCCOptions.Location = new System.Drawing.Point(8, 48);
            this.gbCCOptions.Name = "gbCCOptions";
            this.gbCCOptions.Size = new System.Drawing.Size(184, 288);
            this.gbCCOptions.TabIndex = 83;
            this.gbCCOptions.TabStop = false;
            this.gbCCOptions.Text = "Options";
            // 
            // rdoNoCorners
            // 
            this.rdoNoCorners.Checked = true;
            this.rdoNoCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoNoCorners.Location = new System.Drawing.Point(16, 256);
            this.rdoNoCorners.Name = "rdoNoCorners";
            this.rdoNoCorners.Size = new System.Drawing.Size(160, 24);
            this.rdoNoCorners.TabIndex = 25;
            this.rdoNoCorners.TabStop = true;
            this.rdoNoCorners.Text = "No Corners";
            // 
            // rdoSSilverCorners
            // 
            this.rdoSSilverCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoSSilverCorners.Location = new System.Drawing.Point(16, 224);
            this.rdoSSilverCorners.Name = "rdoSSilverCorners";
            this.rdoSSilverCorners.Size = new System.Drawing.Size(160, 24);
            this.rdoSSilverCorners.TabIndex = 24;
            this.rdoSSilverCorners.Text = "Square Silver";
            // 
            // rdoRSilverCorners
            // 
            this.rdoRSilverCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoRSilverCorners.Location = new System.Drawing.Point(16, 160);
            this.rdoRSilverCorners.Name = "rdoRSilverCorners";
            this.rdoRSilverCorners.Size = new System.Drawing.Size(160, 24);
            this.rdoRSilverCorners.TabIndex = 23;
            this.rdoRSilverCorners.Text = "Round Silver";
            // 
            // lblOptionPriceCorners
            // 
            this.lblOptionPriceCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOptionPriceCorners.Location = new System.Drawing.Point(16, 80);
            this.lblOptionPriceCorners.Name = "lblOptionPriceCorners";
            this.lblOptionPriceCorners.Size = new System.Drawing.Size(128, 40);
            this.lblOptionPriceCorners.TabIndex = 22;
            this.lblOptionPriceCorners.Text = "The price for this option =";
            // 
            // lblCornersOptions
            // 
            this.lblCornersOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCornersOptions.Location = new System.Drawing.Point(16, 24);
            this.lblCornersOptions.Name = "lblCornersOptions";
            this.lblCornersOptions.Size = new System.Drawing.Size(152, 48);
            this.lblCornersOptions.TabIndex = 20;
            this.lblCornersOptions.Text = "Cover Corners?";
            this.lblCornersOptions.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // rdoSGoldCorners
            // 
            this.rdoSGoldCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoSGoldCorners.Location = new System.Drawing.Point(16, 192);
            this.rdoSGoldCorners.Name = "rdoSGoldCorners";
            this.rdoSGoldCorners.Size = new System.Drawing.Size(160, 24);
            this.rdoSGoldCorners.TabIndex = 19;
            this.rdoSGoldCorners.Text = "Square Gold";
            // 
            // rdoRGoldCorners
            // 
            this.rdoRGoldCorners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdoRGoldCorners.Location = new System.Drawing.Point(16, 128);
            this.rdoRGoldCorners.Name = "rdoRGoldCorners";
            this.rdoRGoldCorners.Size = new System.Drawing.Size(160, 24);
            this.rdoRGoldCorners.TabIndex = 18;
            this.rdoRGoldCorners.Text = "Round Gold";
            // 
            // frmSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CausesValidation = false;
            this.Text = "Select Album Type";
            this.ClientSize = new System.Drawing.Size(898, 472);
            this.ControlBox = false;
            this.Controls.Add(this.btnShowOnlineMovies);
            this.Controls.Add(this.btnShowOnlinePrice);
            this.Controls.Add(this.cmdBack);
            this.Controls.Add(this.pctLogo);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pnlBase);
            this.Controls.Add(this.pnlType);
            this.Controls.Add(this.pnlCalendar);
            this.Controls.Add(this.pnlCardOrientation);
            this.Controls.Add(this.pnlCoverCorners);
            this.Controls.Add(this.pnlAlbumOptions);
            this.Controls.Add(this.pnlCardPages);
            this.Controls.Add(this.pnlPage);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSelect_Load);
            this.pnlType.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlPage.ResumeLayout(false);
            this.gbPages.ResumeLayout(false);
            this.pnlCalendar.ResumeLayout(false);
            this.gbStartPeriod.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spnYear)).EndInit();
            this.pnlBase.ResumeLayout(false);
            this.pnlAlbumOptions.ResumeLayout(false);
            this.gbOptions.ResumeLayout(false);
            this.pnlCardPages.ResumeLayout(false);
            this.gbCardPages.ResumeLayout(false);
            this.pnlCardOrientation.ResumeLayout(false);
            this.gbCardOrientation.ResumeLayout(false);
            this.pnlCoverCorners.ResumeLayout(false);
            this.gbCCOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
        /// <summary>
        /// Creates a new ResourceManager over the "MimeVia.MimeVia" resources of the running
        /// assembly on every access, so each RM.GetString call resolves the string for the thread's
        /// current UI culture.
        /// </summary>
        private System.Resources.ResourceManager RM { get { return new System.Resources.ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
        /// <summary>
        /// Copies Application.CurrentCulture into the thread's UI culture, which is the culture
        /// RM.GetString uses to pick translated strings.
        /// </summary>
        private void UpdateCulture()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
        }

        /// <summary>
        /// Typed shortcuts to the two forms passed to the constructor; they are null when those
        /// forms were of other types.
        /// </summary>
        private frmMain FM { get { return mFormMain; } }
        private frmSpread NewDocument { get { return mDocument; } }
        /// <summary>
        /// Load handler: applies the optional banner, resets the album texts and selection
        /// captions, shows the promotional type only when configured, and makes Medium the starting
        /// selection.
        /// </summary>
        private void frmSelect_Load(object sender, System.EventArgs e)
        {
            // The banner is optional; when the file named by frmMain.LogoBannerImage is absent,
            // the logo box and the bottom bar keep their designer colors.
            if (File.Exists(frmMain.LogoBannerImage))
            {
                this.pctLogo.Image = Image.FromFile(frmMain.LogoBannerImage);
                // The banner's top-left pixel becomes the background of the logo box and of the
                // bottom bar so both blend with the image; the bitmap copy exists only for
                // GetPixel and is disposed right away.
                Bitmap bmp = new Bitmap(this.pctLogo.Image);
                this.pctLogo.BackColor = bmp.GetPixel(0, 0);
                this.pnlBaseTop.BackColor = this.pctLogo.BackColor;
                bmp.Dispose();
                bmp = null;
            }
            txtAlbumtop1.Text = RM.GetString("openingalbumtop");
            txtAlbummiddle1.Text = RM.GetString("openingalbummiddle");
            txtAlbumbottom1.Text = RM.GetString("openingalbumbottom");

            // Both captions start from Small's text; checking Medium below overwrites them through
            // its handler.
            lblCurrentSelection1.Text = optSmall.Text;
            lblCurrentSelection2.Text = optSmall.Text;
            // The promotional album appears only when the appSettings key "showpromotion" is
            // exactly "1"; a missing key yields null and leaves it hidden and disabled.
            optPromo.Visible = System.Configuration.ConfigurationSettings.AppSettings["showpromotion"] == "1";
            optPromo.Enabled = System.Configuration.ConfigurationSettings.AppSettings["showpromotion"] == "1";
            // Small and Medium share panel1, so checking Medium clears Small and fires both
            // handlers; Medium's handler loads the album pictures and captions, making Medium the
            // first selection although the designer checks Small.
            optMedium.Checked = true;
        }

        /// <summary>
        /// Back moves one step backwards, chosen by which panel is visible; on the first panel it
        /// ends the dialog with Retry instead. Branch order matters: the card count panel of a
        /// folded card leads back to the orientation panel, so that test must precede the general
        /// card count test.
        /// </summary>
        private void cmdBack_Click(object sender, System.EventArgs e)
        {
			// Clears any wait cursor that a price lookup in cmdNext_Click may have left on the
			// main window.
			this.FM.Cursor = Cursors.Default;
			if(this.pnlType.Visible)
			{
				// A non-None DialogResult closes a modal dialog, so Retry both ends this form and
				// tells the caller to go back to the start dialog.
				cmdBack.DialogResult = DialogResult.Retry;	// back to the start dialog
				this.DialogResult = cmdBack.DialogResult;
			}
            else if (this.pnlCardPages.Visible && optFoldedCard.Checked)
            {
                this.pnlCoverCorners.Hide();
                this.pnlCardPages.Hide();
                this.pnlAlbumOptions.Hide();
                this.pnlCalendar.Hide();
                this.pnlPage.Hide();
                this.pnlType.Hide();
                this.pnlCardOrientation.Show();
                // None keeps the dialog open after this click.
                cmdBack.DialogResult = DialogResult.None;
            }
            else if (this.pnlCardOrientation.Visible)
            {
                this.pnlCoverCorners.Hide();
                this.pnlCardOrientation.Hide();
                this.pnlCardPages.Hide();
                this.pnlAlbumOptions.Hide();
                this.pnlCalendar.Hide();
                this.pnlPage.Hide();
                this.pnlType.Show();
                cmdBack.DialogResult = DialogResult.None;
            }
            else if (this.pnlCardPages.Visible)
            {
                this.pnlCoverCorners.Hide();
                this.pnlCardOrientation.Hide();
                this.pnlCardPages.Hide();
                this.pnlAlbumOptions.Hide();
                this.pnlCalendar.Hide();
                this.pnlPage.Hide();
                this.pnlType.Show();
                cmdBack.DialogResult = DialogResult.None;
            }
            else if (this.pnlAlbumOptions.Visible)
            {
                this.pnlCoverCorners.Hide();
                this.pnlCardPages.Hide();
                this.pnlAlbumOptions.Hide();
                this.pnlCalendar.Hide();
                this.pnlType.Hide();
                this.pnlPage.Show();
                cmdBack.DialogResult = DialogResult.None;
			}
            else if (this.pnlCoverCorners.Visible)
            {
                this.pnlCoverCorners.Hide();
                this.pnlCardPages.Hide();
                this.pnlCalendar.Hide();
                this.pnlType.Hide();
                this.pnlPage.Hide();
                this.pnlAlbumOptions.Show();
                cmdBack.DialogResult = DialogResult.None;
            }
            else
            {
                this.pnlCoverCorners.Hide();
                this.pnlCardPages.Hide();
                this.pnlAlbumOptions.Hide();
                this.pnlPage.Hide();
                this.pnlCalendar.Hide();
                this.pnlType.Show();
                cmdBack.DialogResult = DialogResult.None;
            }
            // Every panel reached by Back continues with Next, so the title is reset and Next is
            // put in front of OK.
            this.Text = RM.GetString("selectdocumenttype");
            cmdOk.SendToBack();
            cmdNext.BringToFront();
            cmdNext.Focus();
        }

		/// <summary>
		/// Next advances one step. Albums run type, pages, paper, corners; calendars run type then
		/// calendar; postcards type then card count; folded cards type, orientation, card count.
		/// Visible panels are tested from the latest album step backwards so that each click moves
		/// forward by one step only.
		/// </summary>
		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			this.FM.Cursor = Cursors.Default;
			if(this.pnlAlbumOptions.Visible)
			{
                // Cleared first so a price from an earlier pass is not shown when the lookup is
                // skipped because there is no connection.
                NewDocument.OptionPriceCoverCorners = "";
                if (frmMain.IsConnected())
                {
                    // Wait cursor on the main window while the price lookup runs; it is set back
                    // to default at the end of this branch.
                    FM.Cursor = Cursors.WaitCursor;
                    // The lookup receives mDocID, so it must reflect the current type and page
                    // count first.
                    SetDocID();
                    // Any exception from the lookup is discarded and the wizard still moves on;
                    // the price label then depends only on what OptionPriceCoverCorners holds
                    // afterwards.
                    try
                    {
                        FM.GetStartUpPriceXML(NewDocument, this.mDocID);
                    }
                    catch
                    {
                    }
                }
                // A price shows the price label; with none, the label is hidden and the five
                // corner buttons are restacked 8 pixels apart under the question. With designer
                // sizes the question ends at 72, giving Round Gold y 80, Round Silver 112, Square
                // Gold 144, Square Silver 176 and No Corners 208.
                if (NewDocument.OptionPriceCoverCorners.Length > 0)
                {
                    this.lblOptionPriceCorners.Visible = true;
                    this.lblOptionPriceCorners.Text = string.Format("{0} = {1}", RM.GetString("thepriceofoption"), NewDocument.OptionPriceCoverCorners);
                }
                else
                {
                    this.lblOptionPriceCorners.Visible = false;
                    int y = this.lblCornersOptions.Bottom + 8;
                    rdoRGoldCorners.SetBounds(rdoRGoldCorners.Left, y, rdoRGoldCorners.Width, rdoRGoldCorners.Height);
                    y = this.rdoRGoldCorners.Bottom + 8;
                    rdoRSilverCorners.SetBounds(rdoRSilverCorners.Left, y, rdoRSilverCorners.Width, rdoRSilverCorners.Height);
                    y = this.rdoRSilverCorners.Bottom + 8;
                    rdoSGoldCorners.SetBounds(rdoSGoldCorners.Left, y, rdoSGoldCorners.Width, rdoSGoldCorners.Height);
                    y = this.rdoSGoldCorners.Bottom + 8;
                    rdoSSilverCorners.SetBounds(rdoSSilverCorners.Left, y, rdoSSilverCorners.Width, rdoSSilverCorners.Height);
                    y = this.rdoSSilverCorners.Bottom + 8;
                    rdoNoCorners.SetBounds(rdoNoCorners.Left, y, rdoNoCorners.Width, rdoNoCorners.Height);
                }
                // Heading combines the album type with the page count, such as "Medium Album 60
                // Pages" with the designer texts.
                lblType5.Text = string.Format("{0} {1}", lblType.Text, GetNumberOfPagesSelected());
                this.pnlCardPages.Hide();
                this.pnlType.Hide();
                this.pnlCalendar.Hide();
                this.pnlPage.Hide();
                this.pnlAlbumOptions.Hide();
                this.pnlCoverCorners.Show();
                FM.Cursor = Cursors.Default;
			}
            else if (this.pnlPage.Visible)
            {
                // Paper step follows the page count step and uses the same lookup pattern, here
                // for OptionPricePaper.
                NewDocument.OptionPricePaper = "";
                if (frmMain.IsConnected())
                {
                    FM.Cursor = Cursors.WaitCursor;
                    SetDocID();
                    try
                    {
                        FM.GetStartUpPriceXML(NewDocument, this.mDocID);
                    }
                    catch
                    {
                    }
                }
                // Without a price, Yes, No and the not-available note close up under the question:
                // it ends at 80, so Yes moves to 88, No to 112 and the note to 136.
                if (NewDocument.OptionPricePaper.Length > 0)
                {
                    this.lblOptionPricePaper.Visible = true;
                    this.lblOptionPricePaper.Text = string.Format("{0} = {1}", RM.GetString("thepriceofoption"), NewDocument.OptionPricePaper);
                }
                else
                {
                    this.lblOptionPricePaper.Visible = false;
                    int y = this.lblPaperOptions.Bottom + 8;
                    rdoPaperYes.SetBounds(rdoPaperYes.Left, y, rdoPaperYes.Width, rdoPaperYes.Height);
                    y = this.rdoPaperYes.Bottom + 8;
                    rdoPaperNo.SetBounds(rdoPaperNo.Left,y,rdoPaperNo.Width,rdoPaperNo.Height);
                    y = this.rdoPaperNo.Bottom + 8;
                    lblPaperNotAvailable.SetBounds(lblPaperNotAvailable.Left, y, lblPaperNotAvailable.Width, lblPaperNotAvailable.Height);
                }
                // lblType was set when the page count panel opened, so this heading carries the
                // album type and the chosen page count.
                this.lblType2.Text = string.Format("{0} {1}", lblType.Text, GetNumberOfPagesSelected());
                this.pnlCardPages.Hide();
                this.pnlType.Hide();
                this.pnlCalendar.Hide();
                this.pnlPage.Hide();
                this.pnlAlbumOptions.Show();
                FM.Cursor = Cursors.Default;
            }
            else
            {
                // Reached from the type panel or the orientation panel; all per-type hints are
                // hidden first, then the checked type decides the next panel.
                this.ShowAlbumOptions(false);
                this.ShowDeskCalendarOptions(false);
                this.ShowWallCalendarOptions(false);
                this.ShowPostcardOptions(false);
                this.ShowFoldedcardOptions(false);
                // A folded card first gets the orientation step; once that panel is visible the
                // next click falls to the branch below and opens the card count panel.
                if ((optFoldedCard.Checked) && !(pnlCardOrientation.Visible))
                {
                    this.pnlCalendar.Hide();
                    this.pnlType.Hide();
                    this.pnlPage.Hide();
                    pnlCardOrientation.SuspendLayout();
                    lblType4.Text = optFoldedCard.Text;
                    pnlCardOrientation.ResumeLayout();
                    this.pnlCardOrientation.Show();
                }            
                else if(optPostCard.Checked || (optFoldedCard.Checked && pnlCardOrientation.Visible))
                {
                    this.pnlCalendar.Hide();
                    this.pnlType.Hide();
                    this.pnlPage.Hide();
                    this.pnlCardOrientation.Hide();
                    pnlCardPages.SuspendLayout();
                    // Only one type button can be checked, so at most one of these two blocks
                    // runs.
                    if (optPostCard.Checked)
                    {
                        lblType3.Text = optPostCard.Text;
                        lblCurrentSelection4.Text = optPostCard.Text;
                        ShowPostcardOptions(true);
                    }
                    if (optFoldedCard.Checked)
                    {
                        lblType3.Text = optFoldedCard.Text;
                        // For folded cards the card count caption shows the chosen orientation
                        // instead of the type name.
                        if (rdoLandscape.Checked)
                            lblCurrentSelection4.Text = rdoLandscape.Text;
                        else
                            lblCurrentSelection4.Text = rdoPortrait.Text;
                        ShowFoldedcardOptions(true);
                    }
                    pnlCardPages.ResumeLayout();
                    this.pnlCardPages.Show();
                }
                else if (optWallCal.Checked || optDeskCal.Checked)
                {
                    this.pnlType.Hide();
                    this.pnlPage.Hide();
                    pnlCalendar.SuspendLayout();
                    if (optWallCal.Checked)
                    {
                        lblCalendar.Text = optWallCal.Text;
                        ShowWallCalendarOptions(true);
                    }
                    if (optDeskCal.Checked)
                    {
                        lblCalendar.Text = optDeskCal.Text;
                        ShowDeskCalendarOptions(true);
                    }
                    pnlCalendar.ResumeLayout();
                    this.pnlCalendar.Show();
                }
                else
                {
                    // Album sizes go to the page count step with size-specific texts and helper
                    // pictures.
                    this.pnlAlbumOptions.Hide();
                    this.pnlType.Hide();
                    this.pnlCalendar.Hide();
                    this.pnlPage.SuspendLayout();
                    this.Text = RM.GetString("selectdocumentpages");
                    if (optSmall.Checked)
                    {
                        lblType.Text = optSmall.Text;
                        this.txtAlbumtop2.Text = RM.GetString("openingalbumtop");
                        this.txtAlbummiddle2.Text = RM.GetString("openingalbummiddle");
                        this.txtAlbumbottom2.Text = RM.GetString("openingalbumbottom");
                        // Pictures are embedded resources found by name relative to this class's
                        // namespace; a missing resource makes the Bitmap constructor throw.
                        string imageName = string.Format("icons.alb-small.jpg");
                        picAlbumHelper1.Image = new Bitmap(GetType(), imageName);
                        picAlbumHelper2.Image = new Bitmap(GetType(), imageName);
                        ShowAlbumOptions(true);
                    }
                    else if (optMedium.Checked)
                    {
                        lblType.Text = optMedium.Text;
                        this.txtAlbumtop2.Text = RM.GetString("openingalbumtop");
                        this.txtAlbummiddle2.Text = RM.GetString("openingalbummiddle");
                        this.txtAlbumbottom2.Text = RM.GetString("openingalbumbottom");
                        string imageName = string.Format("icons.alb-medium.jpg");
                        picAlbumHelper1.Image = new Bitmap(GetType(), imageName);
                        picAlbumHelper2.Image = new Bitmap(GetType(), imageName);
                        ShowAlbumOptions(true);
                    }
                    else if (optLarge.Checked)
                    {
                        lblType.Text = optLarge.Text;
                        this.txtAlbumtop2.Text = RM.GetString("openingalbumtop");
                        this.txtAlbummiddle2.Text = RM.GetString("openingalbummiddle");
                        this.txtAlbumbottom2.Text = RM.GetString("openingalbumbottom");
                        string imageName = string.Format("icons.alb-large.jpg");
                        picAlbumHelper1.Image = new Bitmap(GetType(), imageName);
                        picAlbumHelper2.Image = new Bitmap(GetType(), imageName);
                        ShowAlbumOptions(true);
                    }
                    pnlPage.ResumeLayout();
                    this.pnlPage.Show();
                }
            }
            // Corners, calendar and card count are the final steps of their flows, so there OK is
            // put in front of Next and the next click finishes the dialog.
            if(this.pnlCoverCorners.Visible || this.pnlCalendar.Visible || this.pnlCardPages.Visible)
			{
				cmdNext.SendToBack();
				cmdOk.BringToFront();
				cmdOk.Focus();
				return;
			}
			cmdNext.Focus();
            return;
        }

        /// <summary>
        /// Postcards and folded cards share one hint label on the type panel, so this method and
        /// ShowFoldedcardOptions toggle the same lblCardsInfo1.
        /// </summary>
        private void ShowPostcardOptions(bool show)
        {
            lblCardsInfo1.Visible = show;
        }

        private void ShowFoldedcardOptions(bool show)
        {
            lblCardsInfo1.Visible = show;
        }

        /// <summary>
        /// Shows or hides the album description texts, their dash markers and the size pictures on
        /// both the type panel and the page count panel.
        /// </summary>
        private void ShowAlbumOptions(bool show)
		{
			this.txtDash11.Visible = show;
			this.txtDash12.Visible = show;
			this.txtDash21.Visible = show;
			this.txtDash22.Visible = show;
			this.txtDash31.Visible = show;
			this.txtDash32.Visible = show;
			this.txtAlbumtop1.Visible = show;
			this.txtAlbummiddle1.Visible = show;
			this.txtAlbumbottom1.Visible = show;
			this.txtAlbumtop2.Visible = show;
			this.txtAlbummiddle2.Visible = show;
			this.txtAlbumbottom2.Visible = show;
			this.picAlbumHelper1.Visible = show;
			this.picAlbumHelper2.Visible = show;
			return;
		}

		/// <summary>
		/// Toggles the wall calendar hints on both the type panel and the calendar panel at once.
		/// </summary>
		private void ShowWallCalendarOptions(bool show)
		{
			this.lblWallCalendarBot1.Visible = show;
			this.lblWallCalendarBot2.Visible = show;
            this.lblWallCalendarTop1.Visible = show;
            this.lblWallCalendarTop2.Visible = show;
            this.lblWallCalendarMid1.Visible = show;
            this.lblWallCalendarMid2.Visible = show;
            return;
		}
		
		/// <summary>
		/// Toggles the desk calendar hints on both the type panel and the calendar panel at once.
		/// </summary>
		private void ShowDeskCalendarOptions(bool show)
		{
			this.lblDeskCalendarBot1.Visible = show;
			this.lblDeskCalendarBot2.Visible = show;
			this.lblDeskCalendarTop1.Visible = show;
			this.lblDeskCalendarTop2.Visible = show;
			return;
		}
		/// <summary>
		/// OK hides the form, recomputes mDocID, resets every document option to its plain default
		/// and then fills in only the settings that belong to the checked type.
		/// </summary>
		private void cmdOk_Click(object sender, System.EventArgs e)
        {
            this.Hide();
            this.SetDocID();
            // Defaults are one card set, one page per unit, no landscape display, no paper and no
            // corners; the album and card branches overwrite the ones that apply to them.
            this.NewDocument.CardSetMultiplier = 1;
            this.NewDocument.PagesPerUnit = 1;
            this.NewDocument.DisplayLandscape = false;
            this.NewDocument.PaperBetweenPages = false;
            this.NewDocument.CoverCorners = CoverCornersIndex.None;
            if (this.optSmall.Checked)
            {
                // The corner buttons form one radio group whose default is No Corners, so this
                // chain maps the single checked button onto CoverCornersIndex.
                if (rdoNoCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.None;
                }
                else if (rdoSGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareGold;
                }
                else if (rdoSSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareSilver;
                }
                else if (rdoRGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundGold;
                }
                else if (rdoRSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundSilver;
                }
                // Paper stays false unless Yes was checked on the paper step; its designer default
                // is Yes.
                if (rdoPaperYes.Checked)
                {
                    this.NewDocument.PaperBetweenPages = true;
                }
                this.NewDocument.DocID = this.mDocID;
            }
			else if(this.optMedium.Checked)
			{
                if (rdoNoCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.None;
                }
                else if (rdoSGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareGold;
                }
                else if (rdoSSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareSilver;
                }
                else if (rdoRGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundGold;
                }
                else if (rdoRSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundSilver;
                }
                if (rdoPaperYes.Checked)
                {
                    this.NewDocument.PaperBetweenPages = true;
                }
                this.NewDocument.DocID = this.mDocID;
            }
            else if (this.optLarge.Checked)
            {
                if (rdoNoCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.None;
                }
                else if (rdoSGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareGold;
                }
                else if (rdoSSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareSilver;
                }
                else if (rdoRGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundGold;
                }
                else if (rdoRSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundSilver;
                }
                if (rdoPaperYes.Checked)
                {
                    this.NewDocument.PaperBetweenPages = true;
                }
                this.NewDocument.DocID = this.mDocID;
            }
            else if (this.optPromo.Checked)
            {
                // Promotional albums take the corner choice but not the paper choice, so
                // PaperBetweenPages stays false.
                if (rdoNoCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.None;
                }
                else if (rdoSGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareGold;
                }
                else if (rdoSSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.SquareSilver;
                }
                else if (rdoRGoldCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundGold;
                }
                else if (rdoRSilverCorners.Checked)
                {
                    NewDocument.CoverCorners = CoverCornersIndex.RoundSilver;
                }
                this.NewDocument.DocID = mDocID;
            }
            else if (this.optWallCal.Checked)
            {
                this.NewDocument.DocID = this.mDocID;
                // The spinner holds a decimal, cast here to int; the month is the list index plus
                // one, and the weekday is the raw index with 0 for the first (Sunday) entry.
                this.NewDocument.StartYear = (int)this.spnYear.Value;
                this.NewDocument.StartMonth = this.cboMonth.SelectedIndex + 1;
                this.NewDocument.StartWeekday = this.cboWeekStart.SelectedIndex;
            }
			else if(this.optDeskCal.Checked)
			{
                this.NewDocument.DocID = this.mDocID;
                this.NewDocument.StartYear = (int)this.spnYear.Value;
                this.NewDocument.StartMonth = this.cboMonth.SelectedIndex + 1;
                this.NewDocument.StartWeekday = this.cboWeekStart.SelectedIndex;
            }
            else if (this.optPostCard.Checked)
            {
                this.NewDocument.DocID = this.mDocID;
                // Postcards count two pages per unit; folded cards below count four.
                this.NewDocument.PagesPerUnit = 2;
                // Multiplier is CardSetCount divided by the cards per order in integer math: with
                // CardSetCount 20, one card gives 20, two give 10, ten give 2 and twenty give 1.
                if (this.opt1Card.Checked)
                    this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 1;
                else if (this.opt2Cards.Checked)
                    this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 2;
                else if( this.opt4Cards.Checked)
                    this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 5;
                else if (this.opt10Cards.Checked)
                    this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 10;
                else if (this.opt20Cards.Checked)
                    this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 20;
            }
            else if (this.optFoldedCard.Checked)
            {
                this.NewDocument.DocID = this.mDocID;
                this.NewDocument.PagesPerUnit = 4;
                // Both orientation branches compute the same multipliers; the orientation reaches
                // the document through mDocID, whose FCL and FCP codes SetDocID picks.
                if (this.rdoLandscape.Checked)
                {
                    if (this.opt1Card.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 1;
                    else if (this.opt2Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 2;
                    else if (this.opt4Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 5;
                    else if (this.opt10Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 10;
                    else if (this.opt20Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 20;
                }
                else
                {
                    if (this.opt1Card.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 1;
                    else if (this.opt2Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 2;
                    else if (this.opt4Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 5;
                    else if (this.opt10Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 10;
                    else if (this.opt20Cards.Checked)
                        this.NewDocument.CardSetMultiplier = this.NewDocument.CardSetCount / 20;
                }
            }
            else
			{
				// No type checked: the form is already hidden and the document keeps only the
				// defaults set above.
				return;
			}
			this.Hide();
		}

		/// <summary>
		/// Maps the current choices onto a product code. Album sizes combine with the page count
		/// into S, M or L codes, the promotional album and each calendar have one code, and cards
		/// combine orientation with set size. If no branch matches, mDocID keeps its previous
		/// value.
		/// </summary>
		private void SetDocID()
		{
			if(this.optSmall.Checked)
			{
				if(this.opt30.Checked)
				{
					this.mDocID = DocIDIndex.S30;
				}
				else if(this.opt40.Checked)
				{
					this.mDocID = DocIDIndex.S40;
				}
				else if(this.opt50.Checked)
				{
					this.mDocID = DocIDIndex.S50;
				}
				else if(this.opt60.Checked)
				{
					this.mDocID = DocIDIndex.S60;
				}
				else if(this.opt70.Checked)
				{
					this.mDocID = DocIDIndex.S70;
				}
				else if(this.opt80.Checked)
				{
					this.mDocID = DocIDIndex.S80;
				}
				else if(this.opt100.Checked)
				{
					this.mDocID = DocIDIndex.S100;
				}
				else if(this.opt120.Checked)
				{
					this.mDocID = DocIDIndex.S120;
				}
				return;
			}
			if(this.optMedium.Checked)
			{
				if(this.opt30.Checked)
				{
					this.mDocID = DocIDIndex.M30;
				}
				else if(this.opt40.Checked)
				{
					this.mDocID = DocIDIndex.M40;
				}
				else if(this.opt50.Checked)
				{
					this.mDocID = DocIDIndex.M50;
				}
				else if(this.opt60.Checked)
				{
					this.mDocID = DocIDIndex.M60;
				}
				else if(this.opt70.Checked)
				{
					this.mDocID = DocIDIndex.M70;
				}
				else if(this.opt80.Checked)
				{
					this.mDocID = DocIDIndex.M80;
				}
				else if(this.opt100.Checked)
				{
					this.mDocID = DocIDIndex.M100;
				}
				else if(this.opt120.Checked)
				{
					this.mDocID = DocIDIndex.M120;
				}
				return;
			}
			if(this.optLarge.Checked)
			{
				if(this.opt30.Checked)
				{
					this.mDocID = DocIDIndex.L30;
				}
				else if(this.opt40.Checked)
				{
					this.mDocID = DocIDIndex.L40;
				}
				else if(this.opt50.Checked)
				{
					this.mDocID = DocIDIndex.L50;
				}
				else if(this.opt60.Checked)
				{
					this.mDocID = DocIDIndex.L60;
				}
				else if(this.opt70.Checked)
				{
					this.mDocID = DocIDIndex.L70;
				}
				else if(this.opt80.Checked)
				{
					this.mDocID = DocIDIndex.L80;
				}
				else if(this.opt100.Checked)
				{
					this.mDocID = DocIDIndex.L100;
				}
				else if(this.opt120.Checked)
				{
					this.mDocID = DocIDIndex.L120;
				}
                return;
			}
			if(this.optPromo.Checked)
			{
				this.mDocID = DocIDIndex.PROMO;
				return;
			}
			if(this.optWallCal.Checked)
			{
				this.mDocID = DocIDIndex.WCAL;
				return;
			}
			if(this.optDeskCal.Checked)
			{
				this.mDocID = DocIDIndex.DCAL;
				return;
			}
			if(this.optPostCard.Checked)
			{
				// Starts from the one-card code and lets later tests override it; with one checked
				// count button, exactly one of them applies.
				this.mDocID = DocIDIndex.PC01;
                if (this.opt1Card.Checked)
                    this.mDocID = DocIDIndex.PC01;
                if (this.opt2Cards.Checked)
                    this.mDocID = DocIDIndex.PC02;
                if (this.opt4Cards.Checked )
                    this.mDocID = DocIDIndex.PC05;
                if(this.opt10Cards.Checked)
                    this.mDocID = DocIDIndex.PC10;
                if (this.opt20Cards.Checked)
                    this.mDocID = DocIDIndex.PC20;
                return;
			}
            // Landscape picks FCL codes and portrait FCP codes, each starting from its one-card
            // code.
            if(this.optFoldedCard.Checked)
            {
                if (this.rdoLandscape.Checked)
                {
                    this.mDocID = DocIDIndex.FCL01;
                    if (this.opt1Card.Checked)
                        this.mDocID = DocIDIndex.FCL01;
                    if (this.opt2Cards.Checked)
                        this.mDocID = DocIDIndex.FCL02;
                    if (this.opt4Cards.Checked)
                        this.mDocID = DocIDIndex.FCL05;
                    if (this.opt10Cards.Checked)
                        this.mDocID = DocIDIndex.FCL10;
                    if (this.opt20Cards.Checked)
                        this.mDocID = DocIDIndex.FCL20;
                }
                else
                {
                    this.mDocID = DocIDIndex.FCP01;
                    if (this.opt1Card.Checked)
                        this.mDocID = DocIDIndex.FCP01;
                    if (this.opt2Cards.Checked)
                        this.mDocID = DocIDIndex.FCP02;
                    if (this.opt4Cards.Checked)
                        this.mDocID = DocIDIndex.FCP05;
                    if (this.opt10Cards.Checked)
                        this.mDocID = DocIDIndex.FCP10;
                    if (this.opt20Cards.Checked)
                        this.mDocID = DocIDIndex.FCP20;
                }
            }
		}

		/// <summary>
		/// Returns the caption of the checked page count button; opt30 is the fallback, which also
		/// covers opt30 itself being checked.
		/// </summary>
		private string GetNumberOfPagesSelected()
		{
			if(this.opt40.Checked)
			{
				return this.opt40.Text;
			}
			if(this.opt50.Checked)
			{
				return this.opt50.Text;
			}
			if(this.opt60.Checked)
			{
				return this.opt60.Text;
			}
			if(this.opt70.Checked)
			{
				return this.opt70.Text;
			}
			if(this.opt80.Checked)
			{
				return this.opt80.Text;
			}
			if(this.opt100.Checked)
			{
				return this.opt100.Text;
			}
			if(this.opt120.Checked)
			{
				return this.opt120.Text;
			}
			return this.opt30.Text;
		}

        /// <summary>
        /// Runs both when Small becomes checked and when it is cleared. Checked loads the album
        /// pictures, hides the other types' hints and puts Next in front; cleared puts OK in front.
        /// </summary>
        private void optSmall_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optSmall.Checked)
            {
                this.ShowDeskCalendarOptions(false);
                this.ShowWallCalendarOptions(false);
                this.ShowPostcardOptions(false);
                this.ShowFoldedcardOptions(false);
                // picDocument1 gets the shared album picture, while both helper pictures get the
                // size-specific one.
                string imageName = string.Format("icons.albums.jpg");
                this.picDocument1.Image = new Bitmap(GetType(), imageName);
                txtAlbumtop1.Text = RM.GetString("openingalbumtop");
                txtAlbummiddle1.Text = RM.GetString("openingalbummiddle");
                txtAlbumbottom1.Text = RM.GetString("openingalbumbottom");

                imageName = string.Format("icons.alb-small.jpg");
                this.picAlbumHelper1.Image = new Bitmap(GetType(), imageName);
                this.picAlbumHelper2.Image = new Bitmap(GetType(), imageName);

                lblCurrentSelection1.Text = optSmall.Text;
                lblCurrentSelection2.Text = optSmall.Text;
                ShowAlbumOptions(true);
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();

            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
        }

        /// <summary>
        /// Same pattern as the Small handler, with the medium helper picture and captions.
        /// </summary>
        private void optMedium_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optMedium.Checked)
            {
                this.ShowDeskCalendarOptions(false);
                this.ShowWallCalendarOptions(false);
                this.ShowPostcardOptions(false);
                this.ShowFoldedcardOptions(false);
                string imageName = string.Format("icons.albums.jpg");
                this.picDocument1.Image = new Bitmap(GetType(), imageName);
                txtAlbumtop1.Text = RM.GetString("openingalbumtop");
                txtAlbummiddle1.Text = RM.GetString("openingalbummiddle");
                txtAlbumbottom1.Text = RM.GetString("openingalbumbottom");

                imageName = string.Format("icons.alb-medium.jpg");
                this.picAlbumHelper1.Image = new Bitmap(GetType(), imageName);
                this.picAlbumHelper2.Image = new Bitmap(GetType(), imageName);

                lblCurrentSelection1.Text = optMedium.Text;
                lblCurrentSelection2.Text = optMedium.Text;
                ShowAlbumOptions(true);
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();

            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
        }

        /// <summary>
        /// Same pattern as the Small handler, with the large helper picture and captions.
        /// </summary>
        private void optLarge_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optLarge.Checked)
            {
                this.ShowDeskCalendarOptions(false);
                this.ShowWallCalendarOptions(false);
                this.ShowPostcardOptions(false);
                this.ShowFoldedcardOptions(false);
                string imageName = string.Format("icons.albums.jpg");
                this.picDocument1.Image = new Bitmap(GetType(), imageName);
                txtAlbumtop1.Text = RM.GetString("openingalbumtop");
                txtAlbummiddle1.Text = RM.GetString("openingalbummiddle");
                txtAlbumbottom1.Text = RM.GetString("openingalbumbottom");

                imageName = string.Format("icons.alb-large.jpg");
                this.picAlbumHelper1.Image = new Bitmap(GetType(), imageName);
                this.picAlbumHelper2.Image = new Bitmap(GetType(), imageName);

                lblCurrentSelection1.Text = optLarge.Text;
                lblCurrentSelection2.Text = optLarge.Text;
                ShowAlbumOptions(true);
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();

            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
        }

        /// <summary>
        /// Unlike the other types, checking the promotional album puts OK in front, so it is
        /// finished straight from the type panel; clearing it puts Next back in front.
        /// </summary>
        private void optPromo_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optPromo.Checked)
            {
                ShowDeskCalendarOptions(false);
                ShowWallCalendarOptions(false);
                ShowPostcardOptions(false);
                ShowFoldedcardOptions(false);
                string holder = string.Format("icons.albums.jpg");
                this.picDocument1.Image = new Bitmap(GetType(), holder);
                txtAlbumtop1.Text = RM.GetString("openingalbumtop");
                txtAlbummiddle1.Text = RM.GetString("openingalbummiddle");
                txtAlbumbottom1.Text = RM.GetString("openingalbumbottom");

                // The promotional album reuses the small album helper picture and updates only the
                // type panel's caption.
                holder = string.Format("icons.alb-small.jpg");
                this.picAlbumHelper1.Image = new Bitmap(GetType(), holder);
                this.picAlbumHelper2.Image = new Bitmap(GetType(), holder);

                this.lblCurrentSelection1.Text = optPromo.Text;
                ShowAlbumOptions(true);
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
            else
            {
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();
            }
        }

		/// <summary>
		/// Besides the type panel, also sets the calendar panel's picture and caption, since that
		/// panel comes next for calendars.
		/// </summary>
		private void optWallCal_CheckedChanged(object sender, System.EventArgs e)
		{
			if(optWallCal.Checked)
			{
                ShowAlbumOptions(false);
                ShowDeskCalendarOptions(false);
                ShowPostcardOptions(false);
                ShowFoldedcardOptions(false);
                string holder = string.Format("icons.wallcalendar.jpg");
                this.picDocument1.Image = new Bitmap(GetType(), holder);
				this.picDocument3.Image = new Bitmap(GetType(),holder);
				this.lblCurrentSelection1.Text = optWallCal.Text;
				this.lblCurrentSelection3.Text = optWallCal.Text;
                ShowWallCalendarOptions(true);
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();
            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
		}

		/// <summary>
		/// Mirrors the wall calendar handler with the desk calendar picture and hints.
		/// </summary>
		private void optDeskCal_CheckedChanged(object sender, System.EventArgs e)
		{
			if(optDeskCal.Checked)
			{
                ShowAlbumOptions(false);
                ShowWallCalendarOptions(false);
                ShowPostcardOptions(false);
                ShowFoldedcardOptions(false);
                string holder = string.Format("icons.deskcalendar.jpg");
                this.picDocument1.Image = new Bitmap(GetType(), holder);
				this.picDocument3.Image = new Bitmap(GetType(),holder);
				this.lblCurrentSelection1.Text = optDeskCal.Text;
				this.lblCurrentSelection3.Text = optDeskCal.Text;
                ShowDeskCalendarOptions(true);
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();
            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
		}

		/// <summary>
		/// Rebuilds the card count captions from the document's CardSetCount each time, since the
		/// same count buttons also serve folded cards.
		/// </summary>
		private void optPostCard_CheckedChanged(object sender, System.EventArgs e)
		{
			if(optPostCard.Checked)
			{
                ShowAlbumOptions(false);
                ShowDeskCalendarOptions(false);
                ShowWallCalendarOptions(false);
                ShowFoldedcardOptions(false);
                gbCardPages.Text = RM.GetString("cards");
                lblType3.Text = RM.GetString("postcard");
                lblCurrentSelection1.Text = RM.GetString("postcard");
                lblCurrentSelection4.Text = RM.GetString("postcard");
                lblPostCardsNote.Text = RM.GetString("openingcardsinfo");
                lblCardsInfo1.Text = RM.GetString("openingpostcardsinfo");
                lblCardsInfo2.Text = lblCardsInfo1.Text;
                lblCardsInfo3.Text = lblCardsInfo1.Text;
                // Captions read as sets times cards: with CardSetCount 20 they show 20 x 1, 10 x
                // 2, 4 x 5, 2 x 10 and 1 x 20.
                opt1Card.Text = string.Format("{0} x 1 {1}", NewDocument.CardSetCount / 1, RM.GetString("onecard"));
                opt2Cards.Text = string.Format("{0} x 2 {1}", NewDocument.CardSetCount / 2, RM.GetString("manycards"));
                opt4Cards.Text = string.Format("{0} x 5 {1}", NewDocument.CardSetCount / 5, RM.GetString("manycards"));
                opt10Cards.Text = string.Format("{0} x 10 {1}", NewDocument.CardSetCount / 10, RM.GetString("manycards"));
                opt20Cards.Text = string.Format("{0} x 20 {1}", NewDocument.CardSetCount / 20, RM.GetString("manycards"));
                opt20Cards.Visible = true;
                // Integer division yields 0 when CardSetCount is below 20, such as 10, and then
                // the twenty-card option is hidden.
                if (NewDocument.CardSetCount / 20 == 0)
                    opt20Cards.Visible = false;
                // frmMain.DisplayFileName supplies the resource name of the one-card postcard
                // picture, used on the type and card count panels.
                string holder = this.FM.DisplayFileName(DocIDIndex.PC01, BindingIndex.None);
                picDocument1.Image = new Bitmap(GetType(), holder);
                picDocument4.Image = new Bitmap(GetType(), holder);
                // These replace the captions set from resources above with the radio button's own
                // text.
                lblCurrentSelection1.Text = optPostCard.Text;
                lblCurrentSelection4.Text = optPostCard.Text;
                ShowPostcardOptions(true);
				cmdOk.SendToBack();
				cmdNext.BringToFront();
				cmdNext.Focus();
            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
		}

        /// <summary>
        /// Also prepares the orientation step's texts and pictures; the portrait picture matches
        /// rdoPortrait, which the designer checks.
        /// </summary>
        private void optFoldedCard_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optFoldedCard.Checked)
            {
                ShowAlbumOptions(false);
                ShowDeskCalendarOptions(false);
                ShowWallCalendarOptions(false);
                ShowPostcardOptions(false);
                gbCardPages.Text = RM.GetString("cards");
                lblCardOptions.Text = RM.GetString("portrait");
                lblCurrentSelection1.Text = RM.GetString("greetingcard");
                lblCurrentSelection4.Text = RM.GetString("greetingcard");
                gbCardOrientation.Text = RM.GetString("options");
                lblType3.Text = RM.GetString("greetingcard");
                lblType4.Text = RM.GetString("greetingcard");
                lblCardOrientation.Text = RM.GetString("openingcardorientationinfo");
                rdoLandscape.Text = RM.GetString("landscape");
                rdoPortrait.Text = RM.GetString("portrait");
                lblPostCardsNote.Text = RM.GetString("openingcardsinfo");
                lblCardsInfo1.Text = RM.GetString("openinggreetingcardsinfo");
                lblCardsInfo2.Text = lblCardsInfo1.Text;
                lblCardsInfo3.Text = lblCardsInfo1.Text;
                opt1Card.Text = string.Format("{0} x 1 {1}", NewDocument.CardSetCount / 1, RM.GetString("onecard"));
                opt2Cards.Text = string.Format("{0} x 2 {1}", NewDocument.CardSetCount / 2, RM.GetString("manycards"));
                opt4Cards.Text = string.Format("{0} x 5 {1}", NewDocument.CardSetCount / 5, RM.GetString("manycards"));
                opt10Cards.Text = string.Format("{0} x 10 {1}", NewDocument.CardSetCount / 10, RM.GetString("manycards"));
                opt20Cards.Text = string.Format("{0} x 20 {1}", NewDocument.CardSetCount / 20, RM.GetString("manycards"));
                opt20Cards.Visible = true;
                if (NewDocument.CardSetCount / 20 == 0)
                    opt20Cards.Visible = false;
                // The type panel uses a fixed folded card picture, while the card panels get the
                // portrait one-card picture named by frmMain.
                string holder = "icons.fcard.jpg";
                picDocument1.Image = new Bitmap(GetType(), holder);
                holder = this.FM.DisplayFileName(DocIDIndex.FCP01, BindingIndex.None);
                picDocument4.Image = new Bitmap(GetType(), holder);
                picCardOrientation.Image = new Bitmap(GetType(), holder);
                lblCurrentSelection1.Text = optFoldedCard.Text;
                lblCurrentSelection4.Text = optFoldedCard.Text;
                ShowFoldedcardOptions(true);
                cmdOk.SendToBack();
                cmdNext.BringToFront();
                cmdNext.Focus();
            }
            else
            {
                cmdNext.SendToBack();
                cmdOk.BringToFront();
                cmdOk.Focus();
            }
        }
        /// <summary>
        /// Drops TopMost first so windows opened by frmMain.ShowPrices are not held beneath this
        /// dialog; TopMost is not restored afterwards.
        /// </summary>
        private void btnShowOnlinePrice_Click(object sender, System.EventArgs e)
        {
            this.TopMost = false;
            frmMain.ShowPrices();
        }
        /// <summary>
        /// Same TopMost handling as the pricing button, before frmMain shows the movie.
        /// </summary>
        private void btnShowOnlineMovies_Click(object sender, System.EventArgs e)
		{
            this.TopMost = false;
            frmMain.ShowMovie("2A");
        }

        /// <summary>
        /// Runs whenever portrait is checked or cleared, reloading the portrait one-card picture
        /// into the orientation and card count panels and renaming the orientation heading.
        /// </summary>
        private void rdoPortrait_CheckedChanged(object sender, EventArgs e)
        {
            string holder = this.FM.DisplayFileName(DocIDIndex.FCP01, BindingIndex.None);
            picCardOrientation.Image = new Bitmap(GetType(), holder);
            picDocument4.Image = new Bitmap(GetType(), holder);
            lblCardOptions.Text = RM.GetString("portrait");
        }

        /// <summary>
        /// Landscape counterpart of rdoPortrait_CheckedChanged, using the landscape one-card
        /// picture.
        /// </summary>
        private void rdoLandscape_CheckedChanged(object sender, EventArgs e)
        {
            string holder = this.FM.DisplayFileName(DocIDIndex.FCL01, BindingIndex.None);
            picCardOrientation.Image = new Bitmap(GetType(), holder);
            picDocument4.Image = new Bitmap(GetType(), holder);
            lblCardOptions.Text = RM.GetString("landscape");
        }
    }
}
