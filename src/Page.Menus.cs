/*
 * Menu and focus handlers for a Page user control cover several jobs: fitting a picture to its
 * frame with a centred crop, removing images and backgrounds, setting border styles, adding and
 * removing frames, and changing stacking order. The code treats a frame's ZPosition as its index
 * in its page's Frames list. A stacking change copies the frame into a scratch Frame, removes it,
 * creates a new frame at the target index with CreateFrame and copies the contents back. Split
 * frames have a half on each of two pages, so both halves move and their LeftHalf/RightHalf links
 * are rebuilt afterwards. The focus handlers record the page that lost focus and redraw the newly
 * selected page only when NeedsDrawing is set.
 */
namespace MimeVia
{
	using System;
	using System.IO;
	using System.Security.Principal;
	using System.Drawing;
	using System.Windows.Forms;

	partial class Page : UserControl
	{
		/// <summary>
		/// Toggles FitFrame on the selected page's frame; when fitting turns on, it sets CropRect
		/// to the largest centred rectangle with the frame's aspect ratio.
		/// </summary>
		internal void mnuFitFrame_Click(object sender, EventArgs e)
		{
			FM.Cursor = Cursors.WaitCursor;

			// The frame comes from SelectedPage, not from this page, so the handler acts on
			// whichever page is currently selected.
			Frame frame = SelectedPage.SelectedFrame;
			if(frame != null && frame.Editable && frame.IsPicture && frame.HasFileLocation)
			{

				// FileLocation is saved before ClearImage and written back afterwards, so the
				// frame keeps pointing at the same file once the image is reset.
				String origfilename = frame.FileLocation;
				
				frame.ClearImage();
				frame.FileLocation = origfilename;
				
				// Each click flips the flag; turning fitting off skips the crop calculation and
				// leaves CropRect as it was.
				frame.FitFrame = !frame.FitFrame;
				
				if(frame.FitFrame)
				{
					Image pictureBitMap = null;
					
					// If the file is missing, pictureBitMap stays null, no crop is computed, yet
					// the toggled FitFrame is still kept and Update still runs.
					if(File.Exists(frame.FileLocation))
						pictureBitMap = Image.FromFile(frame.FileLocation);

					float aspect;

							
					if (pictureBitMap != null)
					{
						// The image is rotated so its width and height match the frame's displayed
						// orientation; only 90, 180 and 270 rotate, and any other value leaves it
						// as loaded.
						switch(frame.Rotation)
						{
							case 90 :
								pictureBitMap.RotateFlip(RotateFlipType.Rotate90FlipNone);
							break;
							case 180 :
								pictureBitMap.RotateFlip(RotateFlipType.Rotate180FlipNone);
							break;
							case 270 :
								pictureBitMap.RotateFlip(RotateFlipType.Rotate270FlipNone);
							break;
							default:
				   				pictureBitMap.RotateFlip(RotateFlipType.RotateNoneFlipNone);                        
				   				break;
						}

						// The picture is redrawn into a fresh Bitmap so the image loaded by
						// Image.FromFile, which keeps its file locked until disposed, can be
						// released before the crop math.
						Bitmap bmp = new Bitmap(pictureBitMap.Width, pictureBitMap.Height);
						Graphics p = Graphics.FromImage(bmp);

						try 
						{
							p.DrawImage(pictureBitMap, 0, 0);
						}
							
						finally
						{
							if (p != null) p.Dispose();
						}
						
						pictureBitMap.Dispose();
						pictureBitMap = null;
						
						// aspect is height over width, so a 4000x3000 picture gives 0.75.
						aspect = bmp.PhysicalDimension.Height / bmp.PhysicalDimension.Width;
						
						int w;
						int h;

						// Example with FrameAspect 1.0 and a 4000x3000 picture: 0.75 is not
						// greater, so h = 3000 and w = 3000, then x = 500 and y = 0, cropping 500
						// pixels from each side.
						if (aspect > frame.FrameAspect) //pic is taller, so crop top and bottom
						{
							w = (int) bmp.PhysicalDimension.Width;
							h = (int) (w * frame.FrameAspect);
						}
						else //pic is shorter, so crop sides
						{
							h = (int) bmp.PhysicalDimension.Height; 
							w = (int) (h / frame.FrameAspect);
						}

						int x = (int) ((bmp.PhysicalDimension.Width - w) / 2);
						int y = (int) ((bmp.PhysicalDimension.Height - h) / 2);

						// The crop was computed on the rotated copy; for 90 and 270 swapping x/y
						// and w/h expresses the centred rectangle in the unrotated image's axes.
						// Other rotation values leave CropRect untouched.
						switch(frame.Rotation)
						{
							case 0: case 180:
								frame.CropRect = new Rectangle(x, y, w, h);
							break;
							case 90: case 270:
								frame.CropRect = new Rectangle(y, x, h, w);
							break;
						}

						bmp.Dispose();
						bmp = null;										
					}
				}

				// Update runs whenever the frame passed the checks, whether fitting was turned on
				// or off.
				frame.Update();
			}
			
			FM.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Opens the frame editor only for a non-null, editable frame on the selected page.
        /// </summary>
        internal void mnuEditImage_Click(object sender, EventArgs e)
		{
			Frame frame = SelectedPage.SelectedFrame;
			if(frame != null && frame.Editable)
			{
				EditFrame();
			}
		}
		
		/// <summary>
		/// Clears the selected frame's image and queues its file for deletion when the file belongs
		/// to the shoebox folder.
		/// </summary>
		internal void mnuRemove_Click(object sender, EventArgs e)
		{
			FM.Cursor = Cursors.WaitCursor;
			Frame frame = SelectedPage.SelectedFrame;
			if(frame != null && frame.Editable && frame.FileLocation.Length > 0)
			{
				// Only files under FM.ShoeBoxPath are queued in FM.DeletedFiles; files elsewhere
				// are just detached from the frame.
				if(frame.FileLocation.StartsWith(FM.ShoeBoxPath))
				{
					string fileName = Path.GetFileName(frame.FileLocation).ToUpper();
					if(!fileName.StartsWith("_E_"))
					{
						// Names starting with "_E_" in any letter case, since the name is
						// upper-cased first, are never queued.
						FM.DeletedFiles.Add(frame.FileLocation);
					}
				}

				// MasterFileLocation is cleared before NewImage, and RedTagActiveImages then
				// refreshes the explorer's markings after the change.
				frame.MasterFileLocation = null;
				frame.NewImage();
				frame.Update();
				FM.ExplorerView.RedTagActiveImages();
			}
			FM.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Answering Yes removes backgrounds on every page through BrowseView; answering No removes
		/// it only on the selected page.
		/// </summary>
		internal void mnuRemoveBackground_Click(object sender, EventArgs e)
		{
			Page page = SelectedPage;
			if(page.AllowsBackgroundRemove)
			{
				DialogResult ret = MessageBox.Show(RM.GetString("removeallbackgrounds"), RM.GetString("background"), MessageBoxButtons.YesNo);
				if(ret == DialogResult.Yes)
				{
					FM.BrowseView.RemoveAllBackgrounds();
				} 
				else
				{
					// Editable is forced to true for the RemoveBackground call and then restored
					// to its previous value before the page is refreshed.
					lock(page)
					{
						bool editable = page.Editable;
						page.Editable = true;
						page.RemoveBackground();
						page.Editable = editable;
						page.RefreshPage();
					}
				}
			}
		}

		
		/// <summary>
		/// Sets the selected frame to have no border and no edge after a confirmation dialog, then
		/// offers to apply the same setting to all frames.
		/// </summary>
		internal void mnuBorderNone_Click(object sender, EventArgs e)
		{
			Frame frame = SelectedPage.SelectedFrame;
			using(frmNoBorder dlg = new frmNoBorder(FM))
			{
				dlg.WindowText = RM.GetString("noborderwarning");
				dlg.WindowTitle = RM.GetString("borders");
				dlg.ImageFilename = "icons.borders.jpg";
				// Only a No result cancels; any other dialog result goes on and removes the
				// border.
				DialogResult ret = dlg.ShowDialog();
				if(ret == DialogResult.No)
				{
					return;
				}
			}
			
			frame.ShowPictureBorder = false;
			frame.PictureBorderWidth = 0.0;
			frame.ShowPictureEdge = false;

			// A Yes answer passes the new setting and this frame to UpdateAllBorders; the frame
			// itself is updated either way.
			if (MessageBox.Show(RM.GetString("applyborder"),
				RM.GetString("photo"),
				MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				FM.BrowseView.UpdateAllBorders(frame.ShowPictureBorder, frame);
			}

			frame.Update();
		}

		/// <summary>
		/// Small border: ShowPictureBorder on, width 0.5, no edge, with the same apply-to-all
		/// prompt as the other border handlers.
		/// </summary>
		internal void mnuBorderSmall_Click(object sender, EventArgs e)
		{
			Frame frame = SelectedPage.SelectedFrame;
			frame.ShowPictureBorder = true;
			frame.PictureBorderWidth = 0.5;
			frame.ShowPictureEdge = false;

			if (MessageBox.Show(RM.GetString("applyborder"),
				RM.GetString("photo"),
				MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				FM.BrowseView.UpdateAllBorders(true, frame);
			}

			frame.Update();		
		}

		/// <summary>
		/// Large border: width 2.0 without an edge.
		/// </summary>
		internal void mnuBorderLarge_Click(object sender, EventArgs e)
		{
			Frame frame = SelectedPage.SelectedFrame;
			frame.ShowPictureBorder = true;
			frame.PictureBorderWidth = 2.0;
			frame.ShowPictureEdge = false;

			if (MessageBox.Show(RM.GetString("applyborder"),
				RM.GetString("photo"),
				MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				FM.BrowseView.UpdateAllBorders(true, frame);
			}

			frame.Update();
		}

		/// <summary>
		/// Edge style: width 2.0 like the large border, with ShowPictureEdge also turned on.
		/// </summary>
		internal void mnuBorderEdge_Click(object sender, EventArgs e)
		{
			Frame frame = SelectedPage.SelectedFrame;
			frame.ShowPictureBorder = true;
			frame.PictureBorderWidth = 2.0;
			frame.ShowPictureEdge = true;
			

			if (MessageBox.Show(RM.GetString("applyborder"),
				RM.GetString("photo"),
				MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				FM.BrowseView.UpdateAllBorders(frame.ShowPictureBorder, frame);
			}

			frame.Update();
		}

		/// <summary>
		/// Forwards focus to the Page that raised the event; a sender that is not a Page makes the
		/// cast yield null.
		/// </summary>
		private void Page_GotFocus(object sender, EventArgs e)
		{
			Page page = sender as Page;
			page.UpdatePageGotFocus();
		}

		/// <summary>
		/// Makes this page the selected one when another page was selected, and draws it only if
		/// NeedsDrawing is set.
		/// </summary>
		public void UpdatePageGotFocus()
		{
			// Does nothing while the main form is being disposed.
			if(!FM.Disposing)
			{
				// The check against SelectedPage means refocusing the page that is already
				// selected skips the reselection and redraw.
				if(FM.Doc != null && FM.BrowseView != null && SelectedPage != this)
				{
					{
						FM.BrowseView.SelectPage = this;
						SelectedPage.Update();
						// PreviousSelectedPage is set by Page_LostFocus; if it sits on a spread in
						// frame edit mode, its spread view is repainted.
						if(PreviousSelectedPage.IsOnSpread && PreviousSelectedPage.GetAsSpreadPage().InFrameEditMode)
							PreviousSelectedPage.GetAsSpreadPage().PaintPage();
						// NeedsDrawing is cleared before drawing, then the background is composed,
						// every frame drawn and the page painted, in that order.
						if(SelectedPage.NeedsDrawing)
						{
							SelectedPage.NeedsDrawing = false;
							FM.Cursor = Cursors.WaitCursor;
							SelectedPage.ComposeBackground();
							foreach(Frame frame in SelectedPage.Frames)
							{
								frame.DrawFrame();
							}
							SelectedPage.PaintPage();
							FM.Cursor = Cursors.Default;
						}
						FM.UpdateStatusBar();
					}
				}
				// The cover check runs even when the page was already selected, clearing the frame
				// selection and recomposing the spread each time.
				if(SelectedPage == FM.BrowseView.CoverPage)
				{
					SelectedFrameIndexNoUpdate = -1;
					ComposeSpread();
					FM.UpdateStatusBar();
				}
			}
		}

		/// <summary>
		/// Records the browse-page form of the page losing focus so the next UpdatePageGotFocus can
		/// repaint it.
		/// </summary>
		private void Page_LostFocus(object sender, EventArgs e)
		{
			Page page = sender as Page;
			if(!FM.Disposing)
			{
				PreviousSelectedPage = page.GetAsBrowsePage();
			}
		}
		
		/// <summary>
		/// Recomposes the document spread when the selected page is the cover or this page is not
		/// on a spread.
		/// </summary>
		private void ComposeSpread()
		{
			if(FM.Doc != null && FM.BrowseView != null)
			{
				if(SelectedPage == FM.BrowseView.CoverPage)
				{
					FM.Cursor = Cursors.WaitCursor;
					FM.Doc.ComposeSpread();
					FM.Cursor = Cursors.Default;
				} 
				else if(!IsOnSpread)
				{
					FM.Cursor = Cursors.WaitCursor;
					FM.Doc.ComposeSpread();
					FM.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Adds an empty picture frame at the top-left inset by PageEdgeOffset, half the browse
		/// page's width and height.
		/// </summary>
		public void mnuAddPhotoFrame_Click(object sender, EventArgs e)
		{
			if(IsSpreadPage && AllowsAddPhotoFrame)
			{
				int numPics = 0;
				int numTxts = 0;

				// Only editable, movable frames count toward the limits.
				foreach(Frame frame in Frames)
				{
					if(frame.Editable && frame.Moveable && frame.IsPicture) 
					{
						numPics++;
					}
					else if(frame.Editable && frame.Moveable && frame.IsText) 
					{
						numTxts++;
					}
				}

				// Both counts must be below 9, so a page holding 9 text frames and 2 pictures
				// refuses a new picture frame too.
				if(numPics < 9 && numTxts < 9)
				{
					FM.Cursor = Cursors.WaitCursor;
					Page page = GetAsBrowsePage();
					// LayoutID becomes minus its absolute value, so any change of frames leaves it
					// zero or negative.
					page.LayoutID = 0 - Math.Abs(page.LayoutID);

					page.CreateFrame();

					// The new frame is read from the last index, so this relies on CreateFrame()
					// appending; last is also where FEMoveToFront puts a frame it brings to the
					// front.
					int newpicindex = page.Frames.Count - 1;
					Frame addedFrame = page.Frames[newpicindex] as Frame;
					addedFrame.ContainerType = Frame.ContainerTypeIndex.Picture;
					addedFrame.SetBounds(PageEdgeOffset, PageEdgeOffset, GetAsBrowsePage().Width / 2, GetAsBrowsePage().Height / 2);
					page.SyncPictureBoxesToFrames();

					addedFrame.Clear();

					// The selection is set on the browse page without an update, the page is
					// refreshed, and this page then copies the browse page's index before
					// repainting.
					page.SelectedFrameIndexNoUpdate = newpicindex;
					RefreshPage();

					SelectedFrameIndexNoUpdate = page.SelectedFrameIndex;
					PaintPage();
				}
			}
			// The cursor is reset even when the limits blocked the add and it was never set to
			// wait.
			FM.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Same as adding a photo frame, with the same limit of 9, but the new frame is a text
		/// container one fifth of the page tall and gets NewText.
		/// </summary>
		public void mnuAddTextFrame_Click(object sender, EventArgs e)
		{
			if(IsSpreadPage && AllowsAddTextFrame)
			{
				int numPics = 0;
				int numTxts = 0;

				foreach(Frame frame in Frames)
				{
					if(frame.Editable && frame.Moveable && frame.IsPicture) 
					{
						numPics++;
					}
					else if(frame.Editable && frame.Moveable && frame.IsText) 
					{
						numTxts++;
					}
				}

				if(numPics < 9 && numTxts < 9)
				{
					FM.Cursor = Cursors.WaitCursor;
					Page page = GetAsBrowsePage();
					page.LayoutID = 0 - Math.Abs(page.LayoutID);

					page.CreateFrame();

					int newpicindex = page.Frames.Count - 1;
					Frame addedFrame = page.Frames[newpicindex] as Frame;
					addedFrame.ContainerType = Frame.ContainerTypeIndex.Text;
					addedFrame.SetBounds(PageEdgeOffset, PageEdgeOffset, GetAsBrowsePage().Width / 2, GetAsBrowsePage().Height / 5);
					page.SyncPictureBoxesToFrames();

					addedFrame.NewText();

					page.SelectedFrameIndexNoUpdate = newpicindex;
					RefreshPage();

					SelectedFrameIndexNoUpdate = page.SelectedFrameIndex;
					PaintPage();
				}
			}
			FM.Cursor = Cursors.Default;

		}

		/// <summary>
		/// Removes the selected movable frame while in frame edit mode; a split frame loses both
		/// halves.
		/// </summary>
		public void mnuRemoveFrame_Click(object sender, EventArgs e)
		{
			if(InFrameEditMode && SelectedFrameIndex >= 0)
			{
				Frame frame = Frames[SelectedFrameIndex] as Frame;
				if(frame.Moveable)
				{
					FM.Cursor = Cursors.WaitCursor;

					// Selection is moved before removal: to index 0 of the selected page if other
					// frames remain, otherwise cleared on both pages.
					if(Frames.Count > 1)
					{
						SelectedFrameIndexNoUpdate = -1;
						SelectedPage.SelectedFrameIndexNoUpdate = 0;
					}
					else
					{
						SelectedFrameIndexNoUpdate = -1;
						SelectedPage.SelectedFrameIndexNoUpdate = -1;
					}

					// Each half's ZPosition and page are read before any removal, then each half
					// is removed from its own page.
					if(frame.IsSplit)
					{
						int rightSplit = frame.RightHalf.ZPosition;
						int leftSplit = frame.LeftHalf.ZPosition;
						Page parentPage = frame.RightHalf.Parent;
						parentPage.GetAsBrowsePage().RemoveSplitFrame(rightSplit);
						Page leftPage = frame.LeftHalf.Parent;
						leftPage.GetAsBrowsePage().RemoveSplitFrame(leftSplit);
					}
					else
					{
						// The frame is removed by its ZPosition from SelectedPage, which is
						// assumed to own it.
						SelectedPage.Frames.RemoveAt(frame.ZPosition);
						SelectedPage.LayoutID = 0 - Math.Abs(SelectedPage.LayoutID);
						SelectedPage.RefreshPage();
					}
				}
			}
			FM.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Removes the frame at selectedIndex, resets LayoutID to non-positive and refreshes; a
		/// negative index does nothing.
		/// </summary>
		public void RemoveSplitFrame(int selectedIndex)
		{
			if(selectedIndex >= 0)
			{
				Frames.RemoveAt(selectedIndex);
				LayoutID = 0 - Math.Abs(LayoutID);
				RefreshPage();
			}
		}

		/// <summary>
		/// Brings the selected movable frame to the top of the stacking order; for a split frame,
		/// both halves move.
		/// </summary>
		public void mnuFEMoveToFront_Click(object sender, EventArgs e)
		{
			if(SelectedFrameIndex >= 0)
			{
				Frame sf = Frames[SelectedFrameIndex] as Frame;
				if(sf.Moveable)
				{
					if(sf.IsSplit)
					{
						int rightSplit = sf.RightHalf.ZPosition;
						int leftSplit = sf.LeftHalf.ZPosition;
						Page rightPage = sf.RightHalf.Parent;
						Page leftPage = sf.LeftHalf.Parent;
						// Runs if either half is not already last on its page, so both halves move
						// even if one is already on top.
						if((rightPage.Frames.Count > 1 && rightSplit < rightPage.Frames.Count - 1) || 
							(leftPage.Frames.Count > 1 && leftSplit < leftPage.Frames.Count - 1) )
						{
							// Each move recreates the frame, so the indexes returned here are
							// needed to find the new objects.
							rightSplit = rightPage.FEMoveToFront(rightSplit);
							leftSplit = leftPage.FEMoveToFront(leftSplit);

							// The recreated halves lose their links; each half's LeftHalf is set
							// to the left frame and RightHalf to the right frame, first on the
							// browse pages, then on the spread pages.
							Frame rf = rightPage.GetAsBrowsePage().Frames[rightSplit] as Frame;
							Frame lf = leftPage.GetAsBrowsePage().Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							rf = rightPage.GetAsSpreadPage().Frames[rightSplit] as Frame;
							lf = leftPage.GetAsSpreadPage().Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							// Only the page that is this refreshes and reselects its moved half.
							if(leftPage == this)
							{
								leftPage.GetAsBrowsePage().RefreshPage();
								leftPage.GetAsSpreadPage().SelectedFrameIndex = leftSplit;
							}
							if(rightPage == this)
							{
								rightPage.GetAsBrowsePage().RefreshPage();
								rightPage.GetAsSpreadPage().SelectedFrameIndex = rightSplit;
							}
						}
					}
					else
					{
						if(Frames.Count > 1 && SelectedFrameIndex < Frames.Count - 1)
						{
							int newIndex = FEMoveToFront(SelectedFrameIndex);
							GetAsBrowsePage().RefreshPage();
							GetAsSpreadPage().SelectedFrameIndex = newIndex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the frame's new index, Count - 1 after the move; with a single frame nothing
		/// moves and its ZPosition comes back unchanged.
		/// </summary>
		private int FEMoveToFront(int selectedIndex)
		{
			Page page = GetAsBrowsePage();
			Frame frame = page.Frames[selectedIndex] as Frame;
			FM.Cursor = Cursors.WaitCursor;

			page.SelectedFrameIndexNoUpdate = -1;

			int framezpos = frame.ZPosition;

			if(page.Frames.Count > 1)
			{
				// The scratch copy keeps the contents, because the frame itself is removed from
				// the list before the new one is made.
				Frame tmpframe = new Frame(page, ""); // put here just 'cause we need new one for type
				tmpframe.CopyFrameFrom(frame);

				// Example: with 4 frames, moving index 1 removes it, leaving 3, and CreateFrame
				// appends the new frame at index 3.
				page.Frames.RemoveAt(framezpos);
				page.CreateFrame();
				framezpos = page.Frames.Count-1;
				Frame newframe = page.Frames[framezpos] as Frame;
				// Bounds come from the removed frame object, which still holds its FrameRect.
				newframe.SetBounds(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
				page.SyncPictureBoxesToFrames();

				newframe.CopyFrameFrom(tmpframe);
				newframe.Parent = page;

			}
			FM.Cursor = Cursors.Default;
			// Callers store this index as the spread page's selection.
			return framezpos;
		}

		/// <summary>
		/// Sends the selected movable frame to the bottom of the stacking order, with the same
		/// split-frame handling as bringing to front.
		/// </summary>
		public void mnuFEMoveToBack_Click(object sender, EventArgs e)
		{
			if(SelectedFrameIndex >= 0)
			{
				Frame sf = Frames[SelectedFrameIndex] as Frame;
				if(sf.Moveable)
				{
					if(sf.IsSplit)
					{
						int rightSplit = sf.RightHalf.ZPosition;
						int leftSplit = sf.LeftHalf.ZPosition;
						Page rightPage = sf.RightHalf.Parent;
						Page leftPage = sf.LeftHalf.Parent;
						// Runs if either half is above index 0 on its page.
						if(rightPage.Frames.Count > 1 && rightSplit > 0 || 
							leftPage.Frames.Count > 1 && leftSplit > 0 )
						{
							rightSplit = rightPage.FEMoveToBack(rightSplit);
							leftSplit = leftPage.FEMoveToBack(leftSplit);

							Frame rf = rightPage.GetAsBrowsePage().Frames[rightSplit] as Frame;
							Frame lf = leftPage.GetAsBrowsePage().Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							rf = rightPage.Frames[rightSplit] as Frame;
							lf = leftPage.Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							if(leftPage == this)
							{
								leftPage.GetAsBrowsePage().RefreshPage();
								leftPage.GetAsSpreadPage().SelectedFrameIndex = leftSplit;
							}
							if(rightPage == this)
							{
								rightPage.GetAsBrowsePage().RefreshPage();
								rightPage.GetAsSpreadPage().SelectedFrameIndex = rightSplit;
							}
						}
					}
					else
					{
						if(Frames.Count > 1 && SelectedFrameIndex > 0)
						{
							int newIndex = FEMoveToBack(SelectedFrameIndex);
							GetAsBrowsePage().RefreshPage();
							GetAsSpreadPage().SelectedFrameIndex = newIndex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the frame and recreates it at index 0; it returns 0 in every case, which is also
		/// the only index when the page has one frame.
		/// </summary>
		private int FEMoveToBack(int selectedIndex)
		{
			FM.Cursor = Cursors.WaitCursor;
			Page page = GetAsBrowsePage();
			Frame frame = Frames[selectedIndex] as Frame;

			page.SelectedFrameIndexNoUpdate = -1;

			int framezpos = frame.ZPosition;

			if(page.Frames.Count > 1)
			{
				Frame tmpframe = new Frame(page, ""); // put here just 'cause we need new one for type
				tmpframe.CopyFrameFrom(frame);

				page.Frames.RemoveAt(framezpos);
				// CreateFrame(0) inserts at the front, so every other frame shifts up by one.
				page.CreateFrame(0);
				Frame newframe = page.Frames[0] as Frame;
				newframe.SetBounds(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
				page.SyncPictureBoxesToFrames();

				newframe.CopyFrameFrom(tmpframe);
				newframe.Parent = page;
			}
			FM.Cursor = Cursors.Default;
			return 0;
		}

		/// <summary>
		/// Moves the selected movable frame up one place, with the same split-frame handling as the
		/// other stacking commands.
		/// </summary>
		public void mnuFEMoveUpOne_Click(object sender, EventArgs e)
		{
			if(SelectedFrameIndex >= 0)
			{
				Frame sf = Frames[SelectedFrameIndex] as Frame;
				if(sf.Moveable)
				{
					if(sf.IsSplit)
					{
						int rightSplit = sf.RightHalf.ZPosition;
						int leftSplit = sf.LeftHalf.ZPosition;
						Page rightPage = sf.RightHalf.Parent;
						Page leftPage = sf.LeftHalf.Parent;
						if((rightPage.Frames.Count > 1 && rightSplit < rightPage.Frames.Count - 1) || 
							(leftPage.Frames.Count > 1 && leftSplit < leftPage.Frames.Count - 1) )
						{
							rightSplit = rightPage.FEMoveUpOne(rightSplit);
							leftSplit = leftPage.FEMoveUpOne(leftSplit);

							Frame rf = rightPage.GetAsBrowsePage().Frames[rightSplit] as Frame;
							Frame lf = leftPage.GetAsBrowsePage().Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							rf = rightPage.Frames[rightSplit] as Frame;
							lf = leftPage.Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							if(leftPage == this)
							{
								leftPage.GetAsBrowsePage().RefreshPage();
								leftPage.GetAsSpreadPage().SelectedFrameIndex = leftSplit;
							}
							if(rightPage == this)
							{
								rightPage.GetAsBrowsePage().RefreshPage();
								rightPage.GetAsSpreadPage().SelectedFrameIndex = rightSplit;
							}
						}
					}
					else
					{
						if(Frames.Count > 1 && SelectedFrameIndex < Frames.Count - 1)
						{
							int newIndex = FEMoveUpOne(SelectedFrameIndex);
							GetAsBrowsePage().RefreshPage();
							GetAsSpreadPage().SelectedFrameIndex = newIndex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the frame's new index; if it is already last or the only frame, nothing moves
		/// and its ZPosition is returned.
		/// </summary>
		private int FEMoveUpOne(int selectedIndex)
		{
			FM.Cursor = Cursors.WaitCursor;
			Page page = GetAsBrowsePage();
			Frame frame = Frames[selectedIndex] as Frame;

			page.SelectedFrameIndexNoUpdate = -1;

			int framezpos = frame.ZPosition;

			// Example: with 4 frames and the frame at 1, removal leaves 3; 1 < 3, so it is
			// recreated at 2, one place higher.
			if(page.Frames.Count > 1 && framezpos < page.Frames.Count - 1)
			{
				Frame tmpframe = new Frame(page, ""); // put here just 'cause we need new one for type
				tmpframe.CopyFrameFrom(frame);

				page.Frames.RemoveAt(framezpos);
				if(framezpos < page.Frames.Count)
					framezpos += 1;
				else
					framezpos = 0;
				page.CreateFrame(framezpos);
				Frame newframe = page.Frames[framezpos] as Frame;
				newframe.SetBounds(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
				page.SyncPictureBoxesToFrames();


				newframe.CopyFrameFrom(tmpframe);
				newframe.Parent = page;
			}
			FM.Cursor = Cursors.Default;
			return framezpos;
		}

		/// <summary>
		/// Moves the selected movable frame down one place, with the same split-frame handling.
		/// </summary>
		public void mnuFEMoveBackOne_Click(object sender, EventArgs e)
		{
			if(SelectedFrameIndex >= 0)
			{
				Frame sf = Frames[SelectedFrameIndex] as Frame;
				if(sf.Moveable)
				{
					if(sf.IsSplit)
					{
						int rightSplit = sf.RightHalf.ZPosition;
						int leftSplit = sf.LeftHalf.ZPosition;
						Page rightPage = sf.RightHalf.Parent;
						Page leftPage = sf.LeftHalf.Parent;
						if(rightPage.Frames.Count > 1 && rightSplit > 0 || 
							leftPage.Frames.Count > 1 && leftSplit > 0 )
						{
							rightSplit = rightPage.FEMoveBackOne(rightSplit);
							leftSplit = leftPage.FEMoveBackOne(leftSplit);

							Frame rf = rightPage.GetAsBrowsePage().Frames[rightSplit] as Frame;
							Frame lf = leftPage.GetAsBrowsePage().Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							rf = rightPage.Frames[rightSplit] as Frame;
							lf = leftPage.Frames[leftSplit] as Frame;
							rf.LeftHalf = lf;
							rf.RightHalf = rf;
							lf.LeftHalf = lf;
							lf.RightHalf = rf;

							if(leftPage == this)
							{
								leftPage.GetAsBrowsePage().RefreshPage();
								leftPage.GetAsSpreadPage().SelectedFrameIndex = leftSplit;
							}
							if(rightPage == this)
							{
								rightPage.GetAsBrowsePage().RefreshPage();
								rightPage.GetAsSpreadPage().SelectedFrameIndex = rightSplit;
							}
						}
					}
					else
					{
						if(Frames.Count > 1 && SelectedFrameIndex > 0)
						{
							int newIndex = FEMoveBackOne(SelectedFrameIndex);
							GetAsBrowsePage().RefreshPage();
							GetAsSpreadPage().SelectedFrameIndex = newIndex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the frame's new index; a frame already at index 0 stays there and 0 is returned.
		/// </summary>
		private int FEMoveBackOne(int selectedIndex)
		{
			FM.Cursor = Cursors.WaitCursor;

			Page page = GetAsBrowsePage();
			Frame frame = Frames[selectedIndex] as Frame;

			page.SelectedFrameIndexNoUpdate = -1;

			int framezpos = frame.ZPosition;

			// Example: with 4 frames and the frame at 2, removal leaves 3 and the frame is
			// recreated at 1.
			if(page.Frames.Count > 1 && framezpos > 0)
			{
				Frame tmpframe = new Frame(page, ""); // put here just 'cause we need new one for type
				tmpframe.CopyFrameFrom(frame);

				page.Frames.RemoveAt(framezpos);
				if(page.Frames.Count > 0)
					framezpos -= 1;
				else
					framezpos = 0;
				page.CreateFrame(framezpos);
				Frame newframe = page.Frames[framezpos] as Frame;
				newframe.SetBounds(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
				page.SyncPictureBoxesToFrames();


				newframe.CopyFrameFrom(tmpframe);
				newframe.Parent = page;
			}
			FM.Cursor = Cursors.Default;
			return framezpos;
		}

		/// <summary>
		/// The frame-edit menu's Remove and Edit entries forward to the main handlers so both menus
		/// act the same.
		/// </summary>
		private void mnuFERemove_Click(object sender, System.EventArgs e)
		{
			mnuRemove_Click(sender, e);
		}

		private void mnuFEEdit_Click(object sender, System.EventArgs e)
		{
			mnuEditImage_Click(sender, e);
		}
	}	
}
