/*
 * Reads one layout object's XML into a Frame object. LoadObjectAttributes sets the placement
 * rectangles, alignment, rotation and fit. LoadImageAttributes marks the frame as a picture,
 * resolves its file paths and may write an effect-rendered bitmap to the shoebox folder.
 * LoadGalleyAttributes marks the frame as text and builds its text from nested paragraph, line and
 * run elements. All three write only to the Frame passed in, and most attributes are optional:
 * when one is absent, the frame keeps its current value.
 */
using System;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CSharpFilters;


namespace MimeVia
{
	internal partial class frmSpread : Form
	{
		private void LoadObjectAttributes(XmlNode objectnode,Frame frame)
		{
			// Placement rectangles are read only when the object's first child element is named
			// "image". In that case the left, top, width and height attributes must all be
			// present, or the Value access throws.
			if (objectnode.FirstChild != null && objectnode.FirstChild.Name != null && string.Equals(objectnode.FirstChild.Name,"image"))
			{
				frame.ImageRect = new Rectangle(XmlConvert.ToInt32(objectnode.Attributes["left"].Value),XmlConvert.ToInt32(objectnode.Attributes["top"].Value),XmlConvert.ToInt32(objectnode.Attributes["width"].Value),XmlConvert.ToInt32(objectnode.Attributes["height"].Value));

				// A crop is applied only when cwidth and cheight both exist and are positive;
				// cleft and ctop are then required. For example, cwidth="0" leaves CropRect
				// untouched.
				if (objectnode.Attributes["cwidth"] != null && objectnode.Attributes["cheight"] != null && XmlConvert.ToInt32(objectnode.Attributes["cwidth"].Value) > 0 && XmlConvert.ToInt32(objectnode.Attributes["cheight"].Value) > 0)
				{
					frame.CropRect = new Rectangle(XmlConvert.ToInt32(objectnode.Attributes["cleft"].Value),XmlConvert.ToInt32(objectnode.Attributes["ctop"].Value),XmlConvert.ToInt32(objectnode.Attributes["cwidth"].Value),XmlConvert.ToInt32(objectnode.Attributes["cheight"].Value));
				}
			}

			if (objectnode.Attributes["halign"] != null)
			{
				// Matching is case-sensitive, and any other value leaves HAlign as it was.
				switch(string.Intern(objectnode.Attributes["halign"].Value))
				{
					case "left":
						frame.HAlign = Frame.HorizontalAlignmentIndex.Left;
						break;

					case "center":
						frame.HAlign = Frame.HorizontalAlignmentIndex.Center;
						break;

					case "right":
						frame.HAlign = Frame.HorizontalAlignmentIndex.Right;
						break;
				}
			}

			if (objectnode.Attributes["valign"] != null)
			{
				switch(string.Intern(objectnode.Attributes["valign"].Value))
				{
					case "top":
						frame.VAlign = Frame.VerticalAlignmentIndex.Top;
						break;

					case "center":
						frame.VAlign = Frame.VerticalAlignmentIndex.Center;
						break;

					case "bottom":
						frame.VAlign = Frame.VerticalAlignmentIndex.Bottom;
						break;
				}
			}

			// Rotation is taken as an integer exactly as written, with no range check.
			if (objectnode.Attributes["rotation"] != null)
				frame.Rotation = XmlConvert.ToInt32(objectnode.Attributes["rotation"].Value);
			
			if (objectnode.Attributes["fit"] != null)
				frame.FitFrame = XmlConvert.ToBoolean(objectnode.Attributes["fit"].Value);
		}

		private void LoadImageAttributes(XmlNode objectnode,XmlNode imagenode,Frame frame)
		{
			// The container type is set first, so the frame counts as a picture even if no file
			// attributes follow.
			frame.ContainerType = Frame.ContainerTypeIndex.Picture;

			// The master path comes from masterfile when present, otherwise from filelocation, so
			// it is set whenever either attribute exists.
			if (imagenode.Attributes["masterfile"] != null)
			{
				frame.MasterFileLocation = imagenode.Attributes["masterfile"].Value;
			}
			else if (imagenode.Attributes["filelocation"] != null)
			{
				frame.MasterFileLocation = imagenode.Attributes["filelocation"].Value;
			}

			if (imagenode.Attributes["filelocation"] != null)
			{
				frame.FileLocation = imagenode.Attributes["filelocation"].Value;
				// If the working file is missing on disk, the frame falls back to the master path.
				// That path is not checked here, so it may be missing too.
				if (!File.Exists(frame.FileLocation))
				{
					frame.FileLocation = frame.MasterFileLocation;
				}
			}

			if (objectnode.Attributes["effect"] != null)
			{
				// The effect is a bit set. Bit 1 flips, bit 2 converts to grayscale and bit 32
				// applies sepia, in that order. For example, effect="35" (1+2+32) flips the image,
				// greys it, then tints it sepia.
				int nEffect = XmlConvert.ToInt32(objectnode.Attributes["effect"].Value);
				// Effects start from the master file, not FileLocation. Any earlier working copy
				// is therefore ignored, and effects do not stack across loads.
				if (nEffect > 0 && File.Exists(frame.MasterFileLocation))
				{
					Image image = Image.FromFile(frame.MasterFileLocation);
					// The pixels are copied into a new Bitmap before the loaded Image is disposed.
					// Image.FromFile keeps its source file locked until disposal, so this copy
					// frees the master file.
					Bitmap bmpSource = new Bitmap(image);
					image.Dispose();
					image = null;
					if ((nEffect & 1) > 0)
					{
						BitmapFilter.Flip(bmpSource as Bitmap, true, false);
					}
					if ((nEffect & 2) > 0)
					{
						BitmapFilter.GrayScale(bmpSource as Bitmap);
					}
					if ((nEffect & 32) > 0)
					{
						BitmapFilter.Sepia(bmpSource as Bitmap);
					}

					// The output name is the shoebox path plus a separator and the current tick
					// count in hex, with the suffix "_E_" and ".bmp". This makes repeat loads
					// unlikely to reuse a name.
					string ImageFile = string.Format("{0}{1}_E_{2:X}.bmp",FM.ShoeBoxPath,Path.DirectorySeparatorChar,DateTime.Now.Ticks);
					
					if (File.Exists(ImageFile) == true)
					{
						Application.DoEvents();
						// The attributes are reset to Normal so that a read-only leftover file can
						// still be deleted before it is overwritten.
						File.SetAttributes(ImageFile,FileAttributes.Normal);
						File.Delete(ImageFile);
					}
				
					bmpSource.Save(ImageFile,System.Drawing.Imaging.ImageFormat.Bmp);
					
					// Only FileLocation points at the rendered file; MasterFileLocation still
					// names the unmodified source.
					frame.FileLocation = ImageFile;
					
					bmpSource.Dispose();
					bmpSource = null;
				}
			}
			
			if (imagenode.Attributes["bordershadow"] != null)
				frame.ShowPictureEdge = XmlConvert.ToBoolean(imagenode.Attributes["bordershadow"].Value);
			
			if (imagenode.Attributes["border"] != null)
				frame.ShowPictureBorder = XmlConvert.ToBoolean(imagenode.Attributes["border"].Value);

			if (imagenode.Attributes["borderwidth"] != null)
				frame.PictureBorderWidth = XmlConvert.ToDouble(imagenode.Attributes["borderwidth"].Value);

			// The colour is looked up by its known-colour name, not parsed from numbers.
			if (imagenode.Attributes["bordercolor"] != null)
				frame.PictureBorderColor = Color.FromName(imagenode.Attributes["bordercolor"].Value);

			if (imagenode.Attributes["imageresolution"] != null)
			{
				// Unlike the alignment attributes, this value is lower-cased first, so
				// "Professional" also matches. Unrecognised values are ignored.
				switch (string.Intern(imagenode.Attributes["imageresolution"].Value.ToLower()))
				{
					case "normal":
						frame.ImageResolution = Frame.ImageResolutionIndex.Normal;
						break;

					case "professional":
						frame.ImageResolution = Frame.ImageResolutionIndex.Professional;
						break;
				}
			}

			if (imagenode.Attributes["subsamplerate"] != null)
				frame.SubsampleRate = XmlConvert.ToDouble(imagenode.Attributes["subsamplerate"].Value);

			if (imagenode.Attributes["jpegquality"] != null)
				frame.JPEGQuality = XmlConvert.ToInt32(imagenode.Attributes["jpegquality"].Value);

			if (imagenode.Attributes["renderingintent"] != null)
			{
				// This switch is also case-insensitive, and each keyword maps to one rendering
				// intent. For example, "absolute" selects AbsoluteColorimetric.
				switch (string.Intern(imagenode.Attributes["renderingintent"].Value.ToLower()))
				{
					case "perceptual":
						frame.RenderingIntent = Frame.RenderingIntentIndex.Perceptual;
						break;

					case "absolute":
						frame.RenderingIntent = Frame.RenderingIntentIndex.AbsoluteColorimetric;
						break;

					case "relative":
						frame.RenderingIntent = Frame.RenderingIntentIndex.RelativeColorimetric;
						break;

					case "saturation":
						frame.RenderingIntent = Frame.RenderingIntentIndex.Saturation;
						break;
				}
			}

			if (imagenode.Attributes["enhance"] != null)
				frame.EnhanceImage = XmlConvert.ToBoolean(imagenode.Attributes["enhance"].Value) ? Frame.ImageEnhanceIndex.Enhance : Frame.ImageEnhanceIndex.NotEnhanced;
		}

		private void LoadGalleyAttributes(XmlNode galleynode,Frame frame)
		{
			frame.ContainerType = Frame.ContainerTypeIndex.Text;

			// Only children named "paragraph" are processed; any other child node is skipped.
			foreach(XmlNode paragraphnode in galleynode.ChildNodes)
			{
				switch (string.Intern(paragraphnode.Name))
				{
					case "paragraph":
						XmlNode paranode = paragraphnode;

						// Every paragraph must have a justification attribute, or this throws.
						// HAlign holds one value for the whole frame, so the last paragraph's
						// justification wins.
						switch (string.Intern(paranode.Attributes["justification"].Value))
						{
							case "left":
								frame.HAlign = Frame.HorizontalAlignmentIndex.Left;
								break;

							case "center":
								frame.HAlign = Frame.HorizontalAlignmentIndex.Center;
								break;

							case "right":
								frame.HAlign = Frame.HorizontalAlignmentIndex.Right;
								break;
						}

						int nLines = 0;

						// nLines counts only "line" children and is used below to decide where
						// line breaks go.
						foreach(XmlNode linenode in paranode.ChildNodes)
						{
							switch (string.Intern(linenode.Name))
							{
								case "line":
									XmlNode node = linenode;

									nLines ++;

									// A frame holds one font, size, colour and style. When runs
									// differ, each attribute present on a later run overwrites the
									// earlier value.
									foreach(XmlNode run in node.ChildNodes)
									{
										switch (string.Intern(run.Name))
										{
											case "run":
												XmlNode textnode = run;

												if (textnode.Attributes["font"] != null)
													frame.TextFont = textnode.Attributes["font"].Value;

												if (textnode.Attributes["size"] != null)
													frame.TextSize = (float)XmlConvert.ToDouble(textnode.Attributes["size"].Value);

												if (textnode.Attributes["color"] != null)
												{
													string color = textnode.Attributes["color"].Value;
													// Only exact four-value strings listed here map to
													// CMYK colours, and the single values "1.00" and
													// "0.80" map to K colours. Any other string,
													// including a differently spaced one, falls to Black
													// with the K colour space.
													switch(color)
													{
														case "0.30 1.00 0.79 0.36":
															frame.TextColor = Color.FromName("Maroon");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "1.00 0.00 1.00 0.00":
															frame.TextColor = Color.FromName("Green");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.64 0.40 1.00 0.27":
															frame.TextColor = Color.FromName("Olive");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "1.00 0.97 0.23 0.30":
															frame.TextColor = Color.FromName("Navy");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.55 1.00 0.30 0.15":
															frame.TextColor = Color.FromName("Purple");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.87 0.41 0.49 0.16":
															frame.TextColor = Color.FromName("Teal");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.05 0.00 0.00 0.20":
															frame.TextColor = Color.FromName("Gray");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.00 1.00 1.00 0.00":
															frame.TextColor = Color.FromName("Red");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.65 0.00 0.90 0.00":
															frame.TextColor = Color.FromName("Lime");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.00 0.00 1.00 0.00":
															frame.TextColor = Color.FromName("Yellow");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "1.00 1.00 0.00 0.00":
															frame.TextColor = Color.FromName("Blue");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.05 0.75 0.10 0.00":
															frame.TextColor = Color.FromName("Fuchsia");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "0.80 0.00 0.10 0.00":
															frame.TextColor = Color.FromName("Aqua");
															frame.TextColorSpace = Frame.ColorSpaceIndex.CMYK;
															break;
														
														case "1.00":
															frame.TextColor = Color.FromName("White");
															frame.TextColorSpace = Frame.ColorSpaceIndex.K;
															break;
														
														case "0.80":
															frame.TextColor = Color.FromName("LightGray");
															frame.TextColorSpace = Frame.ColorSpaceIndex.K;
															break;
														
														default:
															frame.TextColor = Color.FromName("Black");
															frame.TextColorSpace = Frame.ColorSpaceIndex.K;
															break;
													}
												}

												if (textnode.Attributes["encoding"] != null)
													frame.TextEncoding = CharSetId(textnode.Attributes["encoding"].Value);

												if (textnode.Attributes["bold"] != null)
													frame.TextBold = XmlConvert.ToBoolean(textnode.Attributes["bold"].Value);

												if (textnode.Attributes["italic"] != null)
													frame.TextItalic = XmlConvert.ToBoolean(textnode.Attributes["italic"].Value);

												if (textnode.InnerText != null)
												{	
													// Each run is appended to the text gathered so far,
													// so a frame's text is the run texts of all its
													// paragraphs in document order.
													StringBuilder builder = new StringBuilder(frame.SourceText);
													builder.Append(textnode.InnerText);
													// The &lt; and &gt; replacements run over the whole
													// accumulated string each time, not just over the
													// new run.
													builder.Replace("&lt;","<");
													builder.Replace("&gt;",">");

													// A line break is added after the last child of each
													// line except the final one. For example, with three
													// line children, lines one and two end with "\r\n"
													// and line three does not. The check compares
													// against all child nodes of the paragraph, and it
													// fires only when a run is the line's last child.
													if (nLines < paranode.ChildNodes.Count && run == node.LastChild)
														builder.Append("\r\n");

													frame.SourceText = builder.ToString();
												}
																				
												// Date index and date action are stored as read,
												// once per run that carries them. A later run's
												// value replaces an earlier one.
												if (textnode.Attributes["dateindex"] != null)
													frame.DateIndex = XmlConvert.ToInt32(textnode.Attributes["dateindex"].Value);

												if (textnode.Attributes["dateaction"] != null)
													frame.DateAction = textnode.Attributes["dateaction"].Value;
												
												break;
										}
									}
									break;
								}
						}
						break;
				}
			}
		}
	}
}
