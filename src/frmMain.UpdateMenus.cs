/*
 * Builds the main window's menu bar from the form's current state and handles the menu clicks.
 * UpdateMenus sets each item's caption from RM.GetString, then sets its enabled, checked and
 * visible state from Doc, SelectedPage, the page's selected frame, toolbar buttons and the
 * connection, and calls UpdateToolbar last. Items that copy a toolbar button take that button's
 * state as it stands when UpdateMenus begins. Most click handlers only forward to SelectedPage,
 * its spread page or a form method. The language handlers change Application.CurrentCulture, and
 * UpdateMenus copies that into the thread's UI culture before it reads any captions.
 */
using System;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;

namespace MimeVia
{
	internal partial class frmMain : Form
	{
		#region Methods

		/// <summary>
		/// Call this after anything that changes the document, the selection, the language or the
		/// connection. Some states are set only inside the frame branch, so with no selected frame
		/// they keep the values from the previous call.
		/// </summary>
		internal void UpdateMenus()
		{
			#region Menu Texts and States

			// The language checkmarks below compare against this thread culture, so it has to be
			// copied from Application.CurrentCulture before they run.
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;

			mnuFile.Text = RM.GetString("file");
			// The "{0} " format adds one space after the localized text, and several captions
			// below use it.
			mnuNew.Text = String.Format("{0} ", RM.GetString("new"));
			mnuOpen.Text = String.Format("{0} ", RM.GetString("open"));
			mnuAutoFill.Text = String.Format("{0} ", RM.GetString("autofill"));
			mnuSave.Text = RM.GetString("save");
			mnuSaveAs.Text = String.Format("{0} ", RM.GetString("saveas"));
			mnuExit.Text = RM.GetString("exit");
			// Starts disabled. With a document it is enabled and captioned "pagesbutton". A
			// calendar changes the caption to "design" and stays enabled unless unsupported. The
			// card check runs last, so a document that is both calendar and card ends up disabled.
			mnuDocument.Enabled = false;
			if (Doc != null)
			{
				mnuDocument.Enabled = true;
				mnuDocument.Text = RM.GetString("pagesbutton");
				if (Doc.IsCalendar)
				{
					mnuDocument.Text = RM.GetString("design");
					if (Doc.IsUnsupported)
					{
						mnuDocument.Enabled = false;
					}
					else
					{
						mnuDocument.Enabled = true;
					}
				}
				if (Doc.IsCard)
				{
					mnuDocument.Enabled = false;
				}
			}
			mnuContentPage.Text = RM.GetString("page");
			mnuRemoveBackground.Text = RM.GetString("removebackground");
			mnuEditCoverText.Text = String.Format("{0} ", RM.GetString("coveroptions"));
			mnuContentFrame.Text = RM.GetString("frame");
			mnuStrokeColorWhite.Text = RM.GetString("white");
			mnuStrokeColorLightGray.Text = RM.GetString("lightgray");
			mnuStrokeColorBlack.Text = RM.GetString("black");
			mnuStrokeColorRed.Text = RM.GetString("red");
			mnuStrokeColorMaroon.Text = RM.GetString("maroon");
			mnuStrokeColorGreen.Text = RM.GetString("green");
			mnuStrokeColorOlive.Text = RM.GetString("olive");
			mnuStrokeColorNavy.Text = RM.GetString("navy");
			mnuStrokeColorPurple.Text = RM.GetString("purple");
			mnuStrokeColorTeal.Text = RM.GetString("teal");
			mnuStrokeColorGray.Text = RM.GetString("gray");
			mnuStrokeColorYellow.Text = RM.GetString("yellow");
			mnuStrokeColorLime.Text = RM.GetString("lime");
			mnuStrokeColorBlue.Text = RM.GetString("blue");
			mnuStrokeColorFuchsia.Text = RM.GetString("fuchsia");
			mnuStrokeColorAqua.Text = RM.GetString("aqua");
			mnuFillColorWhite.Text = RM.GetString("white");
			mnuFillColorLightGray.Text = RM.GetString("lightgray");
			mnuFillColorBlack.Text = RM.GetString("black");
			mnuFillColorRed.Text = RM.GetString("red");
			mnuFillColorMaroon.Text = RM.GetString("maroon");
			mnuFillColorGreen.Text = RM.GetString("green");
			mnuFillColorOlive.Text = RM.GetString("olive");
			mnuFillColorNavy.Text = RM.GetString("navy");
			mnuFillColorPurple.Text = RM.GetString("purple");
			mnuFillColorTeal.Text = RM.GetString("teal");
			mnuFillColorGray.Text = RM.GetString("gray");
			mnuFillColorYellow.Text = RM.GetString("yellow");
			mnuFillColorLime.Text = RM.GetString("lime");
			mnuFillColorBlue.Text = RM.GetString("blue");
			mnuFillColorFuchsia.Text = RM.GetString("fuchsia");
			mnuFillColorAqua.Text = RM.GetString("aqua");
			// The caption joins two resource strings with one space between them.
			mnuRemove.Text = RM.GetString("remove") + " " + RM.GetString("photo");
			mnuContentPhoto.Text = RM.GetString("photo");
			mnuFit.Text = RM.GetString("fitframe");
			mnuEditImage.Text = String.Format("{0} ", RM.GetString("editimage"));
			mnuRotateLeft.Text = RM.GetString("rotateleft");
			mnuRotateRight.Text = RM.GetString("rotateright");
			mnuLeft.Text = RM.GetString("alignleft");
			mnuRight.Text = RM.GetString("alignright");
			mnuLRCenter.Text = RM.GetString("aligncenter");
			mnuTop.Text = RM.GetString("aligntop");
			mnuBottom.Text = RM.GetString("alignbottom");
			mnuTBCenter.Text = RM.GetString("aligncenter");
			mnuContentText.Text = RM.GetString("text");
			mnuEditText.Text = String.Format("{0} ", RM.GetString("edit"));
			mnuPhotoRemove.Text = RM.GetString("remove");
			mnuOrder.Text = RM.GetString("order");
			mnuPlaceOrder.Text = String.Format("{0} ", RM.GetString("placeorder"));
			mnuMyOrders.Text = String.Format("{0} ", RM.GetString("myorders"));
			mnuTools.Text = RM.GetString("tools");
			// The caption names the opposite of the current visibility: a visible toolbar offers
			// "hidetoolbar".
			mnuShowHideToolbar.Text = tlbOther.Visible ? RM.GetString("hidetoolbar") : RM.GetString("showtoolbar");
			mnuShowHideBrowse.Text = BrowseView.Visible ? RM.GetString("hidebrowse") : RM.GetString("showbrowse");
			mnuOptions.Text = String.Format("{0} ", RM.GetString("options"));
			mnuLanguage.Text = RM.GetString("language");
			mnuLangDanish.Text = RM.GetString("danish");
			// A culture has one two-letter name, so at most one language item is checked. A
			// culture not in this list, such as Japanese, leaves all of them unchecked.
			mnuLangDanish.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "da";
			mnuLangDutch.Text = RM.GetString("dutch");
			mnuLangDutch.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "nl";
			mnuLangEnglish.Text = RM.GetString("english");
			mnuLangEnglish.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "en";
			mnuLangFinnish.Text = RM.GetString("finnish");
			mnuLangFinnish.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "fi";
			mnuLangFrench.Text = RM.GetString("french");
			mnuLangFrench.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "fr";
			mnuLangGerman.Text = RM.GetString("german");
			mnuLangGerman.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "de";
			mnuLangItalian.Text = RM.GetString("italian");
			mnuLangItalian.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "it";
			mnuLangNorwegian.Text = RM.GetString("norwegian");
			// Norwegian is matched on "nb", the two-letter name .NET gives Bokmål cultures such as
			// nb-NO.
			mnuLangNorwegian.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "nb";
			mnuLangPolish.Text = RM.GetString("polish");
			mnuLangPolish.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "pl";
			mnuLangPortuguese.Text = RM.GetString("portuguese");
			mnuLangPortuguese.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "pt";
			mnuLangSpanish.Text = RM.GetString("spanish");
			mnuLangSpanish.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "es";
			mnuLangSwedish.Text = RM.GetString("swedish");
			mnuLangSwedish.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "sv";

			mnuShowHideAssistant.Enabled = (Doc != null);
			// The && short-circuits, so Doc.Assistant is read only when a document exists. Without
			// one the caption is always "showassistant".
			mnuShowHideAssistant.Text = (Doc != null && Doc.Assistant.IsAssistantVisible ? RM.GetString("hideassistant") : RM.GetString("showassistant"));

			mnuWindows.Text = RM.GetString("windows");
			mnuWindowsCovers.Text = RM.GetString("coverbutton");
			mnuWindowsBackgrounds.Text = RM.GetString("backgroundbutton");
			mnuWindowsLayouts.Text = RM.GetString("layoutsbutton");
			// This item reuses the "layoutsbutton" string, so it has the same caption as
			// mnuWindowsLayouts.
			mnuWindowsLWOText.Text = RM.GetString("layoutsbutton");
			mnuWindowsLWText.Text = RM.GetString("layoutswithtextbutton");
			mnuWindowsExplorer.Text = RM.GetString("myphotosbutton");
			mnuHelp.Text = RM.GetString("help");
			mnuHelpFile.Text = RM.GetString("help");
			mnuOnlineMovies.Text = RM.GetString("showmovies");
			mnuWebSite.Text = RM.GetString("website");
			mnuOnlinePrices.Text = RM.GetString("pricing");
			mnuCheckForUpdate.Text = RM.GetString("checkforupdate");

			// Gives the localized "about" text, a space, VendorName and an ellipsis, for example
			// "About Vendor...".
			StringBuilder aboutText = new StringBuilder(RM.GetString("about"));
			aboutText.Append(String.Format(" {0}", VendorName));
			aboutText.Append("...");
			mnuAbout.Text = aboutText.ToString();

			// File and Help are always enabled. Edit, Order, Tools, Language and Windows need an
			// open document.
			mnuFile.Enabled = true;
			mnuEdit.Enabled = (Doc != null);
			mnuOrder.Enabled = (Doc != null);
			mnuTools.Enabled = (Doc != null);
			mnuLanguage.Enabled = (Doc != null);
			mnuWindows.Enabled = (Doc != null);
			mnuHelp.Enabled = true;
			// Save copies the toolbar button, but Save As is computed here: it needs a document
			// that is not in the middle of saving.
			mnuSave.Enabled = tlbSave.Enabled;
			mnuSaveAs.Enabled = (Doc != null && !Doc.Saving);
			mnuAutoFill.Enabled = tlbAutoFill.Enabled;
			// The Page menu needs a selected page that is not the cover.
			mnuContentPage.Enabled = (Doc != null && SelectedPage != null && SelectedPage != BrowseView.CoverPage);
			// Frame command captions are set every time, even when the frame section below is
			// skipped.
			mnuAddPhotoFrame.Text = RM.GetString("addphotoframe");
			mnuAddTextFrame.Text = RM.GetString("addtextframe");
			mnuRemoveFrame.Text = RM.GetString("removeframe");
			mnuMoveToFront.Text = RM.GetString("movetofront");
			mnuMoveToBack.Text = RM.GetString("movetoback");
			mnuMoveUpOne.Text = RM.GetString("moveupone");
			mnuMoveBackOne.Text = RM.GetString("movebackone");
			hmnuFrameStroke.Text = RM.GetString("stroke");
			hmnuFrameFill.Text = RM.GetString("fill");
			mnuBorderMain.Text = RM.GetString("borders");
			mnuBorderSmall.Text = RM.GetString("bordersmall");
			mnuBorderLarge.Text = RM.GetString("borderlarge");
			mnuBorderEdge.Text = RM.GetString("borderedge");

			#endregion

			#region Enable frame related Menu's

			// The frame section runs only with a document, a non-cover page and a selected frame.
			// Otherwise the else branch disables the three content menus and leaves the frame
			// items' other states as they were.
			if (Doc != null && SelectedPage != null && SelectedPage != BrowseView.CoverPage && SelectedPage.SelectedFrame != null)
			{
				Frame selectedFrame = SelectedPage.SelectedFrame;
				if (selectedFrame != null)
				{
					// Fill, stroke and the first separator are hidden in both modes. Only expert
					// mode shows the add, remove and z-order commands.
					if (Doc.ExpertMode)
					{
						#region Expert Mode

						hmnuFrameFill.Visible = false;
						hmnuFrameStroke.Visible = false;
						mnuFrameSep.Visible = false;
						mnuFrameSep2.Visible = true;
						mnuFrameSep3.Visible = true;
						mnuAddPhotoFrame.Visible = true;
						mnuAddTextFrame.Visible = true;
						mnuRemoveFrame.Visible = true;
						mnuMoveToFront.Visible = true;
						mnuMoveToBack.Visible = true;
						mnuMoveUpOne.Visible = true;
						mnuMoveBackOne.Visible = true;
						// Adding frames depends on what the page allows. Remove and the four
						// ordering commands start disabled and are enabled below according to the
						// frame count.
						mnuAddPhotoFrame.Enabled = SelectedPage.AllowsAddPhotoFrame;
						mnuAddTextFrame.Enabled = SelectedPage.AllowsAddTextFrame;
						mnuRemoveFrame.Enabled = false;
						mnuMoveToFront.Enabled = false;
						mnuMoveToBack.Enabled = false;
						mnuMoveUpOne.Enabled = false;
						mnuMoveBackOne.Enabled = false;
						// With one frame, only Remove is enabled. With three frames and the
						// selected ZPosition at 2 (Count - 1), Front and Up One stay disabled, and
						// Back and Back One are enabled.
						if (SelectedPage.Frames.Count > 0)
						{
							if (SelectedPage.Frames.Count > 1)
							{
								mnuMoveToFront.Enabled = (selectedFrame.ZPosition != SelectedPage.Frames.Count - 1);
								mnuMoveUpOne.Enabled = (selectedFrame.ZPosition != SelectedPage.Frames.Count - 1);
								mnuMoveToBack.Enabled = (selectedFrame.ZPosition != 0);
								mnuMoveBackOne.Enabled = (selectedFrame.ZPosition != 0);
							}
							mnuRemoveFrame.Enabled = true;
						}

						#endregion
					}
					else
					{
						#region Non-Expert Mode

						// Outside expert mode every frame editing command and separator is hidden,
						// whatever the page allows.
						hmnuFrameFill.Visible = false;
						hmnuFrameStroke.Visible = false;
						mnuFrameSep.Visible = false;
						mnuFrameSep2.Visible = false;
						mnuFrameSep3.Visible = false;
						mnuAddPhotoFrame.Visible = false;
						mnuAddTextFrame.Visible = false;
						mnuRemoveFrame.Visible = false;
						mnuMoveToFront.Visible = false;
						mnuMoveToBack.Visible = false;
						mnuMoveUpOne.Visible = false;
						mnuMoveBackOne.Visible = false;

						#endregion
					}

					#region General Frame Options

					// Remove applies to a picture frame with a non-empty FileLocation or to a text
					// frame that has source text. An empty picture frame disables it.
					mnuContentFrame.Enabled = selectedFrame.Editable;
					mnuRemove.Enabled = (((selectedFrame.IsPicture && selectedFrame.FileLocation != null &&
										selectedFrame.FileLocation.Length > 0) ||
										(selectedFrame.IsText && selectedFrame.HasSourceText)));
					// The caption shows the state a click would switch to: "off" while the stroke
					// is on.
					mnuFrameStroke.Text = selectedFrame.Stroke ? RM.GetString("off") : RM.GetString("on");
					// System.Drawing Color equality also compares known-color identity, so only a
					// value that is that named color checks the item. A color with no match leaves
					// every item unchecked.
					mnuStrokeColorWhite.Checked = (selectedFrame.StrokeColor == Color.White);
					mnuStrokeColorLightGray.Checked = (selectedFrame.StrokeColor == Color.LightGray);
					mnuStrokeColorBlack.Checked = (selectedFrame.StrokeColor == Color.Black);
					mnuStrokeColorRed.Checked = (selectedFrame.StrokeColor == Color.Red);
					mnuStrokeColorMaroon.Checked = (selectedFrame.StrokeColor == Color.Maroon);
					mnuStrokeColorGreen.Checked = (selectedFrame.StrokeColor == Color.Green);
					mnuStrokeColorOlive.Checked = (selectedFrame.StrokeColor == Color.Olive);
					mnuStrokeColorNavy.Checked = (selectedFrame.StrokeColor == Color.Navy);
					mnuStrokeColorPurple.Checked = (selectedFrame.StrokeColor == Color.Purple);
					mnuStrokeColorTeal.Checked = (selectedFrame.StrokeColor == Color.Teal);
					mnuStrokeColorGray.Checked = (selectedFrame.StrokeColor == Color.Gray);
					mnuStrokeColorYellow.Checked = (selectedFrame.StrokeColor == Color.Yellow);
					mnuStrokeColorLime.Checked = (selectedFrame.StrokeColor == Color.Lime);
					mnuStrokeColorBlue.Checked = (selectedFrame.StrokeColor == Color.Blue);
					mnuStrokeColorFuchsia.Checked = (selectedFrame.StrokeColor == Color.Fuchsia);
					mnuStrokeColorAqua.Checked = (selectedFrame.StrokeColor == Color.Aqua);
					// Widths are compared exactly against 0.25, 0.5, 1 and 2. Any other width,
					// such as 1.5, checks none of them.
					mnuStrokeWidthHair.Checked = (selectedFrame.StrokeWidth == 0.25);
					mnuStrokeWidthHalf.Checked = (selectedFrame.StrokeWidth == 0.5);
					mnuStrokeWidth1.Checked = (selectedFrame.StrokeWidth == 1);
					mnuStrokeWidth2.Checked = (selectedFrame.StrokeWidth == 2);
					// Like the stroke caption, the fill caption names the opposite of the current
					// Fill value.
					mnuFrameFill.Text = selectedFrame.Fill ? RM.GetString("off") : RM.GetString("on");
					mnuFillColorWhite.Checked = (selectedFrame.FillColor == Color.White);
					mnuFillColorLightGray.Checked = (selectedFrame.FillColor == Color.LightGray);
					mnuFillColorBlack.Checked = (selectedFrame.FillColor == Color.Black);
					mnuFillColorRed.Checked = (selectedFrame.FillColor == Color.Red);
					mnuFillColorMaroon.Checked = (selectedFrame.FillColor == Color.Maroon);
					mnuFillColorGreen.Checked = (selectedFrame.FillColor == Color.Green);
					mnuFillColorOlive.Checked = (selectedFrame.FillColor == Color.Olive);
					mnuFillColorNavy.Checked = (selectedFrame.FillColor == Color.Navy);
					mnuFillColorPurple.Checked = (selectedFrame.FillColor == Color.Purple);
					mnuFillColorTeal.Checked = (selectedFrame.FillColor == Color.Teal);
					mnuFillColorGray.Checked = (selectedFrame.FillColor == Color.Gray);
					mnuFillColorYellow.Checked = (selectedFrame.FillColor == Color.Yellow);
					mnuFillColorLime.Checked = (selectedFrame.FillColor == Color.Lime);
					mnuFillColorBlue.Checked = (selectedFrame.FillColor == Color.Blue);
					mnuFillColorFuchsia.Checked = (selectedFrame.FillColor == Color.Fuchsia);
					mnuFillColorAqua.Checked = (selectedFrame.FillColor == Color.Aqua);

					// The Photo menu needs an editable picture frame with a non-empty path. The
					// Text menu needs an editable text frame.
					mnuContentPhoto.Enabled = selectedFrame.Editable && (selectedFrame.IsPicture && selectedFrame.FileLocation != null && selectedFrame.FileLocation.Length > 0);
					mnuContentText.Enabled = selectedFrame.Editable && (selectedFrame.IsText);
					
					#endregion

					#region Edit Picture Frame Menu's

					// Alignment checkmarks are set only for picture frames. For text frames all
					// six are unchecked.
					mnuLeft.Checked = (selectedFrame.IsPicture && selectedFrame.HAlign == Frame.HorizontalAlignmentIndex.Left);
					mnuLRCenter.Checked = (selectedFrame.IsPicture && selectedFrame.HAlign == Frame.HorizontalAlignmentIndex.Center);
					mnuRight.Checked = (selectedFrame.IsPicture && selectedFrame.HAlign == Frame.HorizontalAlignmentIndex.Right);
					mnuTop.Checked = (selectedFrame.IsPicture && selectedFrame.VAlign == Frame.VerticalAlignmentIndex.Top);
					mnuTBCenter.Checked = (selectedFrame.IsPicture && selectedFrame.VAlign == Frame.VerticalAlignmentIndex.Center);
					mnuBottom.Checked = (selectedFrame.IsPicture && selectedFrame.VAlign == Frame.VerticalAlignmentIndex.Bottom);

					// An alignment is enabled only when it differs from the current one. A picture
					// with HAlign Left gets Center and Right enabled and Left disabled.
					mnuLeft.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation && selectedFrame.HAlign != Frame.HorizontalAlignmentIndex.Left);
					mnuLRCenter.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation && selectedFrame.HAlign != Frame.HorizontalAlignmentIndex.Center);
					mnuRight.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation && selectedFrame.HAlign != Frame.HorizontalAlignmentIndex.Right);
					mnuTop.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation && selectedFrame.VAlign != Frame.VerticalAlignmentIndex.Top);
					mnuTBCenter.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation && selectedFrame.VAlign != Frame.VerticalAlignmentIndex.Center);
					mnuBottom.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation && selectedFrame.VAlign != Frame.VerticalAlignmentIndex.Bottom);

					mnuRotateLeft.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation);
					mnuRotateRight.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation);
					// This uses the FileLocation null and length test, like mnuRemove, rather than
					// HasFileLocation as the rotate and alignment items do.
					mnuPhotoRemove.Enabled = (selectedFrame.IsPicture && selectedFrame.FileLocation != null && selectedFrame.FileLocation.Length > 0);
					// The caption toggles: a fitted frame offers "fitphoto", otherwise "fitframe".
					mnuFit.Text = (selectedFrame.FitFrame ? RM.GetString("fitphoto") : RM.GetString("fitframe"));
					// Needs a picture with a file. Then it is enabled if the frame is not fitted,
					// or if FrameRect has Left and Top both above zero. For example, FitFrame true
					// with Left 0 gives disabled.
					mnuFit.Enabled = (selectedFrame.IsPicture && selectedFrame.HasFileLocation &&
										((selectedFrame.FrameRect.Left > 0 && selectedFrame.FrameRect.Top > 0) ||
										selectedFrame.FitFrame == false));
					mnuEditImage.Enabled = selectedFrame.IsPicture && selectedFrame.HasFileLocation;
					// Ctrl+E is given only while the item is enabled. Edit Text and Edit Cover
					// Text also use Ctrl+E and drop it when disabled the same way.
					mnuEditImage.Shortcut = (mnuEditImage.Enabled ? Shortcut.CtrlE : Shortcut.None);

					// The Borders menu follows AllowPictureBorder, but its sub-items follow
					// IsPicture only.
					mnuBorderMain.Enabled = selectedFrame.AllowPictureBorder;

					// Clears the three width checks first so a stale mark cannot remain when the
					// border is off or its width matches none of them.
					mnuBorderSmall.Checked = false;
					mnuBorderLarge.Checked = false;
					mnuBorderEdge.Checked = false;

					mnuBorderNone.Enabled = selectedFrame.IsPicture;
					mnuBorderSmall.Enabled = selectedFrame.IsPicture;
					mnuBorderLarge.Enabled = selectedFrame.IsPicture;
					mnuBorderEdge.Enabled = selectedFrame.IsPicture;

					mnuBorderNone.Checked = (!selectedFrame.ShowPictureBorder);

					// Width 0.5 checks Small, and width 2 checks Large or Edge depending on
					// ShowPictureEdge. A shown border of width 1 checks none of the four items,
					// since None is checked only when there is no border.
					if (selectedFrame.ShowPictureBorder)
					{
						mnuBorderSmall.Checked = (selectedFrame.PictureBorderWidth == 0.5);
						mnuBorderLarge.Checked = (selectedFrame.PictureBorderWidth == 2 && !selectedFrame.ShowPictureEdge);
						mnuBorderEdge.Checked = (selectedFrame.PictureBorderWidth == 2 && selectedFrame.ShowPictureEdge);
					}

					#endregion

					#region Edit Text Frame Tools

					// This repeats the Text menu condition: Edit Text needs an editable text
					// frame.
					mnuEditText.Enabled = mnuContentText.Enabled && (selectedFrame.IsText);
					mnuEditText.Shortcut = (mnuEditText.Enabled ? Shortcut.CtrlE : Shortcut.None);

					#endregion
				}
			}
			else
			{
				mnuContentFrame.Enabled = false;
				mnuContentPhoto.Enabled = false;
				mnuContentText.Enabled = false;
			}

			#endregion

			// Needs a page that allows removal and whose background is not a grid, plus either a
			// background file or a color other than white. BackgroundColor is compared as an ARGB
			// int, so white with no file leaves it disabled. The cover page is not excluded here.
			mnuRemoveBackground.Enabled = (Doc != null && SelectedPage != null && SelectedPage.AllowsBackgroundRemove && 
				SelectedPage.BackgroundType != BackgroundTypes.Grid && 
				(SelectedPage.HasBackgroundFileLocation || SelectedPage.BackgroundColor != Color.White.ToArgb()));
			// Cover text editing copies the toolbar button and, like the other Ctrl+E items, holds
			// the shortcut only while enabled.
			mnuEditCoverText.Enabled = tlbCoverText.Enabled;
			mnuEditCoverText.Shortcut = (mnuEditCoverText.Enabled ? Shortcut.CtrlE : Shortcut.None);
			mnuPlaceOrder.Enabled = tlbPlaceOrder.Enabled;
			// My Orders also works offline for an offline vendor. The web, pricing and update
			// items below need IsConnected().
			mnuMyOrders.Enabled = (IsConnected() || IsOfflineVendor);
			mnuWindowsCovers.Enabled = tlbCover.Enabled;
			mnuWindowsBackgrounds.Enabled = tlbBackground.Enabled;
			// Layouts is enabled if either layout view is. The two sub-items follow whether their
			// toolbar buttons are visible, not whether they are enabled.
			mnuWindowsLayouts.Enabled = (LayoutsView.Enabled || LayoutsTextView.Enabled);
			mnuWindowsLWOText.Enabled = tlbLayout.Visible;
			mnuWindowsLWText.Enabled = tlbLayoutText.Visible;
			mnuWindowsExplorer.Enabled = tlbExplorer.Enabled;
			mnuOnlineMovies.Enabled = IsConnected();
			mnuWebSite.Enabled = IsConnected();
			mnuOnlinePrices.Enabled = IsConnected();
			mnuCheckForUpdate.Enabled = IsConnected();

			// Runs after all menu states are set. The toolbar-mirrored items above read the
			// buttons before this refresh.
			UpdateToolbar();
		}
		#endregion

        #region Event Handlers

		/// <summary>
		/// Setup runs only if the wizard succeeds and leaves a document: select the first page,
		/// show the document, reset the browse view, then prompt. The wait cursor covers Show and
		/// Reset. DoEvents runs even when the wizard is cancelled.
		/// </summary>
		private void mnuNew_Click(object sender, EventArgs e)
		{
			if (DocumentWizard() && Doc != null)
			{
				Cursor = Cursors.WaitCursor;
				SelectedPage = BrowseView.FirstPage;
				Doc.Show();
				BrowseView.Reset();
				Cursor = Cursors.Default;
				UserPromptBrowseView();
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Same sequence as New, started by OpenDocument(true) instead of the wizard.
		/// </summary>
		private void mnuOpen_Click(object sender, EventArgs e)
		{
			if (OpenDocument(true) && Doc != null)
			{
				Cursor = Cursors.WaitCursor;
				SelectedPage = BrowseView.FirstPage;
				Doc.Show();
				BrowseView.Reset();
				Cursor = Cursors.Default;
				UserPromptBrowseView();
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Clears Uploading so this counts as a plain save. Doc is used without a check, so the
		/// item must only be enabled while a document is open.
		/// </summary>
		private void mnuSave_Click(object sender, EventArgs e)
		{
			Doc.Uploading = false;
			Doc.Save();
		}

		private void mnuSaveAs_Click(object sender, EventArgs e)
		{
			Doc.Uploading = false;
			Doc.SaveAs();
		}

		/// <summary>
		/// Exit is ignored while a save is in progress. With no document the form closes at once.
		/// </summary>
		private void mnuExit_Click(object sender, EventArgs e)
		{
			if (Doc != null)
			{
				if (!Doc.Saving)
					Close();
			}
			else
				Close();
		}

		private void mnuAutoFill_Click(object sender, EventArgs e)
		{
			MakeAutoFill();
		}

		private void mnuDocument_Click(object sender, EventArgs e)
		{
			DocumentOptions();
		}

		/// <summary>
		/// Opens cover text editing with argument 0. DoEvents lets the window repaint afterwards.
		/// </summary>
		private void mnuCoverText_Click(object sender, EventArgs e)
		{
			Doc.GetCoverText(0);
			Application.DoEvents();
		}

		/// <summary>
		/// Frame add, remove and z-order commands go to the page's spread view, which handles them
		/// as its own menu clicks.
		/// </summary>
		private void mnuRemoveFrame_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuRemoveFrame_Click(sender, e);
		}

		private void mnuAddPhotoFrame_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuAddPhotoFrame_Click(sender, e);
		}

		private void mnuAddTextFrame_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuAddTextFrame_Click(sender, e);
		}

		private void mnuMoveToFront_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuFEMoveToFront_Click(sender, e);
		}

		private void mnuMoveToBack_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuFEMoveToBack_Click(sender, e);
		}

		private void mnuMoveUpOne_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuFEMoveUpOne_Click(sender, e);
		}

		private void mnuMoveBackOne_Click(object sender, EventArgs e)
		{
			SelectedPage.GetAsSpreadPage().mnuFEMoveBackOne_Click(sender, e);
		}

		private void mnuRemoveBackground_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuRemoveBackground_Click(sender, e);
			Application.DoEvents();
		}

		/// <summary>
		/// A text frame is cleared here: its text is removed, the image is recomposed and the frame
		/// is refreshed. Any other frame, or no frame, goes to the page's remove handler, the same
		/// one Photo &gt; Remove uses.
		/// </summary>
		private void mnuRemove_Click(object sender, EventArgs e)
		{
			Frame selectedFrame = SelectedPage.SelectedFrame;
			if (selectedFrame != null && selectedFrame.IsText)
			{
				selectedFrame.ClearText();
				selectedFrame.UpdateImage();
				SelectedPage.RefreshFrame(selectedFrame);
				return;
			}
			SelectedPage.mnuRemove_Click(sender, e);
		}

		/// <summary>
		/// Flips Fill on the selected frame and redraws it. With no selected frame only DoEvents
		/// runs.
		/// </summary>
		private void mnuFrameFill_Click(object sender, EventArgs e)
		{
			Frame selectedFrame = SelectedPage.SelectedFrame;
			if (selectedFrame != null)
			{
				selectedFrame.Fill = !selectedFrame.Fill;
				SelectedPage.RefreshFrame(selectedFrame);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Alignment, rotation, fit, image editing and border commands all go straight to the
		/// selected page. They assume a page is selected, which the enabled states above only allow
		/// when a frame is selected.
		/// </summary>
		private void mnuLeft_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuLeft_Click(sender, e);
		}

		private void mnuLRCenter_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuLRCenter_Click(sender, e);
		}

		private void mnuRight_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuRight_Click(sender, e);
		}

		private void mnuTop_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuTop_Click(sender, e);
		}

		private void mnuTBCenter_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuTBCenter_Click(sender, e);
		}

		private void mnuBottom_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuBottom_Click(sender, e);
		}

		private void mnuRotateLeft_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuRotateLeft_Click(sender, e);
		}

		private void mnuRotateRight_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuRotateRight_Click(sender, e);
		}

		private void mnuPhotoRemove_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuRemove_Click(sender, e);
		}

		private void mnuFitFrame_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuFitFrame_Click(sender, e);
		}

		private void mnuEditImage_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuEditImage_Click(sender, e);
		}

		private void mnuBorderNone_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuBorderNone_Click(sender, e);
		}

		private void mnuBorderSmall_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuBorderSmall_Click(sender, e);
		}

		private void mnuBorderLarge_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuBorderLarge_Click(sender, e);
		}

		private void mnuBorderEdge_Click(object sender, EventArgs e)
		{
			SelectedPage.mnuBorderEdge_Click(sender, e);
		}

		/// <summary>
		/// The frame is recomposed after the modal text dialog closes. If ComposePage returns
		/// false, the whole spread is composed instead. The using block disposes the dialog.
		/// </summary>
		private void mnuEditText_Click(object sender, EventArgs e)
		{
			Page pg = SelectedPage;
			Frame sf = pg.SelectedFrame;
			using (frmTextEdit frm = new frmTextEdit(this, sf))
			{
				// show edit text frame
				frm.ShowDialog();
				// compose frame
				sf.UpdateImage();
				// compose page
				if (!Doc.ComposePage(pg))
					Doc.ComposeSpread();
			}
			Application.DoEvents();
		}

		private void mnuPlaceOrder_Click(object sender, EventArgs e)
		{
			GetOrder();
		}

		internal void mnuMyOrders_Click(object sender, EventArgs e)
		{
			ShowMyOrders();
		}

		/// <summary>
		/// Ignored in preview mode. The toolbar item's Show/Hide caption changes only on the next
		/// UpdateMenus.
		/// </summary>
		private void mnuShowHideToolbar_Click(object sender, EventArgs e)
		{
			if (Doc != null && Doc.PreviewMode) return;
			tlbOther.Visible = !tlbOther.Visible;
			Application.DoEvents();
		}

		/// <summary>
		/// Ignored in preview mode. Showing the browse panel also recomposes its pages and gives
		/// focus back to the selected page.
		/// </summary>
		private void mnuShowHideBrowse_Click(object sender, EventArgs e)
		{
			if (Doc != null && Doc.PreviewMode) return;
			if (BrowseView.Visible)
			{
				BrowseManager.HideContent(Browse);
			}
			else
			{
				BrowseManager.ShowContent(Browse);
				BrowseView.ComposePages();
				SelectedPage.Focus();
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Sets Application.CurrentCulture before ReLanguageApplication, so any later UpdateMenus
		/// copies the new culture into the UI thread. The other language handlers follow the same
		/// two steps.
		/// </summary>
		private void mnuLangFrench_Click(object sender, EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("fr-FR");
			ReLanguageApplication("fr-FR");
		}

		private void mnuLangDutch_Click(object sender, EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("nl-NL");
			ReLanguageApplication("nl-NL");
		}

		private void mnuLangEnglish_Click(object sender, EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("en-US");
			ReLanguageApplication("en-US");
		}

		private void mnuLangGerman_Click(object sender, EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("de-DE");
			ReLanguageApplication("de-DE");
		}

		private void mnuLangItalian_Click(object sender, EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("it-IT");
			ReLanguageApplication("it-IT");
		}

		#endregion
	}
}
