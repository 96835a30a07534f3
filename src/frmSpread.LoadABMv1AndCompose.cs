/*
 * Builds pages for an album or calendar window from XML and shows the pages being edited on two
 * display pages. LoadABMv1 walks a document node: a "cover" node fills the cover fields, and each
 * "page" node becomes a numbered Page whose frames are filled from its "image" elements and which
 * is then appended to ControlsList. Afterwards, for WCAL and DCAL documents, any missing start
 * year or month is taken from fixed frame text on the first two list entries. LoadDocument instead
 * selects a document node by DocID from FM.DocumentsXML, appends one hidden Page per "page" node,
 * then sets FM.DocumentsXML to null. InitSpreadView appends two hidden display pages and clears
 * the working pages; ComposeSpread, ComposeFrame and ComposePage copy working-page state onto the
 * display pages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.Resources;

namespace MimeVia{
	internal partial class frmSpread : System.Windows.Forms.Form {

		#region ABM v1.x loader routine

		/// <summary>
		/// Missing startyear or startmonth attributes leave the value at 0, which means "not set"
		/// and triggers the lookup from page text after the loop. XmlConvert.ToInt32 throws
		/// FormatException on text that is not an integer.
		/// </summary>
		internal void LoadABMv1(XmlNode document) {

			// Set album type
			XmlAttribute albumlayoutindex = document.Attributes["albumlayoutindex"];
			FM.SetDocumentType(albumlayoutindex);

			// Set WCAL version calendar starting date
			if (document.Attributes["startyear"] != null) {
				this.StartYear = XmlConvert.ToInt32(document.Attributes["startyear"].Value);
			} else {
				this.StartYear = 0;
			}
			if (document.Attributes["startmonth"] != null) {
				this.StartMonth = XmlConvert.ToInt32(document.Attributes["startmonth"].Value);
			} else {
				this.StartMonth = 0;
			}

			// PageNo counts only "page" nodes and is pre-incremented, so the first page is
			// numbered 1 and the final value is the number of pages loaded; cover nodes are not
			// counted.
			int PageNo = 0;
			
			int FrameCount;

			Page p;
			int FrameIndex;
			Frame f;

			// Child nodes with any other name, including text and comment nodes, fall to the
			// default case and are ignored.
			foreach (XmlNode Entity in document.ChildNodes) {
				switch (Entity.Name) {

				case "cover":
					// Label, proxy and manifest name become empty strings when their attributes
					// are absent.
					this.CoverRequired = true;

					// Set cover location, binding type, foil color, and line count
					this.CoverLabel = (Entity.Attributes["covername"] != null) ? Entity.Attributes["covername"].Value : "";
					this.CoverProxy = (Entity.Attributes["coverfilelocation"] != null) ? Entity.Attributes["coverfilelocation"].Value : "";

					// Binding names are matched after ToLower, so case does not matter. "spiral"
					// and "wireo" also clear CoverProxy and set ShowCoverNotAvailable, and unknown
					// names map to None. With no attribute, CoverBinding keeps its current value.
					if (Entity.Attributes["coverbinding"] != null) {
						switch (Entity.Attributes["coverbinding"].Value.ToLower()) {
						case "binding" :
						case "clamp" :
							CoverBinding = BindingIndex.Clamp;
							break;
						case "spiral" :
						case "wireo" :
							CoverBinding = BindingIndex.None;
							this.CoverProxy = "";
							this.ShowCoverNotAvailable = true;
							break;
						case "perfect" :
							CoverBinding = BindingIndex.Perfect;
							break;
						case "case" :
							CoverBinding = BindingIndex.Case;
							break;
						case "jacket" :
							CoverBinding = BindingIndex.Jacket;
							break;
						case "calendar" :
						case "special" :
							CoverBinding = BindingIndex.Special;
							break;
						default :
							CoverBinding = BindingIndex.None;
							break;
						}
					}

					this.CoverManifestName = (Entity.Attributes["coverpassname"] != null) ? Entity.Attributes["coverpassname"].Value : "";
					
					// Only "silver" selects Silver and any other value gives Gold; with no
					// attribute, CoverFoil is left unchanged.
					if (Entity.Attributes["textcolor"] != null) {
						switch (Entity.Attributes["textcolor"].Value.ToLower()) {
						case "gold":
							CoverFoil = CoverFoilIndex.Gold;
							break;
						case "silver":
							CoverFoil = CoverFoilIndex.Silver;
							break;
						default :
							CoverFoil = CoverFoilIndex.Gold;
							break;
						}
					}

					// FrameCount counts "run" children here: the first run fills CoverLine1 and
					// the second fills CoverLine2. For runs "A", "B", "C" the lines become "A" and
					// "B", and "C" is dropped.
					FrameCount = 0;
					foreach (XmlNode Element in Entity.ChildNodes) {
						if (String.Equals(Element.Name, "run")) {
							switch (++FrameCount) {
							case 1 :
								this.CoverLine1 = (Element.Attributes["sourcetext"] != null) ? Element.Attributes["sourcetext"].Value : "";
								break;
							case 2 :
								this.CoverLine2 = (Element.Attributes["sourcetext"] != null) ? Element.Attributes["sourcetext"].Value : "";
								break;
							default :
								break;
							}
						}
					}
					break;

				case "page":
					p = new Page(this.FM);

					// Set page number
					p.PageNo = ++PageNo;

					// Set sht bounds
					if (Entity.Attributes["width"] != null && Entity.Attributes["height"] != null) {
						// Size is set only when both width and height are present; otherwise the
						// Page keeps the size it was constructed with.
						p.Size = new Size(XmlConvert.ToInt32(Entity.Attributes["width"].Value), XmlConvert.ToInt32(Entity.Attributes["height"].Value));
					}

					// FrameIndex is the slot the next image element fills. Frames the Page already
					// has are reused in order, and CreateFrame adds one only when the index
					// reaches the current count.
					FrameIndex = 0;
					foreach (XmlNode Element in Entity.ChildNodes) {
						// Elements with no attributes are skipped, and so are text nodes, whose
						// Attributes is null.
						if (Element.Attributes != null && Element.Attributes.Count > 0) {
							switch (Element.Name) {
							case "background" :
								if (p.PageNo == 0) {
									p.BackgroundProxyString = this.CoverProxy;
								} else {
									if (Element.Attributes["backgroundfilelocation"] != null) {
										p.BackgroundProxyString = Element.Attributes["backgroundfilelocation"].Value;
									}
								}
								break;
							case "image" :
								// If frames already exist, use them, else create new ones
								if (FrameIndex >= p.Frames.Count) {
									p.CreateFrame();
								}
								// If the entry is not a Frame, "as" yields null and the element is
								// skipped without advancing FrameIndex, so the next image element
								// targets the same slot.
								f = p.Frames[FrameIndex] as Frame;
								if (f != null) {
									// Editable control
									f.Editable = true;

									// Set frame type
									if (Element.Attributes["containertype"] != null) {
										// containertype is matched case-insensitively and unknown
										// values become Picture; when absent, the frame keeps its
										// existing type.
										switch (Element.Attributes["containertype"].Value.ToLower()) {
										case "picture" :
											f.ContainerType = Frame.ContainerTypeIndex.Picture;
											break;
										case "text" :
											f.ContainerType = Frame.ContainerTypeIndex.Text;
											break;
										default :
											f.ContainerType = Frame.ContainerTypeIndex.Picture;
											break;
										}
									}

									// Set location and size
									f.FrameRect = new Rectangle(
										XmlConvert.ToInt32(Element.Attributes["frameleft"].Value),
										XmlConvert.ToInt32(Element.Attributes["frametop"].Value),
										XmlConvert.ToInt32(Element.Attributes["framewidth"].Value),
										XmlConvert.ToInt32(Element.Attributes["frameheight"].Value));

									// Set frame border type
									f.Clip = (!f.IsText && (!f.IsPicture || f.FrameRect.Width != p.Width || f.FrameRect.Height != p.Height));
									// The four frame* attributes above are read unconditionally,
									// so a missing one throws. Clip depends on ContainerType and
									// FrameRect, so both must be set first. Text frames and
									// picture frames exactly the page size are unclipped and get
									// Bleed 2: on a 600x400 page, a 600x400 picture gives Clip
									// false, while 590x400 gives Clip true.
									if (!f.Clip) { f.Bleed = 2; }

									// Set alignment
									if (Element.Attributes["halign"] != null) {
										// Unknown halign or valign values fall back to Center; an
										// absent attribute leaves the alignment unchanged.
										switch (Element.Attributes["halign"].Value.ToLower()) {
										case "left" :
											f.HAlign = Frame.HorizontalAlignmentIndex.Left;
											break;
										case "center" :
											f.HAlign = Frame.HorizontalAlignmentIndex.Center;
											break;
										case "right" :
											f.HAlign = Frame.HorizontalAlignmentIndex.Right;
											break;
										default :
											f.HAlign = Frame.HorizontalAlignmentIndex.Center;
											break;
										}
									}
									if (Element.Attributes["valign"] != null) {
										switch (Element.Attributes["valign"].Value.ToLower()) {
										case "top" :
											f.VAlign = Frame.VerticalAlignmentIndex.Top;
											break;
										case "center" :
											f.VAlign = Frame.VerticalAlignmentIndex.Center;
											break;
										case "bottom" :
											f.VAlign = Frame.VerticalAlignmentIndex.Bottom;
											break;
										default :
											f.VAlign = Frame.VerticalAlignmentIndex.Center;
											break;
										}
									}

									// Set rotation
									if (Element.Attributes["rotation"] != null) {
										f.Rotation = XmlConvert.ToInt32(Element.Attributes["rotation"].Value);
									}

									// Text attributes are read only for text frames, so a picture
									// element's textfont and similar attributes are ignored.
									if (f.IsText) {
										// Set text attributes
										if (Element.Attributes["textfont"] != null) {
											f.TextFont = Element.Attributes["textfont"].Value;
										}
										if (Element.Attributes["textfontsize"] != null) {
											f.TextSize = (float)XmlConvert.ToDouble(Element.Attributes["textfontsize"].Value);
										}
										if (Element.Attributes["textcolor"] != null) {
											// Color.FromName does not throw on an unrecognised
											// name; it returns a colour whose ARGB components are
											// all zero.
											f.TextColor = Color.FromName(Element.Attributes["textcolor"].Value);
										}
										if (Element.Attributes["textbold"] != null) {
											f.TextBold = XmlConvert.ToBoolean(Element.Attributes["textbold"].Value);
										}
										if (Element.Attributes["textitalic"] != null) {
											f.TextItalic = XmlConvert.ToBoolean(Element.Attributes["textitalic"].Value);
										}

										// Set text
										if (Element.Attributes["sourcetext"] != null) {
											f.SourceText = Element.Attributes["sourcetext"].Value;
										}

										// Set text date
										if (Element.Attributes["othertext"] != null && !String.Equals(Element.Attributes["othertext"].Value, "")) {
											// An empty othertext is skipped because
											// XmlConvert.ToInt32 would throw on "".
											f.DateIndex = XmlConvert.ToInt32(Element.Attributes["othertext"].Value);
										}

										// Set text date format
										if (Element.Attributes["othertextformula"] != null) {
											f.DateAction = Element.Attributes["othertextformula"].Value;
										}
									}
									
									// The picture border is switched off here and no attribute
									// below switches it back on.
									if (f.IsPicture) {
										// Default to NO border
										f.ShowPictureBorder = false;
										
										// Set images
										if (Element.Attributes["masterfile"] != null) {
											// MasterFileLocation prefers masterfile and falls back
											// to filelocation, while FileLocation comes only from
											// filelocation.
											f.MasterFileLocation = Element.Attributes["masterfile"].Value;
										} else if (Element.Attributes["filelocation"] != null) {
											f.MasterFileLocation = Element.Attributes["filelocation"].Value;
										}
										if (Element.Attributes["filelocation"] != null) {
											f.FileLocation = Element.Attributes["filelocation"].Value;
										}

										// Set image bounds
										if (Element.Attributes["width"] != null && Element.Attributes["height"] != null &&
											(XmlConvert.ToInt32(Element.Attributes["width"].Value) > 0 && XmlConvert.ToInt32(Element.Attributes["height"].Value) > 0)) {
											// ImageRect is set only when width and height are both
											// positive; left and top are then required and a
											// missing one throws. A width of "0" leaves the
											// earlier ImageRect in place.
											f.ImageRect = new Rectangle(
												XmlConvert.ToInt32(Element.Attributes["left"].Value),
												XmlConvert.ToInt32(Element.Attributes["top"].Value),
												XmlConvert.ToInt32(Element.Attributes["width"].Value),
												XmlConvert.ToInt32(Element.Attributes["height"].Value));
										}

										// Set crop
										if (Element.Attributes["cropwidth"] != null && Element.Attributes["cropheight"] != null &&
											(XmlConvert.ToInt32(Element.Attributes["cropwidth"].Value) > 0 && XmlConvert.ToInt32(Element.Attributes["cropheight"].Value) > 0)) {
											// The crop rectangle follows the same rule, keyed on
											// cropwidth and cropheight; cropleft and croptop are
											// then required.
											f.CropRect = new Rectangle(
												XmlConvert.ToInt32(Element.Attributes["cropleft"].Value),
												XmlConvert.ToInt32(Element.Attributes["croptop"].Value),
												XmlConvert.ToInt32(Element.Attributes["cropwidth"].Value),
												XmlConvert.ToInt32(Element.Attributes["cropheight"].Value));
										}

										// Set attributes
										if (Element.Attributes["imageresolution"] != null) {
											// Several quality names collapse onto Normal or
											// Professional; an unknown name leaves the resolution
											// unchanged.
											switch (Element.Attributes["imageresolution"].Value.ToLower()) {
											case "good" :
											case "normal" :
												f.ImageResolution = Frame.ImageResolutionIndex.Normal;
												break;
											case "high" :
											case "fine" :
											case "superfine" :
											case "professional" :
												f.ImageResolution = Frame.ImageResolutionIndex.Professional;
												break;
											default :
												break;
											}
										}
										if (Element.Attributes["subsamplerate"] != null) {
											// Parsing with the en-US culture makes "." the decimal
											// separator whatever the user's locale is.
											f.SubsampleRate = Double.Parse(Element.Attributes["subsamplerate"].Value, new System.Globalization.CultureInfo("en-US"));
										}
										if (Element.Attributes["jpegquality"] != null) {
											f.JPEGQuality = XmlConvert.ToInt32(Element.Attributes["jpegquality"].Value);
										}
										if (Element.Attributes["renderingintent"] != null) {
											// An unknown rendering intent leaves the frame's
											// current intent unchanged.
											switch (Element.Attributes["renderingintent"].Value.ToLower()) {
											case "perceptual" :
												f.RenderingIntent = Frame.RenderingIntentIndex.Perceptual;
												break;
											case "absolute" :
												f.RenderingIntent = Frame.RenderingIntentIndex.AbsoluteColorimetric;
												break;
											case "relative" :
												f.RenderingIntent = Frame.RenderingIntentIndex.RelativeColorimetric;
												break;
											case "saturation" :
												f.RenderingIntent = Frame.RenderingIntentIndex.Saturation;
												break;
											default :
												break;
											}
										}
									}

									// Set image enhancement
									if (Element.Attributes["enhance"] != null) {
										// This applies to text frames as well. An absent attribute
										// means Enhance, while a value other than true or false
										// leaves the setting unchanged.
										switch (Element.Attributes["enhance"].Value.ToLower()) {
										case "true" :
											f.EnhanceImage = Frame.ImageEnhanceIndex.Enhance;
											break;
										case "false" :
											f.EnhanceImage = Frame.ImageEnhanceIndex.NotEnhanced;
											break;
										}
									} else {
										f.EnhanceImage = Frame.ImageEnhanceIndex.Enhance;
									}

									// Set changable flag
									if (Element.Attributes["allowchange"] != null) {
										// allowchange overrides the Editable default set above.
										// Frames left non-editable are the ones the calendar date
										// lookup scans.
										f.Editable = XmlConvert.ToBoolean(Element.Attributes["allowchange"].Value);
									}
									
									// Increment frame index
									++FrameIndex;
								}
								break;
							default :
								break;
							}

						}
					}
					// The page is added to ControlsList only after all its frames are filled, and
					// SyncPictureBoxesToFrames runs after that.
					this.ControlsList.Add(p);
					p.SyncPictureBoxesToFrames();
					break;
				default :
					break;
				}
			}

			// Set page count
			this.LoadedPageCount = PageNo;
			
			// Set calendar starting month (if not already set)
			if (this.StartMonth == 0 || this.StartYear == 0) {
				// This block runs only when a year or month is still 0. WCAL takes the year from
				// entry 0 and the month from entry 1; DCAL takes both from entry 1. Only
				// non-editable frames are examined.
				Page SpreadRight;
				
				// Set calendar starting date
				if (this.DocID == DocIDIndex.WCAL) {
					SpreadRight = this.ControlsList[0] as Page;

					// Only the exact texts "2005" and "2006" are recognised; if several frames
					// match, the last one wins, and with no match StartYear stays 0.
					if (this.StartYear == 0) {
						foreach (Frame f2 in SpreadRight.Frames) {
							if (!f2.Editable) {
								if (f2.SourceText == "2005") {
									this.StartYear = 2005;
								} else if (f2.SourceText == "2006") {
									this.StartYear = 2006;
								}
							}
						}
					}

					SpreadRight = this.ControlsList[1] as Page;

					// Month names are compared after ToLower. A fixed frame reading "March" gives
					// StartMonth 3, and a later matching frame overwrites an earlier one.
					if (this.StartMonth == 0) {
						foreach (Frame f2 in SpreadRight.Frames) {
							if (!f2.Editable) {
								switch (f2.SourceText.ToLower()) {
								case "january" :
									this.StartMonth = 1;
									break;
								case "february" :
									this.StartMonth = 2;
									break;
								case "march" :
									this.StartMonth = 3;
									break;
								case "april" :
									this.StartMonth = 4;
									break;
								case "may" :
									this.StartMonth = 5;
									break;
								case "june" :
									this.StartMonth = 6;
									break;
								case "july" :
									this.StartMonth = 7;
									break;
								case "august" :
									this.StartMonth = 8;
									break;
								case "september" :
									this.StartMonth = 9;
									break;
								case "october" :
									this.StartMonth = 10;
									break;
								case "november" :
									this.StartMonth = 11;
									break;
								case "december" :
									this.StartMonth = 12;
									break;
								default :
									break;
								}
							}
						}
					}
				}
				
				// Set calendar starting date
				if (this.DocID == DocIDIndex.DCAL) {
					// For DCAL, the second list entry supplies both the year and the month.
					SpreadRight = this.ControlsList[1] as Page;

					if (this.StartYear == 0) {
						foreach (Frame f2 in SpreadRight.Frames) {
							if (!f2.Editable) {
								if (f2.SourceText == "2005") {
									this.StartYear = 2005;
								} else if (f2.SourceText == "2006") {
									this.StartYear = 2006;
								}
							}
						}
					}

					if (this.StartMonth == 0) {
						foreach (Frame f2 in SpreadRight.Frames) {
							if (!f2.Editable) {
								switch (f2.SourceText.ToLower()) {
								case "january" :
									this.StartMonth = 1;
									break;
								case "february" :
									this.StartMonth = 2;
									break;
								case "march" :
									this.StartMonth = 3;
									break;
								case "april" :
									this.StartMonth = 4;
									break;
								case "may" :
									this.StartMonth = 5;
									break;
								case "june" :
									this.StartMonth = 6;
									break;
								case "july" :
									this.StartMonth = 7;
									break;
								case "august" :
									this.StartMonth = 8;
									break;
								case "september" :
									this.StartMonth = 9;
									break;
								case "october" :
									this.StartMonth = 10;
									break;
								case "november" :
									this.StartMonth = 11;
									break;
								case "december" :
									this.StartMonth = 12;
									break;
								default :
									break;
								}
							}
						}
					}
				}	
			}
		}


		#endregion


		#region ABW v1.x loader routine

		/// <summary>
		/// Selects the first "document" element anywhere in FM.DocumentsXML whose name attribute
		/// equals DocID.ToString(). The method sets FM.DocumentsXML to null at the end whether or
		/// not a node was found, so it works once per loaded XML document.
		/// </summary>
		internal void LoadDocument() {

			string xpath = String.Format("//document[@name='{0}']", this.DocID.ToString());
			XmlNode document = FM.DocumentsXML.DocumentElement.SelectSingleNode(xpath);

			if (document != null) {
				// The type attribute is required. A known type sets FM.DocumentType and a
				// localised window title with FM.Instance; an unknown type leaves DocumentType
				// unchanged and titles the window "Untitled".
				switch (document.Attributes["type"].Value) {
				case "album" :
					FM.DocumentType = DocumentTypeIndex.Album;
					this.Text = String.Format("{0} {1:D}", RM.GetString("album"), FM.Instance);
					break;
				case "calendar" :
					FM.DocumentType = DocumentTypeIndex.Calendar;
					this.Text = String.Format("{0} {1:D}", RM.GetString("calendar"), FM.Instance);
					break;
				case "postcard" :
					FM.DocumentType = DocumentTypeIndex.PostCard;
					this.Text = String.Format("{0} {1:D}", RM.GetString("postcard"), FM.Instance);
					break;
				case "greetingcard" :
					FM.DocumentType = DocumentTypeIndex.FoldedCard;
					this.Text = String.Format("{0} {1:D}", RM.GetString("greetingcard"), FM.Instance);
					break;
				default :
					this.Text = String.Format("Untitled {0:D}", FM.Instance);
					break;
				}

				// coverrequired and pagecount are required attributes. pagecount sets
				// LoadedPageCount and the progress bar's range, even if the number of "page" nodes
				// differs.
				this.CoverRequired = XmlConvert.ToBoolean(document.Attributes["coverrequired"].Value);
				this.LoadedPageCount = XmlConvert.ToInt32(document.Attributes["pagecount"].Value);
			
				frmProgressBar Progress = new frmProgressBar(0, this.LoadedPageCount, 1, String.Format("{0}...", RM.GetString("loading")));
			
				// The using block disposes the progress form when loading ends or throws.
				using (Progress) {
					int PageCount = 1;
					Page p;

					foreach (XmlNode xmlSpread in document.ChildNodes) {
						switch (xmlSpread.Name) {
						case "layout" :
							break;
						case "page" :
							p = new Page(this.FM);
							if (p != null) {
								p.Hide();

								// Pages are numbered from 1 in document order and kept hidden.
								// Reset is called only after LayoutID is assigned from the
								// required layout attribute.
								p.PageNo = PageCount++;
								p.LayoutID = XmlConvert.ToInt32(xmlSpread.Attributes["layout"].Value);
								p.Reset();
							
								this.ControlsList.Add(p);
												
								Progress.Next();
							}
							break;
						default :
							break;
						}
					}
				}
			}
		
			// Clear doc
			FM.DocumentsXML = null;
		}

		#endregion


		#region Spread populater

		/// <summary>
		/// Appends two hidden display pages, left then right, and sets both working pages to null,
		/// so ComposeSpread hides both sides until working pages are assigned.
		/// </summary>
		internal void InitSpreadView() {
			Page spreadLeft;
			Page spreadRight;

			spreadLeft = new Page(this.FM);
			spreadLeft.Hide();
			mWorkingLeft = null;
			this.ControlsList.Add(spreadLeft);
			spreadRight = new Page(this.FM);
			spreadRight.Hide();
			mWorkingRight = null;
			this.ControlsList.Add(spreadRight);
		}

		/// <summary>
		/// Does nothing while the form is disposing. For each side, the display page is hidden when
		/// there is no working page, recomposed only when the working page is dirty, and shown when
		/// it has a working page but is hidden. Layout is suspended around these steps so the panel
		/// lays out once, and the cursor is reset only if no step throws.
		/// </summary>
		internal void ComposeSpread() {
			if (!this.Disposing) {
				FM.Cursor = Cursors.WaitCursor;
			
				if (this.WorkingLeft == null) {
					this.SpreadLeft.Hide();
				}

				pnlSpread.SuspendLayout();
			
				// The background is refreshed after ComposePage here, whereas ComposePage(Page)
				// refreshes it before composing.
				if (this.WorkingLeft != null && this.WorkingLeft.IsDirty) {		
					this.ComposePage(this.SpreadLeft, this.WorkingLeft);
					this.SpreadLeft.UpdateBackground();
				}
			
				if (this.WorkingLeft != null && !this.SpreadLeft.Visible) {
					this.SpreadLeft.Show();
				}

				if (this.WorkingRight == null) {
					this.SpreadRight.Hide();
				}			
			
				if (this.WorkingRight != null && this.WorkingRight.IsDirty) {
					this.ComposePage(this.SpreadRight, this.WorkingRight);
					this.SpreadRight.UpdateBackground();
				}

				if (this.WorkingRight != null && !this.SpreadRight.Visible) {
					this.SpreadRight.Show();
				}

				pnlSpread.ResumeLayout();

				this.Invalidate();

				// Update the parent form menus
				FM.UpdateMenus();
			
				FM.Cursor = Cursors.Default;			
			}
		}

		/// <summary>
		/// Copies one working frame onto the display frame at index frame.ZPosition of the matching
		/// display page, so that page's Frames must hold an entry at that index. After the copy,
		/// the frame is re-parented to the display page, its image is updated, it is redrawn and
		/// the page repainted. Returns false when disposing or when the page is neither working
		/// page.
		/// </summary>
		internal bool ComposeFrame(Page page, Frame frame) {
			bool Composed = false;

			if (!this.Disposing) {
				// Transfer values
				if (this.WorkingLeft != null && page == this.WorkingLeft) {
					Frame lframe = this.SpreadLeft.Frames[frame.ZPosition] as Frame;
					lframe.CopyFrameFrom(frame);
					lframe.Parent = this.SpreadLeft;
					lframe.UpdateImage();
					lframe.DrawFrame();
					this.SpreadLeft.PaintPage();
					Composed = true;
				} else if (this.WorkingRight != null && page == this.WorkingRight) {
					Frame rframe = this.SpreadRight.Frames[frame.ZPosition] as Frame;
					rframe.CopyFrameFrom(frame);
					rframe.Parent = this.SpreadRight;
					rframe.UpdateImage();
					rframe.DrawFrame();
					this.SpreadRight.PaintPage();
					Composed = true;
				}
			}
			return Composed;
		}

		/// <summary>
		/// Maps a working page to its display page, refreshes that page's background and then calls
		/// the two-argument ComposePage. Returns true only when a match was found and the form is
		/// not disposing.
		/// </summary>
		internal bool ComposePage(Page page) {
			bool Composed = false;
			
			if (!this.Disposing) {
				// Transfer values
				if (this.WorkingLeft != null && page == this.WorkingLeft) {
					this.SpreadLeft.UpdateBackground();
					ComposePage(this.SpreadLeft, this.WorkingLeft);
					Composed = true;
				} else if (this.WorkingRight != null && page == this.WorkingRight) {
					this.SpreadRight.UpdateBackground();
					ComposePage(this.SpreadRight, this.WorkingRight);
					Composed = true;
				}
			}
			return Composed;
		}

		#endregion
	
	}
}
