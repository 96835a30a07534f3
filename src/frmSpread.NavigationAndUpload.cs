/*
 * Draws the active document as a two-page spread, moves between its pages, reshapes calendar
 * squares, drives the expert toolbar and the HTML assistant pane, and uploads files over HTTP.
 * ComposePage copies a working page (WorkingLeft or WorkingRight) into its on-screen spread page
 * (SpreadLeft or SpreadRight), then sizes and places it in pnlSpread. The navigation and calendar
 * handlers change SelectedPage or its frames, mark both working pages dirty and call
 * ComposeSpread. Uploads run SendFileHTTP, then UploadAFile, then UploadFileEx, which hands the
 * work to an OfflineUpload. HTTPErrorCount carries the failure count from one SendFileHTTP call to
 * the next.
 */
namespace MimeVia
{
	#region Using directives
    using System;
    using System.Net;
    using System.Text;
    using System.Drawing;
    using System.Globalization;
	using System.Resources;
	using System.IO;
    using System.Windows.Forms;
    using System.Collections.Specialized;
	#endregion
    /// <summary>
    /// On screen representation of the currently active document. The layouts comprising that document
    /// are drawn contiguously all within a visible scroll window frame.
    /// @IHH_TOPIC(RefClass_MimeVia_frmSpread)
    /// </summary>
    internal partial class frmSpread : System.Windows.Forms.Form
    {
        /// <summary>
        /// Draw the document
        /// </summary>
        /// <param name="spage"></param>
        /// <param name="wpage"></param>
        internal void ComposePage(Page spage, Page wpage)
        {
			// The wait cursor covers the whole composition and is reset at the end, also when
			// either page is null and nothing is drawn.
			FM.Cursor = Cursors.WaitCursor;
			if (spage != null)
			{
				if (wpage != null)
				{
					// The working page's own picture boxes are rebuilt first when it reports
					// NeedsDrawing, so the copy below starts from its current content.
					if (wpage.NeedsDrawing)
					{
						wpage.ComposePictureBoxes();
					}
					// The working page's Editable value is captured here. spage is held editable
					// during setup and gets this value back at the end.
					bool editable;
					// Locks are taken spread page first, then working page. Other code that holds
					// both should take them in the same order, or two threads could deadlock.
					lock (spage)
					{
						editable = wpage.Editable;
						lock (wpage)
						{
							wpage.CopyPageTo(spage);
							// Portrait places the two pages side by side, centred vertically.
							// Example: SpreadScale 0.5, page 800x600, panel 1000x500, gutter 20
							// gives 400x300 at top 100. A right page starts at left 510, half a
							// gutter right of centre. A left page is pulled back by its width plus
							// a gutter, to 90.
							double scaledHeight = wpage.Height * SpreadScale;
							double scaledWidth = wpage.Width * SpreadScale;
							double pageTop = (pnlSpread.Height - scaledHeight) / 2.0;
							double pageLeft = pnlSpread.Width / 2.0 + SpreadGutter / 2.0;
							if (wpage == WorkingLeft)
							{
								pageLeft -= scaledWidth + SpreadGutter;
							}
							// Landscape stacks the pages instead: centred horizontally, the right
							// page half a gutter below the middle and the left page one height
							// plus gutter above it.
							if (DisplayLandscape)
							{
								scaledHeight = wpage.Height * SpreadScale;
								scaledWidth = wpage.Width * SpreadScale;
								pageTop = pnlSpread.Height / 2.0 + SpreadGutter / 2.0;
								pageLeft = (pnlSpread.Width - scaledWidth) / 2.0;
								if (wpage == WorkingLeft)
								{
									pageTop -= scaledHeight + SpreadGutter;
								}
							}
							spage.Editable = true;
							spage.AutoScroll = false;
							spage.NullEmptyTextImage();
							spage.EditGridSize = spage.DefaultGridSize;
							if (ShowGrid)
							{
								spage.EditGridSize = spage.LargeGridSize;
							}
							// The background is reloaded only when its proxy string changed, or
							// always while the cover page is the right working page.
							if (spage.BackgroundProxyString != wpage.BackgroundProxyString || WorkingRight == FM.BrowseView.CoverPage)
							{
								spage.BackgroundProxyString = wpage.BackgroundProxyString;
								spage.UpdateBackground();
							}
							spage.ID = wpage.ID;
							// Spread pages are numbered 1100 above their working page, so working
							// page 2 gives 1102. The SpreadLeft check against 1102 below depends
							// on this offset.
							spage.PageNo = checked(wpage.PageNo + 1100);
							spage.LayoutID = wpage.LayoutID;
							// The checked casts throw OverflowException if a scaled value leaves
							// the int range; fractions are truncated toward zero.
							spage.SetBounds(checked((int)pageLeft), checked((int)pageTop), checked((int)scaledWidth), checked((int)scaledHeight));
							int frameIndex = 0;
							// The loop runs over the spread frames and reads the working frame at
							// the same index, so wpage needs at least as many frames as spage
							// after CopyPageTo.
							for (int frameCount = spage.Frames.Count; frameIndex < frameCount; frameIndex = checked(frameIndex + 1))
							{
								Frame workingFrame = wpage.Frames[frameIndex] as Frame;
								Frame spreadFrame = spage.Frames[frameIndex] as Frame;
								// Picture-box bounds are the frame rectangle times SpreadScale,
								// e.g. left 120 at scale 0.5 becomes 60.
								spreadFrame.pbLeft = checked((int)(spreadFrame.FrameRect.Left * SpreadScale));
								spreadFrame.pbTop = checked((int)(spreadFrame.FrameRect.Top * SpreadScale));
								spreadFrame.pbWidth = checked((int)(spreadFrame.FrameRect.Width * SpreadScale));
								spreadFrame.pbHeight = checked((int)(spreadFrame.FrameRect.Height * SpreadScale));
								spreadFrame.Parent = spage;
								// A split frame spans both pages. Its halves are found by
								// ZPosition in each spread page and cross-linked, so both halves
								// point at the same LeftHalf and RightHalf pair.
								if (workingFrame.IsSplit)
								{
									// On the left page, the right half comes from SpreadRight.
									// This is skipped while SpreadRight has no frames, so the link
									// is made only when the other spread page is already filled.
									if (wpage == WorkingLeft && SpreadRight.Frames.Count > 0)
									{
										int rightHalfZPosition = workingFrame.RightHalf.ZPosition;
										Frame rightHalfFrame = SpreadRight.Frames[rightHalfZPosition] as Frame;
										spreadFrame.LeftHalf = (spage.Frames[workingFrame.LeftHalf.ZPosition] as Frame);
										spreadFrame.RightHalf = rightHalfFrame;
										rightHalfFrame.LeftHalf = spreadFrame.LeftHalf;
										rightHalfFrame.RightHalf = spreadFrame.RightHalf;
									}
									// This mirrors the left-page case: the left half comes from
									// SpreadLeft, and linking is skipped while SpreadLeft is
									// empty.
									if (wpage == WorkingRight && SpreadLeft.Frames.Count > 0)
									{
										int leftHalfZPosition = workingFrame.LeftHalf.ZPosition;
										Frame leftHalfFrame = SpreadLeft.Frames[leftHalfZPosition] as Frame;
										spreadFrame.RightHalf = (spage.Frames[workingFrame.RightHalf.ZPosition] as Frame);
										spreadFrame.LeftHalf = leftHalfFrame;
										leftHalfFrame.LeftHalf = spreadFrame.LeftHalf;
										leftHalfFrame.RightHalf = spreadFrame.RightHalf;
									}
								}
							}
						}
						// The working page's frame selection is copied without the update that the
						// SelectedFrameIndex setter is used for elsewhere.
						spage.SelectedFrameIndexNoUpdate = wpage.SelectedFrameIndex;
						// SpreadLeft always gets false. SpreadRight gets true when there is no
						// left working page or SpreadLeft's PageNo is below 1102, meaning the left
						// spread shows working page 0 or 1. Otherwise it gets false.
						if (spage != null && spage == SpreadLeft)
						{
							spage.ComposePictureBoxes(false);
						}
						else if (WorkingLeft == null || SpreadLeft.PageNo < 1102)
						{
							spage.ComposePictureBoxes(true);
						}
						else
						{
							spage.ComposePictureBoxes(false);
						}
						spage.Editable = editable;
					}
				}
			}
			FM.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Go to the first page in the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cmdHome_Click(object sender, System.EventArgs e)
		{
			// Each navigation handler keeps one order: clear the selection on the page being left,
			// pick SelectedPage, select its first frame unless it is the cover, force both working
			// pages dirty, ComposeSpread, then focus the button that can still move.
			EnableCalendarFrameButtons(false);
			FM.Cursor = Cursors.WaitCursor;

            #region Clear Frame Selections
            //When we change page we want to clear any Frame Selections.
            if (FM.BrowseView.Visible == false && this.SelectedPage != null)
            {
                // Frames are deselected only while the browse view is hidden; the page being left
                // uses the NoUpdate setter.
                this.SelectedPage.SelectedFrameIndexNoUpdate = -1;
            }
            #endregion

			SelectedPage = (Pages[0] as Page);
			// The cover page never gets a selected frame; every other page starts on frame 0.
			if (SelectedPage != FM.BrowseView.CoverPage)
			{
				SelectedPage.SelectedFrameIndex = 0;
			}
			else
			{
				SelectedPage.SelectedFrameIndexNoUpdate = -1;
			}
			// Both working pages are forced dirty so ComposeSpread treats them as changed, even
			// when the same pages stay on screen.
			if (WorkingLeft != null)
			{
				WorkingLeft.ForceDirty(true);
			}
			if (WorkingRight != null)
			{
				WorkingRight.ForceDirty(true);
			}
			ComposeSpread();
			// Focus moves to Next, since Back has nowhere to go from the first page.
			cmdNext.Focus();
			FM.Cursor = Cursors.Default;
		}
        /// <summary>
        /// Go to the last page in the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cmdEnd_Click(object sender, System.EventArgs e)
		{
			EnableCalendarFrameButtons(false);
			FM.Cursor = Cursors.WaitCursor;

            #region Clear Frame Selections
            //When we change page we want to clear any Frame Selections.
            if (FM.BrowseView.Visible == false && this.SelectedPage != null)
            {
                this.SelectedPage.SelectedFrameIndexNoUpdate = -1;
            }
            #endregion

            // The last page is selected. Unlike cmdHome, when it is the cover page its frame index
            // is left as it was.
            SelectedPage = (Pages[checked(Pages.Count - 1)] as Page);
			if (SelectedPage != FM.BrowseView.CoverPage)
			{
				SelectedPage.SelectedFrameIndex = 0;
			}
			if (WorkingLeft != null)
			{
				WorkingLeft.ForceDirty(true);
			}
			if (WorkingRight != null)
			{
				WorkingRight.ForceDirty(true);
			}
			ComposeSpread();
			cmdBack.Focus();
			FM.Cursor = Cursors.Default;
		}
        /// <summary>
        /// Go to the previous page in the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cmdBack_Click(object sender, System.EventArgs e)
		{
			EnableCalendarFrameButtons(false);
			FM.Cursor = Cursors.WaitCursor;

			// PageNo minus two gives the target index. Example with ten pages: PageNo 5 gives 3,
			// which the step below lowers to 2. PageNo 3 gives 1 and stays 1. PageNo 2 gives 0.
			// PageNo 1 gives -1, and nothing moves.
			int pageIndex = checked(SelectedPage.PageNo - 2);
			if (pageIndex >= 0)
			{
				checked
				{
					// Past index 1, and when the next index is still inside the list, one more
					// step back moves a whole spread instead of one page.
					if (pageIndex > 1 && (pageIndex + 1) < Pages.Count)
					{
						pageIndex--;
					}
				}

                #region Clear Frame Selections
                //When we change page we want to clear any Frame Selections.
                if (FM.BrowseView.Visible == false && this.SelectedPage != null)
                {
                    this.SelectedPage.SelectedFrameIndexNoUpdate = -1;
                }
                #endregion

                SelectedPage = (Pages[pageIndex] as Page);
				// The navigation strip is repainted for the new page.
				pnlNavRegion.Invalidate();

                if (SelectedPage != FM.BrowseView.CoverPage)
				{
					SelectedPage.SelectedFrameIndex = 0;
				}
				else
				{
					SelectedPage.SelectedFrameIndexNoUpdate = -1;
				}

				if (WorkingLeft != null)
				{
					WorkingLeft.ForceDirty(true);
				}
				if (WorkingRight != null)
				{
					WorkingRight.ForceDirty(true);
				}
				ComposeSpread();
				// Focus stays on Back while PageNo is above 1 and switches to Next on the first
				// page or the cover.
				if (SelectedPage != FM.BrowseView.CoverPage)
				{
					pageIndex = checked(SelectedPage.PageNo - 1);
					if (pageIndex > 0)
					{
						cmdBack.Focus();
					}
					else
					{
						cmdNext.Focus();
					}
				}
				else
				{
					cmdNext.Focus();
				}
			}
			FM.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Navigate to the next page in the document, clicking this button is the same as a Keyboard Press.
        /// </summary>
        internal void PressNext()
        {
            // Runs the Next button handler directly, so callers such as keyboard handling get the
            // same page move and redraw.
            cmdNext_Click(this, new System.EventArgs());
        }
        /// <summary>
        /// Go to the next page in the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			EnableCalendarFrameButtons(false);
			FM.Cursor = Cursors.WaitCursor;

			// PageNo is used as the index of the next page, plus one more to skip a whole spread.
			// Example with ten pages: PageNo 3 becomes index 4, and PageNo 9 becomes index 9, the
			// last page. PageNo 10 moves nothing.
			int pageNo = SelectedPage.PageNo;
			if (pageNo < Pages.Count)
			{
				// An album treats PageNo 1 as a single leading page, so from there the step is one
				// page. Otherwise only PageNo 0 steps by one.
				int leadingSinglePages = IsAlbum ? 1 : 0;
				checked
				{
					if (pageNo > leadingSinglePages && (pageNo + 1) < Pages.Count)
					{
						pageNo++;
					}

                    #region Clear Frame Selections
                    //When we change page we want to clear any Frame Selections.
                    if (FM.BrowseView.Visible == false && this.SelectedPage != null)
                    {
                        this.SelectedPage.SelectedFrameIndexNoUpdate = -1;
                    }
                    #endregion

                    SelectedPage = (Pages[pageNo] as Page);

					pnlNavRegion.Invalidate();
				}
			}
			// These steps run even when no move happened, so the current spread is recomposed in
			// place.
			if (SelectedPage != FM.BrowseView.CoverPage)
			{
				SelectedPage.SelectedFrameIndex = 0;
			}
			if (WorkingLeft != null)
			{
				WorkingLeft.ForceDirty(true);
			}
			if (WorkingRight != null)
			{
				WorkingRight.ForceDirty(true);
			}
			ComposeSpread();
			pageNo = SelectedPage.PageNo;
			// Focus stays on Next while pages remain after the current one, otherwise it goes to
			// Back.
			if (pageNo < Pages.Count)
			{
				cmdNext.Focus();
			}
			else
			{
				cmdBack.Focus();
			}
			FM.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Spread Paper Between Pages Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cmdPaperInPages_Click(object sender, System.EventArgs e)
		{
			EnableCalendarFrameButtons(false);
			// The property follows the toggle button's checked state.
			PaperBetweenPages = cmdPaperInPages.Checked;
		}
        /// <summary>
        /// Show or Hide the HTML (3rd Pane) Assistant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cmdShowHideAssistant_Click(object sender, System.EventArgs e)
		{
			EnableCalendarFrameButtons(false);
			// The main form's menu handler performs the toggle.
			FM.mnuShowHideAssistant_Click(sender, e);
		}
        #region Expert Mode
		private void tlbExpert_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string buttonTag;
			// string.IsInterned returns null for tag text that is not in the runtime intern pool,
			// so such a tag matches no branch. The tags compared below are literals and so are
			// interned.
			if ((buttonTag = e.Button.Tag.ToString()) != null && (buttonTag = string.IsInterned(buttonTag)) != null)
			{
				if (buttonTag == "AddPhoto")
				{
					// The photo, text and z-order buttons act only when the selected page has a
					// spread page.
					if (SelectedPage.GetAsSpreadPage() != null)
					{
						EnableCalendarFrameButtons(false);
						SelectedPage.GetAsSpreadPage().mnuAddPhotoFrame_Click(this, new System.EventArgs());
					}
				}
				else if (buttonTag == "AddText")
				{
					if (SelectedPage.GetAsSpreadPage() != null)
					{
						EnableCalendarFrameButtons(false);
						SelectedPage.GetAsSpreadPage().mnuAddTextFrame_Click(this, new System.EventArgs());
					}
				}
				else if (buttonTag == "MoveToFront")
				{
					if (SelectedPage.GetAsSpreadPage() != null)
					{
						SelectedPage.GetAsSpreadPage().mnuFEMoveToFront_Click(this, new System.EventArgs());
					}
				}
				else if (buttonTag == "MoveToBack")
				{
					if (SelectedPage.GetAsSpreadPage() != null)
					{
						SelectedPage.GetAsSpreadPage().mnuFEMoveToBack_Click(this, new System.EventArgs());
					}
				}
				else if (buttonTag == "Grid")
				{
					// The grid toggles only in expert mode. A pushed button means the grid is
					// showing, so the click hides it, and the reverse.
					if (ExpertMode)
					{
						if (tlbexGrid.Pushed)
						{
							tlbexGrid.ImageIndex = 7;
							ShowGrid = false;
							tlbexGrid.ToolTipText = RM.GetString("showgrid");
						}
						else
						{
							tlbexGrid.ImageIndex = 6;
							ShowGrid = true;
							tlbexGrid.ToolTipText = RM.GetString("hidegrid");
						}
						// The spread is recomposed because ComposePage reads ShowGrid to choose
						// between DefaultGridSize and LargeGridSize.
						ComposeSpread();
					}
				}
				else if (buttonTag == "Preview")
				{
					EnableCalendarFrameButtons(false);
					PreviewMode = !PreviewMode;
					if (PreviewMode)
					{
						tlbexPreview.ImageIndex = 9;
					}
					else
					{
						tlbexPreview.ImageIndex = 8;
					}
					// Invalidate(true) repaints the child page controls as well, so they redraw in
					// the new preview state.
					pnlSpread.Invalidate(true);
				}
				else if (buttonTag == "ExpertMode")
				{
					SetExpertMode(!ExpertMode);
				}
			}
		}

		private void cmdPhotoText_Click(object sender, System.EventArgs e)
		{
			FM.Cursor = Cursors.WaitCursor;
			// The three calendar handlers scan the frames sharing the selected frame's GroupID in
			// a calendar square. They pick the picture frame, the unstroked text frame, and the
			// stroked text frame whose height is the square height. When several match, the last
			// one wins.
			Frame pictureFrame = null;
			Frame textFrame = null;
			int groupID = SelectedPage.SelectedFrame.GroupID;
			// 10 marks that no square outline was found; the layout is changed only for squares
			// taller than 10.
			int squareHeight = 10;
			checked
			{
				foreach (Frame pageFrame in SelectedPage.GetAsBrowsePage().Frames)
				{
					if (pageFrame.GroupType == Frame.GroupTypeIndex.CalendarSquare && pageFrame.GroupID == groupID)
					{
						if (pageFrame.IsPicture)
						{
							pictureFrame = pageFrame;
						}
						else if (pageFrame.IsText && !pageFrame.Stroke)
						{
							textFrame = pageFrame;
						}
						else if (pageFrame.IsText && pageFrame.Stroke)
						{
							squareHeight = pageFrame.FrameRect.Height;
						}
					}
				}
				// Photo and text layout: the picture keeps its top but loses 6 units of height.
				// Example: square 40 at top 100 gives a picture from 100 to 134.
				if (textFrame != null && pictureFrame != null && squareHeight > 10)
				{
					int pictureLeft = pictureFrame.FrameRect.Left;
					int pictureTop = pictureFrame.FrameRect.Top;
					int pictureWidth = pictureFrame.FrameRect.Width;
					int pictureHeight = squareHeight - 6;
					pictureFrame.Editable = true;
					pictureFrame.SetBounds(pictureLeft, pictureTop, pictureWidth, pictureHeight);
					pictureFrame.pbLeft = pictureLeft;
					pictureFrame.pbTop = pictureTop;
					pictureFrame.pbWidth = pictureWidth;
					pictureFrame.pbHeight = pictureHeight;
					pictureFrame.DrawFrame();
					SelectedPage.GetAsBrowsePage().PaintPage();
				}
				// The text frame is emptied and becomes a 6-unit strip under the picture, 134 to
				// 140 in the example. It then becomes the selected frame.
				if (textFrame != null && pictureFrame != null && squareHeight > 10)
				{
					SelectedPage.SelectedFrameIndexNoUpdate = textFrame.ZPosition;
					int textLeft = textFrame.FrameRect.Left;
					int textTop = pictureFrame.FrameRect.Top + squareHeight - 6;
					int textWidth = textFrame.FrameRect.Width;
					int textHeight = 6;
					textFrame.Editable = true;
					textFrame.ClearText();
					textFrame.SetBounds(textLeft, textTop, textWidth, textHeight);
					textFrame.pbLeft = textLeft;
					textFrame.pbTop = textTop;
					textFrame.pbWidth = textWidth;
					textFrame.pbHeight = textHeight;
					textFrame.DrawFrame();
					SelectedPage.GetAsBrowsePage().PaintPage();
				}
				// Every calendar handler ends by recomposing the spread and refreshing the main
				// form's status bar and toolbar.
				ComposeSpread();
				FM.UpdateStatusBar();
				FM.UpdateToolbar();
				FM.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Photo-only layout: the text frame is emptied and resized to start 8 below the square
		/// top, then locked, and the picture fills the full square height and is selected.
		/// </summary>
		private void cmdPhotoOnly_Click(object sender, System.EventArgs e)
		{
			FM.Cursor = Cursors.WaitCursor;
			Frame pictureFrame = null;
			Frame textFrame = null;
			int groupID = SelectedPage.SelectedFrame.GroupID;
			int squareHeight = 10;
			checked
			{
				foreach (Frame pageFrame in SelectedPage.GetAsBrowsePage().Frames)
				{
					if (pageFrame.GroupType == Frame.GroupTypeIndex.CalendarSquare && pageFrame.GroupID == groupID)
					{
						if (pageFrame.IsPicture)
						{
							pictureFrame = pageFrame;
						}
						else if (pageFrame.IsText && !pageFrame.Stroke)
						{
							textFrame = pageFrame;
						}
						else if (pageFrame.IsText && pageFrame.Stroke)
						{
							squareHeight = pageFrame.FrameRect.Height;
						}
					}
				}
				// Example: square 40 at top 100 puts the text at 108 with height 32; the picture
				// covers 100 to 140.
				if (textFrame != null && pictureFrame != null && squareHeight > 10)
				{
					int textLeft = textFrame.FrameRect.Left;
					int textTop = pictureFrame.FrameRect.Top + 8;
					int textWidth = textFrame.FrameRect.Width;
					int textHeight = squareHeight - 8;
					textFrame.Editable = true;
					textFrame.ClearText();
					textFrame.SetBounds(textLeft, textTop, textWidth, textHeight);
					textFrame.pbLeft = textLeft;
					textFrame.pbTop = textTop;
					textFrame.pbWidth = textWidth;
					textFrame.pbHeight = textHeight;
					// The text frame is made non-editable only after it has been resized.
					textFrame.Editable = false;
					textFrame.DrawFrame();
					SelectedPage.GetAsBrowsePage().PaintPage();
				}
				if (textFrame != null && pictureFrame != null && squareHeight > 10)
				{
					SelectedPage.SelectedFrameIndexNoUpdate = pictureFrame.ZPosition;
					int pictureLeft = pictureFrame.FrameRect.Left;
					int pictureTop = pictureFrame.FrameRect.Top;
					int pictureWidth = pictureFrame.FrameRect.Width;
					int pictureHeight = squareHeight;
					pictureFrame.Editable = true;
					pictureFrame.SetBounds(pictureLeft, pictureTop, pictureWidth, pictureHeight);
					pictureFrame.pbLeft = pictureLeft;
					pictureFrame.pbTop = pictureTop;
					pictureFrame.pbWidth = pictureWidth;
					pictureFrame.pbHeight = pictureHeight;
					pictureFrame.DrawFrame();
					SelectedPage.GetAsBrowsePage().PaintPage();
				}
				ComposeSpread();
				FM.UpdateStatusBar();
				FM.UpdateToolbar();
				FM.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Text-only layout: the picture keeps the full square height but loses its image and is
		/// locked. The text keeps its content, sits 8 below the top with height square minus 8, and
		/// is selected.
		/// </summary>
		private void cmdTextOnly_Click(object sender, System.EventArgs e)
		{
			FM.Cursor = Cursors.WaitCursor;
			Frame pictureFrame = null;
			Frame textFrame = null;
			int groupID = SelectedPage.SelectedFrame.GroupID;
			int squareHeight = 10;
			checked
			{
				foreach (Frame pageFrame in SelectedPage.GetAsBrowsePage().Frames)
				{
					if (pageFrame.GroupType == Frame.GroupTypeIndex.CalendarSquare && pageFrame.GroupID == groupID)
					{
						if (pageFrame.IsPicture)
						{
							pictureFrame = pageFrame;
						}
						else if (pageFrame.IsText && !pageFrame.Stroke)
						{
							textFrame = pageFrame;
						}
						else if (pageFrame.IsText && pageFrame.Stroke)
						{
							squareHeight = pageFrame.FrameRect.Height;
						}
					}
				}
				if (textFrame != null && pictureFrame != null && squareHeight > 10)
				{
					int pictureLeft = pictureFrame.FrameRect.Left;
					int pictureTop = pictureFrame.FrameRect.Top;
					int pictureWidth = pictureFrame.FrameRect.Width;
					int pictureHeight = squareHeight;
					pictureFrame.Editable = true;
					pictureFrame.SetBounds(pictureLeft, pictureTop, pictureWidth, pictureHeight);
					pictureFrame.pbLeft = pictureLeft;
					pictureFrame.pbTop = pictureTop;
					pictureFrame.pbWidth = pictureWidth;
					pictureFrame.pbHeight = pictureHeight;
					pictureFrame.ClearImage();
					pictureFrame.Editable = false;
					pictureFrame.DrawFrame();
					SelectedPage.GetAsBrowsePage().PaintPage();
				}
				if (textFrame != null && pictureFrame != null && squareHeight > 10)
				{
					SelectedPage.SelectedFrameIndexNoUpdate = textFrame.ZPosition;
					int textLeft = textFrame.FrameRect.Left;
					int textTop = pictureFrame.FrameRect.Top + 8;
					int textWidth = textFrame.FrameRect.Width;
					int textHeight = squareHeight - 8;
					textFrame.Editable = true;
					textFrame.SetBounds(textLeft, textTop, textWidth, textHeight);
					textFrame.pbLeft = textLeft;
					textFrame.pbTop = textTop;
					textFrame.pbWidth = textWidth;
					textFrame.pbHeight = textHeight;
					textFrame.DrawFrame();
					SelectedPage.GetAsBrowsePage().PaintPage();
				}
				ComposeSpread();
				FM.UpdateStatusBar();
				FM.UpdateToolbar();
				FM.Cursor = Cursors.Default;
			}
        }
        #endregion
        internal void ShowHideAssistant()
        {
            // Each call flips the assistant pane and reports the new state to the main form's
            // menu.
            pnlAssistant.Visible = !pnlAssistant.Visible;
            FM.AssistantMenuState = pnlAssistant.Visible;

			pnlAssistant.Height = pnlSpread.Size.Height;
			// With the pane shown, the spread panel ends at the pane's left edge; without it, the
			// panel takes the full client width.
			pnlSpread.Width = pnlAssistant.Visible ? (pnlAssistant.Left - pnlSpread.Left) : ClientRectangle.Width;
			WebAssistant.Width = pnlAssistant.Width;
			// The browser's height leaves room for the assistant label above it.
			WebAssistant.Height = pnlAssistant.Height - assistantLabel.Height;
			// The visibility is saved as "on" or "off" under the "Assistant" value.
			FM.SetRegValue("Assistant", pnlAssistant.Visible ? "on" : "off");
			if (pnlAssistant.Visible) Assistant.DisplayHtmlCode();
			pnlNavRegion.Refresh();
			// The spread panel is hidden while ComposeSpread lays out the pages at the new width
			// and shown again afterwards.
			pnlSpread.Hide();
			ComposeSpread();
			pnlSpread.Show();
        }
		private void UpdateUI()
		{
			// Each call builds a fresh Assistant for the main form.
			this.mAssistant = new Assistant(FM);

			// The album name is the default for any document type not listed.
			string documentTypeName = RM.GetString("album");
			switch (FM.DocumentType)
			{
			case DocumentTypeIndex.Album:
				documentTypeName = RM.GetString("album");
				break;
			case DocumentTypeIndex.Calendar:
				documentTypeName = RM.GetString("calendar");
				break;
			case DocumentTypeIndex.PostCard:
				documentTypeName = RM.GetString("postcard");
				break;
			case DocumentTypeIndex.FoldedCard:
				documentTypeName = RM.GetString("greetingcard");
				break;
			}
			// An unsaved document is titled by its type name, with spaces turned into underscores,
			// plus the instance number. Example: "greeting card" and instance 2 give
			// "greeting_card_2".
			string documentPath = (this.FilePath == null) ? 
				string.Format("{0}_{1:D}", documentTypeName.Replace(" ", "_"), this.FM.Instance) : this.FilePath;
			// An asterisk after the file name marks unsaved changes.
			this.Text = NeedsSaving ? string.Format("{0}*", Path.GetFileName(documentPath)) : Path.GetFileName(documentPath);
        }
        /// <summary>
        /// Navigation is complete for the WebAssistant (HTML Assistant)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void axWebAssistant_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
            // The assistant's temporary HTML file is deleted once the browser has finished loading
            // it.
            if (System.IO.File.Exists(Assistant.TempFileName))
                System.IO.File.Delete(Assistant.TempFileName);

            #region Sets the focus to the last page clicked on for editing
            this.SelectedPage.Focus();
            #endregion
        }
		public void SetExpertMode(bool mode)
		{
			// Tooltips are reloaded from resources on every call.
			ExpertMode = mode;
			tlbexMoveToFront.ToolTipText = RM.GetString("movetofront");
			tlbexMoveToBack.ToolTipText = RM.GetString("movetoback");
			tlbexAddPhoto.ToolTipText = RM.GetString("addphotoframe");
			tlbexAddText.ToolTipText = RM.GetString("addtextframe");
			tlbexExpertMode.ToolTipText = RM.GetString("expertmode");
			if (mode)
			{
				tlbexExpertMode.ImageIndex = 1;
				tlbexExpertMode.Text = RM.GetString("easymode");
				tlbexMoveToFront.Enabled = true;
				tlbexMoveToBack.Enabled = true;
				tlbexAddPhoto.Enabled = true;
				tlbexAddText.Enabled = true;
				tlbexGrid.Enabled = true;
				// In both modes the grid button is released and its tooltip reset to "hidegrid";
				// ShowGrid itself is not changed here.
				tlbexGrid.Pushed = false;
				tlbexGrid.ToolTipText = RM.GetString("hidegrid");
			}
			else
			{
				tlbexExpertMode.ImageIndex = 0;
				tlbexExpertMode.Text = RM.GetString("expertmode");
				tlbexMoveToFront.Enabled = false;
				tlbexMoveToBack.Enabled = false;
				tlbexAddPhoto.Enabled = false;
				tlbexAddText.Enabled = false;
				tlbexGrid.Enabled = false;
				tlbexGrid.Pushed = false;
				tlbexGrid.ToolTipText = RM.GetString("hidegrid");
			}
			// The main form's menus are refreshed to reflect the new mode.
			FM.UpdateMenus();
        }
        /// <summary>
        /// File Upload
        /// Returns false if failed, true if succeeded.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="path"></param>
        /// <returns></returns>
		private bool SendFileHTTP(string url, string path)
		{
			// Returns true only when the server reports receiving exactly the local file's length.
			// HTTPErrorCount counts failures across calls and is reset to 0 by a success.
			bool succeeded = true;
			checked
			{
				try
				{
					string response = UploadAFile(url, path, false);
					// A response starting with "*" means the server reported a failure.
					if (response.StartsWith("*"))
					{
						this.HTTPErrorCount += 1;
						succeeded = false;
					}
					else
					{
						try
						{
							// The response must be an integer equal to the local file length. Any
							// other number, or text that does not parse, counts as a failure.
							int bytesReceived = int.Parse(response.Trim());
							FileInfo fileInfo = new FileInfo(path);
							if (bytesReceived == fileInfo.Length)
							{
								this.HTTPErrorCount = 0;
								succeeded = true;
							}
							else
							{
								this.HTTPErrorCount += 1;
								succeeded = false;
							}
						}
						catch (Exception ex)
						{
							// On a parse failure the exception text becomes the message shown if
							// the threshold is reached.
							response = ex.ToString();
							this.HTTPErrorCount += 1;
							succeeded = false;
						}
					}
					// The fifth failure in a row brings up a prompt. A bare "*" is replaced by the
					// localized order error before it is shown.
					if (this.HTTPErrorCount > 4)
					{
						if (response == "*")
						{
							response = this.RM.GetString("errororder");
						}
						if (System.Windows.Forms.MessageBox.Show(response, this.RM.GetString("error") + " fS-SFH1001", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
						{
							// Retry sets the count to 1, so four more failures pass before the
							// next prompt. Cancel sets Abort on the active progress.
							this.HTTPErrorCount = 1;
						}
						else
						{
							this.mActiveProgress.Abort = true;
						}
						// The call reports failure even when the user chose Retry; retrying is
						// left to the caller.
						succeeded = false;
					}
				}
				catch (Exception ex)
				{
					// An exception from the upload itself is counted the same way, but its fifth
					// occurrence shows the message and aborts with no retry offered.
					this.HTTPErrorCount++;
					if (this.HTTPErrorCount > 4)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message, this.RM.GetString("error") + " fS-SFH1002");
						this.mActiveProgress.Abort = true;
					}
					succeeded = false;
				}
				return succeeded;
			}
		}

		private string UploadFileEx(string uploadfile, string url, string fileFormName, string contenttype, NameValueCollection querystring, CookieContainer cookies)
		{
			// The upload is handed to an OfflineUpload that gets this form's progress object, the
			// same one SendFileHTTP sets Abort on.
			OfflineUpload upload = new OfflineUpload(FM, null);
			upload.mActiveProgress = mActiveProgress;
			return upload.UploadFileEx(uploadfile, url, fileFormName, contenttype, querystring, cookies);
		}

		private string UploadAFile(string url, string filename, bool type)
		{
			// Each call starts with an empty cookie container, so no cookies carry over between
			// uploads.
			CookieContainer cookies = new CookieContainer();
			NameValueCollection query = new NameValueCollection();
			FileInfo fileInfo = new FileInfo(filename);
			// The query sends the file length and the main form's JobID.
			query["length"] = fileInfo.Length.ToString();
			query["jobid"] = FM.JobID.ToString();
			string fieldName = "uploadfile";
			string contentType = "image/pjpeg";
			// type false sends the field "uploadfile" as image/pjpeg; true sends "file" as
			// application/octet-stream.
			if (type)
			{
				fieldName = "file";
				contentType = "application/octet-stream";
			}
			return UploadFileEx
			(
				filename, 
				url, 
				fieldName, 
				contentType, 
				query, 
				cookies
			);
		}
	}
}
