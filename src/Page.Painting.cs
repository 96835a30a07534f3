using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MimeVia
{
	internal partial class Page : System.Windows.Forms.UserControl
	{
		internal bool PlaceALayout(int newlayoutid)
		{
			// This returns true only when the layout actually changed. An id at or below zero, or
			// the current layout id, returns false without a message. A page that disallows the
			// change shows a message.
			bool IsAllowed = false;

			if ( newlayoutid > 0 )
			{
				//If a change in layout is allowed for this page in this context
				if ( this.AllowsLayoutChange )
				{
					//If we are actually changing layouts and not just re-placing a layout
					if (this.LayoutID != newlayoutid)
					{
						//warn the user
						if (FM.Doc.LayoutExpertModePopup)
							FM.ShowLayoutExpertModePopup();

						FM.Cursor = Cursors.WaitCursor;

						//Save everything!
						FM.ShoeBox.SavePageFrames(this);

						// The background settings are saved before Reset and written back after
						// it, so the page keeps its background across the layout change.
						string BGProxyString = this.BackgroundProxyString;
						double BGLuminance = this.BackgroundLuminance;

						this.LayoutID = newlayoutid;

						//Place the layout (erases the previous layout)
						Reset();

						NeedsComposing = true;
						NeedsDrawing = true;

						this.BackgroundProxyString = BGProxyString;
						this.BackgroundLuminance = BGLuminance;

						//restore everything we can from the last time we placed the same layout
						FM.ShoeBox.RestorePageFrames(this);

						//If frames were restored, do some behind-the-scenes layout-specific initialization
						if (this.Frames.Count > 0)
						{
							// The order matters here. The full-page test runs second, so a
							// full-page picture frame ends with FitFrame true even when it has no
							// file.
							foreach (Frame frame in this.Frames)
							{
								//account for FitFrame after MasterFileLocation changes potentially from a stored frame
								if (frame.IsPicture && ! frame.HasFileLocation)
									frame.FitFrame = false;

								if (frame.IsPicture && frame.IsFullPageFrame)
									frame.FitFrame = true;//this could be set if single photo album or deskcal matte frame
							}

							//don't let frames mess with us as we update them
							this.SelectedFrameIndexNoUpdate = -1;
						}
						//draw the new layout to the page
						RefreshPage();

						//update
						Application.DoEvents();
						FM.Cursor = Cursors.Default;

						//If we've made it this far
						IsAllowed = true;
					}
				}
				else
				{
					MessageBox.Show(RM.GetString("layoutcannotchange"));
					IsAllowed = false;
				}
			}

			return IsAllowed;
		}

		internal void PlaceAPhoto(string filepath)
		{
			Frame frame = this.SelectedPage.SelectedFrame;

			//if there is a SelectedFrame (that is a picture frame because we checked the click event on the FramePbox)
			if (frame != null)
			{
				//warn the user
				if (FM.Doc.PlacePhotoExpertModePopup)
					FM.ShowPlacePhotoExpertModePopup();

				lock (frame)
				{
					//place the file location on the frame; note that MasterFileLocation should be the ShoeboxPath (if just reverted) or a ShoeboxRepository (if just placed or just placed again)
					frame.MasterFileLocation = filepath;

					//cleanup cropped copies of masters that are about to be orphaned (i.e., if we just placed a new master over a previously placed master
					if ( frame.HasFileLocation &&
						frame.MasterFileLocation != frame.FileLocation &&
						frame.FileLocation.StartsWith(FM.ShoeBoxPath) )
					{
						Application.DoEvents();
						// Clear read-only and other attributes first, because File.Delete throws
						// on a read-only file. Only a cropped copy under ShoeBoxPath that differs
						// from the new master is removed.
						File.SetAttributes(frame.FileLocation, FileAttributes.Normal);
						File.Delete(frame.FileLocation);
					}

					//Clean up frame's internal image objects
					frame.NewImage();

					// FileLocation has to hold the new path before CropAPhoto runs, because the
					// crop loads the image from frame.FileLocation and not from filepath. The old
					// file is deleted only after FileLocation stops pointing at it.
					frame.FileLocation = filepath;

					//crop the photo to the frame if the frame is fitted or has a built-in crop
					Image croppedImage = null;
					if (frame.FitFrame || frame.BuiltInCrop != 0)
						croppedImage = CropAPhoto(frame, filepath);

					//if the photo's aspect is too far off the frame's, let the user adjust the crop
					if (croppedImage != null)
					{
						// This compares the rotated photo's height/width with the frame aspect.
						// With a frame of 0.75, a 3000x2000 photo (0.667, difference 0.083) is
						// left alone, and a 2000x3000 photo (1.5, difference 0.75) opens the crop
						// editor in auto mode. EditFrame locks the same frame again, and Monitor
						// locks are reentrant on the same thread.
						if (Math.Abs(frame.FrameAspect - (double) croppedImage.Height / (double) croppedImage.Width) > 0.15)
							this.SelectedPage.EditFrame(true);

						croppedImage.Dispose();
						croppedImage = null;
					}
					
					//update the picture
					frame.UpdateImage();

					//clean up the frame
					frame.Update();
				}

				//inform the user if some property of their photo might force an unintentional print
				if (FM.Doc.AddPhotoWarning)
					if (frame.GetPictureQuality(FM.Doc) != Frame.PictureQualityIndex.Good)
						FM.ShowPhotoWarning();

				FM.UpdateStatusBar();
				FM.UpdateToolbar();

				//show the user the next step needed to get the printing process complete
				FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPicture;
			}

			// The cursors are reset even when no frame is selected.
			FM.Cursor = Cursors.Default;
			this.Cursor = Cursors.Default;
		}

		internal Image CropAPhoto(Frame frame, string filepath)
		{
			Image img = null;

			// Returns null when the path is not a good file, the frame is null or not a picture,
			// or frame.FileLocation does not exist.
			if (FM.ExplorerView.IsGoodFile(filepath) && frame != null && frame.IsPicture) {
				lock (frame) {
					Image image = File.Exists(frame.FileLocation) ? Image.FromFile(frame.FileLocation) : null;

					if (image != null) {
						switch (frame.Rotation) {
							case 90:
								image.RotateFlip(RotateFlipType.Rotate90FlipNone);
								break;
							case 180:
								// Rotate 180 degrees
								image.RotateFlip(RotateFlipType.Rotate180FlipNone);
								break;
							case 270:
								// Rotate 270 degrees
								image.RotateFlip(RotateFlipType.Rotate270FlipNone);
								break;
							default:
								// Rotate 0 degrees
								image.RotateFlip(RotateFlipType.RotateNoneFlipNone);
								break;
						}

						// Copy into a new Bitmap so the source can be disposed right away.
						// Image.FromFile keeps the file locked until its image is disposed, and
						// PlaceAPhoto may delete or replace that file later.
						Image newImage = new Bitmap(image.Width, image.Height);
						Graphics gr = Graphics.FromImage(newImage);
						gr.DrawImage(image, 0, 0);
						gr.Dispose();

						image.Dispose();
						image = null;

						//Determine if the image wide or tall
						float imageAspect = (float)newImage.PhysicalDimension.Height / newImage.PhysicalDimension.Width;
						int cropWidth;
						int cropHeight;

						//Assume the image aspect will fit inside the frame...
						if (imageAspect > frame.FrameAspect) {
							//Crop width first
							cropWidth = (int) newImage.PhysicalDimension.Width;
							cropHeight = (int) (cropWidth * frame.FrameAspect);
						}
						else {
							//Crop the height first
							cropHeight = (int)newImage.PhysicalDimension.Height;
							cropWidth = (int) (cropHeight / frame.FrameAspect);
						}

						//center cropping
						int cropLeft = (int) ((newImage.PhysicalDimension.Width - cropWidth) / 2f);
						int cropTop = (int) ((newImage.PhysicalDimension.Height - cropHeight) / 2f);

						//Create the crop region
						switch (frame.Rotation) {
							case 0:
							case 180:
								frame.CropRect = new Rectangle(cropLeft, cropTop, cropWidth, cropHeight);
								break;

							case 90:
							case 270:
								frame.CropRect = new Rectangle(cropTop, cropLeft, cropHeight, cropWidth);
								break;
						}

						// The returned bitmap is the whole rotated photo, not the cropped region.
						// The caller owns it and must dispose it.
						img = newImage;
					}
				}
			}

			return img;
		}

		internal void EditFrame()
		{
			EditFrame(false);
		}

		internal void EditFrame(bool auto)
		{
			//update cursor and refresh the ui
			this.FM.Cursor = Cursors.WaitCursor;

			Application.DoEvents();

			Frame frame = (Frame) this.SelectedPage.SelectedFrame;

			if ( frame != null && frame.Editable )
			{
				// DoEvents above and inside the dialogs can dispatch another click. This flag
				// keeps a second edit from starting while one is open.
				if ( ! this.IsEditing )
				{
					this.IsEditing = true;

					lock (frame)
					{
						if ( frame.IsPicture && frame.HasFileLocation)
						{
							using (frmEditImage EditPhotoForm = new frmEditImage(FM, frame))
							{
								FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPicture;

								EditPhotoForm.AutoCrop = auto;
								//Property setting added to communicate EXPERT MODE status to frmEditImage
								EditPhotoForm.ExpertMode = FM.Doc.ExpertMode;

								//refresh the UI
								Application.DoEvents();

								//Force a resetting of the mouse cursor
								this.FM.Cursor = Cursors.Default;

								EditPhotoForm.ShowDialog();

								//Refresh the picture on the PictureBox
								frame.UpdateImage();
							}
						}

						if ( frame.IsText )
						{
							using (frmTextEdit EditTextForm = new frmTextEdit(FM, frame))
							{
								FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutText;

								//Force a resetting of the mouse cursor
								this.FM.Cursor = Cursors.Default;
								EditTextForm.ShowDialog();

								//refresh the UI
								Application.DoEvents();
							}
						}

						//reinforce the parent (may not have changed)
						this.FM.Cursor = Cursors.WaitCursor;

						//Reset and update the data of the frame (may not have changed)
						frame.Update();
					}

					this.IsEditing = false;
				}
			}

			FM.UpdateStatusBar();
			FM.UpdateToolbar();

			//reset the UI
			this.FM.Cursor = Cursors.Default;
			Application.DoEvents();
		}

		public void DrawCoverPageText(string coverLine1, string coverLine2, CoverFoilIndex coverFoil, float scale, string fontname)
		{
			DrawCoverPageText(BackgroundImage, coverLine1, coverLine2, coverFoil, scale, fontname);
		}

		private void DrawCoverPageText(Image image, string coverLine1, string coverLine2, CoverFoilIndex coverFoil)
		{
			DrawCoverPageText(image, coverLine1, coverLine2, coverFoil, 1F, FM.Doc.CoverFont);
		}
		private void DrawCoverPageText(Image image, string coverLine1, string coverLine2, CoverFoilIndex coverFoil, float scale, string fontname)
		{
			// Nothing is drawn unless at least one line has text. A missing line is simply
			// skipped.
			if (
				//Those formatted have extra space for text to be added
				coverLine1.Length > 0 || coverLine2.Length > 0
				)
			{
				if (image != null) 
				{
					using (Graphics g = Graphics.FromImage(image)) 
					{
						float fontHeight1 = (float) (FM.Doc.CoverLine1FontHeight / FM.Doc.PFLToMMMultiplier) * scale;
						float fontHeight2 = (float) (FM.Doc.CoverLine2FontHeight / FM.Doc.PFLToMMMultiplier) * scale;
					
						//Since the fontHeight1 is returned in "proper" units, we need to adjust for spreadpages on this Form
						if (IsSpreadPage)
						{
							//by the ratio of the loaded size
							fontHeight1 *= (float) ((double) this.Size.Height / this.SelectedPage.Height);
							fontHeight2 *= (float) ((double) this.Size.Height / this.SelectedPage.Height);
						}

						Font font1 = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold) == true
							? new Font(FontFamily.GenericSansSerif, fontHeight1, FontStyle.Bold)
							: new Font(FontFamily.GenericSansSerif, fontHeight1);
						Font font2 = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold) == true
							? new Font(FontFamily.GenericSansSerif, fontHeight2, FontStyle.Bold)
							: new Font(FontFamily.GenericSansSerif, fontHeight2);

						if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding))
						{
							FontStyle fs = FontStyle.Regular;

							font1 = new Font(fontname, fontHeight1, fs, GraphicsUnit.Point);
							font2 = new Font(fontname, fontHeight2, fs, GraphicsUnit.Point);
						}

						SizeF stringMeasure1;
						Point ptLeftTop1;
						Color color1;

						//This is no longer robust in cases where we have two CoverText Lines to display - this if block is identicle to the other one but for Line1 and Line2
						//Should we need to support more than two lines of cover text again, we should probably put the common code into a small, private method
						if (coverLine1.Length > 0)
						{
							stringMeasure1 =  g.MeasureString(coverLine1, font1);
							ptLeftTop1 = new Point();
							ptLeftTop1.X = (int) ((this.Size.Width - stringMeasure1.Width) / 2.0);
							ptLeftTop1.Y = (int) ((this.Size.Height / 2.0) - (fontHeight1 * 1.2));
							g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

							//default to black on black (e.g., album binding, no cover FM.Doc.CoverFoil)
							color1 = Color.Black;

							switch (coverFoil) {
								case CoverFoilIndex.Gold:
									color1 = Color.Gold;
									break;
								case CoverFoilIndex.Silver:
									color1 = Color.Silver;
									break;
							}

							// The layout rectangle is exactly the measured size, so the text does
							// not wrap.
							g.DrawString(coverLine1, font1, new SolidBrush(color1), new RectangleF(ptLeftTop1, stringMeasure1));
						}

						SizeF stringMeasure2;
						Point ptLeftTop2;
						Color color2;

						if (coverLine2.Length > 0)
						{
							stringMeasure2 =  g.MeasureString(coverLine2, font2);
							ptLeftTop2 = new Point();
							ptLeftTop2.X = (int) ((this.Size.Width - stringMeasure2.Width) / 2.0);
							ptLeftTop2.Y = (int) ((this.Size.Height / 2.0) + (fontHeight2 * 1.2));
							g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

							//default to silver, overrride below as necessary
							color2 = Color.Silver;

							//override as necessary
							switch (coverFoil) {
								case CoverFoilIndex.Gold:
									color2 = Color.Gold;
									break;
								case CoverFoilIndex.Silver:
									color2 = Color.Silver;
									break;
							}

							g.DrawString(coverLine2, font2, new SolidBrush(color2), new RectangleF(ptLeftTop2, stringMeasure2));
						}
					}
				}
			}
		}

		public void DrawCoverPageCorners(CoverCornersIndex coverCorners)
		{
			DrawCoverPageCorners(BackgroundImage, coverCorners);
		}

		private void DrawCoverPageCorners(Image image, CoverCornersIndex coverCorners)
		{
			if (coverCorners != CoverCornersIndex.None && image != null) 
			{
				//Get the picture as an image file
				string path = string.Format (
					"{0}{1}{2}{3}",
					Application.StartupPath,
					Path.DirectorySeparatorChar,
					Path.GetDirectoryName(FM.Doc.CoverProxy), //ie Decorative
					Path.DirectorySeparatorChar
					);

				if (coverCorners == CoverCornersIndex.RoundGold)
				{
					// Sizes are tested large first, then medium; anything else gets the small
					// artwork.
					if (FM.Doc.IsLargeAlbum) path += "RoundedGoldCorner-Large.png";
					else if (FM.Doc.IsMediumAlbum) path += "RoundedGoldCorner-Medium.png";
					else path += "RoundedGoldCorner-Small.png";
				}
				else if (coverCorners == CoverCornersIndex.RoundSilver)
				{
					if (FM.Doc.IsLargeAlbum) path += "RoundedSilverCorner-Large.png";
					else if (FM.Doc.IsMediumAlbum) path += "RoundedSilverCorner-Medium.png";
					else path += "RoundedSilverCorner-Small.png";
				}
				else if (coverCorners == CoverCornersIndex.SquareGold)
				{
					if (FM.Doc.IsLargeAlbum) path += "SquaredGoldCorner-Large.png";
					else if (FM.Doc.IsMediumAlbum) path += "SquaredGoldCorner-Medium.png";
					else path += "SquaredGoldCorner-Small.png";
				}
				else if (coverCorners == CoverCornersIndex.SquareSilver)
				{
					if (FM.Doc.IsLargeAlbum) path += "SquaredSilverCorner-Large.png";
					else if (FM.Doc.IsMediumAlbum) path += "SquaredSilverCorner-Medium.png";
					else path += "SquaredSilverCorner-Small.png";
				}

				// The corner artwork is stretched over the whole page rectangle, not placed at a
				// corner.
				Image corner = Image.FromFile(path);

				//Scale the picture to fit into the rectangle
				Rectangle destRect = new Rectangle(0,0, image.Width, image.Height);

				//Create graphics object so we can draw image
				Graphics graph = Graphics.FromImage(image);

				try {

					// Make black background color be transparent when the picture is drawn
					ColorMap[] remapTable = new ColorMap[1];
					remapTable[0] = new ColorMap ();
					remapTable [0].OldColor = Color.Black;
					remapTable [0].NewColor = Color.Transparent;

					ImageAttributes imgAttr = new ImageAttributes ();
					imgAttr.SetRemapTable (remapTable);

					//Draw in the scaled picture at the given location
					graph.DrawImage(corner, destRect, 0, 0, corner.Width, corner.Height, GraphicsUnit.Pixel, imgAttr);

				}
				finally {

					if (graph != null) {

						graph.Dispose();
					}
				}

				corner.Dispose();
				corner = null;
			}
		}

		internal void ComposeBackground()
		{
			lock (this) 
			{
				//Update the background if we need to
				if (BuildBackground == true) 
				{
					//We always want to reset the background proxy to trigger future
					//checks and background updates
					if (BackgroundProxyImage != null) 
					{
						BackgroundProxyImage.Dispose();
						BackgroundProxyImage = null;
					}

					// Solid and grid proxies are relative to the startup folder. User backgrounds
					// below are already absolute paths.
					if (BackgroundType == BackgroundTypes.Solid || BackgroundType == BackgroundTypes.Grid) 
					{
						BackgroundProxyImage = (BackgroundProxyString == null || BackgroundProxyString == "") ? null : frmMain.CreateBackground(string.Format("{0}{1}{2}", Application.StartupPath, Path.DirectorySeparatorChar, BackgroundProxyString), (int)Width, (int)Height);
					}
					else if (BackgroundType == BackgroundTypes.User) 
					{
						//This is the one case where we don't need to check StartupPath since we know it is in the absolute path already from
						//this.Graphic.FileLocation (see FM.AddPictureToEditPage)
						BackgroundProxyImage = (BackgroundProxyString == null || BackgroundProxyString == "") ? null : frmMain.CreateBackground(BackgroundProxyString, this.Width, this.Height);
					}

					//Say something is wrong and put in something else
					if (BackgroundProxyImage == null) 
					{
						// If there is no proxy string, or the background could not be created,
						// fall back to a plain fill of BackgroundColor.
						BackgroundProxyImage = new Bitmap(Width, Height);
						using (Graphics graphics = Graphics.FromImage(BackgroundProxyImage)) 
						{
							graphics.Clear(Color.FromArgb(BackgroundColor));
						}
					}

					//attach a new copy of the background proxy the background image of the page
					Image oldImage = BackgroundImage;
					// The page gets its own copy, so the proxy stays owned here and can be copied
					// again by PaintPage. The old image is disposed only after the new one is
					// attached, so the control never shows a disposed image.
					this.BackgroundImage = new Bitmap(BackgroundProxyImage);
					if (oldImage != null)
						oldImage.Dispose();
				}
			}
		}
		
		//Compose all the pictureboxes in one image to display on the form
		//This is a more real-time, drawing oriented and extremely memory intensive process than PaintPage, below
		//it is ok so long as the page is small or is called infrequently, which is almost never
		internal void ComposePictureBoxes()
		{
			ComposePictureBoxes(true);
		}

		internal void ComposePictureBoxes(bool bDrawCovertext)
		{
			if (! this.FM.Disposing)
			{
				lock (this)
				{
					// The flags are cleared up front. The lock is on this, which ComposeBackground
					// locks again on the same thread.
					this.NeedsDrawing = false;
					this.NeedsComposing = false;
					
					FM.Cursor = Cursors.WaitCursor;

					//If our background needs to update, redo the proxy and compose the new background (sets BackgroundImage)
					ComposeBackground();

					//update thumbnails
					lock (this.Frames) 
					{
						foreach (Frame frame in this.Frames) 
						{
							frame.DrawFrame();
						}
					}

					//Compose, overlay frames, show page;)
					PaintPage(bDrawCovertext);
					FM.Cursor = Cursors.Default;
				}
			}
		}

		//Called when the albumpagebrowse datasource_valuechange event is fired, iff a user is previewing in browse mode:
		public void PaintPage()
		{
			PaintPage(true);
		}

		public void PaintPage(bool bDrawCovertext)
		{
			int groupID = 0;

			//First of all, are we in the process of being disposed?
			if (! this.Disposing)
			{
				//what we're going to display
				Image pictureBoxImage = null;

				//Now we are concerned with if we are an Album cover
				if ((FM.Doc.IsAlbum) && (IsCoverPage))
				{
					if (BackgroundProxyImage == null) 
					{
						UpdateBackground ();
						ComposeBackground ();
					}

					//Get a picture from the proxy
					pictureBoxImage = new Bitmap(BackgroundProxyImage);

					//If the cover has a background specified
					if (HasBackgroundFileLocation)
					{
						//if we are printing, we don't need to draw the coverimage
						if (bDrawCovertext == true)
						{
							//Put in the cover text
							DrawCoverPageText(pictureBoxImage, FM.Doc.CoverLine1, FM.Doc.CoverLine2, FM.Doc.CoverFoil);

							//put in the corners
							if (FM.Doc.CoverCorners != CoverCornersIndex.None)
								DrawCoverPageCorners(pictureBoxImage, FM.Doc.CoverCorners);
						}
					}
					else
					{
						//load the Image into a Graphics object so we can use drawing methods on it
						//Force a clear
						using (Graphics g2 = Graphics.FromImage(pictureBoxImage))
						{
							g2.Clear(Color.White);
						}
					}

					//Now invoke and update what gets displayed
					Image oldImage = BackgroundImage;
					BackgroundImage = pictureBoxImage;
					if (oldImage != null)
						oldImage.Dispose();
				}
				else
				{
					//If we don't have a proxy image, it must be a solid color or grid that couldn't be composed in on-screen memory
					if (BackgroundProxyImage != null)
						pictureBoxImage = new Bitmap(BackgroundProxyImage);
					else
					{
						pictureBoxImage = new Bitmap(Width, Height);

						using (Graphics g = Graphics.FromImage(pictureBoxImage))
							g.Clear
								(
								Color.FromArgb(BackgroundColor)
								);
					}

					//load the Image into a Graphics object so we can use drawing methods on it
					using (Graphics g = Graphics.FromImage(pictureBoxImage))
					{
						//Go through the frames and display those that are set to visible
						foreach (Frame frame in Frames)
						{
							bool bAlwaysDrawSelectedFrameStroke;

							frame.ForceDirty (false);

							if (frame.pbImage != null)
							{
								#region resurrected code for color-coded selected/unselected frame management - for edit/preview compares
								bAlwaysDrawSelectedFrameStroke = frame.Editable && frame.ZPosition == SelectedFrameIndex && ! FM.Doc.PreviewMode;
								#endregion

								Rectangle picRect = new Rectangle(frame.pbLeft, frame.pbTop, frame.pbWidth, frame.pbHeight);
								Rectangle drawRect = new Rectangle(picRect.Left, picRect.Top, picRect.Width +1, picRect.Height +1);

								//if this page is a spreadpage and the current frame is splitframe, adjust the picturebox dimensions for drawing purposes
								if (IsBrowsePage == true)
								{
									picRect = new Rectangle(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
									drawRect = picRect;
								}

								//load the picturebox's image onto our panel
								g.DrawImage(frame.pbImage, drawRect, 0, 0, frame.pbWidth, frame.pbHeight, GraphicsUnit.Pixel);

								//Cover case of SplitFrame with shrunken image inside so the page doesn't have a big gap
								//in the middle of any shown splitframes
								if (frame.IsSplit)
								{
									if (frame == frame.LeftHalf)
									{
										// Split halves widen their outline by 2 px toward the seam
										// so no gap shows between them.
										picRect = new Rectangle(frame.pbLeft, frame.pbTop, frame.pbWidth + 2, frame.pbHeight);
									}
									else if (frame == frame.RightHalf)
									{
										picRect = new Rectangle(frame.pbLeft - 2, frame.pbTop, frame.pbWidth + 2, frame.pbHeight);
									}
								}

								//if any frame r selected
								if (frame.ZPosition == SelectedFrameIndex && ! FM.Doc.PreviewMode && frame.GroupType != Frame.GroupTypeIndex.None && groupID == 0)
									groupID = frame.GroupID;
								//we aren't in preview, we are in framechange with the control key down (which processses this message out of order to draw everything required and resets from new in the next pass)
								else if (bAlwaysDrawSelectedFrameStroke || frame.Stroke && groupID == frame.GroupID && frame.GroupType != Frame.GroupTypeIndex.None)
								{
									//If this frame is a spreadpage:
									if (IsBrowsePage == true)
									{
										picRect = new Rectangle(frame.FrameRect.Left, frame.FrameRect.Top, frame.FrameRect.Width, frame.FrameRect.Height);
									}
									else
									{
										// A picture box at a negative position is outlined as the
										// whole page instead.
										if (frame.pbLeft >= 0 && frame.pbTop >= 0)
											picRect = new Rectangle(frame.pbLeft, frame.pbTop, frame.pbWidth, frame.pbHeight);
										else
											picRect = new Rectangle(0, 0, Width - 1, Height - 1);
									}
									
									groupID = 0;

									//highlight the selected image in red
									g.DrawRectangle(Pens.Red, picRect);

									//if this is one of the pair, redraw the right half to cover any backup LeftHalf image
									if (frame.IsSplit)
									{
										if (frame == frame.RightHalf)
										{
											frame.LeftHalf.Parent.PaintSplitPage(frame.LeftHalf.ZPosition, InFrameEditMode);
										}
										else if( frame == frame.LeftHalf)
										{
											frame.RightHalf.Parent.PaintSplitPage(frame.RightHalf.ZPosition, InFrameEditMode);
										}
									}

									//Draw edit handles if we are in edit mode
									if (InFrameEditMode == true)
									{
										//highlight the fiducials
										DrawEditFrame(frame, g);
									}
								}
								//otherwise, draw the edge of the unfaded photo
								else if (! FM.Doc.IsDeskCalendar || ! frame.Stroke)
								{
									switch (frame.pbBorderStyle)
									{
										case BorderStyle.FixedSingle:
											g.DrawRectangle(Pens.Black, picRect);
											break;
										case BorderStyle.Fixed3D:
											g.DrawRectangle(Pens.Black, picRect);
											break;
										//firstedit turned off since Hybrids can print the frame color in some layouts
										case BorderStyle.None:
											break;
									}

									//Just in case the right side updated and covered the left side, redraw the correct left side of a split page
									if(frame.IsSplit)
									{
										if (frame == frame.RightHalf)
										{
											frame.LeftHalf.Parent.PaintSplitPage(- 1, InFrameEditMode);
										}
										else if( frame == frame.LeftHalf)
										{
											frame.RightHalf.Parent.PaintSplitPage(- 1, InFrameEditMode);
										}
									}
								}
							}
						}

						//On spreadpages newlayout only (i.e., not in browsemode), put some dots on the screen for offpage measurements
						if (IsSpreadPage && InFrameEditMode && ! FM.Doc.PreviewMode && EditGridSize > DefaultGridSize)
						{
							// Dots fall every EditGridSize browse-page units, scaled by
							// SpreadScale, and stop PageEdgeOffset short of the edge. A grid of 20
							// at a scale of 0.5 puts dots 10 px apart.
							for (int i = EditGridSize; i <= GetAsBrowsePage().Width - PageEdgeOffset; i += EditGridSize)
							{
								for (int j = EditGridSize; j <= GetAsBrowsePage().Height - PageEdgeOffset; j += EditGridSize)
								{
									int x = (int) Math.Round(i * FM.Doc.SpreadScale, 0);
									int y = (int) Math.Round(j * FM.Doc.SpreadScale, 0);

									g.FillRectangle(Brushes.Blue, x, y, 1, 1);
								}
							}
						}
					}

					//Finally, Invoke with our visual changes so they appear on the PictureBox
					Image oldImage = BackgroundImage;
					BackgroundImage = pictureBoxImage;
					if (oldImage != null)
						oldImage.Dispose();
				}
			
				Refresh();
			}
		}

		//This draws the blue [frame] fiducials around the given frame

		private void DrawEditFrame(Frame frame, Graphics g)
		{
			if (IsSpreadPage == true && ! FM.Doc.PreviewMode && frame.Moveable == true)
			{
				int left = frame.pbLeft;
				int top = frame.pbTop;
				int width = frame.pbWidth;
				int height = frame.pbHeight;
				int fiducialWidth = 10;

				System.Drawing.Brush brushColor = Brushes.Blue;

				if (frame.IsSplit)
				{
					if (frame == frame.LeftHalf)
					{
						left = frame.pbLeft;
						// Split halves extend the outline by a fiducial plus 2 px across the seam.
						// The right half shifts left by the same amount so its handles straddle
						// the join.
						width = frame.pbImage.Width + fiducialWidth + 2;
					}
					else if (frame == frame.RightHalf)
					{
						left = frame.pbLeft - fiducialWidth - 2;
						width = frame.pbImage.Width + fiducialWidth + 2;

						//force a redraw of the leftside (the left side will always be drawn before the right side, this covers
						//situation like OvrRun where the right halves of split subframes are moved beyond the underlying images
						frame.LeftHalf.Parent.PaintSplitPage(frame.LeftHalf.ZPosition, InFrameEditMode);
					}
				}

				//Show a frame around the active photo to make the frame boundaries more visible to the user,
				g.DrawRectangle(Pens.Blue, left, top, width, height);

				//Overlay eight boxes on the faded background image to specify the Edit Frame Fiducials
				//Upper left box
				g.FillRectangle(brushColor, left, top, fiducialWidth, fiducialWidth);

				//upper center
				if (frame.IsSplit)
				{
					if (frame == frame.LeftHalf)
					{
						g.FillRectangle(brushColor, left + frame.pbImage.Width - (fiducialWidth / 2), top, fiducialWidth, fiducialWidth);
					}
					else if (frame == frame.RightHalf)
					{
						// On the right half, the centre handle sits at x=-5 and straddles this
						// page's left edge, where the seam is.
						g.FillRectangle(brushColor, 0 - (fiducialWidth / 2), top, fiducialWidth, fiducialWidth);
					}
				}
				else
				{
					// For a width of 200, the centre handle starts at left+95, half a handle
					// before the midpoint.
					g.FillRectangle(brushColor, left + width / 2 - (fiducialWidth / 2), top, fiducialWidth, fiducialWidth);
				}

				//upper right
				g.FillRectangle(brushColor, left + width - fiducialWidth, top, fiducialWidth, fiducialWidth);

				//left center
				g.FillRectangle(brushColor, left, top + ((height / 2) - (fiducialWidth / 2)), fiducialWidth, fiducialWidth);

				//right center
				g.FillRectangle(brushColor, left + width - fiducialWidth, top + ((height / 2) - (fiducialWidth / 2)), fiducialWidth, fiducialWidth);

				//lower left loc
				g.FillRectangle(brushColor, left, top + height - fiducialWidth, fiducialWidth, fiducialWidth);

				//lower center
				if (frame.IsSplit)
				{
					if (frame == frame.LeftHalf)
					{
						g.FillRectangle(brushColor, left + frame.pbImage.Width - (fiducialWidth / 2), top + height - fiducialWidth, fiducialWidth, fiducialWidth);
					}
					else if (frame == frame.RightHalf)
					{
						g.FillRectangle(brushColor, 0 - (fiducialWidth / 2), top + height - fiducialWidth, fiducialWidth, fiducialWidth);
					}
				}
				else
				{
					g.FillRectangle(brushColor, left + width / 2 - (fiducialWidth / 2), top + height - fiducialWidth, fiducialWidth, fiducialWidth);
				}

				//lower right
				g.FillRectangle(brushColor, left + width - fiducialWidth, top + height - fiducialWidth, fiducialWidth, fiducialWidth);
			}
		}
	}
}
