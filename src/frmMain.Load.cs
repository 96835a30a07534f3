/*
 * Sets up the main form when it opens and maps a document type code to form and document settings.
 * On load it sends a start event, deletes the temp folder, aligns the UI culture, then opens a
 * document either from the startup path or through the user route. If a document results, it
 * builds the docked tab panels and the browse panel behind a progress dialog, primes the
 * assistant, refreshes the cover and background views and reports cover and file problems.
 * SetDocumentType turns an XML attribute value into a DocumentTypeIndex and, when Doc exists, sets
 * its IDs, cover font heights and card settings. Closing sends an end event unless the close was
 * cancelled.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Forms;
using Crownwood.DotNetMagic.Common.Serialization;
using Crownwood.DotNetMagic.Controls;

namespace MimeVia
{
	internal partial class frmMain : System.Windows.Forms.Form
	{
		#region " SetDocumentType "

		/// <summary>
		/// Returns the document kind for a numeric code held as text in the attribute's value, and
		/// stores it in mDocumentType as well. When Doc is null only the kind is worked out and Doc
		/// is left alone, so callers can classify a code before a document exists. A null attribute
		/// throws at type.Value, because nothing checks for it. Codes are matched as exact strings,
		/// so "01" or " 1" fall to the default branch.
		/// </summary>
		internal DocumentTypeIndex SetDocumentType(XmlAttribute type)
		{
			// Both values are reset first, so an unmatched code returns Unknown and leaves
			// NewDocID as Unknown rather than keeping the previous document's values.
			this.mDocumentType = DocumentTypeIndex.Unknown;
			if (this.Doc != null)
			{
				this.Doc.NewDocID = DocIDIndex.Unknown;
			}

			// Codes 1 to 12 set both NewDocID and DocID. Codes 13, 401 and the 101 to 308 range
			// set only DocID, so NewDocID keeps the Unknown from the reset above. Every album case
			// also sets cover line heights of 7 and 5.
			switch (type.Value)
			{
				case "1":		// 20 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.S30;
						this.Doc.DocID = DocIDIndex.DS20;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "2":		// 40 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.S40;
						this.Doc.DocID = DocIDIndex.DS40;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "3":		// 60 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.S60;
						this.Doc.DocID = DocIDIndex.DS60;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "4":		// 80 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.S80;
						this.Doc.DocID = DocIDIndex.DS80;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "5":		// 20 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.M30;
						this.Doc.DocID = DocIDIndex.DM20;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "6":		// 40 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.M40;
						this.Doc.DocID = DocIDIndex.DM40;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "7":		// 60 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.M60;
						this.Doc.DocID = DocIDIndex.DM60;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "8":		// 80 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.M80;
						this.Doc.DocID = DocIDIndex.DM80;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "9":		// 20 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.L30;
						this.Doc.DocID = DocIDIndex.DL20;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "10":		// 40 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.L40;
						this.Doc.DocID = DocIDIndex.DL40;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "11":		// 60 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.L60;
						this.Doc.DocID = DocIDIndex.DL60;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "12":		// 80 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.NewDocID = DocIDIndex.L80;
						this.Doc.DocID = DocIDIndex.DL80;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				// Two codes share this branch and give the same DocID.
				case "13":		// 20 page album Promotion 12x12
				case "401":		// 20 page album Promotion 12x12
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.PROMO;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				// In codes 101 to 308 the hundreds digit picks the S, M or L DocID family and the
				// last digit picks the size within it. For example, 203 gives M50 and 305 gives
				// L70.
				case "101":		// 20 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S30;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "102":		// 40 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S40;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "103":		// 50 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S50;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "104":		// 60 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S60;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "105":		// 70 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S70;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "106":		// 80 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S80;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "107":		// 100 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S100;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "108":		// 120 page album 7x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.S120;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "201":		// 20 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M30;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "202":		// 40 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M40;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "203":		// 50 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M50;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "204":		// 60 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M60;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "205":		// 70 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M70;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "206":		// 80 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M80;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "207":		// 100 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M100;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "208":		// 120 page album 10x7
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.M120;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "301":		// 20 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L30;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "302":		// 40 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L40;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "303":		// 50 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L50;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "304":		// 60 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L60;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "305":		// 70 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L70;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "306":		// 80 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L80;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "307":		// 100 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L100;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				case "308":		// 120 page album 10x10
					this.mDocumentType = DocumentTypeIndex.Album;
					if (this.Doc != null)
					{
						this.Doc.DocID = DocIDIndex.L120;
						this.Doc.CoverLine1FontHeight = 7d;
						this.Doc.CoverLine2FontHeight = 5d;
					}
					break;
				// Calendars and cards turn off cover corners and paper between pages before DocID
				// is set. They do not touch the cover font heights.
				case "14":		// WallCalendar
					this.mDocumentType = DocumentTypeIndex.Calendar;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.WCAL;
					}
					break;
				case "15":		// DeskCalendar
					this.mDocumentType = DocumentTypeIndex.Calendar;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.DCAL;
					}
					break;
				// For postcards the multiplier is the card set count divided by the cards in this
				// code. For example, a CardSetCount of 20 with code 3003, the five-card set, gives
				// 4. Postcards use two pages per unit and folded cards use four.
				case "3001":	// PostCard 1 White on Letter
					this.mDocumentType = DocumentTypeIndex.PostCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.PC01;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 1;
						this.Doc.PagesPerUnit = 2;
					}
					break;
				case "3002":	// PostCard 2 White on Letter
					this.mDocumentType = DocumentTypeIndex.PostCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.PC02;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 2;
						this.Doc.PagesPerUnit = 2;
					}
					break;
				case "3003":	// PostCard 5 White on Letter
					this.mDocumentType = DocumentTypeIndex.PostCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.PC05;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 5;
						this.Doc.PagesPerUnit = 2;
					}
					break;
				case "3004":	// PostCard 10 White on Letter
					this.mDocumentType = DocumentTypeIndex.PostCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.PC10;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 10;
						this.Doc.PagesPerUnit = 2;
					}
					break;
				case "3005":	// PostCard 20 White on Letter
					this.mDocumentType = DocumentTypeIndex.PostCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.PC20;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 20;
						this.Doc.PagesPerUnit = 2;
					}
					break;
				// Folded card codes in the 4000s and 5000s follow the same pattern as postcards.
				// The thousands digit picks the FCP or FCL DocID family and the last digit picks
				// the set size.
				case "4001":	// FoldedCard 1 White on Letter
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCP01;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 1;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "4002":	// FoldedCard 2 White on Letter
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCP02;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 2;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "4003":	// FoldedCard 5 White on Letter
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCP05;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 5;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "4004":	// FoldedCard 10 White on Letter
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCP10;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 10;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "4005":	// FoldedCard 20 White on Letter
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCP20;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 20;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "5001":	// FoldedCard 1 White on Labels
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCL01;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 1;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "5002":	// FoldedCard 2 White on Labels
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCL02;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 2;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "5003":	// FoldedCard 5 White on Labels
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCL05;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 5;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "5004":	// FoldedCard 10 White on Labels
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCL10;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 10;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				case "5005":	// FoldedCard 20 White on Labels
					this.mDocumentType = DocumentTypeIndex.FoldedCard;
					if (this.Doc != null)
					{
						this.Doc.CoverCorners = CoverCornersIndex.None;
						this.Doc.EnablePaperBetweenPages(false);
						this.Doc.DocID = DocIDIndex.FCL20;
						this.Doc.CardSetMultiplier = this.Doc.CardSetCount / 20;
						this.Doc.PagesPerUnit = 4;
					}
					break;
				// Unknown codes change nothing more, so the method returns the Unknown set at the
				// top.
				default:
					break;
			}
			
			return this.mDocumentType;
		}

		#endregion

		#region " frmMain_Load "

		/// <summary>
		/// Runs once when the form loads. Loaded is false while the document opens and true
		/// afterwards, so code that checks it can tell start-up from normal use. If no document is
		/// opened, all the panel and assistant setup is skipped and only menus and the cursor are
		/// refreshed.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			this.WebTrackSend("APPSTART");
			try
			{
				// The whole temp folder is removed at start, and any error is swallowed. A locked
				// file therefore leaves the folder partly deleted and start-up goes on.
				System.IO.DirectoryInfo oDI = new System.IO.DirectoryInfo(this.TempFolder);
				if (oDI.Exists)
				{
					// Only the directory's own attributes are cleared, which removes a read-only
					// flag that could block the delete. Files inside keep their attributes.
					oDI.Attributes = System.IO.FileAttributes.Normal;
					oDI.Delete(true);
				}
			}
			catch
			{
			}
            // The UI culture is made to match the current culture, so resource strings fetched
            // through RM later follow the same culture as number and date formatting.
            Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;

            UpdateMenus();
			UpdateStatusBar();
			this.Loaded = false;
			tlbOther.Visible = false;
			this.Doc = null;
			// The startup path is used only when it is non-empty, exists on disk and passes the
			// version check. Otherwise the user route decides what is opened, and it may leave Doc
			// null.
			if (this.StartupAlbum != null &&
				!string.Equals(this.StartupAlbum, "") &&
				System.IO.File.Exists(this.StartupAlbum) &&
				this.CheckABMVersion(this.StartupAlbum))
			{
				this.LoadFromAssociation();
			}
			else
			{
				this.LoadFromUser();
			}
			this.Loaded = true;

			if (this.Doc != null)
			{
				tlbOther.Visible = true;
				UpdateToolbar();

				// ********************************************
				// NOTE THAT ALL DOCKING CONTENTS MUST BE CREATED
				// BEFORE THE FIRST FRMSPREAD IS SHOWN!!!!
				// CREATE THE ENTIRE BROWSEVIEW ************
				System.Windows.Forms.Application.DoEvents();
				tlbOther.Enabled = false;
				this.Doc.Enabled = false;
				using (frmProgressBar oPRGS = new frmProgressBar(0, 9, 1, string.Format("{0}...", this.RM.GetString("finalizing"))))
				{
					// Covers is added first as its own bottom-docked window. Every later panel is
					// added into that same window content, so the order of the calls below is the
					// order of the tabs.
					TabsManager.BackColor = VendorColorLight;
					TabsManager.ResizeBarColor = TTPColorGold;
					TabsManager.AllowFloating = false;
					TabsManager.AllowRedocking = false;

					Covers.DisplaySize = new System.Drawing.Size(this.ClientRectangle.Width, 130);
					DefineContentState(Covers);
					this.TabsContent = TabsManager.AddContentWithState(Covers, State.DockBottom);
					oPRGS.Next();

					// Cards get Layouts, LayoutsText and Backgrounds in that order. Other
					// documents get Backgrounds first, then the two layout panels. Explorer always
					// comes last.
					if (this.Doc.IsCard == true)
					{
						DefineContentState(Layouts);
						TabsManager.AddContentToWindowContent(Layouts, TabsContent);
						oPRGS.Next();

						DefineContentState(LayoutsText);
						TabsManager.AddContentToWindowContent(LayoutsText, TabsContent);
						oPRGS.Next();

						DefineContentState(Backgrounds);
						TabsManager.AddContentToWindowContent(Backgrounds, TabsContent);
						oPRGS.Next();
					}
					else
					{
						DefineContentState(Backgrounds);
						TabsManager.AddContentToWindowContent(Backgrounds, TabsContent);
						oPRGS.Next();

						DefineContentState(Layouts);
						TabsManager.AddContentToWindowContent(Layouts, TabsContent);
						oPRGS.Next();

						DefineContentState(LayoutsText);
						TabsManager.AddContentToWindowContent(LayoutsText, TabsContent);
						oPRGS.Next();
					}

					DefineContentState(Explorer);
					TabsManager.AddContentToWindowContent(Explorer, TabsContent);
					oPRGS.Next();

					ShowTabs();
					oPRGS.Next();

					// Cards and wall calendars get the browse panel docked and then hidden
					// straight away. Other documents keep it visible at the top.
					bool doTabs = false;
					if (this.Doc.IsCard == true || this.Doc.IsWallCalendar == true)
					{
						doTabs = true;
					}
					if (doTabs == true)
					{
						Browse.DisplayLocation = new System.Drawing.Point(this.ClientRectangle.Left, this.ClientRectangle.Top);
						// The browse height is twice the tallest page's top offset, plus a
						// page-height term capped at 138. For example, a top of 10 and a height of
						// 90 give 20 + 128 = 148, while a height of 200 gives 20 + 138 = 158.
						Browse.DisplaySize = new System.Drawing.Size(this.ClientRectangle.Width, (this.BrowseView.TallestPage.Location.Y * 2) + (this.BrowseView.TallestPage.Height > 138 ? 138 : this.BrowseView.TallestPage.Height + 38));
						DefineContentState(Browse);
						this.BrowseContent = BrowseManager.AddContentWithState(Browse, State.DockTop);
						// - 11/18/2009 - Hide Dock on Auto Hide by default
						BrowseManager.HideContent(Browse);
						this.Refresh();
						Application.DoEvents();
						oPRGS.Next();
					}
					else
					{
						Browse.DisplayLocation = new System.Drawing.Point(this.ClientRectangle.Left, this.ClientRectangle.Top);
						Browse.DisplaySize = new System.Drawing.Size(this.ClientRectangle.Width, (this.BrowseView.TallestPage.Location.Y * 2) + (this.BrowseView.TallestPage.Height > 138 ? 138 : this.BrowseView.TallestPage.Height + 38));
						DefineContentState(Browse);
						this.BrowseContent = BrowseManager.AddContentWithState(Browse, State.DockTop);
						this.Refresh();
						Application.DoEvents();
						oPRGS.Next();
					}
					// The document is shown only after all docking content exists, as the note
					// above requires.
					this.Doc.Show();

					oPRGS.ProgressLabel = string.Format("{0}....{1}", this.RM.GetString("finalizing"), this.RM.GetString("done"));
					oPRGS.Refresh();
					this.Refresh();
					System.Windows.Forms.Application.DoEvents();
					oPRGS.Next();
				}
				// ********************************************

				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				System.Windows.Forms.Application.DoEvents();
				// Only the first matching branch runs, so an album with no cover gets the covers
				// help even when another check would also match. An album that has a cover falls
				// through to the else branch.
				if (this.Doc.IsAlbum == true && this.Doc.HasCover == false)
				{
					// LastIndexLoaded holds a temporary value while AssistantMode is assigned and
					// is cleared to 0 right after. The order matters to any code that reads it
					// during the mode change.
					this.Doc.Assistant.LastIndexLoaded = 3;
					this.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCovers;
					this.Doc.Assistant.LastIndexLoaded = 0;
					// The first prompt is set to a quarter of the nag delay, truncated to an int.
					// For example, 60 seconds gives 15 and 10 seconds gives 2.
					this.Doc.Assistant.UpdateCounter = (int)(this.Doc.Assistant.SecondsBeforeNag * .25d);
				}
				else if(this.Doc.IsCalendar == true)
				{
					this.Doc.Assistant.LastIndexLoaded = 4;
					this.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutBackgrounds;
					this.Doc.Assistant.LastIndexLoaded = 0;
					this.Doc.Assistant.UpdateCounter = (int)(this.Doc.Assistant.SecondsBeforeNag * .25d);
				}
				else if (this.Doc.IsCard == true)
				{
					this.Doc.Assistant.LastIndexLoaded = 5;
					this.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutLayouts;
					this.Doc.Assistant.LastIndexLoaded = 0;
					this.Doc.Assistant.UpdateCounter = (int)(this.Doc.Assistant.SecondsBeforeNag * .25d);
				}
				else
				{
					this.Doc.Assistant.LastIndexLoaded = 0;
				}

				// OPEN LAST BROWSE VIEW - 5/28/09
				this.Cursor = System.Windows.Forms.Cursors.Default;
				this.UserPromptBrowseView();
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				// The toolbar and document become usable again only after the prompt has been
				// answered.
				tlbOther.Enabled = true;
				this.Doc.Enabled = true;

				// LOAD COVERS
				this.CoversView.ForceUpdate();

				// LOAD BACKGROUNDS
				this.BackgroundsView.ForceUpdate();

				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				System.Windows.Forms.Application.DoEvents();
				// The cover notice is shown once and the flag is cleared, so later checks don't
				// show it again.
				if (this.Doc.ShowCoverNotAvailable == true)
				{
					System.Windows.Forms.MessageBox.Show(this.RM.GetString("covernotavailable"), this.RM.GetString("information"));
					this.Doc.ShowCoverNotAvailable = false;
				}
				// The missing-files check runs last, after every panel and view has been
				// refreshed.
				this.DocHasMissingFiles();
			}
			// These lines run whether or not a document was opened, so menus always reflect the
			// final state and the cursor always goes back to normal.
			this.Update();
			this.UpdateMenus();
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		#endregion

		#region " frmMain_MdiChildActivate "

		private void frmMain_MdiChildActivate(object sender, System.EventArgs e)
		{
		}
		#endregion
		
		#region " frmMain_Closing "

		/// <summary>
		/// Pending messages are processed first. The end event is sent only when no earlier handler
		/// has already cancelled the close.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Application.DoEvents();
			if (e.Cancel == false)
			{
				this.SuspendLayout();
				this.WebTrackSend("APPEND");
			}
		}

        #endregion

        #region " TempFolder "

        /// <summary>
        /// Builds the per-site temp folder path from the system temp path, the "webhost" app
        /// setting or a built-in host name, and a trailing separator. For example, a temp path of
        /// C:\Temp\ and a setting of example.org give C:\Temp\example.org\. The load handler
        /// deletes this folder at start.
        /// </summary>
        internal string TempFolder
        {
            get
            {
                // 6/12/2009 - Use website name for temp folder name
                string sFolder = System.Configuration.ConfigurationSettings.AppSettings["webhost"] != null ? System.Configuration.ConfigurationSettings.AppSettings["webhost"] : "www.photobook-vendor.example";
                // GetTempPath already ends in a separator, so plain concatenation yields a valid
                // path, and the added trailing separator lets callers append file names directly.
                return string.Format("{0}{1}{2}", System.IO.Path.GetTempPath(), sFolder, System.IO.Path.DirectorySeparatorChar);
            }
        }
        #endregion
	}
}
