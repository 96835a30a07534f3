/*
 * Rebuilds a page from its entry in the shared layouts XML and keeps the browse and spread copies
 * of a page's frames in step. Reset finds the layout element by the absolute LayoutID, sizes the
 * page and applies its background, then walks the frame elements in document order: it reuses
 * existing frames by position, creates more when the layout lists extra, and trims any left over.
 * ResetBackground re-reads only the background attributes. RefreshFrame and RebuildFrame copy a
 * changed frame into its twin on the other view by matching list position, and ReplaceBackground
 * and RemoveBackground change the background on non-cover pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Resources;


namespace MimeVia
{
	#region Page class

	internal partial class Page : UserControl
	{
		#region Override methods
		/// <summary>
		/// Reapplies every setting from this page's layout element. If no element matches, the page
		/// is left untouched.
		/// </summary>
		internal void Reset()
		{
			Page page = this;

			// Math.Abs makes a negative ID select the same layout as its positive value, so
			// LayoutID -12 and 12 both query layout[@name='12'].
			string xpath = string.Format("/layouts/layout[@name='{0:D}']", Math.Abs(LayoutID));
			XmlElement xmlLayout = (XmlElement)FM.LayoutsXML.DocumentElement.SelectSingleNode(xpath);
			if (xmlLayout != null)
			{
				page.NullEmptyTextImage();
				// pagewidth and pageheight are required, because indexing a missing attribute
				// yields null and reading Value from it throws.
				page.Size = new Size(XmlConvert.ToInt32(xmlLayout.Attributes["pagewidth"].Value), XmlConvert.ToInt32(xmlLayout.Attributes["pageheight"].Value));
				// The page is held editable while it is rebuilt and takes the layout's own
				// editable value at the end.
				page.Editable = true;
				// framecount counts the frame elements seen so far and is the index into
				// page.Frames for the next one.
				int framecount = 0;
				foreach (XmlNode xmlChild in xmlLayout.ChildNodes)
				{
					// Only background and frame children are acted on, and any other child element
					// is skipped.
					switch (xmlChild.Name)
					{ 
						case "background" :
							XmlElement xmlBackground = (XmlElement)xmlChild;
							// A type other than photo or grid leaves BackgroundType as it was.
							switch (xmlBackground.Attributes["type"].Value)
							{
								case "photo":
									page.BackgroundType = BackgroundTypes.Photo;
									break;
								case "grid":
									page.BackgroundType = BackgroundTypes.Grid;
									break;
							}
							// A missing proxy or luminance keeps the page's previous value here,
							// whereas ResetBackground clears the proxy first.
							if (xmlBackground.Attributes["proxy"] != null)
								page.BackgroundProxyString = xmlBackground.Attributes["proxy"].Value;
							if (xmlBackground.Attributes["luminance"] != null)
								page.BackgroundLuminance = XmlConvert.ToDouble(xmlBackground.Attributes["luminance"].Value);
							break;
						case "frame" :
							XmlElement xmlFrame = (XmlElement)xmlChild;
							// Existing frames are reused by position, and a frame is created only
							// when the layout lists more than the page holds. For example, with 2
							// frames on the page, the third frame element creates one. The code
							// then reads it at index framecount, so it relies on the new frame
							// landing there, and any frame past the first starts as a copy of
							// frame 0.
							if (framecount >= page.Frames.Count)
							{
								page.CreateFrame();
								if (framecount > 0)
								{
									Frame frame = page.Frames[framecount] as Frame;
									Frame firstFrame = page.Frames[0] as Frame;
									frame.CopyFrameFrom(firstFrame);
									frame.Parent = page;
								}
							}
							// An entry that is not a Frame is skipped, but framecount still
							// advances, so later elements keep their positions.
							Frame f = page.Frames[framecount] as Frame;
							if(f != null)
							{
								// The frame is held editable while its properties load, and its
								// final value comes from the editable attribute at the end.
								f.Editable = true;
								f.NewImage();
								// left, top, width and height are required on every frame element.
								f.FrameRect = new Rectangle(XmlConvert.ToInt32(xmlFrame.Attributes["left"].Value),
									XmlConvert.ToInt32(xmlFrame.Attributes["top"].Value),
									XmlConvert.ToInt32(xmlFrame.Attributes["width"].Value),
									XmlConvert.ToInt32(xmlFrame.Attributes["height"].Value));
								if(xmlFrame.Attributes["fit"] != null)
									f.FitFrame = XmlConvert.ToBoolean(xmlFrame.Attributes["fit"].Value);
								// Unlike fit, bleed, clip and fill, which keep prior values when
								// absent, move defaults to true and groupid to 0.
								if(xmlFrame.Attributes["move"] != null)
									f.Moveable = XmlConvert.ToBoolean(xmlFrame.Attributes["move"].Value);
								else
									f.Moveable = true;
								if (xmlFrame.Attributes["groupid"] != null)
									f.GroupID = XmlConvert.ToInt32(xmlFrame.Attributes["groupid"].Value);
								else
									f.GroupID = 0;
								if (xmlFrame.Attributes["grouptype"] != null)
								{
									// Only grouptype 1 gives CalendarSquare. Any other number, or
									// no attribute, gives None.
									int type = XmlConvert.ToInt32(xmlFrame.Attributes["grouptype"].Value);
									if (type == 1)
										f.GroupType = Frame.GroupTypeIndex.CalendarSquare;
									else
										f.GroupType = Frame.GroupTypeIndex.None;
								}
								else
									f.GroupType = Frame.GroupTypeIndex.None;
								if (xmlFrame.Attributes["bleed"] != null)
									f.Bleed = XmlConvert.ToDouble(xmlFrame.Attributes["bleed"].Value);
								if(xmlFrame.Attributes["clip"] != null)
									f.Clip = XmlConvert.ToBoolean(xmlFrame.Attributes["clip"].Value);
								if(xmlFrame.Attributes["fill"] != null)
									f.Fill = XmlConvert.ToBoolean(xmlFrame.Attributes["fill"].Value);
								// The value is matched against fixed strings. Four-number values
								// set a named color with CMYK space, and single-number values set
								// one with K space. An unmatched value leaves both FillColor and
								// FillColorSpace unchanged.
								if(xmlFrame.Attributes["fillcolor"] != null)
									switch (xmlFrame.Attributes["fillcolor"].Value)
									{
										case "0.30 1.00 0.79 0.36":
											f.FillColor = Color.FromName("Maroon");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00 0.00 1.00 0.00":
											f.FillColor = Color.FromName("Green");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.64 0.40 1.00 0.27":
											f.FillColor = Color.FromName("Olive");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00 0.97 0.23 0.30":
											f.FillColor = Color.FromName("Navy");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.55 1.00 0.30 0.15":
											f.FillColor = Color.FromName("Purple");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.87 0.41 0.49 0.16":
											f.FillColor = Color.FromName("Teal");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.05 0.00 0.00 0.20":
											f.FillColor = Color.FromName("Gray");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.00 1.00 1.00 0.00":
											f.FillColor = Color.FromName("Red");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.65 0.00 0.90 0.00":
											f.FillColor = Color.FromName("Lime");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.00 0.00 1.00 0.00":
											f.FillColor = Color.FromName("Yellow");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00 1.00 0.00 0.00":
											f.FillColor = Color.FromName("Blue");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.05 0.75 0.10 0.00":
											f.FillColor = Color.FromName("Fuchsia");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.80 0.00 0.10 0.00":
											f.FillColor = Color.FromName("Aqua");
											f.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00":
											f.FillColor = Color.FromName("White");
											f.FillColorSpace = Frame.ColorSpaceIndex.K;
											break;
										case "0.80":
											f.FillColor = Color.FromName("LightGray");
											f.FillColorSpace = Frame.ColorSpaceIndex.K;
											break;
										case "0.00":
											f.FillColor = Color.FromName("Black");
											f.FillColorSpace = Frame.ColorSpaceIndex.K;
											break;
									}
								if(xmlFrame.Attributes["stroke"] != null)
									f.Stroke = XmlConvert.ToBoolean(xmlFrame.Attributes["stroke"].Value);
								if(xmlFrame.Attributes["strokewidth"] != null)
									f.StrokeWidth = XmlConvert.ToDouble(xmlFrame.Attributes["strokewidth"].Value);
								// Uses the same string-to-color table as fillcolor, and an
								// unmatched value likewise leaves the stroke color and space as
								// they were.
								if(xmlFrame.Attributes["strokecolor"] != null)
									switch (xmlFrame.Attributes["strokecolor"].Value)
									{
										case "0.30 1.00 0.79 0.36":
											f.StrokeColor = Color.FromName("Maroon");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00 0.00 1.00 0.00":
											f.StrokeColor = Color.FromName("Green");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.64 0.40 1.00 0.27":
											f.StrokeColor = Color.FromName("Olive");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00 0.97 0.23 0.30":
											f.StrokeColor = Color.FromName("Navy");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.55 1.00 0.30 0.15":
											f.StrokeColor = Color.FromName("Purple");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.87 0.41 0.49 0.16":
											f.StrokeColor = Color.FromName("Teal");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.05 0.00 0.00 0.20":
											f.StrokeColor = Color.FromName("Gray");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.00 1.00 1.00 0.00":
											f.StrokeColor = Color.FromName("Red");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.65 0.00 0.90 0.00":
											f.StrokeColor = Color.FromName("Lime");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.00 0.00 1.00 0.00":
											f.StrokeColor = Color.FromName("Yellow");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00 1.00 0.00 0.00":
											f.StrokeColor = Color.FromName("Blue");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.05 0.75 0.10 0.00":
											f.StrokeColor = Color.FromName("Fuchsia");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "0.80 0.00 0.10 0.00":
											f.StrokeColor = Color.FromName("Aqua");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "1.00":
											f.StrokeColor = Color.FromName("White");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.K;
											break;
										case "0.80":
											f.StrokeColor = Color.FromName("LightGray");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.K;
											break;
										case "0.00":
											f.StrokeColor = Color.FromName("Black");
											f.StrokeColorSpace = Frame.ColorSpaceIndex.K;
											break;
									}
								if(xmlFrame.Attributes["rotation"] != null)
									f.Rotation = XmlConvert.ToInt32(xmlFrame.Attributes["rotation"].Value);
								// type is required and compared case-insensitively. Values other
								// than picture or text leave ContainerType unchanged. It must be
								// set before the bic check below, which reads IsText.
								switch (xmlFrame.Attributes["type"].Value.ToLower())
								{
									case "picture":
										f.ContainerType = Frame.ContainerTypeIndex.Picture;
										break;
									case "text":
										f.ContainerType = Frame.ContainerTypeIndex.Text;
										break;
								}
								// Text frames, frames without bic, and unknown bic values all get
								// None.
								if (f.IsText || xmlFrame.Attributes["bic"] == null)
									f.BuiltInCropDefault = BuiltInCropIndex.None;
								else
									switch(xmlFrame.Attributes["bic"].Value)
									{
										case "rectangle":
											f.BuiltInCropDefault = BuiltInCropIndex.Rectangle;
											break;
										case "roundedcorners":
											f.BuiltInCropDefault = BuiltInCropIndex.RoundedCorners;
											break;
										case "circle":
											f.BuiltInCropDefault = BuiltInCropIndex.Circle;
											break;
										case "ellipse":
											f.BuiltInCropDefault = BuiltInCropIndex.Ellipse;
											break;
										default:
											f.BuiltInCropDefault = BuiltInCropIndex.None;
											break;
									}
								// The current crop is reset to the layout default, dropping any
								// crop chosen earlier.
								f.BuiltInCrop = f.BuiltInCropDefault;
								// halign is required on every frame, text or picture, and is
								// case-insensitive.
								switch (xmlFrame.Attributes["halign"].Value.ToLower())
								{
									case "left":
										f.HAlign = Frame.HorizontalAlignmentIndex.Left;
										break;
									case "center":
										f.HAlign = Frame.HorizontalAlignmentIndex.Center;
										break;
									case "right":
										f.HAlign = Frame.HorizontalAlignmentIndex.Right;
										break;
								}
								if(f.IsPicture)
								{
									// valign is read, and therefore required, only for picture
									// frames.
									switch (xmlFrame.Attributes["valign"].Value.ToLower())
									{
										case "top":
											f.VAlign = Frame.VerticalAlignmentIndex.Top;
											break;
										case "center":
											f.VAlign = Frame.VerticalAlignmentIndex.Center;
											break;
										case "bottom":
											f.VAlign = Frame.VerticalAlignmentIndex.Bottom;
											break;
									}
									if(xmlFrame.Attributes["proxy"] != null)
									{
										// The proxy path is resolved under the application's
										// startup folder with a '/' separator. FileLocation
										// changes only if that file exists, otherwise it keeps its
										// old value.
										string proxy = string.Format("{0}/{1}", Application.StartupPath, xmlFrame.Attributes["proxy"].Value);
										if (System.IO.File.Exists(proxy))
											f.FileLocation = proxy;
									}
								}
								if (f.IsText)
								{
									// Text frames require font, size, color, bold and italic
									// attributes.
									f.TextFont = xmlFrame.Attributes["font"].Value;
									// The invariant culture makes "12.5" parse the same whatever
									// the user's locale.
									f.TextSize = float.Parse(xmlFrame.Attributes["size"].Value, System.Globalization.CultureInfo.InvariantCulture);
									f.TextColor = Color.FromName(xmlFrame.Attributes["color"].Value);
									// The thirteen names that the fill table pairs with
									// four-number values get CMYK. White, LightGray and every
									// other name, Black included, get K.
									switch (f.TextColor.Name)
									{
										case "Maroon":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Green":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Olive":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Navy":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Purple":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Teal":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Gray":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Red":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Lime":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Yellow":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Blue":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Fuchsia":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "Aqua":
											f.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
											break;
										case "White":
											f.TextColorSpace = Frame.ColorSpaceIndex.K;
											break;
										case "LightGray":
											f.TextColorSpace = Frame.ColorSpaceIndex.K;
											break;
										default:
											f.TextColorSpace = Frame.ColorSpaceIndex.K;
											break;
									}
									f.TextBold = XmlConvert.ToBoolean(xmlFrame.Attributes["bold"].Value);
									f.TextItalic = XmlConvert.ToBoolean(xmlFrame.Attributes["italic"].Value);
									// dateindex and dateaction are optional and keep their
									// previous values when absent.
									if (xmlFrame.Attributes["dateindex"] != null)
										f.DateIndex = XmlConvert.ToInt32(xmlFrame.Attributes["dateindex"].Value);
									if (xmlFrame.Attributes["dateaction"] != null)
										f.DateAction = xmlFrame.Attributes["dateaction"].Value;
								}
								// editable is required on every frame element.
								f.Editable = XmlConvert.ToBoolean(xmlFrame.Attributes["editable"].Value);
							}
							framecount++;
							break;
					}
				}
				// Surplus frames are trimmed only when the page holds more than one, so a single
				// frame always survives. For example, 5 frames against a 3-frame layout drops the
				// last two, disposing their pbImage and FrameImage first.
				if (page.Frames.Count > 1)
				{	
					// Selection is cleared before removal so that no selected index is left past
					// the shortened list. Frame 0 is reselected afterwards only if this page is
					// SelectedPage.
					page.SelectedFrameIndexNoUpdate = -1;
					while (framecount < page.Frames.Count)
					{
						Frame frameToRemove = page.Frames[page.Frames.Count - 1] as Frame;
						if (frameToRemove != null)
						{
							int index = page.Frames.IndexOf(frameToRemove);
							if (frameToRemove.pbImage != null)
								frameToRemove.pbImage.Dispose();
							if (frameToRemove.FrameImage != null)
								frameToRemove.FrameImage.Dispose();
							page.Frames.RemoveAt(page.Frames.Count - 1);
						}
					}
					if (SelectedPage != null && ReferenceEquals(page, SelectedPage))
						page.SelectedFrameIndexNoUpdate = 0;
				}
				// The layout element itself must carry an editable attribute.
				page.Editable = XmlConvert.ToBoolean(xmlLayout.Attributes["editable"].Value);
				// Picture boxes are matched to the final frame list before they are composed.
				page.SyncPictureBoxesToFrames();
				page.ComposePictureBoxes();
			}
		}
		/// <summary>
		/// Restores the layout's background proxy and luminance without touching BackgroundType. A
		/// page with LayoutID 0 is reset only when its background is a plain color.
		/// </summary>
		internal void ResetBackground()
		{
			Page page = this;

			if (Math.Abs(page.LayoutID) > 0)
			{
				string xpath = string.Format("/layouts/layout[@name='{0:D}']", Math.Abs(page.LayoutID));
				XmlElement xmlLayout = (XmlElement)FM.LayoutsXML.DocumentElement.SelectSingleNode(xpath);
				if (xmlLayout != null)
				{
					// The proxy is cleared first, so a layout whose background has no proxy ends
					// with null rather than the old image.
					page.BackgroundProxyString = null;
					foreach (XmlNode xmlChild in xmlLayout.ChildNodes)
					{
						if (string.Equals(xmlChild.Name, "background"))
						{
							XmlElement xmlBackground = (XmlElement)xmlChild;
							if (xmlBackground.Attributes["proxy"] != null)
								page.BackgroundProxyString = xmlBackground.Attributes["proxy"].Value;
							if (xmlBackground.Attributes["luminance"] != null)
								page.BackgroundLuminance = XmlConvert.ToDouble(xmlBackground.Attributes["luminance"].Value);
						}
					}
				}
				// These run even when no layout element matched, so the special background is
				// dropped and the color becomes white in either case.
				page.SpecialBackgroundID = 0;
				page.BackgroundColor = Color.White.ToArgb();
				page.UpdateBackground();
			}
			else if (page.BackgroundType == BackgroundTypes.Color)
			{
				page.SpecialBackgroundID = 0;
				page.BackgroundProxyString = null;
				page.BackgroundColor = Color.White.ToArgb();
				page.UpdateBackground();
			}
		}

		#region Auto Update Methods

		/// <summary>
		/// Frame events route straight to RefreshFrame with the sending frame.
		/// </summary>
		private void frame_FrameEvent(object sender, Frame.FrameEventArgs args)
		{
			Frame frame = sender as Frame;
			RefreshFrame(frame);
		}
		/// <summary>
		/// Copies the given frame into the same ZPosition slot on the browse page and, when there
		/// is one, the spread page, then redraws and repaints them. An out-of-range index skips the
		/// copy, but the pages are still painted. Nothing happens while FM is disposing.
		/// </summary>
		public void RefreshFrame(Frame frame)
		{
			if (!FM.Disposing)
			{
				FM.Cursor = Cursors.WaitCursor;
				// ZPosition serves as the index into both pages' frame lists, so the lists must
				// hold frames in the same order.
				int index = frame.ZPosition;
				Page p1 = GetAsBrowsePage();
				if (index >= 0 && index < p1.Frames.Count)
				{
					Frame fr1 = p1.Frames[index] as Frame;
					fr1.CopyFrameFrom(frame);
					fr1.Parent = p1;
					fr1.UpdateImage();
					fr1.DrawFrame();
				}
				Page p2 = GetAsSpreadPage();
				if (p2 != null)
				{
					if (index >= 0 && index < p2.Frames.Count)
					{
						Frame fr2 = p2.Frames[index] as Frame;
						fr2.CopyFrameFrom(frame);
						fr2.Parent = p2;
						fr2.UpdateImage();
						fr2.DrawFrame();
					}
					// The spread page may be null, and only then is its repaint skipped.
					p2.PaintPage();
				}
				p1.PaintPage();
				FM.UpdateStatusBar();
				FM.UpdateToolbar();
				FM.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Recomposes the browse page's picture boxes, then the document's spread, then refreshes
		/// status bar and toolbar.
		/// </summary>
		public void RefreshPage()
		{
			if (!FM.Disposing)
			{
				Page p1 = GetAsBrowsePage();
				p1.ComposePictureBoxes();
				FM.Doc.ComposeSpread();
				FM.UpdateStatusBar();
				FM.UpdateToolbar();
			}
		}

		#endregion

		#endregion

		#region Frame interaction

		/// <summary>
		/// Called by a frame to re-compose the currently selected editable frame
		/// </summary>
		private void RebuildFrame(int index)
		{
			// Only possible for spread views,
			if (IsSpreadPage && index >= 0 && index < Frames.Count)
			{
				// Pushes the spread frame's bounds into the browse frame at the same index and
				// redraws it.
				FM.Cursor = Cursors.WaitCursor;
				// Resets the page's frame-edit state before copying.
				mFrameChanging = false;
				FrameEditMode = -1;
				Page p1 = GetAsSpreadPage();
				Page p2 = GetAsBrowsePage();
				Frame fr1 = p1.Frames[index] as Frame;
				Frame fr2 = p2.Frames[index] as Frame;
				fr2.SetBounds(fr1.FrameRect.Left, fr1.FrameRect.Top, fr1.FrameRect.Width, fr1.FrameRect.Height);
				// The pb fields are copied from FrameRect after SetBounds, so they match the
				// bounds just applied.
				fr2.pbLeft = fr2.FrameRect.Left;
				fr2.pbTop = fr2.FrameRect.Top;
				fr2.pbWidth = fr2.FrameRect.Width;
				fr2.pbHeight = fr2.FrameRect.Height;
				fr2.UpdateImage();
				fr2.DrawFrame();
				// A split frame's other half can belong to another page. Its spread and browse
				// pages are found through that half's Parent, and its ZPosition becomes the index,
				// so the same copy is repeated for it.
				if (fr1.IsSplit)
				{
					if (ReferenceEquals(fr1, fr1.LeftHalf))
					{
						p1 = fr1.RightHalf.Parent.GetAsSpreadPage();
						p2 = fr1.RightHalf.Parent.GetAsBrowsePage();
						index = fr1.RightHalf.ZPosition;
					}
					else
					{
						p1 = fr1.LeftHalf.Parent.GetAsSpreadPage();
						p2 = fr1.LeftHalf.Parent.GetAsBrowsePage();
						index = fr1.LeftHalf.ZPosition;
					}
					fr1 = p1.Frames[index] as Frame;
					fr2 = p2.Frames[index] as Frame;
					fr2.SetBounds(fr1.FrameRect.Left, fr1.FrameRect.Top, fr1.FrameRect.Width, fr1.FrameRect.Height);
					fr2.pbLeft = fr2.FrameRect.Left;
					fr2.pbTop = fr2.FrameRect.Top;
					fr2.pbWidth = fr2.FrameRect.Width;
					fr2.pbHeight = fr2.FrameRect.Height;
					fr2.UpdateImage();
					fr2.DrawFrame();
					p2.PaintPage();
				}
				FM.Cursor = Cursors.Default;
			}
		}
		#endregion

		/// <summary>
		/// Does nothing on cover pages or when AllowsBackgroundChange is false. Editable is forced
		/// on during the change and restored afterwards.
		/// </summary>
		internal void ReplaceBackground(BackgroundItem item)
		{
			if (AllowsBackgroundChange && !IsCoverPage)
			{
				bool oldEditable = Editable;
				Editable = true;
				// The body locks on the page, so it is serialized with RemoveBackground and any
				// other lock on this page.
				lock (this)
				{
					switch (BackgroundType)
					{
						case BackgroundTypes.Photo:
							BackgroundProxyString = item.Proxy;
							BackgroundLuminance = item.Luminance;
							break;
						case BackgroundTypes.Grid:
							// A grid background uses the item's proxy with _grid before the
							// extension and directory separators turned to '/'. For example,
							// img\bg\sky.jpg becomes img/bg/sky_grid.jpg.
							string dir = Path.GetDirectoryName(item.Proxy);
							string file = Path.GetFileNameWithoutExtension(item.Proxy);
							string ext = Path.GetExtension(item.Proxy);
							BackgroundProxyString = string.Format("{0}/{1}_grid{2}", dir.Replace(Path.DirectorySeparatorChar, '/'),
								file, ext);
							BackgroundLuminance = item.Luminance;
							break;
					}
					// For background types other than photo or grid, the proxy is left as it is
					// and only the update and compose steps run.
					UpdateBackground();
					ComposeBackground();
				}
				Editable = oldEditable;
			}
		}
		/// <summary>
		/// Falls back to the layout or white background through ResetBackground, but only on
		/// non-cover pages that are currently editable.
		/// </summary>
		internal void RemoveBackground()
		{
			if (!IsCoverPage)
			{
				lock (this)
				{
					if (Editable)
					{
						ResetBackground();
						ComposeBackground();
					}
				}
			}
		}
	}
	#endregion
}
