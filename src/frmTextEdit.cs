/*
 * A dialog for editing the text of one Frame. It loads the frame's text, font, size, color,
 * bold/italic and alignment into controls, redraws a scaled preview bitmap on each change, and
 * writes the choices back to the frame when OK is clicked. The constructor does all setup while
 * Inited is false, so the change events raised while the combo boxes and buttons are filled
 * neither draw nor prompt; setting Inited true at the end turns them on. UpdateSample asks once
 * whether to apply the settings to all text frames and then calls UpdateSampleImage, which
 * measures the text against the frame and enables OK only when it fits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Drawing.Drawing2D;

namespace MimeVia
{
	/// <summary>
	/// Summary description for frmTextEdit.
	/// </summary>
	///<remarks>
	///Clone for Cut-n-Paste
	///</remarks>
	internal class frmTextEdit : Form, IDisposable

	{
		/// <summary>
		/// The new instance rereads every value from the frame in its constructor, so edits not yet
		/// saved in this dialog are not carried over.
		/// </summary>
		public System.Object Clone()
		{
			// A new editor built on the same main form and source frame
            return new frmTextEdit(mFormMain, mSourceFrame);
		}

		/// <summary>
		/// Null when the constructor's main form isn't a frmMain; every document scale factor and
		/// the browse view are reached through it.
		/// </summary>
		private frmMain mFormMain;
		private Frame mSourceFrame;
		/// <summary>
		/// Gates the preview and the apply-all prompt; it stays false until the constructor has
		/// filled every control.
		/// </summary>
		private bool mInited = false;
		/// <summary>
		/// The alignment chosen with the alignment buttons; cmdOk_Click copies it to the frame.
		/// </summary>
		private Frame.HorizontalAlignmentIndex mHAlign;
		/// <summary>
		/// Released and cleared by Dispose.
		/// </summary>
		private System.Drawing.Font mTextFont;
		/// <summary>
		/// Holds the GdiCharSet of the last preview font built by UpdateSampleImage; cmdOk_Click
		/// writes it to the frame.
		/// </summary>
		private byte mTextEncoding = 0;
		/// <summary>
		/// Stays true until the apply-all question has been shown once, so each dialog asks at most
		/// once.
		/// </summary>
		private bool mAskAgain = true;
		/// <summary>
		/// Set by the prompt's Yes or by the checkbox; when true, OK pushes this frame's settings
		/// to the other text frames.
		/// </summary>
		private bool mApplyAllTextSettings = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Label lblTextSize;
		private System.Windows.Forms.ComboBox cboTextSize;
		private System.Windows.Forms.ComboBox cboTextColor;
		private System.Windows.Forms.Label lblTextColor;
		private System.Windows.Forms.Label lblTextFont;
		private System.Windows.Forms.ComboBox cboTextFont;
		private System.Windows.Forms.CheckBox chkTextItalic;
		private System.Windows.Forms.CheckBox chkTextBold;
		private System.Windows.Forms.Label lblTextSample;
		private System.Windows.Forms.PictureBox pctTextSample;
		private System.Windows.Forms.TextBox txtTextData;
		private System.Windows.Forms.RadioButton optTextCenter;
		private System.Windows.Forms.RadioButton optTextRight;
		private System.Windows.Forms.RadioButton optTextLeft;
        private System.Windows.Forms.Panel pnlTextJustification;
		private System.Windows.Forms.Label lblTextData;
		private System.Windows.Forms.Label lblTextFitWarning;
		private System.Windows.Forms.CheckBox cbApplyAll;
		private System.Windows.Forms.Button cmdOk;

		internal frmTextEdit(System.Windows.Forms.Form main, Frame source)
		{
			InitializeComponent();

			// DoubleBuffer with AllPaintingInWmPaint paints the form through an off-screen buffer,
			// and ResizeRedraw repaints it after a resize.
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			mFormMain = ((main is frmMain) ? (frmMain)main : null);
			mSourceFrame = source;
			// Must be false before the controls are filled: setting Checked or SelectedIndex below
			// raises handlers that call UpdateSample.
			Inited = false;
			mAskAgain = true;

			try
			{
				// The property setters below also lock this form; Monitor is reentrant for the
				// same thread, so they don't block while setup holds the lock.
				Monitor.Enter(this);

				// These localized captions replace the designer's default texts.
				this.Text = RM.GetString("texteditor");
				lblTextData.Text = RM.GetString("inserttexthere");
				lblTextFont.Text = RM.GetString("fontname");
				lblTextSize.Text = RM.GetString("textsize");
				lblTextColor.Text = RM.GetString("textcolor");
				lblTextSample.Text = RM.GetString("textsample");
				cmdOk.Text = RM.GetString("ok");
				cmdCancel.Text = RM.GetString("cancel") ;
				cbApplyAll.Text = RM.GetString("applysettingstextframes");
			
				//declarations
				int thisWidth;
				int thisHeight;
				int thisX;
				int buttonTop;
				System.Drawing.FontFamily[] families;

				// Frame size is turned from document units to points and then to screen pixels;
				// e.g. a width of 100 with multipliers 1.0 and 1.5 gives 150 pixels.
				thisWidth = Convert.ToInt32(SourceFrame.FrameRect.Width * FM.Doc.PFLToPointMultiplier
					* FM.Doc.PointsToScreenPixels);
				thisHeight =  Convert.ToInt32(SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier
					* FM.Doc.PointsToScreenPixels);
				// The box shrinks to the frame only when both dimensions are smaller; otherwise it
				// keeps its designer size and the aspect fit below trims one side.
				if ((thisWidth < pctTextSample.Width) && (thisHeight < pctTextSample.Height))
				{
					//scaled frame is smaller, so
					//set the text box to the size of the scaled frame
					pctTextSample.Height = thisHeight;
					pctTextSample.Width = thisWidth;
				}

				//set the size of the enclosing textedit box to the correct aspect ratio
				pctTextSample.Size = new System.Drawing.Size(TextBoxWidth, TextBoxHeight);

				//adjust the size and position of various form elements to reflect the new size
				//of the text sample display
				thisX = Convert.ToInt32(this.Size.Width/2) - Convert.ToInt32(TextBoxWidth/2);
				// thisX centers the box on the form; e.g. a form 520 wide and a box 300 wide give
				// 260 - 150 = 110.
				pctTextSample.SetBounds(thisX, pctTextSample.Location.Y, pctTextSample.Size.Width, pctTextSample.Size.Height);
				// The buttons sit 14 pixels below the preview, and the form's height is cut to end
				// 35 pixels below them.
				buttonTop = pctTextSample.Location.Y + pctTextSample.Size.Height + 14;
				cmdOk.SetBounds(cmdOk.Location.X, buttonTop, cmdOk.Size.Width, cmdOk.Size.Height);
				cmdCancel.SetBounds(cmdCancel.Location.X, buttonTop, cmdCancel.Size.Width, cmdCancel.Size.Height);
                this.SetBounds(this.Location.X, this.Location.Y, this.Size.Width, buttonTop + cmdOk.Size.Height + 35);

				// Setting these controls raises their change handlers, which only disable OK while
				// Inited is false.
				chkTextBold.Checked = SourceFrame.TextBold;
				chkTextItalic.Checked = SourceFrame.TextItalic;
				HAlign = SourceFrame.HAlign;
				optTextLeft.Checked= (HAlign == Frame.HorizontalAlignmentIndex.Left);
				optTextCenter.Checked = (HAlign == Frame.HorizontalAlignmentIndex.Center);
				optTextRight.Checked = (HAlign == Frame.HorizontalAlignmentIndex.Right);
				txtTextData.Text = SourceFrame.SourceText;

				cboTextFont.MaxDropDownItems = 8;
				//find out how many font families this system renders correctly
				System.Drawing.Graphics nGraphics = this.CreateGraphics();
				{
					families = System.Drawing.FontFamily.GetFamilies(nGraphics);
					// Names are matched exactly, so an installed family not named in the switch is
					// never offered.
					foreach (object family in families)
					{
						if (family is System.Drawing.FontFamily)
						{
							System.Drawing.FontFamily nFamily = (System.Drawing.FontFamily)family;

							switch (nFamily.Name)
							{
								case "Arial":
									cboTextFont.Items.Add("Arial");
									break;
								case "Century Gothic":
									cboTextFont.Items.Add("Century Gothic");
									break;
								case "Garamond":
									cboTextFont.Items.Add("Garamond");
									break;
								case "Georgia":
									cboTextFont.Items.Add("Georgia");
									break;
								case "Tahoma":
									cboTextFont.Items.Add("Tahoma");
									break;
								case "Times New Roman":
									cboTextFont.Items.Add("Times New Roman");
									break;
								case "Trebuchet":
									cboTextFont.Items.Add("Trebuchet");
									break;
								case "Verdana":
									cboTextFont.Items.Add("Verdana");
									break;
							}
						}
					}
					if (cboTextFont.Items.Count == 0) cboTextFont.Items.AddRange(new object[]{"Arial", "Century Gothic", "Garamond", "Georgia", "Tahoma", "Times New Roman", "Trebuchet", "Verdana"}); // none installed (Mono/Linux): fontconfig draws a substitute
					// The list is Sorted, so index 0 is the first name alphabetically; it stays
					// selected when the frame's font is not found below.
					cboTextFont.SelectedIndex = 0;
				}
				nGraphics.Dispose();//dispose of resources used by this graphic

				//see if the frame's font is in the list already and then select it
				lock (cboTextFont.Items)
				{
					// Exact string match against the frame's font name; the loop stops at the
					// first hit.
					foreach (string item in cboTextFont.Items)
					{
						if (item == SourceFrame.TextFont)
						{
							cboTextFont.SelectedIndex = cboTextFont.Items.IndexOf(item);
							break;
						}
					}
				}

				cboTextSize.MaxDropDownItems = 5;
				cboTextSize.Items.Add("10");
				cboTextSize.Items.Add("11");
				cboTextSize.Items.Add("12");
				cboTextSize.Items.Add("13");
				cboTextSize.Items.Add("14");
				cboTextSize.Items.Add("15");
				// Larger sizes are offered only for taller frames, measured in points: over 72
				// adds 18 to 36, over 144 adds 48 to 96, over 288 adds 128 and 144. A frame 200
				// points tall gets 6 + 7 + 4 = 17 sizes.
				if (SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier > 72)
				{
					//67 point type is the same height as a 96 pixel digit
					//allow them to use them only if they start with a 96 pixel digit
					cboTextSize.Items.Add("18");
					cboTextSize.Items.Add("20");
					cboTextSize.Items.Add("22");
					cboTextSize.Items.Add("24");
					cboTextSize.Items.Add("26");
					cboTextSize.Items.Add("28");
					cboTextSize.Items.Add("36");
				}
				//72 point type is the same height as a 96 pixel digit
				//allow them to use them only if they start with a 154 pixel digit
				if (SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier > 144)
				{
					cboTextSize.Items.Add("48");
					cboTextSize.Items.Add("64");
					cboTextSize.Items.Add("72");
					cboTextSize.Items.Add("96");
				}
				//96 point type is the same height as a 154 pixel digit
				//allow them to use them only if they start with a 260 pixel digit
				if (SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier > 288)
				{
					cboTextSize.Items.Add("128");
					cboTextSize.Items.Add("144");
				}


				cboTextSize.SelectedIndex = 0;
				//see if the frame's font is in the list already and select it
				lock (cboTextSize.Items)
				{
					foreach (string item in cboTextSize.Items)
					{
						// The frame's size is compared as text, so a value such as 12.5 matches no
						// item and the first size, 10, stays selected.
						if (item == SourceFrame.TextSize.ToString())
						{
							cboTextSize.SelectedIndex = cboTextSize.Items.IndexOf(item);
							break;
						}
					}
				}

				cboTextColor.MaxDropDownItems = 3;

				// Each name is kept only if its brightness differs from the page background's
				// luminance, so the list's length and order of indices vary by page.
				AddColorNameIfLuminanceOK(cboTextColor, "Black");
				AddColorNameIfLuminanceOK(cboTextColor, "White");
				AddColorNameIfLuminanceOK(cboTextColor,  "LightGray");
				AddColorNameIfLuminanceOK(cboTextColor,  "Gray");
				AddColorNameIfLuminanceOK(cboTextColor,  "Red");
				AddColorNameIfLuminanceOK(cboTextColor,  "Green");
				AddColorNameIfLuminanceOK(cboTextColor,  "Blue");
				AddColorNameIfLuminanceOK(cboTextColor,  "Maroon");
				AddColorNameIfLuminanceOK(cboTextColor,  "Olive");
				AddColorNameIfLuminanceOK(cboTextColor,  "Navy");
				AddColorNameIfLuminanceOK(cboTextColor,  "Purple");
				AddColorNameIfLuminanceOK(cboTextColor,  "Teal");
				AddColorNameIfLuminanceOK(cboTextColor,  "Lime");
				AddColorNameIfLuminanceOK(cboTextColor,  "Yellow");
				AddColorNameIfLuminanceOK(cboTextColor,  "Aqua");
				AddColorNameIfLuminanceOK(cboTextColor,  "Fuchsia");


				cboTextColor.SelectedIndex = 0;
				lock (cboTextColor.Items)
				{
					// The loop has no break, so if several names match, the last one wins; with no
					// match the first listed color stays selected.
					foreach (string item in cboTextColor.Items)
					{
						if (System.Drawing.Color.FromName(item) == SourceFrame.TextColor)
						{
							cboTextColor.SelectedIndex = cboTextColor.Items.IndexOf(item);
						}
					}
				}

				// From here on, change events draw the preview and may raise the apply-all
				// question.
				Inited = true;
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Compares Color.GetBrightness, a value from 0 to 1, with the selected page's background
		/// luminance. With lowerlimit at 0, a color is left out only when the two are exactly
		/// equal; e.g. White, brightness 1.0, is dropped when the background luminance is 1.0.
		/// </summary>
		private void AddColorNameIfLuminanceOK(ComboBox dest, string name)
		{
			double lowerlimit = 0;//0.26 limit was suggested: "color and ink usage are closely tied together. If your color (44B3E4) is too light, it's not going to apear as a choice in programs that limit the number of colors people can use for text. That color gets to CMYK. However, if you go as low as 4D94AEit is a valid color and will get to CMYK"
			double backgroundLuminance; 
			backgroundLuminance = backgroundLuminance = FM.BrowseView.SelectPage.BackgroundLuminance;
			Color c = Color.FromName(name);
			double colorLuminance = c.GetBrightness();
			double lumDiff = Math.Abs(backgroundLuminance - colorLuminance);
			if (lumDiff > lowerlimit)
			{
				dest.Items.Add(name);
			}			
		}

		~frmTextEdit()
		{
			// Finalizer calls Dispose(false)
			Dispose(false);
		}

		/// <summary>
		/// A true disposing suppresses the finalizer, so the cleanup doesn't run a second time;
		/// both paths release the designer components and the held font before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) GC.SuppressFinalize(this);

			if(components != null)
			{
				components.Dispose();
			}

			if (mTextFont != null)
			{
				mTextFont.Dispose();
				mTextFont = null;
			}


			// Call Dispose method of attached object
			base.Dispose(disposing);
		}


		/// <summary>
		/// Designer layout. The alignment buttons' Tag strings "Left", "LRCenter" and "Right" are
		/// the keys Alignment_Click switches on, so they must stay in step. OK and Cancel carry
		/// DialogResult values, Cancel is also the form's CancelButton, and the italic button
		/// starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTextEdit));
			this.txtTextData = new System.Windows.Forms.TextBox();
			this.pctTextSample = new System.Windows.Forms.PictureBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOk = new System.Windows.Forms.Button();
			this.lblTextSample = new System.Windows.Forms.Label();
			this.lblTextData = new System.Windows.Forms.Label();
			this.pnlTextJustification = new System.Windows.Forms.Panel();
			this.optTextRight = new System.Windows.Forms.RadioButton();
			this.optTextCenter = new System.Windows.Forms.RadioButton();
			this.optTextLeft = new System.Windows.Forms.RadioButton();
			this.chkTextBold = new System.Windows.Forms.CheckBox();
			this.chkTextItalic = new System.Windows.Forms.CheckBox();
			this.lblTextFitWarning = new System.Windows.Forms.Label();
			this.cboTextFont = new System.Windows.Forms.ComboBox();
			this.lblTextFont = new System.Windows.Forms.Label();
			this.cboTextSize = new System.Windows.Forms.ComboBox();
			this.lblTextSize = new System.Windows.Forms.Label();
			this.lblTextColor = new System.Windows.Forms.Label();
			this.cboTextColor = new System.Windows.Forms.ComboBox();
			this.cbApplyAll = new System.Windows.Forms.CheckBox();
			this.pnlTextJustification.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtTextData
			// 
			this.txtTextData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtTextData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtTextData.Location = new System.Drawing.Point(16, 32);
			this.txtTextData.MaxLength = 10000;
			this.txtTextData.Multiline = true;
			this.txtTextData.Name = "txtTextData";
			this.txtTextData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTextData.Size = new System.Drawing.Size(481, 101);
			this.txtTextData.TabIndex = 0;
			this.txtTextData.Text = "";
			this.txtTextData.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTextData.WordWrap = false;
			this.txtTextData.TextChanged += new System.EventHandler(this.txtData_TextChanged);
			// 
			// pctTextSample
			// 
			this.pctTextSample.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pctTextSample.Location = new System.Drawing.Point(16, 272);
			this.pctTextSample.Name = "pctTextSample";
			this.pctTextSample.Size = new System.Drawing.Size(480, 330);
			this.pctTextSample.TabIndex = 13;
			this.pctTextSample.TabStop = false;
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(376, 616);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(120, 24);
			this.cmdCancel.TabIndex = 8;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOk
			// 
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(248, 616);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(120, 24);
			this.cmdOk.TabIndex = 7;
			this.cmdOk.Text = "&OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// lblTextSample
			// 
			this.lblTextSample.AutoSize = true;
			this.lblTextSample.Location = new System.Drawing.Point(20, 248);
			this.lblTextSample.Name = "lblTextSample";
			this.lblTextSample.Size = new System.Drawing.Size(43, 16);
			this.lblTextSample.TabIndex = 16;
			this.lblTextSample.Text = "Sample";
			// 
			// lblTextData
			// 
			this.lblTextData.AutoSize = true;
			this.lblTextData.Location = new System.Drawing.Point(15, 15);
			this.lblTextData.Name = "lblTextData";
			this.lblTextData.Size = new System.Drawing.Size(104, 16);
			this.lblTextData.TabIndex = 17;
			this.lblTextData.Text = "Insert your text here";
			// 
			// pnlTextJustification
			// 
			this.pnlTextJustification.Controls.Add(this.optTextRight);
			this.pnlTextJustification.Controls.Add(this.optTextCenter);
			this.pnlTextJustification.Controls.Add(this.optTextLeft);
			this.pnlTextJustification.Location = new System.Drawing.Point(400, 144);
			this.pnlTextJustification.Name = "pnlTextJustification";
			this.pnlTextJustification.Size = new System.Drawing.Size(80, 25);
			this.pnlTextJustification.TabIndex = 4;
			this.pnlTextJustification.TabStop = true;
			// 
			// optTextRight
			// 
			this.optTextRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.optTextRight.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optTextRight.Image = ((System.Drawing.Image)(resources.GetObject("optTextRight.Image")));
			this.optTextRight.Location = new System.Drawing.Point(55, 0);
			this.optTextRight.Name = "optTextRight";
			this.optTextRight.Size = new System.Drawing.Size(20, 20);
			this.optTextRight.TabIndex = 2;
			this.optTextRight.Tag = "Right";
			this.optTextRight.Click += new System.EventHandler(this.Alignment_Click);
			// 
			// optTextCenter
			// 
			this.optTextCenter.Appearance = System.Windows.Forms.Appearance.Button;
			this.optTextCenter.Checked = true;
			this.optTextCenter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optTextCenter.Image = ((System.Drawing.Image)(resources.GetObject("optTextCenter.Image")));
			this.optTextCenter.Location = new System.Drawing.Point(30, 0);
			this.optTextCenter.Name = "optTextCenter";
			this.optTextCenter.Size = new System.Drawing.Size(20, 20);
			this.optTextCenter.TabIndex = 1;
			this.optTextCenter.TabStop = true;
			this.optTextCenter.Tag = "LRCenter";
			this.optTextCenter.Click += new System.EventHandler(this.Alignment_Click);
			// 
			// optTextLeft
			// 
			this.optTextLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.optTextLeft.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optTextLeft.Image = ((System.Drawing.Image)(resources.GetObject("optTextLeft.Image")));
			this.optTextLeft.Location = new System.Drawing.Point(5, 0);
			this.optTextLeft.Name = "optTextLeft";
			this.optTextLeft.Size = new System.Drawing.Size(20, 20);
			this.optTextLeft.TabIndex = 0;
			this.optTextLeft.Tag = "Left";
			this.optTextLeft.Click += new System.EventHandler(this.Alignment_Click);
			// 
			// chkTextBold
			// 
			this.chkTextBold.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkTextBold.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkTextBold.Image = ((System.Drawing.Image)(resources.GetObject("chkTextBold.Image")));
			this.chkTextBold.Location = new System.Drawing.Point(300, 144);
			this.chkTextBold.Name = "chkTextBold";
			this.chkTextBold.Size = new System.Drawing.Size(20, 20);
			this.chkTextBold.TabIndex = 4;
			this.chkTextBold.CheckStateChanged += new System.EventHandler(this.chkBold_CheckStateChanged);
			// 
			// chkTextItalic
			// 
			this.chkTextItalic.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkTextItalic.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkTextItalic.Image = ((System.Drawing.Image)(resources.GetObject("chkTextItalic.Image")));
			this.chkTextItalic.Location = new System.Drawing.Point(330, 144);
			this.chkTextItalic.Name = "chkTextItalic";
			this.chkTextItalic.Size = new System.Drawing.Size(20, 20);
			this.chkTextItalic.TabIndex = 5;
			this.chkTextItalic.Visible = false;
			this.chkTextItalic.CheckStateChanged += new System.EventHandler(this.chkItalic_CheckStateChanged);
			// 
			// lblTextFitWarning
			// 
			this.lblTextFitWarning.AutoSize = true;
			this.lblTextFitWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTextFitWarning.ForeColor = System.Drawing.Color.Red;
			this.lblTextFitWarning.Location = new System.Drawing.Point(192, 248);
			this.lblTextFitWarning.Name = "lblTextFitWarning";
			this.lblTextFitWarning.Size = new System.Drawing.Size(118, 19);
			this.lblTextFitWarning.TabIndex = 26;
			this.lblTextFitWarning.Text = "The text is too big";
			this.lblTextFitWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cboTextFont
			// 
			this.cboTextFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTextFont.Location = new System.Drawing.Point(170, 144);
			this.cboTextFont.Name = "cboTextFont";
			this.cboTextFont.Size = new System.Drawing.Size(121, 21);
			this.cboTextFont.Sorted = true;
			this.cboTextFont.TabIndex = 1;
			this.cboTextFont.SelectedIndexChanged += new System.EventHandler(this.cboFont_SelectedIndexChanged);
			// 
			// lblTextFont
			// 
			this.lblTextFont.Location = new System.Drawing.Point(20, 146);
			this.lblTextFont.Name = "lblTextFont";
			this.lblTextFont.Size = new System.Drawing.Size(140, 16);
			this.lblTextFont.TabIndex = 28;
			this.lblTextFont.Text = "Font";
			this.lblTextFont.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboTextSize
			// 
			this.cboTextSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTextSize.DropDownWidth = 60;
			this.cboTextSize.Location = new System.Drawing.Point(230, 168);
			this.cboTextSize.Name = "cboTextSize";
			this.cboTextSize.Size = new System.Drawing.Size(60, 21);
			this.cboTextSize.TabIndex = 2;
			this.cboTextSize.SelectedIndexChanged += new System.EventHandler(this.cboSize_SelectedIndexChanged);
			// 
			// lblTextSize
			// 
			this.lblTextSize.Location = new System.Drawing.Point(20, 170);
			this.lblTextSize.Name = "lblTextSize";
			this.lblTextSize.Size = new System.Drawing.Size(140, 16);
			this.lblTextSize.TabIndex = 33;
			this.lblTextSize.Text = "Size";
			this.lblTextSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTextColor
			// 
			this.lblTextColor.Location = new System.Drawing.Point(20, 194);
			this.lblTextColor.Name = "lblTextColor";
			this.lblTextColor.Size = new System.Drawing.Size(140, 16);
			this.lblTextColor.TabIndex = 31;
			this.lblTextColor.Text = "Color";
			this.lblTextColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboTextColor
			// 
			this.cboTextColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTextColor.Location = new System.Drawing.Point(170, 192);
			this.cboTextColor.Name = "cboTextColor";
			this.cboTextColor.Size = new System.Drawing.Size(120, 21);
			this.cboTextColor.TabIndex = 3;
			this.cboTextColor.SelectedIndexChanged += new System.EventHandler(this.cboColor_SelectedIndexChanged);
			// 
			// cbApplyAll
			// 
			this.cbApplyAll.Location = new System.Drawing.Point(168, 218);
			this.cbApplyAll.Name = "cbApplyAll";
			this.cbApplyAll.Size = new System.Drawing.Size(320, 24);
			this.cbApplyAll.TabIndex = 6;
			this.cbApplyAll.Text = "Apply all settings";
			this.cbApplyAll.CheckedChanged += new System.EventHandler(this.cbApplyAll_CheckedChanged);
			// 
			// frmTextEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.CancelButton = this.cmdCancel;
			this.CausesValidation = false;
			this.Text = "Text Editor";
			this.ClientSize = new System.Drawing.Size(514, 647);
			this.ControlBox = false;
			this.Controls.Add(this.cbApplyAll);
			this.Controls.Add(this.cboTextColor);
			this.Controls.Add(this.lblTextColor);
			this.Controls.Add(this.lblTextFont);
			this.Controls.Add(this.lblTextFitWarning);
			this.Controls.Add(this.lblTextData);
			this.Controls.Add(this.lblTextSample);
			this.Controls.Add(this.txtTextData);
			this.Controls.Add(this.lblTextSize);
			this.Controls.Add(this.cboTextSize);
			this.Controls.Add(this.cboTextFont);
			this.Controls.Add(this.chkTextItalic);
			this.Controls.Add(this.chkTextBold);
			this.Controls.Add(this.pnlTextJustification);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.pctTextSample);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTextEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.frmTextEdit_Load);
			this.pnlTextJustification.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.Resources.ResourceManager RM
		{
			get
			{
                // A new ResourceManager is built on every access; lookups follow the thread's
                // current UI culture.
                return new System.Resources.ResourceManager("MimeVia.MimeVia", System.Reflection.Assembly.GetExecutingAssembly());
			}
		}

		/// <summary>
		/// Copies the application's culture into the UI culture. It runs from Load, after the
		/// constructor has already read its captions, so only strings fetched later follow the new
		/// culture.
		/// </summary>
		private void UpdateCulture()
		{
			Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
		}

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
		/// The setter takes the form's lock, like the other settable properties below.
		/// </summary>
		private bool Inited
		{
			get
			{
				return mInited;
			}
			set
			{
				try
				{
					Monitor.Enter(this);

					mInited = value;
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Height over width as a double; e.g. a 200 by 100 frame gives 0.5. A zero width gives
		/// infinity, or NaN when the height is also zero.
		/// </summary>
		private double SourceFrameAspect
		{
			get
			{
				return SourceFrame.FrameRect.Height
					/(double)SourceFrame.FrameRect.Width;
			}
		}

		/// <summary>
		/// Reads the preview box's current size, so the constructor computes width and height
		/// before assigning the new Size. For aspect 0.5 with a 480 by 330 box the width stays 480;
		/// for aspect 2 it becomes 330 / 2 = 165.
		/// </summary>
		private int TextBoxWidth
		{
			get
			{
				if (SourceFrameAspect == 1.0)
				{
					//if the frame is square, use the set height (no width adjustment)
					return pctTextSample.Height;
				}
				else
				{
					return Convert.ToInt32(SourceFrameAspect < 1.0 //if it is wider than it is high?
						? pctTextSample.Width
						: pctTextSample.Height / SourceFrameAspect);
				}
			}
		}

		/// <summary>
		/// For aspect 0.5 with a 480-wide box this gives 480 * 0.5 = 240; for aspect 2 or a square
		/// frame it keeps the box height.
		/// </summary>
		private int TextBoxHeight
		{
			get
			{
				return Convert.ToInt32(SourceFrameAspect >= 1.0 //if the frame is taller than it is wide
					? pctTextSample.Height
					: pctTextSample.Width * SourceFrameAspect);
			}
		}

		private Frame.HorizontalAlignmentIndex HAlign
		{
			get
			{
				return mHAlign;
			}
			set
			{
				try
				{
					Monitor.Enter(this);
					mHAlign = value;
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Its setter takes the form's lock; Dispose frees the font held here.
		/// </summary>
		private System.Drawing.Font TextFont
		{
			get
			{
				return mTextFont;
			}
			set
			{
				try
				{
					Monitor.Enter(this);
					mTextFont = value;
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Written by UpdateSampleImage on each redraw; its setter takes the form's lock.
		/// </summary>
		private byte TextEncoding
		{
			get
			{
				return mTextEncoding;
			}
			set
			{
				try
				{
					Monitor.Enter(this);
					mTextEncoding = value;
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Runs after the constructor with Inited already true, so this first redraw decides
		/// whether OK starts enabled; if the main form reports an unsupported text language, a
		/// message is shown and the dialog closes.
		/// </summary>
		private void frmTextEdit_Load(object sender, System.EventArgs e)
		{
			UpdateCulture();

			bool nSupportedTextFound = false;
			//reset the text insertion cursor to the start of the text
			txtTextData.Select(0, 0);
			UpdateSampleImage();

			if (FM.IsSupportedTextLanguage) {nSupportedTextFound = true;}

			if (!nSupportedTextFound)
			{
				MessageBox.Show(RM.GetString("textlanguagenotsupported"));
				this.Close();
			}
		}
		
		/// <summary>
		/// Because the button's DialogResult is Cancel, a modal caller sees Cancel and the frame is
		/// left unchanged.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			base.Close();
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// The color table is shared through modColors and built only by the first OK that
			// finds it null.
			if (modColors.ColorNameTable == null)
			{
				Hashtable nColorNameTable = new Hashtable(32, 0.5f);
				//indexes greater than 12 are printed with black ink, the others are CMYK
				nColorNameTable.Add("Maroon",       0);
				nColorNameTable.Add("Green",        1);
				nColorNameTable.Add("Olive",        2);
				nColorNameTable.Add("Navy",         3);
				nColorNameTable.Add("Purple",       4);
				nColorNameTable.Add("Teal",         5);
				nColorNameTable.Add("Gray",         6);
				nColorNameTable.Add("Red",          7);
				nColorNameTable.Add("Lime",         8);
				nColorNameTable.Add("Yellow",       9);
				nColorNameTable.Add("Blue",         10);
				nColorNameTable.Add("Fuchsia",      11);
				nColorNameTable.Add("Aqua",         12);
				nColorNameTable.Add("White",        13); //these next two MUST be converted to black ink due to background limitations.
				nColorNameTable.Add("LightGray",    14); //these next two MUST be converted to black ink due to background limitations.
				modColors.ColorNameTable = nColorNameTable;
			}

			try
			{
				// Every property is written under the frame's own lock, so other code locking the
				// same frame sees either the old or the new settings.
				Monitor.Enter(SourceFrame);

				SourceFrame.SourceText = txtTextData.Text;
				SourceFrame.HAlign = HAlign;
				SourceFrame.TextFont = cboTextFont.SelectedItem.ToString();
				SourceFrame.TextEncoding = TextEncoding;
				// Sizes in the list are whole numbers, so parsing doesn't depend on the culture's
				// decimal separator.
				SourceFrame.TextSize = float.Parse(cboTextSize.SelectedItem.ToString());
				SourceFrame.TextColor = Color.FromName(cboTextColor.SelectedItem.ToString());
				const string white = "White";
				const string lightGray = "LightGray";
                // Color.FromName keeps the chosen name, so this lookup uses the combo box text;
                // e.g. "Navy" gives 3 and CMYK. "Black" is not in the table and falls to the last
                // branch, K.
                object colorColorSpaceIndex = modColors.ColorNameTable[SourceFrame.TextColor.Name];
				if (SourceFrame.TextColor.Name == white)
				{
                    SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.K;
				}
				else if (SourceFrame.TextColor.Name == lightGray)
				{
                    SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.K;
				}
                else if (colorColorSpaceIndex != null)
				{
                    //Color is in the table
                    switch ((int)(colorColorSpaceIndex))
                    {
                        case 0:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 1:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 2:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 3:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 4:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 5:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 6:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 7:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 8:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 9:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 10:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 11:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 12:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.CMYK;
                            break;
                        case 13:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.K;
                            break;
                        case 14:
                            SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.K;
                            break;
                    }
				}
                else
                {
                    SourceFrame.TextColorSpace = MimeVia.Frame.ColorSpaceIndex.K;
                }

                // After this frame is updated, an active apply-all asks the browse view to copy
                // its settings to all text frames while this frame's lock is still held.
                SourceFrame.TextBold = chkTextBold.Checked;
				SourceFrame.TextItalic = chkTextItalic.Checked;

				//look for an applyall over-ride
				if (mApplyAllTextSettings)
				{
					//now standardize the font, color, size and justification on all frames
					FM.BrowseView.UpdateAllTextSettings(SourceFrame);
				}

			}
			finally
			{
				Monitor.Exit(SourceFrame);
			}
		}

		/// <summary>
		/// The question comes only after setup, only if apply-all is not already on, and only once.
		/// Yes also checks the box; No leaves the box as it is. The preview is redrawn either way.
		/// </summary>
		private void UpdateSample()
		{
			//query user on first change whether to apply globally

			if (! mApplyAllTextSettings && Inited && mAskAgain)
			{
				if (MessageBox.Show(cbApplyAll.Text, this.Text, MessageBoxButtons.YesNo)
					== DialogResult.Yes)
				{
					mApplyAllTextSettings = true;
					cbApplyAll.Checked = true;
				}
				else
				{
					mApplyAllTextSettings = false;
				}
				mAskAgain = false;
			}

			UpdateSampleImage();
		}

		/// <summary>
		/// The bitmap is sized in points rather than screen pixels and stretched into the preview
		/// box. The fit test is strict, so text exactly as wide as the frame counts as too wide; OK
		/// is enabled only when the text fits.
		/// </summary>
		private void UpdateSampleImage()
		{
			if (Inited)
			{
				Color nColor = Color.FromName(cboTextColor.SelectedItem.ToString());
				// A white background would hide white text, so white text is previewed on black.
				pctTextSample.BackColor = (nColor == Color.White ? Color.Black : Color.White);
				pctTextSample.SizeMode = PictureBoxSizeMode.StretchImage;

				//override font aliasing for smooth text
				System.Drawing.Bitmap thisImage = new Bitmap(
					Convert.ToInt32(SourceFrame.FrameRect.Width * FM.Doc.PFLToPointMultiplier),
					Convert.ToInt32(SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier)
				);
				Graphics thisGraphics = System.Drawing.Graphics.FromImage(thisImage);
				{
					thisGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					thisGraphics.SmoothingMode = SmoothingMode.AntiAlias;
					thisGraphics.SetClip(new Rectangle(0, 0, thisImage.Width, thisImage.Height));
					thisGraphics.Clear(pctTextSample.BackColor);

					FontStyle fs = FontStyle.Regular;
					if (chkTextBold.Checked) {fs = fs | FontStyle.Bold;}
					if (chkTextItalic.Checked) {fs = fs | FontStyle.Italic;}
					// The chosen size is scaled by ScreenPixelsToPoints before the font is built,
					// so the preview font is not the raw list value.
					System.Drawing.Font nFont = new Font(cboTextFont.SelectedItem.ToString(),
						(float)((double.Parse(cboTextSize.SelectedItem.ToString())) * FM.Doc.ScreenPixelsToPoints),
						fs, GraphicsUnit.Point);
					TextEncoding = nFont.GdiCharSet;

					// No width limit is given, so a multi-line text is measured by its widest line
					// and its line count.
					SizeF nTextSize = thisGraphics.MeasureString(txtTextData.Text, nFont);
					bool textFits = nTextSize.Width < SourceFrame.FrameRect.Width * FM.Doc.PFLToPointMultiplier
						&& nTextSize.Height < SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier; 
					
					StringFormat thisStringFormat = new StringFormat();

					thisStringFormat.FormatFlags =
						StringFormatFlags.FitBlackBox |
						StringFormatFlags.NoWrap |
						StringFormatFlags.NoClip;

					// Only horizontal alignment is set; vertical placement keeps the StringFormat
					// default at the top.
					switch (HAlign)
					{
						case Frame.HorizontalAlignmentIndex.Left:
							thisStringFormat.Alignment = StringAlignment.Near;
							break;
						case Frame.HorizontalAlignmentIndex.Center:
							thisStringFormat.Alignment = StringAlignment.Center;
							break;
						case Frame.HorizontalAlignmentIndex.Right:
							thisStringFormat.Alignment = StringAlignment.Far;
							break;
					}


					thisGraphics.DrawString(txtTextData.Text, nFont, new SolidBrush(nColor), thisGraphics.ClipBounds, thisStringFormat);

					if (! textFits)
					{
						if (nTextSize.Width
							> SourceFrame.FrameRect.Width * FM.Doc.PFLToPointMultiplier)
						{
							lblTextFitWarning.Text = RM.GetString("textistowide");
						}
					}
					// When the text is both too wide and too tall, this second check overwrites
					// the message, so the height warning is shown.
					if (! textFits)	
					{
						if (nTextSize.Height
							> SourceFrame.FrameRect.Height * FM.Doc.PFLToPointMultiplier)
						{
							lblTextFitWarning.Text = RM.GetString("textistotall");
						}
					}

					lblTextFitWarning.Visible = !textFits;
					cmdOk.Enabled = textFits;
				}
				thisGraphics.Dispose(); //clean up GDI resources when done with them
				// The old image is disposed before the new bitmap replaces it.
				if (pctTextSample.Image != null) {pctTextSample.Image.Dispose();} //free unmanaged memory
				pctTextSample.Image = thisImage;
			}

			else //not inited
			{
				// During setup no bitmap is drawn and OK stays disabled until Load redraws.
				lblTextFitWarning.Visible = false;
				cmdOk.Enabled = false;
			}

		}


		private void chkBold_CheckStateChanged(object sender, System.EventArgs e)
		{
			UpdateSample();
		
		}

		private void chkItalic_CheckStateChanged(object sender, System.EventArgs e)
		{
			UpdateSample();
		}


		/// <summary>
		/// A Tag that matches none of the three cases leaves HAlign unchanged, so no redraw
		/// follows.
		/// </summary>
		private void Alignment_Click(object sender, System.EventArgs e)
		{
			bool adjust = false;
			RadioButton source = (sender is RadioButton
				? (RadioButton)sender
				: null
				);

			Frame.HorizontalAlignmentIndex oldHAlign = HAlign;

			if (source != null)
			{
				switch (source.Tag.ToString())
				{
					case "Left":
						HAlign = Frame.HorizontalAlignmentIndex.Left;
						break;
					case "LRCenter":
						HAlign = Frame.HorizontalAlignmentIndex.Center;
						break;
					case "Right":
						HAlign = Frame.HorizontalAlignmentIndex.Right;
						break;
				}

				adjust = oldHAlign != HAlign;
			}

			if (adjust)
				{UpdateSample();}

		}

		/// <summary>
		/// The text is rewritten through frmMain.ChangeTextEncoding and the caret is put back at
		/// its old offset. It calls UpdateSampleImage, not UpdateSample, so typing never raises the
		/// apply-all question.
		/// </summary>
		private void txtData_TextChanged(object sender, System.EventArgs e)
		{
			int nSelectionStart = txtTextData.SelectionStart;
			txtTextData.Text = frmMain.ChangeTextEncoding(txtTextData.Text);
			if (nSelectionStart >= 0)
			{
				txtTextData.Select(nSelectionStart, 0);}
			UpdateSampleImage();
		}

		private void cboFont_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Build the new font
			
			if (Inited)
			{
				// Tahoma gets no italic choice: the button is disabled and cleared, and clearing
				// it raises its own handler, which redraws once more.
				chkTextItalic.Enabled = cboTextFont.SelectedItem.ToString() == "Tahoma"
					? false
					: true;

				if (cboTextFont.SelectedItem.ToString() == "Tahoma")
				{
					chkTextItalic.Checked = false;
				}
			}
			UpdateSample();
		}

		private void cboSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateSample();
		}

		private void cboColor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateSample();
		}

		/// <summary>
		/// Unchecking turns apply-all off again, even after a Yes to the question.
		/// </summary>
		private void cbApplyAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbApplyAll.Checked)
			{
				mApplyAllTextSettings = true;
			}
			else
			{
				mApplyAllTextSettings = false;
			}
		}


	}
}
