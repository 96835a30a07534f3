/*
 * Handles mouse-driven frame editing and drag-and-drop on a page. While a frame is being edited,
 * Page_MouseMove turns pointer positions into grid-snapped bounds through ResizeEditFrame, or
 * through ResizeSplitFrame for a frame whose halves sit on two pages. Pushing a plain frame past a
 * side edge can call CreateSplitFrame, which adds a linked half on the neighbouring page.
 * Shrinking a split half below one grid cell calls DestroySplitFrame to merge it back into one
 * frame. Outside editing, moves past a 5-pixel threshold start page or frame drags, and the
 * drag-enter and drag-over handlers choose the Move or None effect. The methods share the selected
 * frame index, FrameEditMode, the mFrameEdit origin fields and the mCanDragDrop and mDragLocation
 * flags.
 */
namespace MimeVia
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Crownwood.DotNetMagic.Common;
	using ExpTreeLib;

	internal partial class Page : System.Windows.Forms.UserControl, IDisposable
	{
		/// <summary>
		/// Recomputes the selected unsplit frame's bounds from the pointer, in page units snapped
		/// to EditGridSize. FrameEditMode picks which of left, top, width and height follow the
		/// pointer, and mode 0 moves the whole frame. Results are clamped inside the page margin
		/// and written both to the page rectangle and to the scaled pb fields, then the frame and
		/// the page are redrawn.
		/// </summary>
		void ResizeEditFrame(int eX, int eY)
		{
			int selected = SelectedFrameIndex;
			Frame frame = Frames[selected] as Frame;

			int snapto = eX;
			int snaptoy = eY;
			// Only a pointer that is negative on both axes is ignored; a single negative
			// coordinate still passes.
			if (snapto < 0 && snaptoy < 0) 
			{
				return;
			}

			double			scale = FM.Doc.SpreadScale;
			int				page_width = GetAsBrowsePage().Width;
			int				page_height = GetAsBrowsePage().Height;
			int				left = frame.FrameRect.Left;
			int				top = frame.FrameRect.Top;
			int				width = frame.FrameRect.Width;
			int				height = frame.FrameRect.Height;
			// Pointer offset from mFrameEditX/Y is counted in whole grid cells on screen, where
			// one cell is EditGridSize*scale pixels. E.g. grid 10, scale 0.5, eX 130, mFrameEditX
			// 30: 100/5 = 20 cells, so mode 0 sets left to 200.
			int				numLines = (int)System.Math.Round((snapto - this.mFrameEditX) / (EditGridSize * scale), 0);
			int				numYLines = (int)System.Math.Round((snaptoy - this.mFrameEditY) / (EditGridSize * scale), 0);
			int				oleft = left;
			int				otop = top;

			switch (FrameEditMode)
			{
				case 0:
					this.Cursor = Cursors.SizeAll;
					left = numLines * EditGridSize;
					top = numYLines * EditGridSize;
					break;
				case 1:
					{
						left = numLines * EditGridSize;
						// Width grows by the distance left moved, so the right edge stays put. At
						// or inside the margin the width is not changed, and the clamp below pulls
						// left back to PageEdgeOffset.
						if (left > this.PageEdgeOffset) 
							width += (oleft - left);

						top = numYLines * EditGridSize;
						if (top > this.PageEdgeOffset) 
							height += (otop - top);

						// A frame never shrinks below one grid cell on either axis.
						if (width < EditGridSize)
							width = EditGridSize;
						if (height < EditGridSize)
							height = EditGridSize;
					}
					break;
				case 2: 
					{
						top = numYLines * EditGridSize;
						if (top > this.PageEdgeOffset) 
							height += (otop - top);
						if (height < EditGridSize)
							height = EditGridSize;
					}
					break;
				case 3: // TopRight
					{
						top = numYLines * EditGridSize;
						if (top > this.PageEdgeOffset) 
							height += (otop - top);

						// Width is rebuilt from mFrameEditW rather than the current width. E.g.
						// mFrameEditW 200, left 100, 15 cells of grid 10: 200 - (100 - 150) = 250.
						width = this.mFrameEditW - (left - numLines * EditGridSize);
						if (width < EditGridSize)
							width = EditGridSize;
					}
					break;
				case 4: 
					{
						left = numLines * EditGridSize;
						// A left edge pulled below zero tries to continue the frame onto the
						// neighbouring page. When CreateSplitFrame succeeds the resize stops here;
						// when it returns false the edge is clamped below instead.
						if (left < 0 && CreateSplitFrame(true))
							return;
						if (left > this.PageEdgeOffset) 
							width += (oleft - left);
						if (width < EditGridSize)
							width = EditGridSize;
					}
					break;
				case 5: 
					{
						// Width follows the pointer only while the shifted right side stays inside
						// page_width. Otherwise a split onto the neighbouring page is tried, and
						// if that is refused the current width is kept.
						if (numLines * EditGridSize + width < page_width) 
							width = this.mFrameEditW - (left - numLines * EditGridSize);	
						else if (CreateSplitFrame(false))
							return;
						if (width < EditGridSize)
							width = EditGridSize;
					}
					break;
				case 6: 
					{
						left = numLines * EditGridSize;
						if (left > this.PageEdgeOffset) 
							width += (oleft - left);
						height = this.mFrameEditH - (top - numYLines * EditGridSize);
						if (width < EditGridSize)
							width = EditGridSize;
						if (height < EditGridSize)
							height = EditGridSize;
					}
					break; 
				case 7: 
					{
						// Height follows the pointer only while the bottom stays inside
						// page_height; no split is attempted vertically.
						if (numYLines * EditGridSize + height < page_height) 
							height = this.mFrameEditH - (top - numYLines * EditGridSize);	
						if (height < EditGridSize)
							height = EditGridSize;
					}
					break;
				case 8: 
					{
						width = this.mFrameEditW - (left - numLines * EditGridSize);
						height = this.mFrameEditH - (top - numYLines * EditGridSize);
						if (width < EditGridSize)
							width = EditGridSize;
						if (height < EditGridSize)
							height = EditGridSize;
					}
					break; 
			} // end switch

			if (left < PageEdgeOffset) 
				left = PageEdgeOffset;
			if (top < PageEdgeOffset) 
				top = PageEdgeOffset;

			// If the right edge passes page_width minus two margins, left is pulled back and
			// floored to a grid multiple, then width fills up to the margin. E.g. page 600, margin
			// 10, width 300, grid 20: left = 290/20*20 = 280, width = 600-280-10 = 310.
			if ((left + width) > page_width- PageEdgeOffset*2)
			{
				left = ((page_width- PageEdgeOffset - width) / EditGridSize * EditGridSize);
				if (left < PageEdgeOffset)
					left = PageEdgeOffset;
				width = (page_width - left - PageEdgeOffset);
			}
			// The same pull-back and grid flooring is applied to top and height against
			// page_height.
			if ((top + height) > page_height - PageEdgeOffset*2) 
			{
				top = ((page_height - PageEdgeOffset - height) / EditGridSize * EditGridSize);
				if (top < PageEdgeOffset)
					top = PageEdgeOffset;
				height = (page_height - top - PageEdgeOffset);
			}
			frame.SetBounds(left, top, width, height);

			// The pb fields hold the same rectangle in spread-view pixels, truncated after
			// scaling; e.g. left 205 at scale 0.5 gives 102.
			frame.pbLeft = (int)(left * scale);
			frame.pbTop = (int)(top * scale);
			frame.pbWidth = (int)(width * scale);
			frame.pbHeight = (int)(height * scale);
			frame.DrawFrame();

			PaintPage();
		}

		/// <summary>
		/// Uses the same grid arithmetic as ResizeEditFrame, for a frame whose LeftHalf and
		/// RightHalf are set. The computed rectangle goes to one half, and top and height are
		/// copied to the other so both halves stay level. In modes 4 and 5, a width below one grid
		/// cell merges the halves instead.
		/// </summary>
		void ResizeSplitFrame(int eX, int eY)
		{
			int selected = SelectedFrameIndex;
			Frame frame = Frames[selected] as Frame;

			int snapto = eX;
			int snaptoy = eY;
			
			if (snapto < 0 && snaptoy < 0) 
			{
				return;
			}

			double			scale = FM.Doc.SpreadScale;
			int				page_width = GetAsBrowsePage().Width;
			int				page_height = GetAsBrowsePage().Height;
			int				left = frame.FrameRect.Left;
			int				top = frame.FrameRect.Top;
			int				width = frame.FrameRect.Width;
			int				height = frame.FrameRect.Height;
			int				numLines = (int)System.Math.Round((snapto - this.mFrameEditX) / (EditGridSize * scale), 0);
			int				numYLines = (int)System.Math.Round((snaptoy - this.mFrameEditY) / (EditGridSize * scale), 0);
			int				oleft = left;
			int				otop = top;

			switch (FrameEditMode)
			{
				case 0:
					this.Cursor = Cursors.SizeAll;
					left			= numLines * EditGridSize;
					top				= numYLines * EditGridSize;
					break;
				case 1:
				{
					left			= numLines * EditGridSize;
					if (left > this.PageEdgeOffset) 
						width		+= (oleft - left);
					top				= numYLines * EditGridSize;
					if (top  > this.PageEdgeOffset) 
						height		+= (otop - top);

					if (width < EditGridSize)
						width = EditGridSize;
					if (height < EditGridSize)
						height = EditGridSize;
				}
					break;
				case 2: 
				{
					top = numYLines * EditGridSize;
					if (top > this.PageEdgeOffset) 
						height += (otop - top);
					if (height < EditGridSize)
						height = EditGridSize;
				}
					break;
				case 3: // TopRight
				{
					top = numYLines * EditGridSize;
					if (top > this.PageEdgeOffset) 
						height += (otop - top);
					width = mFrameEditW - (left - numLines * EditGridSize);
					if (width < EditGridSize)
						width = EditGridSize;
				}
					break;
				case 4: 
				{
					left = numLines * EditGridSize;
					// Unlike the unsplit case, width always absorbs the move of left. Below one
					// grid cell the split is undone and the right-page half is kept.
					width += (oleft - left);
					if (width < EditGridSize)
					{
						DestroySplitFrame(true);
						return;
					}

					if (width < EditGridSize)
						width = EditGridSize;
				}
					break;
				case 5: 
				{
					width = mFrameEditW - (left - numLines * EditGridSize);
					if (width < EditGridSize)
					{
						// Below one grid cell the split is undone and the left-page half is kept.
						DestroySplitFrame(false);
						return;
					}

					if (width < EditGridSize)
						width = EditGridSize;
				}
					break;
				case 6: 
				{
					left = numLines * EditGridSize;
					width += (oleft - left);
					height = this.mFrameEditH - (top - numYLines * EditGridSize);
					if (width < EditGridSize)
						width = EditGridSize;
					if (height < EditGridSize)
						height = EditGridSize;
				}
					break;
				case 7: 
				{
					height = this.mFrameEditH - (top - numYLines * EditGridSize);	
					if (height < EditGridSize)
						height = EditGridSize;
				}
					break;
				case 8: 
				{
					width = this.mFrameEditW - (left - numLines * EditGridSize);
					if (width < EditGridSize)
						width = EditGridSize;
					height = this.mFrameEditH - (top - numYLines * EditGridSize);
					if (height < EditGridSize)
						height = EditGridSize;
				}
					break; 
			} // end switch

			// The half that is its own LeftHalf keeps the left margin. The other half may start at
			// 0, where CreateSplitFrame places the right-hand half.
			if (frame == frame.LeftHalf) 
			{
				if (left < this.PageEdgeOffset) 
					left = this.PageEdgeOffset;
			} 
			else 
			{
				if (left < 0) 
					left = 0;
			}
			if (top < this.PageEdgeOffset) 
				top = this.PageEdgeOffset;

			// The right half keeps the margin on its far side. The left half may run to
			// page_width, as CreateSplitFrame stretches it to the page's width.
			if (frame == frame.RightHalf)
			{
				if ((left + width) > (page_width - this.PageEdgeOffset)) 
				{
					left = ((page_width - width) / EditGridSize * EditGridSize);
					if (left < 0)
						left = 0;
					width = page_width - left - this.PageEdgeOffset;
				}
			}
			else
			{
				if ((left + width) > (page_width - this.PageEdgeOffset)) 
				{
					left = ((page_width - width) / EditGridSize * EditGridSize);
					if (left < PageEdgeOffset)
						left = PageEdgeOffset;
					width = (page_width - left);
				}
			}

			if ((top + height) > page_height - this.PageEdgeOffset*2) 
			{
				top = ((page_height - this.PageEdgeOffset - height) / EditGridSize * EditGridSize);
				if (top < PageEdgeOffset)
					top = PageEdgeOffset;
				height = (page_height - top - PageEdgeOffset);
			} 	

			// The mode decides which half gets the full rectangle, not the selection. Modes 1 and
			// 6 write LeftHalf and modes 3 and 8 write RightHalf. Modes 4 and 5 change only the
			// selected frame's left and width, modes 2 and 7 change only top and height of both
			// halves, and mode 0 writes nothing.
			switch(FrameEditMode)
			{
				case 1:
					frame.LeftHalf.SetBounds(left, top, width, height);	//set bounds
					frame.LeftHalf.pbTop		= (int)(top * scale);
					frame.LeftHalf.pbLeft		= (int)(left * scale);
					frame.LeftHalf.pbWidth		= (int)(width * scale);
					frame.LeftHalf.pbHeight		= (int)(height * scale);
					frame.RightHalf.SetBounds(frame.RightHalf.Left, top, frame.RightHalf.Width, height);	//set bounds
					frame.RightHalf.pbTop		= (int)(top * scale);
					frame.RightHalf.pbHeight	= (int)(height * scale);
					break;
				case 3:
					frame.RightHalf.SetBounds(left, top, width, height);	//set bounds
					frame.RightHalf.pbTop		= (int)(top * scale);
					frame.RightHalf.pbLeft		= (int)(left * scale);
					frame.RightHalf.pbWidth		= (int)(width * scale);
					frame.RightHalf.pbHeight	= (int)(height * scale);
					frame.LeftHalf.SetBounds(frame.LeftHalf.Left, top, frame.LeftHalf.Width, height);	//set bounds
					frame.LeftHalf.pbTop		= (int)(top * scale);
					frame.LeftHalf.pbHeight		= (int)(height * scale);
					break;
				case 4:
				case 5:
					frame.SetBounds(left, frame.Top, width, frame.Height);
					frame.pbLeft		= (int)(left * scale);
					frame.pbWidth		= (int)(width * scale);
					break;
				case 2:
				case 7:
					frame.RightHalf.SetBounds(frame.RightHalf.Left, top, frame.RightHalf.Width, height);	//set bounds
					frame.RightHalf.pbTop		= (int)(top * scale);
					frame.RightHalf.pbHeight	= (int)(height * scale);
					frame.LeftHalf.SetBounds(frame.LeftHalf.Left, top, frame.LeftHalf.Width, height);	//set bounds
					frame.LeftHalf.pbTop		= (int)(top * scale);
					frame.LeftHalf.pbHeight		= (int)(height * scale);
					break;
				case 6:
					frame.LeftHalf.SetBounds(left, top, width, height);	//set bounds
					frame.LeftHalf.pbTop		= (int)(top * scale);
					frame.LeftHalf.pbLeft		= (int)(left * scale);
					frame.LeftHalf.pbWidth		= (int)(width * scale);
					frame.LeftHalf.pbHeight		= (int)(height * scale);
					frame.RightHalf.SetBounds(frame.RightHalf.Left, top, frame.RightHalf.Width, height);	//set bounds
					frame.RightHalf.pbTop		= (int)(top * scale);
					frame.RightHalf.pbHeight	= (int)(height * scale);
					break;
				case 8:
					frame.RightHalf.SetBounds(left, top, width, height);	//set bounds
					frame.RightHalf.pbTop		= (int)(top * scale);
					frame.RightHalf.pbLeft		= (int)(left * scale);
					frame.RightHalf.pbWidth		= (int)(width * scale);
					frame.RightHalf.pbHeight	= (int)(height * scale);
					frame.LeftHalf.SetBounds(frame.LeftHalf.Left, top, frame.LeftHalf.Width, height);	//set bounds
					frame.LeftHalf.pbTop		= (int)(top * scale);
					frame.LeftHalf.pbHeight		= (int)(height * scale);
					break;
			}

			if (!frame.RightHalf.HasFileLocation)
				frame.RightHalf.DrawFrame();
			frame.LeftHalf.DrawFrame();

			PaintPage();
		}

		/// <summary>
		/// Merges a split frame back into one frame. Both halves are unlinked, and the half on the
		/// discarded side is removed from its browse and spread pages. The kept half is then
		/// resized and reselected in both views. leaveonrightpage true keeps RightHalf.
		/// </summary>
		void DestroySplitFrame(bool leaveonrightpage)
		{
			int selected = SelectedFrameIndex;
			Frame frame = Frames[selected] as Frame;

			Frame left = frame.LeftHalf;
			Frame right = frame.RightHalf;
			right.LeftHalf = null;
			right.RightHalf = null;
			left.LeftHalf = null;
			left.RightHalf = null;

			int newleft = 0;
			int newwidth = 0;
			if (leaveonrightpage)
			{
				// The kept right half moves to the margin and keeps its width, capped so it fits
				// between both margins.
				newleft = this.PageEdgeOffset;
				newwidth = right.FrameRect.Width;
				if (newleft + newwidth > (GetAsBrowsePage().Width - this.PageEdgeOffset*2)) 
				{
					newwidth = (GetAsBrowsePage().Width - this.PageEdgeOffset*2);
				}
				//right page and spread view
				Page page = right.Parent.GetAsBrowsePage();
				// The kept half is fetched again by ZPosition from its browse page, and its links
				// are cleared on that object too.
				right = page.Frames[right.ZPosition] as Frame;
				right.LeftHalf = null;
				right.RightHalf = null;

				Page pageleft = left.Parent.GetAsBrowsePage();
				// The selection is cleared before RemoveAt so no page keeps an index to the
				// removed entry. The same ZPosition is removed from both the browse page and the
				// spread page.
				pageleft.SelectedFrameIndex = -1;
				pageleft.Frames.RemoveAt(left.ZPosition);
				// LayoutID is forced to zero or below; e.g. 7 and -7 both become -7.
				pageleft.LayoutID = 0 - Math.Abs(pageleft.LayoutID);
				pageleft = left.Parent.GetAsSpreadPage();
				pageleft.SelectedFrameIndex = -1;
				pageleft.Frames.RemoveAt(left.ZPosition);
				pageleft.LayoutID = 0 - Math.Abs(pageleft.LayoutID);				

				right.SetBounds(newleft, right.FrameRect.Top, newwidth, right.FrameRect.Height);
				
				right.UpdateImage();
				right.DrawFrame();
				page.SyncPictureBoxesToFrames();
				page.Focus();
				page.SelectedFrameIndex = right.ZPosition;

				// The spread copy receives the same page rectangle, plus pb values scaled by
				// SpreadScale.
				page = right.Parent.GetAsSpreadPage();
				right = page.Frames[right.ZPosition] as Frame;
				right.SetBounds(newleft, right.FrameRect.Top, newwidth, right.FrameRect.Height);
				right.pbLeft = (int)(newleft * FM.Doc.SpreadScale);
				right.pbWidth = (int)(newwidth * FM.Doc.SpreadScale);
				right.UpdateImage();
				right.DrawFrame();
				page.SelectedFrameIndex = right.ZPosition;
			}
			else
			{
				//left page and spread view
				newleft = left.FrameRect.Left;
				// The kept left half keeps its left edge and loses one margin of width. If it
				// still overflows, it is reset to span between both margins.
				newwidth = left.FrameRect.Width - this.PageEdgeOffset;
				if (newleft + newwidth > (GetAsBrowsePage().Width - this.PageEdgeOffset*2)) 
				{
					newleft = this.PageEdgeOffset;
					newwidth = (GetAsBrowsePage().Width - this.PageEdgeOffset*2);
				}

				Page pageleft = left.Parent.GetAsBrowsePage();
				left = pageleft.Frames[left.ZPosition] as Frame;
				left.LeftHalf = null;
				left.RightHalf = null;
				
				Page pageright = right.Parent.GetAsBrowsePage();
				pageright.SelectedFrameIndex = -1;
				pageright.Frames.RemoveAt(right.ZPosition);
				pageright.LayoutID = 0 - Math.Abs(pageright.LayoutID);
				pageright = right.Parent.GetAsSpreadPage();
				pageright.SelectedFrameIndex = -1;
				pageright.Frames.RemoveAt(right.ZPosition);
				pageright.LayoutID = 0 - Math.Abs(pageright.LayoutID);

				left.SetBounds(newleft, left.FrameRect.Top, newwidth, left.FrameRect.Height);
				
				pageleft.SyncPictureBoxesToFrames();
				left.UpdateImage();
				left.DrawFrame();
				pageleft.Focus();
				pageleft.SelectedFrameIndex = left.ZPosition;

				pageleft = left.Parent.GetAsSpreadPage();
				left = pageleft.Frames[left.ZPosition] as Frame;
				left.SetBounds(newleft, left.FrameRect.Top, newwidth, left.FrameRect.Height);
				left.pbLeft = (int)(newleft * FM.Doc.SpreadScale);
				left.pbWidth = (int)(newwidth * FM.Doc.SpreadScale);
				left.UpdateImage();
				left.DrawFrame();
				pageleft.SelectedFrameIndex = left.ZPosition;
			}
		}

		/// <summary>
		/// Continues the selected frame onto the adjacent page and returns whether it did so. It
		/// returns false on the wrong page parity or when the adjacent page is the cover. Otherwise
		/// it stretches the source to the shared page edge, creates a copy there, links the pair as
		/// halves, recomposes the page and the spread, and selects the new frame.
		/// </summary>
		bool CreateSplitFrame(bool createonleftpage)
		{
			int selected = SelectedFrameIndex;
			Frame frame = Frames[selected] as Frame;
			if (createonleftpage)
			{
				Page page = SelectedPage.GetAsBrowsePage();
				// Creating on the left page needs an even PageNo. The neighbour is ControlsList
				// entry PageNo-2, so page 4 uses index 2.
				if (page.PageNo % 2 != 0)
				{
					// right page
					return false;
				}
				Page newpage = FM.BrowseView.ControlsList[(page.PageNo-2)] as Page;
				if (newpage == FM.BrowseView.CoverPage)
					return false;
				// LayoutID on the receiving page is forced to zero or below, as in
				// DestroySplitFrame.
				newpage.LayoutID = 0 - Math.Abs(newpage.LayoutID);
				Frame src = page.Frames[selected] as Frame;
				// The source keeps its right edge but starts at 0: left 40, width 200 becomes left
				// 0, width 240.
				src.SetBounds(0, src.FrameRect.Top, src.FrameRect.Width+src.FrameRect.Left, src.FrameRect.Height);
				page.SyncPictureBoxesToFrames();
				newpage.CreateFrame();
				int newselected = newpage.Frames.Count - 1;
				Frame des = newpage.Frames[newselected] as Frame;
				des.CopyFrameFrom(src);
				// The new half is two grid cells wide, starting one cell before its page's width,
				// at the source's top and height.
				des.SetBounds(newpage.Width-EditGridSize, src.FrameRect.Top, EditGridSize*2, src.FrameRect.Height);
				newpage.SyncPictureBoxesToFrames();
				// Both frames point to the same pair, with LeftHalf the new frame and RightHalf
				// the source. ResizeSplitFrame depends on this in its frame == frame.LeftHalf
				// tests.
				src.RightHalf = src;
				src.LeftHalf = des;
				des.RightHalf = src;
				des.LeftHalf = des;
				des.UpdateImage();
				des.DrawFrame();
				FM.Doc.ComposePage(newpage);
				FM.Doc.ComposeSpread();
				newpage.Focus();
				newpage.SelectedFrameIndex = newselected;
			}
			else
			{
				Page page = SelectedPage.GetAsBrowsePage();
				// Creating on the right page needs an odd PageNo. The neighbour is ControlsList
				// entry PageNo, so page 3 uses index 3.
				if (page.PageNo % 2 == 0)
				{
					// left page
					return false;
				}
				Page newpage = FM.BrowseView.ControlsList[(page.PageNo)] as Page;
				if (newpage == FM.BrowseView.CoverPage)
					return false;
				newpage.LayoutID = 0 - Math.Abs(newpage.LayoutID);
				Frame src = page.Frames[selected] as Frame;
				// The source is stretched to page.Width; left 100 on a 600-wide page gets width
				// 500.
				src.SetBounds(src.FrameRect.Left, src.FrameRect.Top, page.Width-src.FrameRect.Left, src.FrameRect.Height);
				page.SyncPictureBoxesToFrames();
				newpage.CreateFrame();
				int newselected = newpage.Frames.Count - 1;
				Frame des = newpage.Frames[newselected] as Frame;
				des.CopyFrameFrom(src);
				// The new half is one grid cell wide at x 0, which ResizeSplitFrame lets a
				// non-left half keep.
				des.SetBounds(0, src.FrameRect.Top, EditGridSize, src.FrameRect.Height);
				newpage.SyncPictureBoxesToFrames();
				// Here the source is the LeftHalf and the new frame the RightHalf, on both frames.
				src.RightHalf = des;
				src.LeftHalf = src;
				des.RightHalf = des;
				des.LeftHalf = src;
				src.UpdateImage();
				src.DrawFrame();
				FM.Doc.ComposePage(newpage);
				FM.Doc.ComposeSpread();
				newpage.Focus();
				newpage.SelectedFrameIndex = newselected;
			}

			return true;
		}

		/// <summary>
		/// During a frame edit, each move is routed to a resize method. Otherwise the move is
		/// forwarded to the frame under the pointer, or it may start a whole-page drag.
		/// </summary>
		private void Page_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (FM.Doc == null)
				return;
			// resize only if there is still a frame in the layout to resize
			if (mFrameChanging && InFrameEditMode && e.Button == MouseButtons.Left && SelectedFrameIndex >= 0) 
			{
				Frame selected = Frames[SelectedFrameIndex] as Frame;
				// Split frames cannot be moved in mode 0, so only the cursor is reset; every other
				// mode resizes both halves.
				if (selected.IsSplit)
				{
					switch(FrameEditMode)
					{
						case 0:
							this.Cursor = Cursors.Default;
							return;
						default:
							ResizeSplitFrame(e.X, e.Y);
							return;
					}
				}
				else
				{
					ResizeEditFrame(e.X, e.Y);
					return;
				}
			}
			
			// if not drag drop (because after the user has dragged a frame, the mouse
			// will be on top of the control being dragged.
			int frameUnderMouse = MouseInFrame(e.X, e.Y);
			// Hovering a frame ends any edit state. The move is then forwarded in frame-local
			// coordinates: spread pages subtract the scaled pb offsets, and browse pages subtract
			// the page-unit FrameRect.
			if (frameUnderMouse >= 0) 
			{
				mFrameChanging = false;
				FrameEditMode = -1;
				this.Cursor = Cursors.Default;

				Frame	frame = Frames[frameUnderMouse] as Frame;
				int x = e.X - frame.pbLeft;
				int y = e.Y - frame.pbTop;
				if (IsBrowsePage)
				{
					x = e.X - frame.FrameRect.Left;
					y = e.Y - frame.FrameRect.Top;
				}

				// inform the control as if from a frame's own cordinates

				if (mCanDragDrop) 
				{				
					// The frame index travels in the Delta slot of the rebuilt args;
					// PictureBox_MouseMove does not read it.
					MouseEventArgs newargs = new MouseEventArgs(e.Button, e.Clicks, x, y, frameUnderMouse);
					this.PictureBox_MouseMove(frame, newargs);
				}
			}
			else
			{
				this.Cursor = Cursors.Default;
				// Off every frame, a single-click left drag in an album, away from the cover page,
				// drags the whole page once it leaves a 5-pixel box around mPageDragX/Y.
				if (mCanDragDrop && e.Button == MouseButtons.Left && e.Clicks < 2 && FM.Doc.IsAlbum && SelectedPage != FM.BrowseView.CoverPage) 
				{
					if (Math.Abs(e.X - mPageDragX) > 5 || Math.Abs(e.Y - mPageDragY) > 5) 
					{
						// The flag is cleared before DoDragDrop, which blocks until the drop ends,
						// so moves during the drag cannot start a second one.
						mCanDragDrop = false;

						Page pageToDrag = SelectedPage;
						Frame oldSelectedFrameIndex = SelectedPage.SelectedFrame;
						DragDropEffects result = this.DoDragDrop(pageToDrag, DragDropEffects.Move);
						switch (result) 
						{
							case DragDropEffects.None: // the user canceled the drag, reset the selection
								if (pageToDrag.SelectedFrame != oldSelectedFrameIndex) 
									pageToDrag.SelectedFrameIndex = pageToDrag.Frames.IndexOf(oldSelectedFrameIndex);
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts a Move drag of the sender frame once a single-click left press moves more than 5
		/// pixels from mFrameDragX/Y on either axis. If the drag is cancelled with None, the page's
		/// selection is set back to that frame.
		/// </summary>
		private void PictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			if (e.Button == MouseButtons.Left && e.Clicks < 2 && mCanDragDrop) 
			{
				if ((Math.Abs(e.X - mFrameDragX) > 5 || Math.Abs(e.Y - mFrameDragY) > 5)) 
				{
					mCanDragDrop = false;
					Frame frameToDrag = sender as Frame;

					if (frameToDrag.FitFrame)
					{
						if (this.IsSpreadPage)
						{
							// On spread pages a fit frame grabbed in its middle third on both axes
							// is dragged here, then the method returns; e.g. 100 < x < 200 for a
							// 300-wide pb. Other positions fall to the block below, which drags
							// the same frame the same way.
							if (e.X > frameToDrag.pbSize.Width/3 && e.X < (frameToDrag.pbSize.Width-frameToDrag.pbSize.Width/3) &&
								e.Y > frameToDrag.pbSize.Height/3 && e.Y < (frameToDrag.pbSize.Height-frameToDrag.pbSize.Height/3))
							{
								// SelectedPage is captured before the blocking drag, so a cancel
								// restores the selection on the page that was selected when the
								// drag began.
								Page page = SelectedPage;
								Frame oldSelectedFrameIndex = frameToDrag;
								DragDropEffects result = this.DoDragDrop(oldSelectedFrameIndex, DragDropEffects.Move);

								switch (result) 
								{
									case DragDropEffects.None: // the user canceled the drag, reset the selection
										if (page.SelectedFrame != oldSelectedFrameIndex) page.SelectedFrameIndex = page.Frames.IndexOf(oldSelectedFrameIndex);
										break;
								}
								return;
							}
						}

						{
							Page page = SelectedPage;
							Frame selectedframe = frameToDrag;
							DragDropEffects result = this.DoDragDrop(selectedframe, DragDropEffects.Move);

							switch (result) 
							{
								case DragDropEffects.None: // the user canceled the drag, reset the selection
									if (page.SelectedFrame != selectedframe) page.SelectedFrameIndex = page.Frames.IndexOf(selectedframe);
									break;
							}
						}
					}
					else
					{
						Page page = SelectedPage;
						Frame selectedframe = frameToDrag;
						DragDropEffects result = this.DoDragDrop(selectedframe, DragDropEffects.Move);

						switch (result) 
						{
							case DragDropEffects.None: // the user canceled the drag, reset the selection
								if (page.SelectedFrame != selectedframe) page.SelectedFrameIndex = page.Frames.IndexOf(selectedframe);
								break;
						}
					}
				}
			}
		}		
		/// <summary>
		/// Converts the screen drag position to client coordinates. mDragLocation then ensures an
		/// enter handler runs only when the pointer crosses onto another frame or off all frames,
		/// so the effect is recomputed on crossings rather than on every move.
		/// </summary>
		private void Page_DragOver(object sender, DragEventArgs e) 
		{
			if (FM.Doc == null)
				return;

			Point	pt = new Point(e.X, e.Y);
			Point	point = base.PointToClient(pt);

			int frameUnderMouse = MouseInFrame(point.X, point.Y);
			if (frameUnderMouse >= 0) 
			{				
				if (mDragLocation != frameUnderMouse)
				{
					mDragLocation = frameUnderMouse;
					PictureBox_DragEnter(Frames[frameUnderMouse], e);
				}
			}
			else
			{
				// mDragLocation -1 means over the page itself. Page_DragEnter sets it to -1 again
				// and does its own hit test.
				if (mDragLocation != frameUnderMouse)
				{
					mDragLocation = -1;
					Page_DragEnter(sender, e);
				}
			}
		}

		/// <summary>
		/// Makes this page's browse page the selected page unless it is the cover, then picks the
		/// effect. Over a frame it defers to PictureBox_DragEnter. Elsewhere, Move is offered for a
		/// Page, string, BackgroundItem or CoverItem payload only when the matching page permission
		/// holds.
		/// </summary>
		private void Page_DragEnter(object sender, DragEventArgs e) 
		{
			if (FM.Doc == null)
				return;
			// This reset makes the following hit test always call PictureBox_DragEnter when a
			// frame is under the pointer.
			mDragLocation = -1;
			Page page = sender as Page;
			if (!page.IsCoverPage)
			{
				SelectedPage = page.GetAsBrowsePage();
			}
			Point	pt = new Point(e.X, e.Y);
			Point	point = base.PointToClient(pt);
			int frameUnderMouse = MouseInFrame(point.X, point.Y);
			if (frameUnderMouse >= 0) 
			{				
				if (mDragLocation != frameUnderMouse)
				{
					mDragLocation = frameUnderMouse;
					PictureBox_DragEnter(Frames[frameUnderMouse], e);
				}
			} 
			else 
			{
				bool complayout = false;

				// Each test pairs a format with a permission; a format present without its
				// permission falls through to the next test.
				if (e.Data.GetDataPresent(typeof(Page)) && AllowsPageChange)
				{
					complayout = true;
				}
				else if (e.Data.GetDataPresent(typeof(string)) && AllowsLayoutChange)
				{
					complayout = true;
				}
				else if (e.Data.GetDataPresent(typeof(BackgroundItem)) && AllowsBackgroundChange)
				{
					complayout = true;
				}
				else if (e.Data.GetDataPresent(typeof(CoverItem)) && (IsCoverPage)) 
				{
					complayout = true;
				}

				e.Effect = (complayout) ? DragDropEffects.Move : DragDropEffects.None;
			}			
		}
		/// <summary>
		/// Picture frames also accept a ListView item, another picture frame that has a file
		/// location, or a file drop whose first path FM.ExplorerView.IsGoodFile approves. Any frame
		/// accepts Page, string and BackgroundItem payloads under the same permissions as the page.
		/// The frame then becomes the selected frame on the browse page.
		/// </summary>
		private void PictureBox_DragEnter(object sender, DragEventArgs e) 
		{
			Frame frame = sender as Frame;
			bool complayout = false;

			if (frame.IsPicture)
			{
				if (e.Data.GetDataPresent(typeof(System.Windows.Forms.ListViewItem))) 
				{
					complayout = true;
				}
				else if (e.Data.GetDataPresent(typeof(Frame))) 
				{
					Frame dragframe = e.Data.GetData(typeof(Frame)) as Frame;
					if (dragframe.IsPicture && dragframe.HasFileLocation)
					{
						complayout = true;
					}
				}
				else if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					Array droparray = e.Data.GetData(DataFormats.FileDrop) as Array;
					if (droparray != null)
					{
						// Only the first dropped path is checked.
						string dropfile = droparray.GetValue(0) as string;
						if (FM.ExplorerView.IsGoodFile(dropfile))
						{
							complayout = true;
						}
					}
				}
			}
			if (e.Data.GetDataPresent(typeof(Page))  && AllowsPageChange)
			{
				complayout = true;
			}
			else if (e.Data.GetDataPresent(typeof(string))  && AllowsLayoutChange)
			{
				complayout = true;
			}
			else if (e.Data.GetDataPresent(typeof(BackgroundItem)) && AllowsBackgroundChange)
			{
				complayout = true;
			}

			e.Effect = (complayout) ? DragDropEffects.Move : DragDropEffects.None;
			// The index comes from this page's Frames list but is applied to the browse page's
			// selection.
			this.GetAsBrowsePage().SelectedFrameIndex = this.Frames.IndexOf(frame);
		}
	}
}
