/*
 * Serializes the form's pages and their frames into nested page, frame, object, path, galley and
 * image XML elements through a caller-supplied XmlTextWriter, and returns how many pages it wrote.
 * The single method walks Pages under a lock, then each page and each frame under their own locks,
 * so the collection stays locked for the whole write. Three static tables are filled on the first
 * call and shared by all instances. Each turns a color's name into a switch case that selects a
 * fixed color string. The caller owns the writer and any enclosing element, and picture source
 * names are taken from SrcFiles in the order picture frames are met.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Text;
using System.Globalization;
using System.IO;
using System.Media;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using ExpTreeLib;
using AxSHDocVw;

using System.Timers;

namespace MimeVia
{
	internal partial class frmSpread
	{
		/// <summary>
		/// Name-to-case lookup tables shared by every instance; each maps a Color.Name to an int
		/// that selects a case in the color switches below. CharSetIds has fifteen entries and no
		/// Black, while the two frame tables add Black as 15. They stay null until
		/// SaveUploadXmlPages builds them.
		/// </summary>
		private static Hashtable CharSetIds, FrameFillColorSpaceIds, FrameStrokeColorSpaceIds;

		/// <summary>
		/// Writes one page element per entry in Pages and returns the count written. pageMultiplier
		/// offsets page numbers so that separate calls can number their pages in separate ranges.
		/// formatter controls how fractional values are printed, while integer attributes use the
		/// current culture through {0:D}. SrcFiles must hold one path per picture frame with a file
		/// location, in visiting order, because each such frame consumes the next entry.
		/// </summary>
		private int SaveUploadXmlPages(XmlTextWriter xwrite, NumberFormatInfo formatter, string[] SrcFiles, int pageMultiplier)
		{
			// Establish color Hashtables
			if (CharSetIds == null)       // Fonts
			{
				// Each table is filled in a local first and only then assigned to its static
				// field, so the field goes from null straight to a complete table. The capacity of
				// 32 with load factor 0.5 is larger than the fifteen or sixteen entries stored.
				Hashtable tempCharSetIds = new Hashtable(32, 0.5F);
				tempCharSetIds.Add("Maroon", 0);
				tempCharSetIds.Add("Green", 1);
				tempCharSetIds.Add("Olive", 2);
				tempCharSetIds.Add("Navy", 3);
				tempCharSetIds.Add("Purple", 4);
				tempCharSetIds.Add("Teal", 5);
				tempCharSetIds.Add("Gray", 6);
				tempCharSetIds.Add("Red", 7);
				tempCharSetIds.Add("Lime", 8);
				tempCharSetIds.Add("Yellow", 9);
				tempCharSetIds.Add("Blue", 10);
				tempCharSetIds.Add("Fuchsia", 11);
				tempCharSetIds.Add("Aqua", 12);
				tempCharSetIds.Add("White", 13);
				tempCharSetIds.Add("LightGray", 14);
				CharSetIds = tempCharSetIds;

				// The two frame tables are only built inside this branch, that is, on the call
				// that finds CharSetIds null.
				if (FrameFillColorSpaceIds == null)      // Frame FillColor
				{
					Hashtable tempFrameFillColorSpaceIds = new Hashtable(32, 0.5F);
					tempFrameFillColorSpaceIds.Add("Maroon", 0);
					tempFrameFillColorSpaceIds.Add("Green", 1);
					tempFrameFillColorSpaceIds.Add("Olive", 2);
					tempFrameFillColorSpaceIds.Add("Navy", 3);
					tempFrameFillColorSpaceIds.Add("Purple", 4);
					tempFrameFillColorSpaceIds.Add("Teal", 5);
					tempFrameFillColorSpaceIds.Add("Gray", 6);
					tempFrameFillColorSpaceIds.Add("Red", 7);
					tempFrameFillColorSpaceIds.Add("Lime", 8);
					tempFrameFillColorSpaceIds.Add("Yellow", 9);
					tempFrameFillColorSpaceIds.Add("Blue", 10);
					tempFrameFillColorSpaceIds.Add("Fuchsia", 11);
					tempFrameFillColorSpaceIds.Add("Aqua", 12);
					tempFrameFillColorSpaceIds.Add("White", 13);
					tempFrameFillColorSpaceIds.Add("LightGray", 14);
					// Unlike the text table, both frame tables map Black, which gives their
					// switches an explicit case 15.
					tempFrameFillColorSpaceIds.Add("Black", 15);
					FrameFillColorSpaceIds = tempFrameFillColorSpaceIds;

					if (FrameStrokeColorSpaceIds == null)      // Frame StrokeColor
					{
						Hashtable tempFrameStrokeColorSpaceIds = new Hashtable(32, 0.5F);
						tempFrameStrokeColorSpaceIds.Add("Maroon", 0);
						tempFrameStrokeColorSpaceIds.Add("Green", 1);
						tempFrameStrokeColorSpaceIds.Add("Olive", 2);
						tempFrameStrokeColorSpaceIds.Add("Navy", 3);
						tempFrameStrokeColorSpaceIds.Add("Purple", 4);
						tempFrameStrokeColorSpaceIds.Add("Teal", 5);
						tempFrameStrokeColorSpaceIds.Add("Gray", 6);
						tempFrameStrokeColorSpaceIds.Add("Red", 7);
						tempFrameStrokeColorSpaceIds.Add("Lime", 8);
						tempFrameStrokeColorSpaceIds.Add("Yellow", 9);
						tempFrameStrokeColorSpaceIds.Add("Blue", 10);
						tempFrameStrokeColorSpaceIds.Add("Fuchsia", 11);
						tempFrameStrokeColorSpaceIds.Add("Aqua", 12);
						tempFrameStrokeColorSpaceIds.Add("White", 13);
						tempFrameStrokeColorSpaceIds.Add("LightGray", 14);
						tempFrameStrokeColorSpaceIds.Add("Black", 15);
						FrameStrokeColorSpaceIds = tempFrameStrokeColorSpaceIds;
					}
				}
			}

			bool error = false;
			// i indexes SrcFiles and advances once per image element written, counting across all
			// pages and frames of this call.
			int i = 0;

			// Evaluate the number of pages, including duplicates.
			int countPages = 0;

			// Pages stays locked for the entire serialization, and each page and frame is locked
			// in turn inside it, so in this method the nesting order is Pages, then page, then
			// frame.
			lock (Pages)
			{
				foreach (Page page in Pages)
				{
					lock (page)
					{
						// Page numbers are shifted by whole multiples of the page count. For
						// example, with 10 pages and pageMultiplier 2, a page whose PageNo is 3 is
						// written as number 23; with multiplier 0 the PageNo is written unchanged.
						int pageNo = page.PageNo + (Pages.Count * pageMultiplier);
						// countPages goes up by one for each page element and becomes the return
						// value.
						countPages++;

						xwrite.WriteStartElement("page", null);
						xwrite.WriteAttributeString("number", string.Format("{0:D}", pageNo));
						xwrite.WriteAttributeString("width", string.Format("{0:D}", page.Width));
						xwrite.WriteAttributeString("height", string.Format("{0:D}", page.Height));
						// Every page gets the same bleed. With a formatter set to two decimal
						// digits, as the invariant culture is, this prints 0.30.
						xwrite.WriteAttributeString("bleed", string.Format(formatter, "{0:F}", 0.3));
						// A layout attribute is written only for positive IDs, so a zero or
						// negative LayoutID leaves it out.
						if (page.LayoutID > 0)
						{
							xwrite.WriteAttributeString("layout", string.Format("{0:D}", page.LayoutID));
						}
						xwrite.WriteAttributeString("editable", (page.Editable) ? "true" : "false");
						// A background image wins over a color: the background element carries
						// luminance and proxy, and BackgroundColor is then ignored. A solid color
						// is emitted only when its ARGB value differs from white, so a white page
						// gets no background output at all.
						if (page.HasBackgroundFileLocation)
						{
							xwrite.WriteStartElement("background", null);
							xwrite.WriteAttributeString("luminance", string.Format(formatter, "{0:F}", page.BackgroundLuminance));
							xwrite.WriteAttributeString("proxy", page.BackgroundProxyString);
							xwrite.WriteEndElement();
						}
						else if (page.BackgroundColor != Color.White.ToArgb()) // Color solid
						{
							// This is called while the page element is still open, so anything it
							// writes lands inside the page before its frames.
							this.AddPageBackgroundPath(formatter, xwrite, page);
						}

						// Frames are visited in list order. That order fixes both their XML order
						// and the order in which image frames take entries from SrcFiles.
						for (int frameCounter = 0; frameCounter < page.Frames.Count; frameCounter++)
						{
							// The as-cast gives null for an entry that is not a Frame, and the
							// next lines dereference it, so Frames is expected to hold only Frame
							// objects.
							Frame frame = page.Frames[frameCounter] as Frame;

							// Get rid of 0-by-0 frames
							if (frame.Width != 0 || frame.Height != 0)
							{
								// A frame is skipped only when both Width and Height are zero; a
								// frame 0 wide but 10 high is still written. Its output geometry
								// comes from FrameRect, not from those two properties.
								lock (frame)
								{
									// The frame's own attributes all come first because
									// XmlTextWriter only accepts attributes before any child
									// element or content is started.
									xwrite.WriteStartElement("frame", null);
									// Any frame that is not a picture is labeled text here, even
									// though the content branches below test IsText and IsPicture
									// separately.
									xwrite.WriteAttributeString("type", ((frame.IsPicture) ? "picture" : "text"));
									xwrite.WriteAttributeString("editable", (frame.Editable) ? "true" : "false");
									xwrite.WriteAttributeString("left", string.Format("{0:D}", frame.FrameRect.Left));
									xwrite.WriteAttributeString("top", string.Format("{0:D}", frame.FrameRect.Top));
									xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
									xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
									xwrite.WriteAttributeString("clip", (frame.Clip) ? "true" : "false");
									xwrite.WriteAttributeString("bleed", string.Format(formatter, "{0:F}", frame.Bleed));
									// The enum name is lowercased, so RoundedCorners is written as
									// roundedcorners.
									xwrite.WriteAttributeString("bic", frame.BuiltInCrop.ToString().ToLower());
									xwrite.WriteAttributeString("move", (frame.Moveable) ? "true" : "false");
									// Group attributes appear only for a GroupType above None.
									// {0:D} writes the enum as its integer value rather than its
									// name.
									if (frame.GroupType > Frame.GroupTypeIndex.None)
									{
										xwrite.WriteAttributeString("grouptype", string.Format("{0:D}", frame.GroupType));
										xwrite.WriteAttributeString("groupid", string.Format("{0:D}", frame.GroupID));
									}
									// A split frame is tagged by identity: it is compared by
									// reference with its own LeftHalf and RightHalf, and gets
									// split=left or split=right when it is that half. If it is
									// neither, no split attribute is written.
									if (frame.IsSplit)
									{
										if (ReferenceEquals(frame, frame.LeftHalf))
										{
											xwrite.WriteAttributeString("split", "left");
										}

										if (ReferenceEquals(frame, frame.RightHalf))
										{
											xwrite.WriteAttributeString("split", "right");
										}
									}
									xwrite.WriteAttributeString("fill", (frame.Fill) ? "true" : "false");
									// The fill color's Color.Name selects a case. Color.Name is
									// the known-color name for named colors and a hex ARGB string
									// otherwise. A custom color therefore misses the table, the
									// lookup returns null and the nullable cast stays null. No
									// case then matches, and neither fillcolorspace nor fillcolor
									// is written. Each hit writes the frame's FillColorSpace as an
									// integer plus a fixed literal string; White, LightGray and
									// Black use one value, the others four.
									switch ((int?)FrameFillColorSpaceIds[frame.FillColor.Name])
									{
										case 0:         // Maroon           User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.30 1.00 0.79 0.36");
											break;
										case 1:         // Green            User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "1.00 0.00 1.00 0.00");
											break;
										case 2:         // Olive            User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.64 0.40 1.00 0.27");
											break;
										case 3:         // Navy             User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "1.00 0.97 0.23 0.30");
											break;
										case 4:         // Purple           User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.55 1.00 0.30 0.15");
											break;
										case 5:         // Teal             User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.87 0.41 0.49 0.16");
											break;
										case 6:         // Gray             User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.05 0.00 0.00 0.20");
											break;
										case 7:         // Red              User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.00 1.00 1.00 0.00");
											break;
										case 8:         // Lime             User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.65 0.00 0.90 0.00");
											break;
										case 9:         // Yellow           User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.00 0.00 1.00 0.00");
											break;
										case 10:        // Blue             User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "1.00 1.00 0.00 0.00");
											break;
										case 11:        // Fuchsia          User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.05 0.75 0.10 0.00");
											break;
										case 12:        // Aqua             User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.80 0.00 0.10 0.00");
											break;
										case 13:        // White            User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "1.00");
											break;
										case 14:        // LightGray        User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.80");
											break;
										case 15:        // Black            User color
											xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
											xwrite.WriteAttributeString("fillcolor", "0.00");
											break;
									}    // switch
									// strokewidth is formatted with the caller's formatter, so its
									// decimal separator follows that culture rather than the
									// current one.
									xwrite.WriteAttributeString("stroke", (frame.Stroke) ? "true" : "false");
									xwrite.WriteAttributeString("strokewidth", string.Format(formatter, "{0:F}", frame.StrokeWidth));
									// This is the same table-driven mapping as the fill switch,
									// with the same literals, keyed on StrokeColor and writing
									// StrokeColorSpace. An unmapped stroke color leaves both
									// stroke color attributes out.
									switch ((int?)FrameStrokeColorSpaceIds[frame.StrokeColor.Name])
									{
										case 0:         // Maroon           User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.30 1.00 0.79 0.36");
											break;
										case 1:         // Green            User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "1.00 0.00 1.00 0.00");
											break;
										case 2:         // Olive            User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.64 0.40 1.00 0.27");
											break;
										case 3:         // Navy             User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "1.00 0.97 0.23 0.30");
											break;
										case 4:         // Purple           User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.55 1.00 0.30 0.15");
											break;
										case 5:         // Teal             User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.87 0.41 0.49 0.16");
											break;
										case 6:         // Gray             User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.05 0.00 0.00 0.20");
											break;
										case 7:         // Red              User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.00 1.00 1.00 0.00");
											break;
										case 8:         // Lime             User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.65 0.00 0.90 0.00");
											break;
										case 9:         // Yellow           User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.00 0.00 1.00 0.00");
											break;
										case 10:        // Blue             User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "1.00 1.00 0.00 0.00");
											break;
										case 11:        // Fuchsia          User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.05 0.75 0.10 0.00");
											break;
										case 12:        // Aqua             User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.80 0.00 0.10 0.00");
											break;
										case 13:        // White            User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "1.00");
											break;
										case 14:        // LightGray        User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.80");
											break;
										case 15:        // Black            User color
											xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
											xwrite.WriteAttributeString("strokecolor", "0.00");
											break;
									}    // switch
									// This switch and the closing one after the content must stay
									// in step. Each case here may leave one object and one path
									// element open, and the closing switch ends exactly those. The
									// optional first object is a complete sibling written before
									// the clipped content. The second object and its path stay
									// open, so the content object written next nests inside the
									// clip path.
									switch (frame.BuiltInCrop)
									{
										// With no built-in crop, the clip pair is opened only for
										// frames that have a file location, matching the
										// HasFileLocation test in the closing switch.
										case BuiltInCropIndex.None:
											if (frame.HasFileLocation)
											{
												// The decoration object is written only when a
												// border or an edge is shown. For a border its path
												// is filled with value 1.00; for an edge it is
												// stroked at width 1 with value 0.5. Both use
												// ColorSpaceIndex.K, and the path traces the full
												// frame rectangle with zero inset.
												if (frame.ShowPictureBorder || frame.ShowPictureEdge)
												{
													xwrite.WriteStartElement("object", null);
													xwrite.WriteAttributeString("left", "0");
													xwrite.WriteAttributeString("top", "0");
													xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
													xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
													xwrite.WriteStartElement("path", null);
													xwrite.WriteAttributeString("clip", "true");
													if (frame.ShowPictureBorder)
													{
														xwrite.WriteAttributeString("fill", "true");
														xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
														xwrite.WriteAttributeString("fillcolor", "1.00");
													}
													if (frame.ShowPictureEdge)
													{
														xwrite.WriteAttributeString("stroke", "true");
														xwrite.WriteAttributeString("strokewidth", string.Format(formatter, "{0:F}", 1));
														xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
														xwrite.WriteAttributeString("strokecolor", "0.5");
													}

													AddRectanglePathNode(formatter, xwrite, frame, 0.0);
													xwrite.WriteEndElement();     // path
													xwrite.WriteEndElement();     // object
												}

												xwrite.WriteStartElement("object", null);
												xwrite.WriteAttributeString("left", "0");
												xwrite.WriteAttributeString("top", "0");
												xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
												xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
												xwrite.WriteStartElement("path", null);
												xwrite.WriteAttributeString("clip", "true");
												// The clip path is inset by the border width when a
												// border is shown, otherwise by the edge width,
												// otherwise not at all, so the border wins when both
												// are on. The width is divided by PFLToMMMultiplier
												// before it is passed on.
												if (frame.ShowPictureBorder)
												{
													AddRectanglePathNode(formatter, xwrite, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
												}
												else if (frame.ShowPictureEdge)
												{
													AddRectanglePathNode(formatter, xwrite, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
												}
												else
												{
													AddRectanglePathNode(formatter, xwrite, frame, 0.0);
												}
											}    // if (frame.HasFileLocation)
											break;
										// Rectangle opens the same pair as None but without the
										// HasFileLocation condition, so a text frame with this
										// crop is also wrapped in the clip path.
										case BuiltInCropIndex.Rectangle:
											if (frame.ShowPictureBorder || frame.ShowPictureEdge)
											{
												xwrite.WriteStartElement("object", null);
												xwrite.WriteAttributeString("left", "0");
												xwrite.WriteAttributeString("top", "0");
												xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
												xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
												xwrite.WriteStartElement("path", null);
												xwrite.WriteAttributeString("clip", "true");
												if (frame.ShowPictureBorder)
												{
													xwrite.WriteAttributeString("fill", "true");
													xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
													xwrite.WriteAttributeString("fillcolor", "1.00");
												}
												if (frame.ShowPictureEdge)
												{
													xwrite.WriteAttributeString("stroke", "true");
													xwrite.WriteAttributeString("strokewidth", string.Format(formatter, "{0:F}", 1));
													xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
													xwrite.WriteAttributeString("strokecolor", "0.5");
												}

												AddRectanglePathNode(formatter, xwrite, frame, 0.0);
												xwrite.WriteEndElement();     // path
												xwrite.WriteEndElement();     // object
											}

											xwrite.WriteStartElement("object", null);
											xwrite.WriteAttributeString("left", "0");
											xwrite.WriteAttributeString("top", "0");
											xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
											xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
											xwrite.WriteStartElement("path", null);
											xwrite.WriteAttributeString("clip", "true");
											if (frame.ShowPictureBorder)
											{
												AddRectanglePathNode(formatter, xwrite, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
											}
											else if (frame.ShowPictureEdge)
											{
												AddRectanglePathNode(formatter, xwrite, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
											}
											else
											{
												AddRectanglePathNode(formatter, xwrite, frame, 0.0);
											}
											break;
										// The structure matches Rectangle, but every path here is
										// traced by AddRoundedRectanglePathNode.
										case BuiltInCropIndex.RoundedCorners:
											if (frame.ShowPictureBorder || frame.ShowPictureEdge)
											{
												xwrite.WriteStartElement("object", null);
												xwrite.WriteAttributeString("left", "0");
												xwrite.WriteAttributeString("top", "0");
												xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
												xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
												xwrite.WriteStartElement("path", null);
												xwrite.WriteAttributeString("clip", "true");
												if (frame.ShowPictureBorder)
												{
													xwrite.WriteAttributeString("fill", "true");
													xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
													xwrite.WriteAttributeString("fillcolor", "1.00");
												}
												if (frame.ShowPictureEdge)
												{
													xwrite.WriteAttributeString("stroke", "true");
													xwrite.WriteAttributeString("strokewidth", string.Format(formatter, "{0:F}", 1));
													xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
													xwrite.WriteAttributeString("strokecolor", "0.5");
												}

												AddRoundedRectanglePathNode(formatter, xwrite, frame, 0.0);
												xwrite.WriteEndElement();     // path
												xwrite.WriteEndElement();     // object
											}

											xwrite.WriteStartElement("object", null);
											xwrite.WriteAttributeString("left", "0");
											xwrite.WriteAttributeString("top", "0");
											xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
											xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
											xwrite.WriteStartElement("path", null);
											xwrite.WriteAttributeString("clip", "true");
											if (frame.ShowPictureBorder)
											{
												AddRoundedRectanglePathNode(formatter, xwrite, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
											}
											else if (frame.ShowPictureEdge)
											{
												AddRoundedRectanglePathNode(formatter, xwrite, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
											}
											else
											{
												AddRoundedRectanglePathNode(formatter, xwrite, frame, 0.0);
											}
											break;
										// Circle and Ellipse share this one branch, and every path
										// in it is traced by AddEllipsePathNode.
										case BuiltInCropIndex.Circle:
										case BuiltInCropIndex.Ellipse:
											if (frame.ShowPictureBorder || frame.ShowPictureEdge)
											{
												xwrite.WriteStartElement("object", null);
												xwrite.WriteAttributeString("left", "0");
												xwrite.WriteAttributeString("top", "0");
												xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
												xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
												xwrite.WriteStartElement("path", null);
												xwrite.WriteAttributeString("clip", "true");
												if (frame.ShowPictureBorder)
												{
													xwrite.WriteAttributeString("fill", "true");
													xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
													xwrite.WriteAttributeString("fillcolor", "1.00");
												}
												if (frame.ShowPictureEdge)
												{
													xwrite.WriteAttributeString("stroke", "true");
													xwrite.WriteAttributeString("strokewidth", string.Format(formatter, "{0:F}", 1));
													xwrite.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
													xwrite.WriteAttributeString("strokecolor", "0.5");
												}

												AddEllipsePathNode(formatter, xwrite, frame, 0.0);
												xwrite.WriteEndElement();     // path
												xwrite.WriteEndElement();     // object
											}

											xwrite.WriteStartElement("object", null);
											xwrite.WriteAttributeString("left", "0");
											xwrite.WriteAttributeString("top", "0");
											xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
											xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
											xwrite.WriteStartElement("path", null);
											xwrite.WriteAttributeString("clip", "true");
											if (frame.ShowPictureBorder)
											{
												AddEllipsePathNode(formatter, xwrite, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
											}
											else if (frame.ShowPictureEdge)
											{
												AddEllipsePathNode(formatter, xwrite, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
											}
											else
											{
												AddEllipsePathNode(formatter, xwrite, frame, 0.0);
											}
											break;
									}    // switch
									// The content object opens inside any clip path left open
									// above and is closed last, after the crop elements. Its
									// attributes depend on the frame kind.
									xwrite.WriteStartElement("object", null);

									// Item #2
									if (frame.IsText)
									{
										// Text content spans the frame from its own top-left
										// corner, using the frame's width and height.
										xwrite.WriteAttributeString("left", string.Format("{0:D}", 0));
										xwrite.WriteAttributeString("top", string.Format("{0:D}", 0));
										xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
										xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
									}

									if (frame.IsPicture)
									{
										// Special case picture w/ no image, putting a frame as the image
										if (frame.HasFileLocation && (frame.ImageRect.Width == 0 || frame.ImageRect.Height == 0))
										{
											// DrawFrame is called before ImageRect is read for the
											// attributes below. Whatever it leaves in ImageRect is
											// what gets written for a picture that has a file but
											// an empty image area.
											frame.DrawFrame();
										}

										// Picture content is placed by ImageRect rather than by
										// the frame size, and the crop rectangle follows only when
										// HasCrop is set.
										xwrite.WriteAttributeString("left", string.Format("{0:D}", frame.ImageRect.Left));
										xwrite.WriteAttributeString("top", string.Format("{0:D}", frame.ImageRect.Top));
										xwrite.WriteAttributeString("width", string.Format("{0:D}", frame.ImageRect.Width));
										xwrite.WriteAttributeString("height", string.Format("{0:D}", frame.ImageRect.Height));
										if (frame.HasCrop)
										{
											xwrite.WriteAttributeString("cleft", string.Format("{0:D}", frame.CropRect.Left));
											xwrite.WriteAttributeString("ctop", string.Format("{0:D}", frame.CropRect.Top));
											xwrite.WriteAttributeString("cwidth", string.Format("{0:D}", frame.CropRect.Width));
											xwrite.WriteAttributeString("cheight", string.Format("{0:D}", frame.CropRect.Height));
										}
									}
									// Rotation is written as a constant 0 on every content object.
									xwrite.WriteAttributeString("rotation", "0");
									if (frame.IsPicture)
									{
										// An alignment value outside these cases writes no halign
										// or valign attribute.
										switch (frame.HAlign)
										{
											case Frame.HorizontalAlignmentIndex.Left:
												xwrite.WriteAttributeString("halign", "left");
												break;
											case Frame.HorizontalAlignmentIndex.Center:
												xwrite.WriteAttributeString("halign", "center");
												break;
											case Frame.HorizontalAlignmentIndex.Right:
												xwrite.WriteAttributeString("halign", "right");
												break;
										}    // switch
										switch (frame.VAlign)
										{
											case Frame.VerticalAlignmentIndex.Top:
												xwrite.WriteAttributeString("valign", "top");
												break;
											case Frame.VerticalAlignmentIndex.Center:
												xwrite.WriteAttributeString("valign", "center");
												break;
											case Frame.VerticalAlignmentIndex.Bottom:
												xwrite.WriteAttributeString("valign", "bottom");
												break;
										}    // switch
										// fit is written only for pictures, after the alignment
										// attributes.
										xwrite.WriteAttributeString("fit", (frame.FitFrame) ? "true" : "false");
									}

									// Item #4
									if (frame.IsText)
									{
										// A text frame becomes one galley with one paragraph. Each
										// source line becomes a line holding a single run, which
										// repeats the frame's font, size, lead, color and date
										// settings.
										xwrite.WriteStartElement("galley", null);
										xwrite.WriteStartElement("paragraph", null);
										// Justification reuses HAlign, and a value outside the
										// three cases leaves the attribute out.
										switch (frame.HAlign)
										{
											case Frame.HorizontalAlignmentIndex.Left:
												xwrite.WriteAttributeString("justification", "left");
												break;
											case Frame.HorizontalAlignmentIndex.Center:
												xwrite.WriteAttributeString("justification", "center");
												break;
											case Frame.HorizontalAlignmentIndex.Right:
												xwrite.WriteAttributeString("justification", "right");
												break;
										}    // switch

										char[] newlineSeparator = { '\n' };
										// Splitting on '\n' alone keeps any '\r' from CRLF text,
										// but the Trim below removes it: "A\r\nB" splits into
										// "A\r" and "B" and is written as A and B. An empty
										// SourceText still yields one empty line, and a trailing
										// newline adds an empty last line.
										string[] lines = frame.SourceText.Split(newlineSeparator);
										foreach (string line in lines)
										{
											xwrite.WriteStartElement("line", null);
											// lead is written on both the line and its run, with
											// the same value.
											xwrite.WriteAttributeString("lead", string.Format(formatter, "{0:F}", frame.TextLead));
											xwrite.WriteStartElement("run", null);
											xwrite.WriteAttributeString("encoding", CharSetName(frame.TextEncoding));
											xwrite.WriteAttributeString("font", frame.TextFont);
											xwrite.WriteAttributeString("bold", (frame.TextBold) ? "true" : "false");
											xwrite.WriteAttributeString("italic", (frame.TextItalic) ? "true" : "false");

											// psfont is built from a family name plus a style
											// suffix. Four family names are replaced and all
											// others pass through unchanged. For example, Times
											// New Roman in bold italic gives
											// TimesNewRoman-BoldItalic, and Courier New in italic
											// gives Courier-Italic. A font that is neither bold
											// nor italic gets no suffix.
											StringBuilder psfont = new StringBuilder();
											switch (frame.TextFont)
											{
												case "Century Gothic":
													psfont.Append("CenturyGothic");
													break;
												case "Courier New":
													psfont.Append("Courier");
													break;
												case "Microsoft Sans Serif":
													psfont.Append("Trebuchet");
													break;
												case "Times New Roman":
													psfont.Append("TimesNewRoman");
													break;
												default:
													psfont.Append(frame.TextFont);
													break;
											}    // switch

											if (frame.TextBold && frame.TextItalic)
											{
												psfont.Append("-BoldItalic");
											}
											else if (frame.TextBold)
											{
												psfont.Append("-Bold");
											}
											else if (frame.TextItalic)
											{
												psfont.Append("-Italic");
											}
											xwrite.WriteAttributeString("psfont", psfont.ToString());

											xwrite.WriteAttributeString("size", string.Format(formatter, "{0:F}", frame.TextSize));
											xwrite.WriteAttributeString("lead", string.Format(formatter, "{0:F}", frame.TextLead));
											// Unlike the frame switches, this one has a default
											// case. Black, any color missing from CharSetIds and
											// any custom color all produce colorspace plus the
											// single value 0.00, so every text run carries color
											// attributes.
											switch ((int?)CharSetIds[frame.TextColor.Name])
											{
												case 0:         // Maroon           User color           
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.30 1.00 0.79 0.36");
													break;
												case 1:         // Green            User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "1.00 0.00 1.00 0.00");
													break;
												case 2:         // Olive            User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.64 0.40 1.00 0.27");
													break;
												case 3:         // Navy             User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "1.00 0.97 0.23 0.30");
													break;
												case 4:         // Purple           User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.55 1.00 0.30 0.15");
													break;
												case 5:         // Teal             User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.87 0.41 0.49 0.16");
													break;
												case 6:         // Gray             User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.05 0.00 0.00 0.20");
													break;
												case 7:         // Red              User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.00 1.00 1.00 0.00");
													break;
												case 8:         // Lime             User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.65 0.00 0.90 0.00");
													break;
												case 9:         // Yellow           User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.00 0.00 1.00 0.00");
													break;
												case 10:        // Blue             User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "1.00 1.00 0.00 0.00");
													break;
												case 11:        // Fuchsia          User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.05 0.75 0.10 0.00");
													break;
												case 12:        // Aqua             User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.80 0.00 0.10 0.00");
													break;
												case 13:        // White            User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "1.00");
													break;
												case 14:        // LightGray        User color
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.80");
													break;
												default:
													xwrite.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
													xwrite.WriteAttributeString("color", "0.00");
													break;
											}    // switch
											// dateindex and dateaction are written on every run
											// whatever the frame's date settings, and DateAction
											// is written as given.
											xwrite.WriteAttributeString("dateindex", string.Format("{0:D}", frame.DateIndex));
											xwrite.WriteAttributeString("dateaction", frame.DateAction);

											// Trimming removes leading and trailing whitespace
											// from each line, indentation included, before any
											// padding is added.
											string l = line.Trim();
											// For example, a non-editable left-aligned line "Date"
											// with DateIndex 1 is written as " Date" when
											// uploading or ordering offline. A centered line gets
											// no padding, and saves outside those two modes never
											// pad.
											if (Uploading || OfflineOrder)
											{
												// Add padding spaces so that the auto-date gets positioned properly.
												if (!frame.Editable && frame.DateIndex > 0)
												{
													if (frame.HAlign == Frame.HorizontalAlignmentIndex.Left)
													{
														l = " " + l;
													}
													else if (frame.HAlign == Frame.HorizontalAlignmentIndex.Right)
													{
														l = l + " ";
													}
												}
											}
											// WriteChars writes the whole trimmed line as element
											// text and escapes markup characters. It must follow
											// all run attributes, because once content is written
											// the writer accepts no more attributes for that
											// element.
											char[] chars = l.ToCharArray(0, l.Length);
											xwrite.WriteChars(chars, 0, chars.Length);
											// Run and line close once per source line, so every
											// line element holds exactly one run.
											xwrite.WriteEndElement();     // run
											xwrite.WriteEndElement();     // line
										}
										xwrite.WriteEndElement();     // paragraph
										xwrite.WriteEndElement();     // galley
									}
									else if (frame.IsPicture && frame.HasFileLocation)
									{
										// A picture frame without a file location writes no image
										// element and does not consume a SrcFiles entry.
										xwrite.WriteStartElement("image", null);
										xwrite.WriteAttributeString("border", (frame.ShowPictureBorder) ? "true" : "false");
										xwrite.WriteAttributeString("bordershadow", (frame.ShowPictureEdge) ? "true" : "false");
										xwrite.WriteAttributeString("borderwidth", string.Format(formatter, "{0:F}", frame.PictureBorderWidth));
										// bordercolor is the raw Color.Name, so a named color is
										// written by name and a custom color as its hex ARGB
										// string.
										xwrite.WriteAttributeString("bordercolor", frame.PictureBorderColor.Name.ToString());
										// The stored FileLocation is written here, and the bare
										// file name of the matching SrcFiles entry is written
										// further down as src.
										xwrite.WriteAttributeString("filelocation", frame.FileLocation);
										// In this switch and the two after it, an enum value
										// outside the listed cases writes no attribute.
										switch (frame.ImageResolution)
										{
											case Frame.ImageResolutionIndex.Normal:
												xwrite.WriteAttributeString("imageresolution", "normal");
												break;
											case Frame.ImageResolutionIndex.Professional:
												xwrite.WriteAttributeString("imageresolution", "professional");
												break;
										}    // switch
										// subsamplerate goes through the caller's formatter, while
										// jpegquality is written as a plain integer.
										xwrite.WriteAttributeString("subsamplerate", string.Format(formatter, "{0:F}", frame.SubsampleRate));
										xwrite.WriteAttributeString("jpegquality", string.Format("{0:D}", frame.JPEGQuality));
										switch (frame.RenderingIntent)
										{
											case Frame.RenderingIntentIndex.Perceptual:
												xwrite.WriteAttributeString("renderingintent", "perceptual");
												break;
											case Frame.RenderingIntentIndex.AbsoluteColorimetric:
												xwrite.WriteAttributeString("renderingintent", "absolute");
												break;
											case Frame.RenderingIntentIndex.RelativeColorimetric:
												xwrite.WriteAttributeString("renderingintent", "relative");
												break;
											case Frame.RenderingIntentIndex.Saturation:
												xwrite.WriteAttributeString("renderingintent", "saturation");
												break;
										}    // switch
										switch (frame.EnhanceImage)
										{
											case Frame.ImageEnhanceIndex.Enhance:
												xwrite.WriteAttributeString("enhance", "true");
												break;
											case Frame.ImageEnhanceIndex.NotEnhanced:
												xwrite.WriteAttributeString("enhance", "false");
												break;
										}    // switch

										// Each image frame takes the next SrcFiles entry and then
										// advances i, so SrcFiles must be ordered like the image
										// frames across all pages. Too few entries throws
										// IndexOutOfRangeException. Only the file name is kept;
										// for example, a path ending in img01.jpg is written as
										// img01.jpg.
										string src = SrcFiles[i++];
										xwrite.WriteAttributeString("src", Path.GetFileName(src));
										xwrite.WriteEndElement();     // image
									}

									// This switch closes the path and object opened by the first
									// crop switch, case for case. A crop value listed in neither
									// switch opens and closes nothing.
									switch (frame.BuiltInCrop)
									{
										case BuiltInCropIndex.None:
											if (frame.HasFileLocation)
											{
												xwrite.WriteEndElement();     // path
												xwrite.WriteEndElement();     // object
											}
											break;
										case BuiltInCropIndex.Rectangle:
											xwrite.WriteEndElement();     // path
											xwrite.WriteEndElement();     // object
											break;
										case BuiltInCropIndex.RoundedCorners:
											xwrite.WriteEndElement();     // path
											xwrite.WriteEndElement();     // object
											break;
										case BuiltInCropIndex.Circle:
											xwrite.WriteEndElement();     // path
											xwrite.WriteEndElement();     // object
											break;
										case BuiltInCropIndex.Ellipse:
											xwrite.WriteEndElement();     // path
											xwrite.WriteEndElement();     // object
											break;
									}

									// These close the content object opened before the text or
									// image content, and then the frame element itself.
									xwrite.WriteEndElement();     // object
									xwrite.WriteEndElement();     // frame
								}
							}      // if (frame.Width != 0 || frame.Height != 0)
						}    // for countFrames

						// The page closes after all its frames. The page and Pages locks are
						// released when their blocks exit, including when an exception is thrown.
						xwrite.WriteEndElement();     // page
					}
				}       // foreach 
			}
			if (error)
			{
				return 0;
			}
			// countPages equals the number of page elements written, one for each entry in Pages.
			return countPages;
		}    // SaveUploadXmlPages

	}
}
