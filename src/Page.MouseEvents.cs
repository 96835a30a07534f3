/*
 * Renders a page's composed surface and turns raw mouse input on the page into frame selection,
 * drag starts, frame resizing and context menus. Page_MouseDown and Page_MouseUp hit-test the
 * click with MouseInFrame, convert it to frame-local coordinates and hand it to
 * PictureBox_MouseDown or PictureBox_MouseUp, carrying the frame index in the Delta field of a new
 * MouseEventArgs. The down handler records drag points, the handle code from MouseInEditBox and
 * grid-snapped sizes in shared fields, which the up handler then consumes to rebuild the frame or
 * pick a menu. PaintSplitPage builds a fresh bitmap each call and installs it as the control's
 * BackgroundImage.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Threading;

namespace MimeVia
{
	internal partial class Page : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Draw/paint the surface of this split page (both halfs)
		/// </summary>
		/// <param name="frameSelectedIndex">zPosition of the selected frame</param>
		/// <param name="inFrameEditMode">split page is in FEM</param>
		public void PaintSplitPage(int frameSelectedIndex, bool inFrameEditMode)
		{
			// Nothing is drawn while the control is being disposed.
			if (!this.Disposing)
			{
				// Each call paints onto a new bitmap: a copy of the proxy image when there is one,
				// otherwise a blank bitmap the size of the control.
				System.Drawing.Image surface = null;
				if (this.BackgroundProxyImage != null)
				{
					surface = new System.Drawing.Bitmap(this.BackgroundProxyImage);
				}
				else
				{
					surface = new System.Drawing.Bitmap(this.Width, this.Height);
				}

				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(surface))
				{
					// clear if we have no proxy image
					if (this.BackgroundProxyImage == null)
					{
						// Only the blank bitmap needs clearing; the proxy copy already holds the
						// background.
						g.Clear(Color.White);
					}

					// do this for each image
					foreach (Frame frame in this.Frames)
					{
						// skip for missing images
						if (frame.pbImage != null)
						{
							// highlight editable frame
							bool showrect = (frame.Editable && 
								frame.ZPosition == frameSelectedIndex && 
								!this.FM.Doc.PreviewMode);
							// In preview mode only empty frames are drawn; outside preview mode
							// every frame with an image is drawn.
							if (!this.FM.Doc.PreviewMode || frame.IsEmpty)
							{
								// draw the image
								Rectangle rect = new Rectangle(frame.pbLeft, frame.pbTop, frame.pbWidth, frame.pbHeight);
								// Browse pages place frames by FrameRect, other pages by the pb
								// coordinates, so both drawing and hit-testing must use the same
								// choice.
								if (this.IsBrowsePage)
								{
									rect = new Rectangle(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
								}
								// The source rectangle always uses pbWidth and pbHeight, so on a
								// browse page the image is scaled from that size into FrameRect.
								g.DrawImage(frame.pbImage, rect, 0, 0, frame.pbWidth, frame.pbHeight, GraphicsUnit.Pixel);
								// The border rectangle for a split half is widened by 2 pixels
								// toward the seam: the left half grows to the right, the right
								// half starts 2 pixels further left.
								if (frame.IsSplit)
								{
									if (frame == frame.LeftHalf)
									{
										rect = new Rectangle(frame.pbLeft, frame.pbTop, frame.pbWidth + 2, frame.pbHeight);
									}
									else if (frame == frame.RightHalf)
									{
										rect = new Rectangle(frame.pbLeft - 2, frame.pbTop, frame.pbWidth + 2, frame.pbHeight);
									}
								}

								// draw edit mode border rect
								if (showrect)
								{
									// The selected editable frame gets a red outline in place of
									// its normal border.
									g.DrawRectangle(System.Drawing.Pens.Red, rect);
								}
								else
								{
									// draw picture border
									switch (frame.pbBorderStyle)
									{
										// The continue statements only move on to the next frame;
										// Fixed3D and FixedSingle both get the same plain black
										// outline.
										case BorderStyle.None:
											continue;
										case BorderStyle.Fixed3D:
											g.DrawRectangle(System.Drawing.Pens.Black, rect);
											continue;
										case BorderStyle.FixedSingle:
											g.DrawRectangle(System.Drawing.Pens.Black, rect);
											continue;
									}
								}
							}
						}
					}

					
					// frame edit mode on
					if (this.IsSpreadPage)
					{
						// draw frame drag handles around each image
						if (inFrameEditMode && !this.FM.Doc.PreviewMode)
						{
							// Drag handles are drawn only for the frame whose ZPosition matches
							// the selected index and that is Moveable; the handle size is the
							// image size, not the pb size.
							foreach (Frame frame in this.Frames)
							{
								if (frame.pbImage != null && 
									frame.Moveable && 
									frameSelectedIndex == frame.ZPosition)
								{
									int left = frame.pbLeft;
									int top = frame.pbTop;
									int width = frame.pbImage.Width;
									int height = frame.pbImage.Height;
									int edge = 10;
									Brush aBrush = System.Drawing.Brushes.Blue;
									// For split halves the handle box is stretched by edge + 2
									// toward the seam. Example: left 100, image width 200 gives
									// the left half a box from 100 to 312; the right half with
									// pbLeft 0 starts at -12.
									if (frame.IsSplit)
									{
										if (frame == frame.LeftHalf)
										{
											left = frame.pbLeft;
											width = frame.pbImage.Width + edge + 2;
										}
										else if (frame == frame.RightHalf)
										{
											left = frame.pbLeft - edge - 2;
											width = frame.pbImage.Width + edge + 2;
										}
									}
									g.DrawRectangle(System.Drawing.Pens.Blue, left, top, width, height);

									// corners
									g.FillRectangle(aBrush, left, top, edge, edge);
									// A split half also gets a handle at the seam. For the left
									// half it sits at left + image width - 5, for the right half
									// at x = -5, so the seam handle straddles the page edge.
									if (frame == frame.LeftHalf)
									{
										g.FillRectangle(aBrush, left + frame.pbImage.Width - edge / 2, top, edge, edge);
									}
									else if (frame == frame.RightHalf)
									{
										g.FillRectangle(aBrush, 0 - edge / 2, top, edge, edge);
									}
									// The far-side corner handle is placed from the widened width,
									// so on a split half it lands past the seam handle.
									g.FillRectangle(aBrush, left + width - edge, top, edge, edge);

									// center x and center y
									g.FillRectangle(aBrush, left, top + height / 2 - edge / 2, edge, edge);
									// The middle handles are centred vertically: with top 0 and
									// height 60, they span y 25 to 35.
									g.FillRectangle(aBrush, left + width - edge, top + height / 2 - edge / 2, edge, edge);

									// corners
									g.FillRectangle(aBrush, left, top + height - edge, edge, edge);
									if (frame == frame.LeftHalf)
									{
										g.FillRectangle(aBrush, left + frame.pbImage.Width - edge / 2, top + height - edge, edge, edge);
									}
									else if (frame == frame.RightHalf)
									{
										g.FillRectangle(aBrush, 0 - edge / 2, top + height - edge, edge, edge);
									}
									g.FillRectangle(aBrush, left + width - edge, top + height - edge, edge, edge);
								}
							}
							
							// Grid dots are drawn only when the edit grid is coarser than the
							// default. Positions step in browse-page units and are scaled by
							// SpreadScale: grid 20 and scale 0.5 put dots at 10, 20, 30 and so on.
							if (this.EditGridSize > this.DefaultGridSize)
							{
								for (int d = this.EditGridSize; d < this.GetAsBrowsePage().Width; d += this.EditGridSize)
								{
									for (int e = this.EditGridSize; e < this.GetAsBrowsePage().Height; e += this.EditGridSize)
									{
										int x = (int)Math.Round(d * this.FM.Doc.SpreadScale, 0);
										int y = (int)Math.Round(e * this.FM.Doc.SpreadScale, 0);
										g.FillRectangle(Brushes.Blue, x, y, 1, 1);
									}
								}
							}
						}
					}
				}
				// Installing the bitmap and refreshing is what makes the new surface visible;
				// nothing is drawn on screen directly.
				this.BackgroundImage = surface;
				this.Refresh();
			}
		}

		/// <summary>
		/// Update the internal system culture according to language setting
		/// </summary>
		private void UpdateCulture()
		{
			// ResourceManager.GetString looks up strings in the thread's CurrentUICulture, so this
			// must run before menu labels are read.
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}

		/// <summary>
		/// UpdateCMenuLabels
		/// </summary>
		public void UpdateCMenuLabels()
		{
			// The culture is set first so every following lookup returns text in the application's
			// current language.
			this.UpdateCulture();
			this.mnuLeft.Text = this.RM.GetString("alignleft");
			this.mnuRight.Text = this.RM.GetString("alignright");
			this.mnuLRCenter.Text = this.RM.GetString("aligncenter");
			this.mnuTop.Text = this.RM.GetString("aligntop");
			this.mnuBottom.Text = this.RM.GetString("alignbottom");
			this.mnuTBCenter.Text = this.RM.GetString("aligncenter");
			this.mnuRotateLeft.Text = this.RM.GetString("rotateleft");
			this.mnuRotateRight.Text = this.RM.GetString("rotateright");
			this.mnuRemove.Text = this.RM.GetString("remove");
			// The fit text set here is replaced in PictureBox_MouseUp by fitphoto or fitframe,
			// depending on the frame's FitFrame state.
			this.mnuFit.Text = this.RM.GetString("fitframe");
			this.mnuEditImage.Text = this.RM.GetString("edit");
			this.hmnuBorder.Text = this.RM.GetString("borders");
			this.mnuBorderSmall.Text = this.RM.GetString("bordersmall");
			this.mnuBorderLarge.Text = this.RM.GetString("borderlarge");
			this.mnuBorderEdge.Text = this.RM.GetString("borderedge");
			this.mnuBorderNone.Text = this.RM.GetString("borderoff");
			this.mnuRemoveBackground.Text = this.RM.GetString("removebackground");
			this.mnuAddPhotoFrame.Text = this.RM.GetString("addphotoframe");
			this.mnuAddTextFrame.Text = this.RM.GetString("addtextframe");
			this.mnuRemoveFrame.Text = this.RM.GetString("removeframe");
			this.mnuFEMoveToFront.Text = this.RM.GetString("movetofront");
			this.mnuFEMoveToBack.Text = this.RM.GetString("movetoback");
			this.mnuFEMoveUpOne.Text = this.RM.GetString("moveupone");
			this.mnuFEMoveBackOne.Text = this.RM.GetString("movebackone");
			this.mnuFEEdit.Text = this.RM.GetString("edit");
			this.mnuFERemove.Text = this.RM.GetString("remove");
		}

		/// <summary>
		/// Returns the instance owning the selcted page.
		/// </summary>
		private Page SelectedPage
		{
			// The selected page lives on the browse view, so every page reads the same selection.
			get
			{
				return this.FM.BrowseView.SelectPage;
			}
			// The setter never stores value itself: it focuses the page when the browse view is
			// visible, otherwise it calls UpdatePageGotFocus. A null value would throw here.
			set
			{
				if (((Control)this.FM.BrowseView).Visible)
				{
					value.Focus();
				}
				else
				{
					value.UpdatePageGotFocus();
				}
			}
		}

		/// <summary>
		/// returns the instance owning the previously selected page.
		/// </summary>
		private Page PreviousSelectedPage
		{
			get
			{
				return this.FM.BrowseView.PreviousSelectPage;
			}
			set
			{
				// Pass-through to the browse view, shared by all pages like SelectedPage.
				this.FM.BrowseView.PreviousSelectPage = value;
			}
		
		}

		/// <summary>
		/// Gets whether this is the cover (1 of 1) Page
		/// </summary>
		internal virtual bool IsCoverPage
		{
			get
			{
				// A page counts as the cover when its browse-page form is the browse view's
				// CoverPage.
				return this.GetAsBrowsePage() == this.FM.BrowseView.CoverPage;
			}
		}
		

		/// <summary>
		/// returns -1 unless inside editing box
		/// </summary>
		/// <returns></returns>
		private int MouseInEditBox(Frame frame, int mx, int my)
		{
			// The handle boxes are measured from pbLeft/pbTop and the image size, matching the
			// handles drawn in PaintSplitPage, so the caller must pass page coordinates.
			int left = frame.pbLeft;
			int top = frame.pbTop;
			int width = frame.pbImage.Width;
			int height = frame.pbImage.Height;
			int border = 10;
			// Codes: -1 outside or not editing, 0 body, 1 top-left, 2 top, 3 top-right, 4 left, 5
			// right, 6 bottom-left, 7 bottom, 8 bottom-right.
			int state = -1;

			// in frame edit mode, sizing or moving
			if (this.InFrameEditMode)
			{
				// The cursor is reset only in frame edit mode; outside it the cursor is left as it
				// is.
				this.Cursor = Cursors.Default;

				// A 1x1 rectangle makes IntersectsWith act as a point-in-rectangle test.
				Rectangle mouseRect = new Rectangle(mx, my, 1, 1);

				// frame move hand
				Rectangle inside = new Rectangle(left, top, width, height);
				// The tests run in order and a later hit overwrites state, so a handle wins over
				// the body. Example: image at 0,0 sized 100x60, point (50,3) hits the body, then
				// the top-centre box 45..55 by 0..10, giving 2.
				if(mouseRect.IntersectsWith(inside))
				{
					this.Cursor = Cursors.SizeAll;
					state = 0;
				}

				// topleft
				inside = new Rectangle(left, top, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					// On the right half of a split frame the left corners lie on the seam, so they
					// resize only vertically (2 or 7) instead of diagonally.
					if (frame.IsSplit && frame == frame.RightHalf)
					{
						this.Cursor = Cursors.SizeNS;
						state = 2;
					}
					else
					{
						this.Cursor = Cursors.SizeNWSE;
						state = 1;
					}
				}

				// topcenter
				inside = new Rectangle(left + width / 2 - border / 2, top, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					this.Cursor = Cursors.SizeNS;
					state = 2;
				}

				// topright
				inside = new Rectangle(left + width - border, top, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					// On the left half the right corners lie on the seam and likewise become
					// vertical-only handles.
					if (frame.IsSplit && frame == frame.LeftHalf)
					{
						this.Cursor = Cursors.SizeNS;
						state = 2;
					}
					else
					{
						this.Cursor = Cursors.SizeNESW;
						state = 3;
					}
				}

				// middleleft
				inside = new Rectangle(left, top + height / 2 - border / 2, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					this.Cursor = Cursors.SizeWE;
					state = 4;
				}

				// middleright
				inside = new Rectangle(left + width - border, top + height / 2 - border / 2, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					this.Cursor = Cursors.SizeWE;
					state = 5;
				}

				// bottomleft
				inside = new Rectangle(left, top + height - border, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					if (frame.IsSplit && frame == frame.RightHalf)
					{
						this.Cursor = Cursors.SizeNS;
						state = 7;
					}
					else
					{
						this.Cursor = Cursors.SizeNESW;
						state = 6;
					}
				}

				// bottomcenter
				inside = new Rectangle(left + width / 2 - border / 2, top + height - border, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					this.Cursor = Cursors.SizeNS;
					state = 7;
				}

				// bottomright
				inside = new Rectangle(left + width - border, top + height - border, border, border);
				if(mouseRect.IntersectsWith(inside))
				{
					if (frame.IsSplit && frame == frame.LeftHalf)
					{
						this.Cursor = Cursors.SizeNS;
						state = 7;
					}
					else
					{
						this.Cursor = Cursors.SizeNWSE;
						state = 8;
					}
				}
			}
			return state;
		}

		/// <summary>
		/// Gets whether the mouse coordinates of the underlying DragDrop are inside a frame
		/// </summary>
		private int MouseInFrame(int x, int y)
		{
			// Returns the index of the frame under the point, or -1, and keeps the page tooltip in
			// step as a side effect.
			Rectangle mouseRect = new Rectangle(x, y, 1, 1);

			// find the selected frame
			if (this.Frames.Count > 0)
			{
				// Frames are scanned from last to first because PaintSplitPage draws them in list
				// order, so the last hit is the one on top.
				for (int frameIndex = this.Frames.Count - 1; frameIndex >= 0; frameIndex--)
				{
					Frame frame = this.Frames[frameIndex] as Frame;
					System.Drawing.Rectangle rect = new System.Drawing.Rectangle(frame.pbLeft, frame.pbTop, frame.pbWidth, frame.pbHeight);
					if (this.IsBrowsePage)
					{
						rect = new System.Drawing.Rectangle(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
					}
					// Frames that are not Editable are ignored, so the point falls through to
					// frames beneath or to the page.
					if(mouseRect.IntersectsWith(rect) && frame.Editable == true)
					{
						// Tooltips are set only outside expert mode; in expert mode a hit leaves
						// the current tooltip as it is.
						if (this.FM.Doc.ExpertMode == false)
						{
							// tooltip for photos only
							if (frame.IsPicture && frame.HasFileLocation)
							{
								string tooltip = (frame.HasFileLocation ?
									string.Format("{0}\r\n{1}", Path.GetFileName(frame.MasterFileLocation), this.RM.GetString("imagetip")) :
									string.Format("{0}: {1}", this.RM.GetString("missingfile"), frame.MasterFileLocation));
								// The tooltip is only set when its text differs from the current
								// one.
								if (tooltip != this.tlTip.GetToolTip(this))
								{
									this.tlTip.SetToolTip(this, tooltip);
								}
							}
							else
							{
								this.tlTip.SetToolTip(this, "");
							}
						}
						return frameIndex;
					}
				}
			}
			
			// Any miss clears the tooltip.
			this.tlTip.SetToolTip(this, "");
			return -1;
		}

		#region Implement Events

		private void Page_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking the cover, when a cover exists and is in position, opens the cover
			// text instead of a frame.
			if (this.IsCoverPage && this.FM.Doc.HasCover && this.FM.Doc.CoverInPosition)
			{
				this.FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCoverTextApply;
				// DoEvents lets pending messages, such as those from the assistant mode change, be
				// handled before the page is selected and the cover text is requested.
				Application.DoEvents();
				this.SelectedPage = this.GetAsBrowsePage();
				this.FM.Doc.GetCoverText(0);
			}
			else
			{

				// look for a clicked on image
				int frameIndex = this.MouseInFrame(this.mPageDragX, this.mPageDragY);
				// The hit test uses mPageDragX/Y, the point saved by the last left mouse-down,
				// because a double-click event carries no coordinates.
				if (frameIndex >= 0)
				{
					this.SelectedFrameIndexNoUpdate = frameIndex;
					Frame frame = this.Frames[frameIndex] as Frame;
					// The frame is selected even if the editor is not opened.
					if (frame != null && frame.Editable)
					{
						this.EditFrame();
					}
				}
			}
		}

		/// <summary>
		/// This is the trigger executoed by frmMain for group and 
		/// blank clicks - not overridable
		/// </summary>
		private void Page_MouseDown(object sender, MouseEventArgs e)
		{
			// any button focuses the page, as a UserControl does under Windows: Mono does it for the left button alone, and not after a dialog left no window focused
			this.Focus();
			// Without a document nothing is hit-tested or recorded.
			if (this.FM.Doc != null)
			{
				// disable interactive calendar buttons before anything is selected
				if (this.FM.Doc.IsWallCalendar)
				{
					// Calendar frame buttons are disabled on every press; PictureBox_MouseUp
					// enables them again when a calendar square is left-clicked.
					this.FM.Doc.EnableCalendarFrameButtons(false);
				}

				// look for a clicked on image
				int frameIndex = this.MouseInFrame(e.X, e.Y);
				if (frameIndex >= 0)
				{
					// save reference point for drag and drop
					if (e.Button == MouseButtons.Left)
					{
						// Only the left button records the drag reference point, which
						// Page_DoubleClick also reuses.
						this.mPageDragX = e.X;
						this.mPageDragY = e.Y;
					}

					Frame frame = this.Frames[frameIndex] as Frame;
					// The point becomes frame-local using the same pb/FrameRect choice
					// MouseInFrame used for the hit.
					int x = e.X - frame.pbLeft;
					int y = e.Y - frame.pbTop;
					if (this.IsBrowsePage)
					{
						x = e.X - frame.FrameRect.Left;
						y = e.Y - frame.FrameRect.Top;
					}
					// The frame index is passed in the Delta field; PictureBox_MouseDown reads
					// e.Delta as that index, not as wheel movement.
					MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, x, y, frameIndex);
					PictureBox_MouseDown(frame, args);
				}
				else
				{
					// A click on empty page space clears any frame drag; only the left button then
					// enables a page drag.
					this.mCanDragDrop = false;
					switch (e.Button)
					{
						case MouseButtons.Left:
						{
							// save reference point for drag and drop
							this.mPageDragX = e.X;
							this.mPageDragY = e.Y;
							this.mCanDragDrop = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// this executes code in response to Page_MouseDown event 
		/// (which is always called first)
		/// </summary>
		private void PictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			// turn off first
			this.mFrameChanging = false;
			// All drag and edit state is cleared first so a press that matches no branch leaves
			// nothing active from an earlier press.
			this.FrameEditMode = -1;
			this.mCanDragDrop = false;

			// just the picture and its smart
			Frame frame = sender as Frame;
			if (frame != null)
			{
				// single
				switch (e.Button)
				{
					case MouseButtons.Left:
					{
						// in frame edit mode - reactivate
						this.SelectedFrameIndexNoUpdate = e.Delta;
						// Resizing or moving starts only on a single left click on a moveable
						// frame of a spread page in frame edit mode.
						if (!this.MouseIsDown && 
							this.IsSpreadPage &&
							this.InFrameEditMode && 
							e.Clicks != 2 && 
							frame.Moveable)
						{
							this.MouseIsDown = true;

							// no buzz if outside
							int gX = e.X + frame.pbLeft;
							// Frame-local coordinates are turned back into page coordinates for
							// MouseInEditBox; spread pages use pb coordinates, so adding
							// pbLeft/pbTop is enough.
							int gY = e.Y + frame.pbTop;

							// save path
							this.FrameEditMode = this.MouseInEditBox(frame, gX, gY);

							//give the ptr something to travel in a straight line...
							this.mFrameEditX = e.X;
							this.mFrameEditY = e.Y;
							// Width and height are rounded down to a multiple of the edit grid by
							// integer division: 137 with grid 20 gives 120. A grid size of 0 would
							// throw here.
							this.mFrameEditW = frame.FrameRect.Width / this.EditGridSize * this.EditGridSize;
							this.mFrameEditH = frame.FrameRect.Height / this.EditGridSize * this.EditGridSize;
							// mFrameChanging tells Page_MouseUp to rebuild the frame instead of
							// hit-testing again; it stays set until the next PictureBox_MouseDown
							// clears it.
							this.mFrameChanging = true;
							// -Math.Abs makes LayoutID negative whatever its sign: 12 and -12 both
							// become -12.
							this.SelectedPage.LayoutID = -Math.Abs(this.SelectedPage.LayoutID);
							this.MouseIsDown = false;
							return;
						}
						// open/move filelocation (left mouse)
						else if (frame.Editable && 
							frame.HasFileLocation && 
							!this.InFrameEditMode)
						{
							// save reference point for drag and drop
							this.mFrameDragX = e.X;
							// These frame-local points are the drag start for moving the frame's
							// file outside edit mode.
							this.mFrameDragY = e.Y;
							this.mCanDragDrop = true;
						}
						break;
					}
					case MouseButtons.Right:
					{
						// A right press only selects the frame; the menu is shown on release in
						// PictureBox_MouseUp.
						this.SelectedFrameIndexNoUpdate = e.Delta;
						break;
					}
				}

				// frame image/text assistant
				if (frame.IsPicture && frame.HasFileLocation)
				{
					// The assistant topic follows the frame kind: a picture with a file, an empty
					// picture, or text.
					this.FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPicture;
				}
				else if (frame.IsPicture)
				{
					this.FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutLayouts;
				}
				else if (frame.IsText)
				{
					this.FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutText;
				}
			}
		}

		/// <summary>
		/// This is the trigger executed by frmMain for group and 
		/// blank clicks - not overridable
		/// </summary>
		private void Page_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.FM.Doc != null)
			{
				// After a resize or move started on mouse-down, the frame is rebuilt and the
				// browse page is given the same selected index.
				if (this.mFrameChanging)
				{
					// in frame edit mode reset the row height max for this page
					this.RebuildFrame(this.SelectedFrameIndex);
					this.GetAsBrowsePage().SelectedFrameIndex = this.SelectedFrameIndex;
				}
				else
				{
					// Outside a frame change the cursor returns to default before the release is
					// hit-tested again.
					this.Cursor = Cursors.Default;

					// look for a clicked on image
					int frameIndex = this.MouseInFrame(e.X, e.Y);
					if (frameIndex >= 0)
					{
						// save reference point for drag and drop
						Frame frame = this.Frames[frameIndex] as Frame;
						int x = e.X - frame.pbLeft;
						int y = e.Y - frame.pbTop;
						if (this.IsBrowsePage)
						{
							x = e.X - frame.FrameRect.Left;
							y = e.Y - frame.FrameRect.Top;
						}
						// As in Page_MouseDown, Delta carries the frame index to
						// PictureBox_MouseUp.
						MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, x, y, frameIndex);
						PictureBox_MouseUp(frame, args);

						// rebuild the bitmap after frame change
						this.ComposeSpread();
					}
					else
					{
						switch (e.Button)
						{
							case MouseButtons.Left:
							{
								// A left release on empty space on the cover only switches the
								// assistant topic; other pages recompose and refresh the status
								// bar and toolbar.
								if (this.IsCoverPage)
								{
									if (this.FM.Doc.HasCover)
									{
										this.FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCoverTextApply;
									}
									else
									{
										this.FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCovers;
									}
								}
								else
								{
									this.ComposeSpread();
									this.FM.UpdateStatusBar();
									this.FM.UpdateToolbar();
								}
								break;
							}
							case MouseButtons.Right:
							{
								// show cntBackground
								if (this.SelectedPage != this.FM.BrowseView.CoverPage)
								{
									this.UpdateCMenuLabels();
									lock (this.SelectedPage)
									{
										// The cover check is repeated inside the lock on the
										// selected page.
										if (this.SelectedPage != this.FM.BrowseView.CoverPage)
										{
											// Remove background is enabled only for non-grid
											// backgrounds that have a file or a colour other than
											// white; the colour is compared as an ARGB integer.
											this.mnuRemoveBackground.Enabled = 
												this.SelectedPage.BackgroundType != BackgroundTypes.Grid && 
												(this.SelectedPage.HasBackgroundFileLocation || 
												this.SelectedPage.BackgroundColor != Color.White.ToArgb());
											this.mnuRemoveBackground.Visible = this.AllowsBackgroundRemove;
											// Add-frame items are offered only in expert mode on
											// spread pages, and then only when the page allows
											// them.
											if (this.FM.Doc.ExpertMode && this.IsSpreadPage)
											{
												this.mnuAddPhotoFrame.Visible = this.AllowsAddPhotoFrame;
												this.mnuAddTextFrame.Visible = this.AllowsAddTextFrame;
											}
											else
											{
												this.mnuAddPhotoFrame.Visible = false;
												this.mnuAddTextFrame.Visible = false;
											}
											this.cntBackground.Show(this, new Point(e.X, e.Y));
										}
									}

									// rebuild the bitmap after frame change
									this.ComposeSpread();
									this.FM.UpdateStatusBar();
									this.FM.UpdateToolbar();
								}
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This is the trigger only called by Page.MouseUp to execute in 
		/// response to a hit on a frame - not picturebox as before.
		/// </summary>
		private void PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			// Any release ends a pending drag.
			this.mCanDragDrop = false;

			// what are we talking about?
			Frame frame = sender as Frame;
			if (frame != null)
			{
				switch (e.Button)
				{
					case MouseButtons.Left:
					{
						// collapse the popup tips
						this.SelectedFrameIndexNoUpdate = e.Delta;

						if (this.FM.Doc.IsWallCalendar && 
							frame.GroupType == Frame.GroupTypeIndex.CalendarSquare)
						{
							// This is the one place the calendar buttons disabled by
							// Page_MouseDown are enabled again.
							this.FM.Doc.EnableCalendarFrameButtons(true);
						}
						break;
					}
					case MouseButtons.Right:
					{
						// right mouse pops up context menu only during editing
						this.SelectedFrameIndexNoUpdate = e.Delta;
						// The browse page gets the same selected index so the menu commands act on
						// the right frame there.
						this.GetAsBrowsePage().SelectedFrameIndex = e.Delta;
						if (frame.Editable)
						{
							this.UpdateCMenuLabels();
							lock (frame)
							{
								// Alignment, fit and border states are refreshed only outside
								// frame edit mode or on a browse page, where the plain frame menu
								// applies.
								if (!this.InFrameEditMode || 
									this.IsBrowsePage)
								{
									// context menu enable/disable menu options
									this.mnuLeft.Checked = (frame.IsPicture && 
										frame.HAlign == Frame.HorizontalAlignmentIndex.Left);
									this.mnuLRCenter.Checked = (frame.IsPicture && 
										frame.HAlign == Frame.HorizontalAlignmentIndex.Center);
									this.mnuRight.Checked = (frame.IsPicture && 
										frame.HAlign == Frame.HorizontalAlignmentIndex.Right);
									this.mnuTop.Checked = (frame.IsPicture && 
										frame.VAlign == Frame.VerticalAlignmentIndex.Top);
									this.mnuTBCenter.Checked = (frame.IsPicture && 
										frame.VAlign == Frame.VerticalAlignmentIndex.Center);
									this.mnuBottom.Checked = (frame.IsPicture && frame.VAlign == 
										Frame.VerticalAlignmentIndex.Bottom);
									// Each alignment item is checked when it matches the current
									// alignment and enabled only when it does not, so the current
									// choice cannot be applied again.
									this.mnuLeft.Enabled = (frame.IsPicture && 
										frame.HasFileLocation && 
										frame.HAlign != Frame.HorizontalAlignmentIndex.Left);
									this.mnuLRCenter.Enabled = (frame.IsPicture && 
										frame.HasFileLocation && 
										frame.HAlign != Frame.HorizontalAlignmentIndex.Center);
									this.mnuRight.Enabled = (frame.IsPicture && 
										frame.HasFileLocation && 
										frame.HAlign != Frame.HorizontalAlignmentIndex.Right);
									this.mnuTop.Enabled = (frame.IsPicture && 
										frame.HasFileLocation && 
										frame.VAlign != Frame.VerticalAlignmentIndex.Top);
									this.mnuTBCenter.Enabled = (frame.IsPicture && 
										frame.HasFileLocation && 
										frame.VAlign != Frame.VerticalAlignmentIndex.Center);
									this.mnuBottom.Enabled = (frame.IsPicture && 
										frame.HasFileLocation && 
										frame.VAlign != Frame.VerticalAlignmentIndex.Bottom);
									this.mnuRotateLeft.Enabled = (frame.IsPicture && frame.HasFileLocation);
									this.mnuRotateRight.Enabled = (frame.IsPicture && frame.HasFileLocation);

									// fit frame menu item
									this.mnuFit.Text = (frame.FitFrame ?
										this.RM.GetString("fitphoto") : this.RM.GetString("fitframe"));
									// Fit is offered for pictures with a file when the frame is
									// not fitted, or when it is fitted and FrameRect has a
									// positive left and top.
									this.mnuFit.Enabled = (frame.IsPicture && 
										frame.HasFileLocation &&
										((frame.FrameRect.Left > 0 &&
										 frame.FrameRect.Top  > 0) ||
										!frame.FitFrame));
									this.mnuRemove.Enabled = (frame.IsPicture && 
										(frame.FileLocation != null && 
										frame.FileLocation.Length > 0));
									this.mnuEditImage.Enabled = ((frame.IsPicture && 
										frame.HasFileLocation) || frame.IsText);
									this.hmnuBorder.Enabled = frame.AllowPictureBorder;
									this.mnuBorderNone.Enabled = frame.IsPicture;
									this.mnuBorderSmall.Enabled = frame.IsPicture;
									this.mnuBorderLarge.Enabled = frame.IsPicture;
									this.mnuBorderEdge.Enabled = frame.IsPicture;
									this.mnuBorderSmall.Checked = false;
									this.mnuBorderLarge.Checked = false;
									this.mnuBorderEdge.Checked = false;
									// Only widths 0.5 and 2 map to a size item; any other width
									// with a visible border leaves all four border items
									// unchecked.
									this.mnuBorderNone.Checked = !frame.ShowPictureBorder;
									if(frame.ShowPictureBorder)
									{
										// figure width
										this.mnuBorderSmall.Checked = frame.PictureBorderWidth == 0.5;
										this.mnuBorderLarge.Checked = (frame.PictureBorderWidth == 2 && 
											frame.ShowPictureEdge == false);
										this.mnuBorderEdge.Checked = (frame.PictureBorderWidth == 2 && 
											frame.ShowPictureEdge);
									}
								}
							}

							// preset it with the edit menu
							int x = (e.X + frame.pbLeft);
							// The menu position goes back to page coordinates with the same
							// pb/FrameRect choice used to make the point frame-local.
							int y = (e.Y + frame.pbTop);
							if (this.IsBrowsePage)
							{
								x = (e.X + frame.FrameRect.Left);
								y = (e.Y + frame.FrameRect.Top);
							}
							// Moveable frames on a spread page in frame edit mode get the
							// frame-edit menu; all other cases get the normal content menu.
							if (this.InFrameEditMode && 
								this.IsSpreadPage && 
								frame.Moveable)
							{
								this.mnuFEContent.Text = (frame.IsPicture ? 
									this.RM.GetString("photo") : this.RM.GetString("text"));
								this.mnuFEEdit.Enabled = (frame.IsPicture && frame.HasFileLocation) || frame.IsText;
								this.mnuFERemove.Enabled = frame.IsPicture && frame.HasFileLocation;
								// All z-order and remove-frame items start disabled and are
								// enabled only by the checks below.
								this.mnuRemoveFrame.Enabled = false;
								this.mnuFEMoveToFront.Enabled = false;
								this.mnuFEMoveUpOne.Enabled = false;
								this.mnuFEMoveToBack.Enabled = false;
								this.mnuFEMoveBackOne.Enabled = false;
								if (this.Frames.Count > 0)
								{
									if (frame.IsSplit)
									{
										Page leftPage = frame.LeftHalf.Parent;
										Page rightPage = frame.RightHalf.Parent;
										// A split frame spans two pages, so each item is enabled
										// when either half can still move on its own page:
										// front/up when a half is not the last in its page's list,
										// back when a half is not at 0.
										if (rightPage.Frames.Count > 1 || leftPage.Frames.Count > 1)
										{
											this.mnuFEMoveToFront.Enabled = 
												(frame.LeftHalf.ZPosition != leftPage.Frames.Count - 1);
											if (!this.mnuFEMoveToFront.Enabled)
											{
												this.mnuFEMoveToFront.Enabled = 
													(frame.RightHalf.ZPosition != rightPage.Frames.Count - 1);
											}
											this.mnuFEMoveUpOne.Enabled = 
												(frame.LeftHalf.ZPosition != leftPage.Frames.Count - 1);
											if (!this.mnuFEMoveUpOne.Enabled)
											{
												this.mnuFEMoveUpOne.Enabled = 
													(frame.RightHalf.ZPosition != rightPage.Frames.Count - 1);
											}
											this.mnuFEMoveToBack.Enabled = (frame.LeftHalf.ZPosition != 0);
											if (!this.mnuFEMoveToBack.Enabled)
											{
												this.mnuFEMoveToBack.Enabled = (frame.RightHalf.ZPosition != 0);
											}
											this.mnuFEMoveBackOne.Enabled = (frame.LeftHalf.ZPosition != 0);
											if (!this.mnuFEMoveBackOne.Enabled)
											{
												this.mnuFEMoveBackOne.Enabled = (frame.RightHalf.ZPosition != 0);
											}
										}
									}
									else
									{
										// With a single frame nothing can be reordered. Example:
										// three frames with index 2 selected disables front and
										// up, enables back.
										if (this.Frames.Count > 1)
										{
											this.mnuFEMoveToFront.Enabled = 
												(this.SelectedFrameIndex != this.Frames.Count - 1);
											this.mnuFEMoveUpOne.Enabled = 
												(this.SelectedFrameIndex != this.Frames.Count - 1);
											this.mnuFEMoveToBack.Enabled = (this.SelectedFrameIndex != 0);
											this.mnuFEMoveBackOne.Enabled = (this.SelectedFrameIndex != 0);
										}
									}
									this.mnuRemoveFrame.Enabled = true;
								}
								this.cntFrameEdit.Show(this, new Point(x, y));
								this.FM.UpdateStatusBar();
								this.FM.UpdateToolbar();
							}
							else
							{
								this.cntMenu.Show(this, new Point(x, y));
								this.FM.UpdateStatusBar();
								this.FM.UpdateToolbar();
							}
						}
						break;
					}
				}

				// back to before
				this.GetAsBrowsePage().SelectedFrameIndex = e.Delta;
			}
		}

		#endregion

	}
}
