/*
 * Holds document-level state and helpers for the spread editor: order flags, option-price strings,
 * page counts per document ID, conversions from PFL units to centimetres, millimetres, inches,
 * points and pixels, cover-text editing, and saving and uploading. Every unit conversion starts
 * from PFLToCMMultiplier, which depends on DocID. Save is the main path: it does nothing while a
 * save is already running, stops if FM reports missing files, asks for a name until FilePath has a
 * non-empty base name, calls CreateAlbum, and then re-enables the main form and redraws the
 * spread. Upload calls Save several times, setting Uploading or OfflineOrder between calls so that
 * Save and CreateAlbum see them.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Drawing.Printing;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ExpTreeLib;

namespace MimeVia
{
	internal partial class frmSpread : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by Upload when an order cannot go online. While it is true, Save skips the progress
		/// bar. Upload clears it again in its finally block.
		/// </summary>
		internal bool OfflineOrder
		{
			get 
			{
				return this.mOfflineOrder;
			}
			set
			{
				this.mOfflineOrder = value;
			}
		}

		/// <summary>
		/// The setter takes a lock on the form, but the getter reads the field without one. Upload
		/// sets this flag before its second Save so that that save runs without a progress bar.
		/// </summary>
		internal bool Uploading
		{
			get 
			{
				return this.mUploading;
			}
			set
			{
				lock(this)
				{
					this.mUploading = value;
				}
			}
		}

		/// <summary>
		/// The four option-price strings are plain stored values. Nothing in this class reads them.
		/// </summary>
		internal string OptionPriceAlbum
		{
			get { return mOptionPriceAlbum; }
			set { mOptionPriceAlbum = value; }
		}

		internal string OptionPricePaper
		{
			get { return mOptionPricePaper; }
			set { mOptionPricePaper = value; }
		}

		internal string OptionPriceCoverText
		{
			get { return mOptionPriceCoverText; }
			set { mOptionPriceCoverText = value; }
		}

		internal string OptionPriceCoverCorners
		{
			get { return mOptionPriceCoverCorners; }
			set { mOptionPriceCoverCorners = value; }
		}

		internal int PagesPerUnit
		{
			get 
			{
				return this.mPagesPerUnit;
			}
			set
			{
				this.mPagesPerUnit = value;
			}
		}

		/// <summary>
		/// Read-only, with no setter here. It only changes when mCardSetCount is assigned directly.
		/// </summary>
		internal int CardSetCount
		{
			get 
			{
				return mCardSetCount;
			}
		}

		internal int CardSetMultiplier
		{
			get 
			{
				return this.mCardSetMultiplier;
			}
			set
			{
				this.mCardSetMultiplier = value;
			}
		}
		/* #### <Document management methods> ########################################################### */

		/// <summary>
		/// returns # of pixels based on # of pfls
		/// </summary>
		/// <param name="frame">Frame to use</param>
		/// <param name="PFLs">factor is # of PFL /Pixels Per Frame Length</param>
		internal double GetPixelsPerPFL(Frame frame, double PFLs)
		{
			// Calculate the number of Pixels using subampling from current frame.
			double pixelsPerPFL = (this.PFLToInchMultiplier * ((int)frame.ImageResolution * frame.SubsampleRate));
			// checked makes an oversized product throw OverflowException instead of wrapping
			// round.
			int PixelCountWidth = checked((int)(frame.FrameRect.Width * pixelsPerPFL));
			int PixelCountHeight = checked((int)(frame.FrameRect.Height * pixelsPerPFL));

			// The working size is capped at the frame size, so later the ratio frame/working is
			// always at least 1 when the pixel count is positive.
			int WorkingWidth = PixelCountWidth < frame.FrameRect.Width ? PixelCountWidth : frame.FrameRect.Width;
			int WorkingHeight = PixelCountHeight < frame.FrameRect.Height ? PixelCountHeight : frame.FrameRect.Height;

			int PFLsRetInuse = 0;
			double ratio;
			// The longer side sets the first ratio. The inner test then switches to the other side
			// if that side, scaled by the same ratio, would still exceed its own working size.
			if (frame.FrameRect.Height > frame.FrameRect.Width)
			{
				ratio = (double) frame.FrameRect.Height/(double) WorkingHeight;
				// Dividing the height by the ratio rounds back to WorkingHeight. The integer
				// division by the height then gives 1 when WorkingHeight equals the height and 0
				// when it is smaller. Example: a 400x600 frame at 2 pixels per PFL gives
				// WorkingHeight 600, ratio 1, and a result of 1. At 0.5 pixels per PFL it gives
				// WorkingHeight 300, ratio 2, and a result of 0.
				PFLsRetInuse = checked((int) Math.Round((double) frame.FrameRect.Height/ratio, 0));
				PFLsRetInuse = PFLsRetInuse / frame.FrameRect.Height;
					if (checked((int) (frame.FrameRect.Width/ratio)) > WorkingWidth)
				{
					ratio = (double) frame.FrameRect.Width/(double) WorkingWidth;
					PFLsRetInuse = checked((int) Math.Round((double) frame.FrameRect.Width/ratio, 0));
					PFLsRetInuse = PFLsRetInuse / frame.FrameRect.Width;
				}
			}
			else
			{
				// Mirror of the branch above for frames whose width is at least their height; a
				// square frame takes this branch.
				ratio = (double) frame.FrameRect.Width/(double) WorkingWidth;
				PFLsRetInuse = checked((int) Math.Round((double) frame.FrameRect.Width/ratio, 0));
				PFLsRetInuse = PFLsRetInuse / frame.FrameRect.Width;
				if (checked((int) (frame.FrameRect.Height/ratio)) > WorkingHeight)
				{
					ratio = (double) frame.FrameRect.Height/(double) WorkingHeight;
					PFLsRetInuse = checked((int) Math.Round((double) frame.FrameRect.Height/ratio, 0));
					PFLsRetInuse = PFLsRetInuse / frame.FrameRect.Height;
				}
			}
			// The return value is based on current resolution of image.
			return PFLsRetInuse * PFLs;
		}

		public void EnableFrameMove(bool enable)
		{
			// Outside ExpertMode the move-to-back and move-to-front buttons are never changed,
			// whatever the argument.
			if (this.ExpertMode)
			{
				this.tlbexMoveToBack.Enabled = enable;
				this.tlbexMoveToFront.Enabled = enable;
			}
		}

        /// <summary>
        /// Enables photo frame buttons.
        /// </summary>
        /// <param name="enable"></param>
		public void EnableCalendarFrameButtons(bool enable)
		{
			// The three frame-type buttons and the frame-move buttons are set opposite to each
			// other. Enabling the frame-type buttons disables moving, which only has an effect in
			// ExpertMode.
			if (enable)
			{
				this.cmdPhotoText.Enabled = true;
				this.cmdPhotoOnly.Enabled = true;
				this.cmdTextOnly.Enabled = true;
				this.EnableFrameMove(false);
			}
			else
			{
				this.cmdPhotoText.Enabled = false;
				this.cmdPhotoOnly.Enabled = false;
				this.cmdTextOnly.Enabled = false;
				this.EnableFrameMove(true);
			}
		}

		public void EnablePaperBetweenPages(bool enable)
		{
			if (enable)
			{
				this.cmdPaperInPages.Enabled = true;
			}
			else
			{
				// Before the button is greyed out, an active paper-between-pages setting is
				// unchecked and its click handler is run. This keeps the document state in step
				// with a button the user can no longer reach.
				if (this.PaperBetweenPages)
				{
					this.cmdPaperInPages.Checked = false;
					cmdPaperInPages_Click(this, EventArgs.Empty);
				}
				this.cmdPaperInPages.Enabled = false;
			}
		}
		
		/// <summary>
		/// For album IDs the page count is one more than the number in the ID, for example DM40
		/// gives 41. Calendars give 13. Folded cards give four pages per unit (FCL05 gives 20), and
		/// postcards give two (PC10 gives 20). Any ID not listed returns 0.
		/// </summary>
		public int PagesPerDocID(DocIDIndex DocID) 
		{
			int PagesPerDoc = 0;
			switch(DocID) 
			{
				case DocIDIndex.DL20:
				case DocIDIndex.DM20:
				case DocIDIndex.DS20:
					PagesPerDoc = 21;
					break;
				case DocIDIndex.L30:
				case DocIDIndex.M30:
				case DocIDIndex.S30:
					PagesPerDoc = 31;
					break;
				case DocIDIndex.DL40:
				case DocIDIndex.DM40:
				case DocIDIndex.DS40:
				case DocIDIndex.L40:
				case DocIDIndex.M40:
				case DocIDIndex.S40:
					PagesPerDoc = 41;
					break;
				case DocIDIndex.DL60:
				case DocIDIndex.DM60:
				case DocIDIndex.DS60:
				case DocIDIndex.L60:
				case DocIDIndex.M60:
				case DocIDIndex.S60:
					PagesPerDoc = 61;
					break;
				case DocIDIndex.L80:
				case DocIDIndex.M80:
				case DocIDIndex.S80:
				case DocIDIndex.DL80:
				case DocIDIndex.DM80:
				case DocIDIndex.DS80:
					PagesPerDoc = 81;
					break;
				case DocIDIndex.L50:
				case DocIDIndex.M50:
				case DocIDIndex.S50:
					PagesPerDoc = 51;
					break;
				case DocIDIndex.L70:
				case DocIDIndex.M70:
				case DocIDIndex.S70:
					PagesPerDoc = 71;
					break;
				case DocIDIndex.L100:
				case DocIDIndex.M100:
				case DocIDIndex.S100:
					PagesPerDoc = 101;
					break;
				case DocIDIndex.L120:
				case DocIDIndex.M120:
				case DocIDIndex.S120:
					PagesPerDoc = 121;
					break;
				case DocIDIndex.PROMO:
					PagesPerDoc = 11;
					break;
				case DocIDIndex.WCAL:
					PagesPerDoc = 13;
					break;
				case DocIDIndex.DCAL:
					PagesPerDoc = 13;
					break;
				case DocIDIndex.FCL01:
				case DocIDIndex.FCP01:
					PagesPerDoc = 4;
					break;
				case DocIDIndex.FCL02:
				case DocIDIndex.FCP02:
					PagesPerDoc = 8;
					break;
				case DocIDIndex.FCL05:
				case DocIDIndex.FCP05:
					PagesPerDoc = 20;
					break;
				case DocIDIndex.FCL10:
				case DocIDIndex.FCP10:
					PagesPerDoc = 40;
					break;
				case DocIDIndex.FCL20:
				case DocIDIndex.FCP20:
					PagesPerDoc = 80;
					break;
				case DocIDIndex.PC01:
					PagesPerDoc = 2;
					break;
				case DocIDIndex.PC02:
					PagesPerDoc = 4;
					break;
				case DocIDIndex.PC05:
					PagesPerDoc = 10;
					break;
				case DocIDIndex.PC10:
					PagesPerDoc = 20;
					break;
				case DocIDIndex.PC20:
					PagesPerDoc = 40;
					break;
			}

			return PagesPerDoc;
		}
		/* #### </Document management methods> ########################################################### */

		/* #### <Pages management methods> ########################################################### */

		/// <summary>
		/// Multiplier converting PFL units to centimetres for the current document.
		/// </summary>
		internal double PFLToCMMultiplier
		{    
			// Centimetres per PFL unit, chosen by the size family in DocID. Example: an M-family
			// document uses 0.245, so 100 PFL is 24.5 cm. Any ID not listed keeps 1.0.
			get 
			{
				double PFLMultiplier = 1.0;

				switch(this.DocID)
				{
					// Promo
					case DocIDIndex.PROMO:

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
						PFLMultiplier = 0.165;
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
						PFLMultiplier = 0.245;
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
						PFLMultiplier = 0.33;
						break;

					case DocIDIndex.WCAL:
						PFLMultiplier = 0.098181818;
						break;
					case DocIDIndex.DCAL:
						PFLMultiplier = 0.097272727;
						break;

					case DocIDIndex.PC01:
					case DocIDIndex.PC02:
					case DocIDIndex.PC05:
					case DocIDIndex.PC10:
					case DocIDIndex.PC20:

					case DocIDIndex.FCP01:	
					case DocIDIndex.FCP02:	
					case DocIDIndex.FCP05:	
					case DocIDIndex.FCP10:	
					case DocIDIndex.FCP20:	
					case DocIDIndex.FCL01:	
					case DocIDIndex.FCL02:	
					case DocIDIndex.FCL05:	
					case DocIDIndex.FCL10:	
					case DocIDIndex.FCL20:	
						PFLMultiplier = 0.10;
						break;
				}

				return PFLMultiplier;
			}
		}

		internal double PFLToMMMultiplier
		{
			// Cm * Mm_Per_Cm conversion
			get
			{
				// Example: an L-family document gives 0.33 cm, so 3.3 mm per PFL.
				return this.PFLToCMMultiplier * 10d; 
			}
		}

		internal double PFLToInchMultiplier
		{
			// Inch = CM / CM_PER_IN
			get
			{
				// Example: 0.33 cm / 2.54 is about 0.1299 inch per PFL for an L-family document.
				return (this.PFLToCMMultiplier / 2.54); 
			}
		}
		internal double PFLToPointMultiplier
		{
			// Points = Inches * Points in an inch (72)
			get
			{
				// Example: 0.1299 inch × 72 is about 9.35 points per PFL for an L-family document.
				return (this.PFLToInchMultiplier * 72d);
			}
		}
		// Returns the multiplier to convert a point to a screen pixel.
		internal double PointsToScreenPixels
		{
			get
			{
				// Fixed at 96 pixels per 72 points, about 1.333. The real display DPI is not
				// queried. ScreenPixelsToPoints below is its exact inverse.
				return (96.0 / 72.0);
			}
		}
		internal double ScreenPixelsToPoints
		{
			get
			{
				return (72.00 / 96.00);
			}
		}

		// Report the pixel multipliers based on frame settings and resolution.
		internal double PFLToPixelBadMultiplier(Frame frame)
		{
			// The three quality multipliers differ only in how much is subtracted from
			// SubsampleRate: 0.6 for bad, 0.3 for moderate, none for good. Example: an L-family
			// document at resolution 300 and subsample rate 1 gives about 15.6, 27.3 and 39.0
			// pixels per PFL. ImageResolution is cast to int before multiplying.
			return (PFLToInchMultiplier *((int)frame.ImageResolution * (frame.SubsampleRate - 0.6)));
		}
		internal double PFLToPixelModerateMultiplier(Frame frame)
		{
			return (PFLToInchMultiplier *((int)frame.ImageResolution * (frame.SubsampleRate - 0.3)));
		}
		internal double PFLToPixelGoodMultiplier(Frame frame)
		{
			return (PFLToInchMultiplier * ((int)frame.ImageResolution * frame.SubsampleRate));
		}

		/* #### </Pages management methods> ########################################################### */


		/* #### <Cover management methods> ########################################################### */

		internal void GetCoverText(int tab)
		{
            // Both font heights are captured before the editor opens so they can be put back if
            // the dialog is not confirmed.
            double line1FontHeight = this.CoverLine1FontHeight, line2FontHeight = this.CoverLine2FontHeight;
            // The editor's values are read inside the using block, before it disposes the dialog.
            using (frmCoverEdit CoverEditor = new frmCoverEdit(FM, tab))
            {
                DialogResult result = CoverEditor.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    // the editor sets the font heights for its preview: Cancel leaves the document's
                    this.CoverLine1FontHeight = line1FontHeight;
                    this.CoverLine2FontHeight = line2FontHeight;
                }
                // On OK every cover and spine field is copied back. The cover page then becomes
                // the selected page and is recomposed before the whole spread is redrawn.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Get the values back from the editor.
                    this.CoverFont = CoverEditor.CoverFont;
                    this.CoverFoil = CoverEditor.FoilColor;
                    this.CoverCorners = CoverEditor.CoverCorners;
                    this.CoverLine1Encoding = CoverEditor.CoverLine1Encoding;
                    this.CoverLine1 = CoverEditor.CoverLine1Text;
                    this.CoverLine2Encoding = CoverEditor.CoverLine2Encoding;
                    this.CoverLine2 = CoverEditor.CoverLine2Text;
                    this.SpineLineEncoding = CoverEditor.SpineLineEncoding;
                    this.SpineLine = CoverEditor.SpineLineText;
                    this.SpineEditionEncoding = CoverEditor.SpineEditionEncoding;
                    this.SpineEdition = CoverEditor.SpineEditionText;
                    // Regenerate the display
                    this.SelectedPage = FM.BrowseView.CoverPage;
                    this.SelectedPage.ComposePictureBoxes();
                    ComposeSpread();
                }
            }
		}

		internal bool HasCover
		{
			get
			{
				// A cover only counts when a cover page exists and has a background file location;
				// an empty cover page returns false.
				return (FM.BrowseView.CoverPage != null && FM.BrowseView.CoverPage.HasBackgroundFileLocation);
			}
		}

		internal bool HasCoverText
		{
			get
			{
				// Spine text counts only when FM.CoverHasSpine reports a spine for the current
				// binding. Otherwise only the two front cover lines are checked.
				if (FM.CoverHasSpine(this.CoverBinding))
				{
					if (this.SpineLine.Length > 0 || this.SpineEdition.Length > 0)
					{
						return true;
					}
				}

				if (this.CoverLine1.Length > 0 || this.CoverLine2.Length > 0)
				{
					return true;		// All found
				}

				return false;
			}
		}

		/* #### </Cover management methods> ########################################################### */


		/* Display handling
		*/
		internal System.Drawing.Graphics DocGraphics
		{
			get
			{
				// Each access creates a new Graphics for the spread panel. Graphics is
				// IDisposable, so the caller owns and must dispose each one.
				return System.Drawing.Graphics.FromHwnd(this.pnlSpread.Handle);
			}
		}

        // Ask the user for a file name: returns true when FilePath was set
		private bool FileNameFromUser()
		{
		   bool retval = false;
		   switch (this.saveDialog.ShowDialog()) 
		   {
		     case DialogResult.OK:
                    // The path is rebuilt from the chosen folder and base name, so the extension
                    // is always .abm. Example: choosing trip.txt stores trip.abm in the same
                    // folder. The form title then shows that file name.
                    this.FilePath = String.Format("{0}{1}{2}.abm", Path.GetDirectoryName(this.saveDialog.FileName), Path.DirectorySeparatorChar,Path.GetFileNameWithoutExtension(this.saveDialog.FileName));
                    this.Text = Path.GetFileName(this.FilePath);
				   retval = true;
				break;

		     // Cancel or any other result returns false and leaves FilePath unchanged.
		     default:
				break;
		   }
		   return retval; 
		}


		/// <summary>
		/// Save dialog. asks user to save changes from the spread.
		/// </summary>
		internal DialogResult SaveAsk()
		{
			StringBuilder Message = new StringBuilder();

			// If DocumentType matches none of the four cases, the localized album name is used.
			string DocumentName = RM.GetString("album");
			switch(this.FM.DocumentType)
			{
				case DocumentTypeIndex.Album:
					DocumentName = RM.GetString("album");
					break;
				case DocumentTypeIndex.Calendar:
					DocumentName = RM.GetString("calendar");
					break;
				case DocumentTypeIndex.PostCard:
					DocumentName = RM.GetString("postcard");
					break;
				case DocumentTypeIndex.FoldedCard:
					DocumentName = RM.GetString("greetingcard");
					break;
			}

			Message.Append(DocumentName);
			Message.Append(": ");
			// An unsaved document has no FilePath, so the message uses the type name followed by
			// FM.Instance, for example the album name plus 3. The caller gets back Yes, No or
			// Cancel.
			string FileName = this.FilePath != null ? this.FilePath : String.Format("{0}{1:D}", DocumentName, FM.Instance);
			string FileInfo = Path.GetFileName(FileName);

			if (FileInfo != null) Message.Append(FileInfo);
			Message.Append(" ");
		
			Message.Append(RM.GetString("doyouwant"));

			return (System.Windows.Forms.MessageBox.Show(Message.ToString(), RM.GetString("documentnotsaved"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,MessageBoxDefaultButton.Button1));
		}

		internal void SaveAs()
		{
			this.FM.UpdateMenus();
			// Clearing FilePath makes the loop in Save ask for a new name. If the save is
			// cancelled or fails, the document is marked dirty again.
			this.FilePath = null;
			if (!Save())
			{
				this.IsDirty = true;
			}
        }

		internal bool Save()
		{
			bool result = true;

			// When a save is already in progress this returns true without doing anything, which
			// makes nested calls harmless.
			if (this.Saving == false)
			{
				// Missing files stop the save before any cursor, menu or assistant state is
				// changed, so nothing needs restoring.
				if (this.FM.DocHasMissingFiles())
				{
					return false;
				}

				this.mSaveBackgroundInABM = true;

				this.FM.Cursor = Cursors.WaitCursor;

				// Nothing can be done while this form is busy.
				this.Saving = true;

				this.Assistant.AssistantMode = AssistantModeIndex.AboutSave;
				this.FM.UpdateMenus();

				this.FM.DisableMenus();
				this.FM.DisableAll();

				frmProgressBar ProgressBar = null;

				try
				{
					// Keeps asking until the path has a non-empty base name. A bare ".abm" makes
					// the loop ask again.
					while (this.FilePath == null || (Path.GetFileNameWithoutExtension(this.FilePath).Length < 1))
					{
                            // Cancelling the dialog restores everything set above except the
                            // assistant mode, marks both working pages dirty, and redraws before
                            // returning false.
                            if (!FileNameFromUser())
						{
							this.FM.Cursor = Cursors.WaitCursor;
							this.FM.EnableAll();
							this.FM.EnableMenus();
							this.Saving = false;
							if (this.WorkingLeft != null) this.WorkingLeft.ForceDirty(true);
							if (this.WorkingRight != null) this.WorkingRight.ForceDirty(true);
							ComposeSpread();

							this.FM.Cursor = Cursors.Default;
							return false;		// No filename
						}
					}

					// Upload and offline-order saves run without the progress bar. Only a plain
					// save shows one.
					if (this.Uploading || this.OfflineOrder)
					{
						result = CreateAlbum();
					}
					else
					{
						ProgressBar = new frmProgressBar(0, 2, 1, String.Format("{0}...", RM.GetString("saving")));
						ProgressBar.TopMost = true;
						ProgressBar.Next();
						result = CreateAlbum();
						ProgressBar.Dispose();
					}

					// The document is marked clean only when CreateAlbum reports success.
					if (result) this.ForceDirty(false);		// It has been saved!
				}
				catch(Exception e)
				{
					if (ProgressBar != null) ProgressBar.Dispose();
					this.FM.Cursor = Cursors.Default;
					MessageBox.Show(e.Message, RM.GetString("error") + " fS-S1001", MessageBoxButtons.OK, MessageBoxIcon.Error);
					result = false;
				}

				this.FM.Cursor = Cursors.WaitCursor;
				this.FM.EnableAll();
				this.FM.EnableMenus();

				// The assistant moves to the order topic after any save attempt that got past the
				// name prompt, successful or not.
				this.Assistant.AssistantMode = AssistantModeIndex.AboutOrder;

				this.Saving = false;
				// Both working pages are marked dirty so that ComposeSpread rebuilds them after
				// the save.
				if (this.WorkingLeft != null) this.WorkingLeft.ForceDirty(true);
				if (this.WorkingRight != null) this.WorkingRight.ForceDirty(true);
				ComposeSpread();

				this.FM.Cursor = Cursors.Default;
			}

			return result;
		}

		internal void Upload(bool offline)
		{
			bool Success = true;
			try
			{
				// Both flags start false, so the first Save is a plain save even if a previous
				// call left them set.
				this.Uploading = false;
				this.OfflineOrder = false;
				// 1 - Save the document

				Success = Save();
				if (Success)
				{

					// 2 - Upload the document when connected
					if (frmMain.IsConnected() && !offline)
					{
						this.Uploading = true;
						this.FM.WebTrackSend("FTPAPPSTART");

						Success = Save();
						this.FM.WebTrackSend("FTPEND");
                    }
					else
					{
						this.Uploading = false;
						// Without a connection, or when offline is requested, an order only
						// becomes offline if FM reports an offline vendor or PC-to-PC upload.
						// Otherwise neither branch below runs.
						this.OfflineOrder = (this.FM.IsOfflineVendor || FM.PCtoPCUpload);
					}
				}

				// 3 - Complete the order
				if(Success)
				{
					if (this.OfflineOrder)
					{
                        // No need for credit card, just save the album.
						Success = Save();
                    }
					else if(this.Uploading)
					{
						// 4 - Authenticate 
						if (this.FM.ConnectID == null || this.FM.ConnectID.StartsWith("*"))
						{
							MessageBox.Show(this, String.Format("{0} ({1})", RM.GetString("error"), this.FM.ConnectID), RM.GetString("error") + " fS-U1001");
							return;
						}

						switch (this.FM.ConnectID)
						{
							// "0" and "-1" are rejected with error fS-U1002 and return in the same
							// way.
							case "0":
							case "-1":
								MessageBox.Show(this, String.Format("{0}(CODE={1})", RM.GetString("errororder"), this.FM.ConnectID), RM.GetString("error") + " fS-U1002");
								return;
							default:
								// <protocol>://<host>/<page>?<parameters>
								string proto = "http";
								// Host, page and vendor come from AppSettings when present;
								// otherwise the literal defaults are used.
								string webhost = ConfigurationSettings.AppSettings["webhost"] != null ? ConfigurationSettings.AppSettings["webhost"] : "www.orders.example";
								string orderfile = ConfigurationSettings.AppSettings["order"] != null ? ConfigurationSettings.AppSettings["order"] : "order.php";
								
								string step="2";
								string lang = (System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
								string vendor = (ConfigurationSettings.AppSettings["vendor"] != null ? ConfigurationSettings.AppSettings["vendor"] : "0");
								// The order URL is built as protocol, host, page and a query with
								// step, oid, email, lang, vid and pw. The values are appended as
								// they are.
								StringBuilder p = new StringBuilder();
								p.Append(proto);
								p.Append("://");
								p.Append(webhost);
								p.Append("/");
								p.Append(orderfile);
								p.Append("?");
								p.Append("step=");
								p.Append(step);
								p.Append("&");
								p.Append("oid=");
								p.Append(this.FM.JobID);
								p.Append("&");
								p.Append("email=");
								p.Append(this.FM.Email);
								p.Append("&");
								p.Append("lang=");
								p.Append(lang);
								p.Append("&");
								p.Append("vid=");
								p.Append(vendor);
								p.Append("&");
								p.Append("pw=");
								p.Append(FM.ConnectID);

								// The finished URL is passed to frmMain.OpenUrl.
								frmMain.OpenUrl(p.ToString());
								break;
                        }
                    }
				}
			}
			finally
			{
				// Always revert False now that we finished.
				this.Uploading = false;		
				// Clearing the flags here also covers the early returns and any exception, so no
				// later Save runs in upload or offline mode.
				this.OfflineOrder = false;
			}

			this.Uploading = false;		
			this.OfflineOrder = false;
			// On success one more plain save runs with both flags cleared. On failure the document
			// is marked dirty instead.
			if (Success) {
				// Be safe
				Save();
			} else {
				this.IsDirty = true;
			}
        }
	}
}
