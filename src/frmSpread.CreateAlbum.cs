/*
 * Serializes the open document into an XML file: a root element with document attributes, an
 * optional cover element, then one page element per page holding its background and frames, with
 * text as galley, paragraph, line and run elements and pictures as image elements. In upload or
 * offline-order mode it also renders each picture to a JPEG in TempPath through SendImage.
 * Afterwards it either posts the XML and queries the order server, or packages TempPath onto the
 * desktop. ErrorFlag gathers every failure and progress.Abort stops image sending and the later
 * stages. On success the temp XML replaces FilePath, keeping a "-old" copy only until the move is
 * done.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
namespace MimeVia
{
    internal partial class frmSpread : Form
    {
        /// <summary>
        /// Returns true only when ErrorFlag is still false at the end; it returns false early when
        /// an abort is found after a picture is sent. Three modes are chosen by form state: a local
        /// save (Uploading and OfflineOrder both false), an upload (Uploading) and an offline order
        /// (OfflineOrder). Many attributes and branches differ by mode, so a change to one branch
        /// usually needs its counterpart checked. Pages, each Page and each Frame are locked with
        /// Monitor while they are written, so another thread touching them waits until the save
        /// reaches that point.
        /// </summary>
        private bool CreateAlbum()
        {
            // Counts the images that SendImage reported as sent; compared with imageCount after
            // the XML is finished to detect images that were not sent.
            int fileID = 0;
            var ErrorFlag = false;
            // Incremented for every page in Pages, including the album page that is skipped, so it
            // equals Pages.Count after the loop; the card and page-count checks compare against
            // this value.
            var pageIndex = 0;
            var Message = "";
            // Receives the file names of the JPEGs staged in TempPath, in send order, and is
            // handed to SaveUploadXmlPages for extra card passes. Its length, PictureSpaceInAlbum,
            // limits how many staged names one run can record.
            var fileList = new string[FM.BrowseView.PictureSpaceInAlbum];
            var fileIndex = 0;
            var pageNo = 0;
            var frameIndex = 0;
            var statusMessage = "";
            // Clears the selected frame before writing, so no frame is marked selected while the
            // pages are read.
            SelectedPage.SelectedFrameIndex = -1;
            // Called with only the base name of FilePath, before any file or folder is touched;
            // for example "C:\Docs\trip.abc" passes "trip".
            FM.ConvertEditFiles(Path.GetFileNameWithoutExtension(FilePath));
            // Number of Next calls made outside the page loop: two before the loop (upload/offline
            // only) and one after the root closes. Each written page adds one more. For an album
            // of 10 pages the first is skipped, so an upload makes 2 + 9 + 1 = 12 steps against
            // Pages.Count + 3 = 13.
            var progressMax = 3;
            var imageCount = 0;
            var imgHeight = 0;
            var imgWidth = 0;
            // The using block disposes the progress form on every exit, including the early return
            // in the abort branch. The form is created in all modes, because Next and Abort are
            // read later even when it is never shown.
            using (var progress = new frmUploadProgress(FM, 0, Pages.Count + progressMax, 1, statusMessage, OfflineOrder))
            {
                // Only upload and offline-order runs show the form; a local save leaves it hidden
                // while still calling Next and reading Abort.
                if (Uploading || OfflineOrder)
                {
                    mActiveProgress = progress;
                    progress.BringToFront();
                    if (Uploading)
                    {
                        progress.UploadInformationText = RM.GetString("uploadstaketime");
                        // ShowDialog blocks here until the user closes the dialog. Only afterwards
                        // is OkToUpload read, and only when it is set is the same form reopened
                        // modelessly to show progress.
                        progress.ShowDialog();
                        progress.ProgressLabel = "" + RM.GetString("uploading") + "...";
                        if (progress.OkToUpload)
                        {
                            progress.Show();
                        }
                    }
                    else if (OfflineOrder)
                    {
                        // An offline order skips the modal step and shows progress immediately,
                        // with the document's base name appended to the information text.
                        progress.UploadInformationText = RM.GetString("burnfilestocd") + " " + Path.GetFileNameWithoutExtension(FilePath);
                        progress.ProgressLabel = "" + RM.GetString("saving") + "...";
                        progress.Show();
                    }

                    progress.BringToFront();
                }

                // Staging folder is emptied by a recursive delete so that JPEGs and copies from an
                // earlier run cannot be picked up. DoEvents lets the UI repaint before the delete
                // runs.
                if (Directory.Exists(TempPath))
                {
                    Application.DoEvents();
                    var tempDirInfo = new DirectoryInfo(TempPath);
                    tempDirInfo.Delete(true);
                }

                // Recreated empty; SendImage output, the upload copy of the XML and the offline
                // package all go into this folder.
                Directory.CreateDirectory(TempPath);
                // GetTempFileName creates a uniquely named, zero-byte file and returns its path.
                // The writer overwrites it. Passing a null encoding makes XmlTextWriter write
                // UTF-8 and leave the encoding out of the XML declaration.
                var tempXmlFile = Path.GetTempFileName();
                var objXmlTextWriter = new XmlTextWriter(tempXmlFile, null);
                try
                {
                    // A writable clone of the user's number format is needed because CurrentInfo
                    // can be read-only. The overrides below make numeric attributes independent of
                    // the user's locale: point decimal separator, no grouping, plain minus sign.
                    var numberInfo = NumberFormatInfo.CurrentInfo.Clone() as NumberFormatInfo;
                    numberInfo.CurrencyDecimalDigits = 2;
                    numberInfo.CurrencyDecimalSeparator = ".";
                    numberInfo.CurrencyGroupSeparator = "";
                    numberInfo.CurrencyNegativePattern = 1;
                    numberInfo.CurrencyPositivePattern = 0;
                    numberInfo.CurrencySymbol = "";
                    // With these symbols a NaN prints as "0", positive infinity prints as "0" and
                    // negative infinity prints as an empty string, so non-finite values never
                    // reach the file as words.
                    numberInfo.NaNSymbol = "0";
                    numberInfo.NegativeInfinitySymbol = "";
                    numberInfo.NegativeSign = "-";
                    // "{0:F}" uses NumberDecimalDigits, so every numeric attribute written with
                    // numberInfo has six decimals. For example 0.3 becomes "0.300000" and -1.5
                    // becomes "-1.500000". The currency and percent settings have no effect on the
                    // "F" format used here.
                    numberInfo.NumberDecimalDigits = 6;
                    numberInfo.NumberDecimalSeparator = ".";
                    numberInfo.NumberGroupSeparator = "";
                    numberInfo.NumberNegativePattern = 1;
                    numberInfo.PercentDecimalDigits = 3;
                    numberInfo.PercentDecimalSeparator = ".";
                    numberInfo.PercentGroupSeparator = "";
                    numberInfo.PercentNegativePattern = 1;
                    numberInfo.PercentPositivePattern = 1;
                    numberInfo.PercentSymbol = "";
                    numberInfo.PerMilleSymbol = "";
                    numberInfo.PositiveInfinitySymbol = "0";
                    // An empty group separator and an empty positive sign mean that 1234.5 is
                    // written as "1234.500000", not "1,234.50" or "+1234.5".
                    numberInfo.PositiveSign = "";
                    // Three-space indentation; WriteStartDocument must come before the first
                    // element, and WriteEndDocument after the root closes below.
                    objXmlTextWriter.Formatting = Formatting.Indented;
                    objXmlTextWriter.Indentation = 3;
                    objXmlTextWriter.Namespaces = true;
                    objXmlTextWriter.WriteStartDocument();
                    // Root element. Every element written afterwards nests inside it until the
                    // matching WriteEndElement after the card checks.
                    objXmlTextWriter.WriteStartElement("mimevia", "");
                    objXmlTextWriter.WriteAttributeString("build", BuildID.ToString());
                    // "{0:D}" formats DocID as a plain decimal integer, and does the same if DocID
                    // is an enum value; the same format is used for the other integer and enum
                    // attributes.
                    objXmlTextWriter.WriteAttributeString("type", string.Format("{0:D}", DocID));
                    // Written with numberInfo, so it has six decimals and a point separator
                    // regardless of the user's culture.
                    objXmlTextWriter.WriteAttributeString("measure", string.Format(numberInfo, "{0:F}", (object)PFLToPointMultiplier));
                    // When FM.GUID is null the literal text "{0}" is written, so the attribute is
                    // always present.
                    objXmlTextWriter.WriteAttributeString("guid", FM.GUID != null ? FM.GUID : "{0}");
                    // The start year, month and weekday are written only for calendars. Other
                    // document types omit them.
                    if (IsCalendar)
                    {
                        objXmlTextWriter.WriteAttributeString("startyear", string.Format("{0:D}", StartYear));
                        objXmlTextWriter.WriteAttributeString("startmonth", string.Format("{0:D}", StartMonth));
                        objXmlTextWriter.WriteAttributeString("startweekday", string.Format("{0:D}", StartWeekday));
                    }

                    // First of the two fixed progress steps, taken only when the form is visible.
                    if (Uploading || OfflineOrder)
                    {
                        progress.Next();
                    }

                    // The cover size becomes the reference size that every page must match in the
                    // loop below.
                    if (FM.BrowseView.CoverPage != null)
                    {
                        // imgWidth and imgHeight are still 0 here, so both tests pass and the
                        // cover's size is taken. If the cover's width or height is itself 0, the
                        // first page sets that reference instead.
                        if (imgWidth == 0)
                        {
                            imgWidth = FM.BrowseView.CoverPage.Width;
                        }

                        if (imgHeight == 0)
                        {
                            imgHeight = FM.BrowseView.CoverPage.Height;
                        }

                        objXmlTextWriter.WriteStartElement("cover", "");
                        objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", FM.BrowseView.CoverPage.Width));
                        objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", FM.BrowseView.CoverPage.Height));
                        objXmlTextWriter.WriteAttributeString("encoding", CharSetName(CoverLine1Encoding));
                        // Without a background file location the cover element keeps only its
                        // width, height and encoding. The label, binding, finishes and coverlines
                        // are written only inside this block.
                        if (FM.BrowseView.CoverPage.HasBackgroundFileLocation)
                        {
                            objXmlTextWriter.WriteAttributeString("name", CoverLabel);
                            objXmlTextWriter.WriteAttributeString("font", CoverFont);
                            // Maps BindingIndex to its attribute text. A value not listed in these
                            // six cases writes no binding attribute, and the same holds for the
                            // foil and corners switches below.
                            switch (CoverBinding)
                            {
                                case BindingIndex.Clamp:
                                    {
                                        objXmlTextWriter.WriteAttributeString("binding", "Clamp");
                                        break;
                                    }

                                case BindingIndex.WireO:
                                    {
                                        objXmlTextWriter.WriteAttributeString("binding", "WireO");
                                        break;
                                    }

                                case BindingIndex.Perfect:
                                    {
                                        objXmlTextWriter.WriteAttributeString("binding", "Perfect");
                                        break;
                                    }

                                case BindingIndex.Case:
                                    {
                                        objXmlTextWriter.WriteAttributeString("binding", "Case");
                                        break;
                                    }

                                case BindingIndex.Jacket:
                                    {
                                        objXmlTextWriter.WriteAttributeString("binding", "Jacket");
                                        break;
                                    }

                                case BindingIndex.Special:
                                    {
                                        objXmlTextWriter.WriteAttributeString("binding", "Special");
                                        break;
                                    }
                            }

                            objXmlTextWriter.WriteAttributeString("manifestname", CoverManifestName);
                            // Foil choice; only Gold, Silver and None produce an attribute.
                            switch (CoverFoil)
                            {
                                case CoverFoilIndex.Gold:
                                    {
                                        objXmlTextWriter.WriteAttributeString("foil", "Gold");
                                        break;
                                    }

                                case CoverFoilIndex.Silver:
                                    {
                                        objXmlTextWriter.WriteAttributeString("foil", "Silver");
                                        break;
                                    }

                                case CoverFoilIndex.None:
                                    {
                                        objXmlTextWriter.WriteAttributeString("foil", "None");
                                        break;
                                    }
                            }

                            // Corner choice; the five listed values are the only ones that produce
                            // an attribute.
                            switch (CoverCorners)
                            {
                                case CoverCornersIndex.RoundGold:
                                    {
                                        objXmlTextWriter.WriteAttributeString("corners", "RoundGold");
                                        break;
                                    }

                                case CoverCornersIndex.RoundSilver:
                                    {
                                        objXmlTextWriter.WriteAttributeString("corners", "RoundSilver");
                                        break;
                                    }

                                case CoverCornersIndex.SquareGold:
                                    {
                                        objXmlTextWriter.WriteAttributeString("corners", "SquareGold");
                                        break;
                                    }

                                case CoverCornersIndex.SquareSilver:
                                    {
                                        objXmlTextWriter.WriteAttributeString("corners", "SquareSilver");
                                        break;
                                    }

                                case CoverCornersIndex.None:
                                    {
                                        objXmlTextWriter.WriteAttributeString("corners", "None");
                                        break;
                                    }
                            }

                            // Written as "1" or "0", not "true" or "false" as most other boolean
                            // attributes in this file are.
                            if (PaperBetweenPages)
                            {
                                objXmlTextWriter.WriteAttributeString("paper", "1");
                            }
                            else
                            {
                                objXmlTextWriter.WriteAttributeString("paper", "0");
                            }

                            objXmlTextWriter.WriteAttributeString("proxy", CoverProxy);
                            // The Cover 1 and Cover 2 coverline elements are written whenever this
                            // block runs. Encoding and text are added only when the line is
                            // non-empty, so an empty line still yields an element carrying just
                            // its location.
                            objXmlTextWriter.WriteStartElement("coverline", "");
                            objXmlTextWriter.WriteAttributeString("location", "Cover 1");
                            if (mCoverLine1.Length > 0)
                            {
                                objXmlTextWriter.WriteAttributeString("encoding", CharSetName(CoverLine1Encoding));
                                objXmlTextWriter.WriteString(CoverLine1);
                            }

                            objXmlTextWriter.WriteEndElement();
                            objXmlTextWriter.WriteStartElement("coverline", "");
                            objXmlTextWriter.WriteAttributeString("location", "Cover 2");
                            if (CoverLine2.Length > 0)
                            {
                                objXmlTextWriter.WriteAttributeString("encoding", CharSetName(CoverLine2Encoding));
                                objXmlTextWriter.WriteString(CoverLine2);
                            }

                            objXmlTextWriter.WriteEndElement();
                            // Spine and Edition coverlines exist only when FM.CoverHasSpine
                            // reports a spine for the chosen binding; otherwise the cover has two
                            // coverlines.
                            if (FM.CoverHasSpine(CoverBinding))
                            {
                                objXmlTextWriter.WriteStartElement("coverline", "");
                                objXmlTextWriter.WriteAttributeString("location", "Spine");
                                if (SpineLine.Length > 0)
                                {
                                    objXmlTextWriter.WriteAttributeString("encoding", CharSetName(SpineLineEncoding));
                                    objXmlTextWriter.WriteString(SpineLine);
                                }

                                objXmlTextWriter.WriteEndElement();
                                objXmlTextWriter.WriteStartElement("coverline", "");
                                objXmlTextWriter.WriteAttributeString("location", "Edition");
                                if (SpineEdition.Length > 0)
                                {
                                    objXmlTextWriter.WriteAttributeString("encoding", CharSetName(SpineEditionEncoding));
                                    objXmlTextWriter.WriteString(SpineEdition);
                                }

                                objXmlTextWriter.WriteEndElement();
                            }
                        }

                        // Closes the cover element opened above, whether or not the detailed block
                        // ran.
                        objXmlTextWriter.WriteEndElement();
                    }

                    // Second fixed progress step, after the cover, before any page is written.
                    if (Uploading || OfflineOrder)
                    {
                        progress.Next();
                    }

                    // The lock on Pages is held for the whole loop, including image sending,
                    // message boxes and the abort branch. The lock statement releases it on the
                    // early return too.
                    lock (Pages)
                    {
                        foreach (Page pageWindow in Pages)
                        {
                            // Counted before the album skip below, so a skipped page still adds to
                            // pageIndex; the checked block throws OverflowException instead of
                            // wrapping.
                            pageIndex = checked(pageIndex + 1);
                            // This page lock must be released on each way out of an iteration: the
                            // album skip, the abort branch inside the frame loop, and the normal
                            // end of the page.
                            Monitor.Enter(pageWindow);
                            pageWindow.ForceDirty(false);
                            pageNo = pageWindow.PageNo;
                            if (IsAlbum)
                            {
                                // Album pages are numbered one lower than PageNo, and the page
                                // that lands on 0 is not written. PageNo 1 is skipped with no
                                // progress step; PageNo 2 is written as number 1. Its lock is
                                // released before continue, because the normal release at the end
                                // is bypassed.
                                pageNo = checked(pageNo - 1);
                                if (pageNo == 0)
                                {
                                    Monitor.Exit(pageWindow);
                                    continue;
                                }
                            }

                            // Each page must match the reference size. A mismatch always sets
                            // ErrorFlag but still writes the page. In upload or offline mode the
                            // first problem also shows a message and sets Abort; the Abort test
                            // keeps later problems from showing more messages.
                            if (imgWidth == 0)
                            {
                                imgWidth = pageWindow.Width;
                            }
                            else if (imgWidth != pageWindow.Width)
                            {
                                // Example: a cover of 800 by 600 and a page of 800 by 610 pass the
                                // width test and fail the height test, so the error title ends in
                                // the height code.
                                ErrorFlag = true;
                                if (Uploading || OfflineOrder)
                                {
                                    if (!progress.Abort)
                                    {
                                        MessageBox.Show(RM.GetString("errororder"), "" + RM.GetString("error") + " fS-CA1001");
                                        progress.Abort = true;
                                    }
                                }
                            }

                            if (imgHeight == 0)
                            {
                                imgHeight = pageWindow.Height;
                            }
                            else if (imgHeight != pageWindow.Height)
                            {
                                ErrorFlag = true;
                                if (Uploading || OfflineOrder)
                                {
                                    if (!progress.Abort)
                                    {
                                        MessageBox.Show(RM.GetString("errororder"), "" + RM.GetString("error") + " fS-CA1002");
                                        progress.Abort = true;
                                    }
                                }
                            }

                            // Page element; pageNo here is the album-adjusted number, not PageNo
                            // itself.
                            objXmlTextWriter.WriteStartElement("page", "");
                            objXmlTextWriter.WriteAttributeString("number", string.Format("{0:D}", pageNo));
                            objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", pageWindow.Width));
                            objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", pageWindow.Height));
                            // Constant bleed, written through numberInfo as "0.300000".
                            objXmlTextWriter.WriteAttributeString("bleed", string.Format(numberInfo, "{0:F}", 0.3));
                            // Layout is omitted when LayoutID is 0 or negative.
                            if (pageWindow.LayoutID > 0)
                            {
                                objXmlTextWriter.WriteAttributeString("layout", string.Format("{0:D}", pageWindow.LayoutID));
                            }

                            objXmlTextWriter.WriteAttributeString("editable", pageWindow.Editable ? "true" : "false");
                            // A background element is written when the page has a background file,
                            // or in a local save in any case. The non-short-circuit | gives the
                            // same result as || here.
                            if (pageWindow.HasBackgroundFileLocation || !(Uploading | OfflineOrder))
                            {
                                objXmlTextWriter.WriteStartElement("background", "");
                                objXmlTextWriter.WriteAttributeString("luminance", string.Format(numberInfo, "{0:F}", pageWindow.BackgroundLuminance));
                                objXmlTextWriter.WriteAttributeString("proxy", pageWindow.BackgroundProxyString);
                                // In a local save a non-white background colour is stored as its
                                // ARGB integer in an RGB colour space. Fully opaque colours have
                                // the top bit set, so they print negative: opaque red 0xFFFF0000
                                // is written as -65536.
                                if (!(Uploading | OfflineOrder))
                                {
                                    if (pageWindow.BackgroundColor != Color.White.ToArgb())
                                    {
                                        objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.RGB));
                                        objXmlTextWriter.WriteAttributeString("fillcolor", string.Format("{0:D}", pageWindow.BackgroundColor));
                                    }

                                    // For albums with background saving on, the page's background
                                    // image is written as a BMP, embedded by AddImageNode, then
                                    // deleted.
                                    if (IsAlbum & mSaveBackgroundInABM)
                                    {
                                        // Path.GetTempPath ends in a directory separator, so the
                                        // name joins directly; the page with PageNo 3 uses
                                        // "bk_3.bmp".
                                        string filename = $"{Path.GetTempPath()}bk_{pageWindow.PageNo}.bmp";
                                        pageWindow.BackgroundImage.Save(filename, ImageFormat.Bmp);
                                        if (File.Exists(filename))
                                        {
                                            AddImageNode(objXmlTextWriter, filename);
                                            Application.DoEvents();
                                            // The attributes are reset to Normal so that a
                                            // read-only flag cannot make the delete fail.
                                            File.SetAttributes(filename, FileAttributes.Normal);
                                            File.Delete(filename);
                                        }
                                    }
                                }

                                objXmlTextWriter.WriteEndElement();
                            }
                            else if (Uploading || OfflineOrder)
                            {
                                if (pageWindow.BackgroundColor != Color.White.ToArgb())
                                {
                                    AddPageBackgroundPath(numberInfo, objXmlTextWriter, pageWindow);
                                }
                            }

                            // The frame loop writes frames in their order in the Frames list,
                            // which sets their order in the XML.
                            for (frameIndex = 0; frameIndex < pageWindow.Frames.Count; frameIndex += 1)
                            {
                                var frame = pageWindow.Frames[frameIndex] as Frame;
                                // A frame is skipped only when both its width and its height are
                                // zero. A frame with one zero side is still written.
                                if (frame.Width != 0 || frame.Height != 0)
                                {
                                    // Frame lock; it is released after the frame element closes or
                                    // in the abort branch, which also releases the page lock.
                                    Monitor.Enter(frame);
                                    objXmlTextWriter.WriteStartElement("frame", "");
                                    // type only distinguishes picture from text. Later blocks test
                                    // IsPicture and IsText separately, so a frame that is neither
                                    // gets only the shared attributes.
                                    objXmlTextWriter.WriteAttributeString("type", frame.IsPicture ? "picture" : "text");
                                    objXmlTextWriter.WriteAttributeString("editable", frame.Editable ? "true" : "false");
                                    objXmlTextWriter.WriteAttributeString("left", $"{frame.FrameRect.Left:D}");
                                    objXmlTextWriter.WriteAttributeString("top", $"{frame.FrameRect.Top:D}");
                                    objXmlTextWriter.WriteAttributeString("width", $"{frame.FrameRect.Width:D}");
                                    objXmlTextWriter.WriteAttributeString("height", $"{frame.FrameRect.Height:D}");
                                    objXmlTextWriter.WriteAttributeString("clip", frame.Clip ? "true" : "false");
                                    objXmlTextWriter.WriteAttributeString("bleed", string.Format(numberInfo, "{0:F}", frame.Bleed));
                                    // The crop enum's name is written in lower case;
                                    // RoundedCorners becomes "roundedcorners".
                                    objXmlTextWriter.WriteAttributeString("bic", frame.BuiltInCrop.ToString().ToLower());
                                    objXmlTextWriter.WriteAttributeString("move", frame.Moveable ? "true" : "false");
                                    // Grouping attributes appear only for group types above None;
                                    // both are written as integers.
                                    if (frame.GroupType > Frame.GroupTypeIndex.None)
                                    {
                                        objXmlTextWriter.WriteAttributeString("grouptype", string.Format("{0:D}", frame.GroupType));
                                        objXmlTextWriter.WriteAttributeString("groupid", string.Format("{0:D}", frame.GroupID));
                                    }

                                    // A split frame is compared by reference with its own halves,
                                    // so a frame that is neither half gets no split attribute.
                                    if (frame.IsSplit)
                                    {
                                        if (frame == frame.LeftHalf)
                                        {
                                            objXmlTextWriter.WriteAttributeString("split", "left");
                                        }

                                        if (frame == frame.RightHalf)
                                        {
                                            objXmlTextWriter.WriteAttributeString("split", "right");
                                        }
                                    }

                                    objXmlTextWriter.WriteAttributeString("fill", frame.Fill ? "true" : "false");
                                    // Color.Name is the known-colour name for named colours and a
                                    // hex ARGB string otherwise. Only the 16 names in this switch
                                    // produce fill attributes. Any other colour, including a
                                    // custom one, leaves both fillcolor and fillcolorspace out.
                                    string colorName = frame.FillColor.Name;
                                    switch (colorName)
                                    {
                                        // Most named colours map to a fixed four-value string,
                                        // while White, LightGray and Black map to a single value;
                                        // the space attribute is always taken from FillColorSpace,
                                        // not from the table.
                                        case "Maroon":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.30 1.00 0.79 0.36");
                                                break;
                                            }

                                        case "Green":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "1.00 0.00 1.00 0.00");
                                                break;
                                            }

                                        case "Olive":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.64 0.40 1.00 0.27");
                                                break;
                                            }

                                        case "Navy":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "1.00 0.97 0.23 0.30");
                                                break;
                                            }

                                        case "Purple":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.55 1.00 0.30 0.15");
                                                break;
                                            }

                                        case "Teal":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.87 0.41 0.49 0.16");
                                                break;
                                            }

                                        case "Gray":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.05 0.00 0.00 0.20");
                                                break;
                                            }

                                        case "Red":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.00 1.00 1.00 0.00");
                                                break;
                                            }

                                        case "Lime":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.65 0.00 0.90 0.00");
                                                break;
                                            }

                                        case "Yellow":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.00 0.00 1.00 0.00");
                                                break;
                                            }

                                        case "Blue":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "1.00 1.00 0.00 0.00");
                                                break;
                                            }

                                        case "Fuchsia":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.05 0.75 0.10 0.00");
                                                break;
                                            }

                                        case "Aqua":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.80 0.00 0.10 0.00");
                                                break;
                                            }

                                        case "White":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "1.00");
                                                break;
                                            }

                                        case "LightGray":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.80");
                                                break;
                                            }

                                        case "Black":
                                            {
                                                objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", frame.FillColorSpace));
                                                objXmlTextWriter.WriteAttributeString("fillcolor", "0.00");
                                                break;
                                            }
                                    }

                                    // Stroke flag and width; the width goes through numberInfo, so
                                    // 2 becomes "2.000000".
                                    objXmlTextWriter.WriteAttributeString("stroke", frame.Stroke ? "true" : "false");
                                    objXmlTextWriter.WriteAttributeString("strokewidth", string.Format(numberInfo, "{0:F}", frame.StrokeWidth));
                                    // Same 16-name table as the fill colours, applied to
                                    // StrokeColor; unmatched colours omit both stroke colour
                                    // attributes.
                                    colorName = frame.StrokeColor.Name;
                                    switch (colorName)
                                    {
                                        case "Maroon":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.30 1.00 0.79 0.36");
                                                break;
                                            }

                                        case "Green":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "1.00 0.00 1.00 0.00");
                                                break;
                                            }

                                        case "Olive":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.64 0.40 1.00 0.27");
                                                break;
                                            }

                                        case "Navy":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "1.00 0.97 0.23 0.30");
                                                break;
                                            }

                                        case "Purple":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.55 1.00 0.30 0.15");
                                                break;
                                            }

                                        case "Teal":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.87 0.41 0.49 0.16");
                                                break;
                                            }

                                        case "Gray":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.05 0.00 0.00 0.20");
                                                break;
                                            }

                                        case "Red":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.00 1.00 1.00 0.00");
                                                break;
                                            }

                                        case "Lime":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.65 0.00 0.90 0.00");
                                                break;
                                            }

                                        case "Yellow":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.00 0.00 1.00 0.00");
                                                break;
                                            }

                                        case "Blue":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "1.00 1.00 0.00 0.00");
                                                break;
                                            }

                                        case "Fuchsia":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.05 0.75 0.10 0.00");
                                                break;
                                            }

                                        case "Aqua":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.80 0.00 0.10 0.00");
                                                break;
                                            }

                                        case "White":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "1.00");
                                                break;
                                            }

                                        case "LightGray":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.80");
                                                break;
                                            }

                                        case "Black":
                                            {
                                                objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", frame.StrokeColorSpace));
                                                objXmlTextWriter.WriteAttributeString("strokecolor", "0.00");
                                                break;
                                            }
                                    }

                                    // Opens the clipping wrappers for the frame content. An
                                    // optional border object holding a path is opened and closed
                                    // at once. Then a clip object and its path are opened and left
                                    // open around the content object. The closing switch after the
                                    // content must close exactly what was opened here, case by
                                    // case.
                                    switch (frame.BuiltInCrop)
                                    {
                                        case BuiltInCropIndex.None:
                                            {
                                                // With no crop shape, wrappers are written only for
                                                // frames that have a file location; the closing
                                                // switch repeats this test.
                                                if (frame.HasFileLocation)
                                                {
                                                    // The border or edge object covers the full frame
                                                    // from its own origin and is closed at once, so it
                                                    // sits before the clip object.
                                                    if (frame.ShowPictureBorder || frame.ShowPictureEdge)
                                                    {
                                                        objXmlTextWriter.WriteStartElement("object", "");
                                                        objXmlTextWriter.WriteAttributeString("left", "0");
                                                        objXmlTextWriter.WriteAttributeString("top", "0");
                                                        objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                        objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                        objXmlTextWriter.WriteStartElement("path", "");
                                                        objXmlTextWriter.WriteAttributeString("clip", "true");
                                                        // A picture border is drawn as a fill of "1.00" in
                                                        // the K colour space.
                                                        if (frame.ShowPictureBorder)
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("fill", "true");
                                                            objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                            objXmlTextWriter.WriteAttributeString("fillcolor", "1.00");
                                                        }

                                                        // A picture edge is a stroke of width 1, which
                                                        // numberInfo writes as "1.000000", with colour
                                                        // "0.5".
                                                        if (frame.ShowPictureEdge)
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("stroke", "true");
                                                            objXmlTextWriter.WriteAttributeString("strokewidth", string.Format(numberInfo, "{0:F}", 1));
                                                            objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                            objXmlTextWriter.WriteAttributeString("strokecolor", "0.5");
                                                        }

                                                        // The outer path is not inset (0.0), so it traces
                                                        // the frame outline.
                                                        AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                        objXmlTextWriter.WriteEndElement();
                                                        objXmlTextWriter.WriteEndElement();
                                                    }

                                                    // Clip object and path left open here; the content
                                                    // object below is written inside them.
                                                    objXmlTextWriter.WriteStartElement("object", "");
                                                    objXmlTextWriter.WriteAttributeString("left", "0");
                                                    objXmlTextWriter.WriteAttributeString("top", "0");
                                                    objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                    objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                    objXmlTextWriter.WriteStartElement("path", "");
                                                    objXmlTextWriter.WriteAttributeString("clip", "true");
                                                    // The clip path is inset by the border width when a
                                                    // border is shown, otherwise by the edge width,
                                                    // otherwise not at all; the border takes precedence
                                                    // when both are on. Both widths are divided by
                                                    // PFLToMMMultiplier before use.
                                                    if (frame.ShowPictureBorder)
                                                    {
                                                        AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
                                                    }
                                                    else if (frame.ShowPictureEdge)
                                                    {
                                                        AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
                                                    }
                                                    else
                                                    {
                                                        AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                    }
                                                }

                                                break;
                                            }

                                        // Rectangle crops open wrappers whether or not the frame
                                        // has a file location, so text frames with this crop are
                                        // wrapped as well.
                                        case BuiltInCropIndex.Rectangle:
                                            {
                                                if (frame.ShowPictureBorder || frame.ShowPictureEdge)
                                                {
                                                    objXmlTextWriter.WriteStartElement("object", "");
                                                    objXmlTextWriter.WriteAttributeString("left", "0");
                                                    objXmlTextWriter.WriteAttributeString("top", "0");
                                                    objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                    objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                    objXmlTextWriter.WriteStartElement("path", "");
                                                    objXmlTextWriter.WriteAttributeString("clip", "true");
                                                    if (frame.ShowPictureBorder)
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("fill", "true");
                                                        objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                        objXmlTextWriter.WriteAttributeString("fillcolor", "1.00");
                                                    }

                                                    if (frame.ShowPictureEdge)
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("stroke", "true");
                                                        objXmlTextWriter.WriteAttributeString("strokewidth", string.Format(numberInfo, "{0:F}", 1));
                                                        objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                        objXmlTextWriter.WriteAttributeString("strokecolor", "0.5");
                                                    }

                                                    AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                    objXmlTextWriter.WriteEndElement();
                                                    objXmlTextWriter.WriteEndElement();
                                                }

                                                objXmlTextWriter.WriteStartElement("object", "");
                                                objXmlTextWriter.WriteAttributeString("left", "0");
                                                objXmlTextWriter.WriteAttributeString("top", "0");
                                                objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                objXmlTextWriter.WriteStartElement("path", "");
                                                objXmlTextWriter.WriteAttributeString("clip", "true");
                                                if (frame.ShowPictureBorder)
                                                {
                                                    AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
                                                }
                                                else if (frame.ShowPictureEdge)
                                                {
                                                    AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
                                                }
                                                else
                                                {
                                                    AddRectanglePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                }

                                                break;
                                            }

                                        // Same layout as the rectangle case, but the path is built
                                        // by AddRoundedRectanglePathNode.
                                        case BuiltInCropIndex.RoundedCorners:
                                            {
                                                if (frame.ShowPictureBorder || frame.ShowPictureEdge)
                                                {
                                                    objXmlTextWriter.WriteStartElement("object", "");
                                                    objXmlTextWriter.WriteAttributeString("left", "0");
                                                    objXmlTextWriter.WriteAttributeString("top", "0");
                                                    objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                    objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                    objXmlTextWriter.WriteStartElement("path", "");
                                                    objXmlTextWriter.WriteAttributeString("clip", "true");
                                                    if (frame.ShowPictureBorder)
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("fill", "true");
                                                        objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                        objXmlTextWriter.WriteAttributeString("fillcolor", "1.00");
                                                    }

                                                    if (frame.ShowPictureEdge)
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("stroke", "true");
                                                        objXmlTextWriter.WriteAttributeString("strokewidth", string.Format(numberInfo, "{0:F}", 1));
                                                        objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                        objXmlTextWriter.WriteAttributeString("strokecolor", "0.5");
                                                    }

                                                    AddRoundedRectanglePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                    objXmlTextWriter.WriteEndElement();
                                                    objXmlTextWriter.WriteEndElement();
                                                }

                                                objXmlTextWriter.WriteStartElement("object", "");
                                                objXmlTextWriter.WriteAttributeString("left", "0");
                                                objXmlTextWriter.WriteAttributeString("top", "0");
                                                objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                objXmlTextWriter.WriteStartElement("path", "");
                                                objXmlTextWriter.WriteAttributeString("clip", "true");
                                                if (frame.ShowPictureBorder)
                                                {
                                                    AddRoundedRectanglePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
                                                }
                                                else if (frame.ShowPictureEdge)
                                                {
                                                    AddRoundedRectanglePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
                                                }
                                                else
                                                {
                                                    AddRoundedRectanglePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                }

                                                break;
                                            }

                                        // Circle and Ellipse share one branch and both use
                                        // AddEllipsePathNode; the closing switch lists them
                                        // separately but closes two elements for each.
                                        case BuiltInCropIndex.Circle:
                                        case BuiltInCropIndex.Ellipse:
                                            {
                                                if (frame.ShowPictureBorder || frame.ShowPictureEdge)
                                                {
                                                    objXmlTextWriter.WriteStartElement("object", "");
                                                    objXmlTextWriter.WriteAttributeString("left", "0");
                                                    objXmlTextWriter.WriteAttributeString("top", "0");
                                                    objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                    objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                    objXmlTextWriter.WriteStartElement("path", "");
                                                    objXmlTextWriter.WriteAttributeString("clip", "true");
                                                    if (frame.ShowPictureBorder)
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("fill", "true");
                                                        objXmlTextWriter.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                        objXmlTextWriter.WriteAttributeString("fillcolor", "1.00");
                                                    }

                                                    if (frame.ShowPictureEdge)
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("stroke", "true");
                                                        objXmlTextWriter.WriteAttributeString("strokewidth", string.Format(numberInfo, "{0:F}", 1));
                                                        objXmlTextWriter.WriteAttributeString("strokecolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.K));
                                                        objXmlTextWriter.WriteAttributeString("strokecolor", "0.5");
                                                    }

                                                    AddEllipsePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                    objXmlTextWriter.WriteEndElement();
                                                    objXmlTextWriter.WriteEndElement();
                                                }

                                                objXmlTextWriter.WriteStartElement("object", "");
                                                objXmlTextWriter.WriteAttributeString("left", "0");
                                                objXmlTextWriter.WriteAttributeString("top", "0");
                                                objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                                objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                                objXmlTextWriter.WriteStartElement("path", "");
                                                objXmlTextWriter.WriteAttributeString("clip", "true");
                                                if (frame.ShowPictureBorder)
                                                {
                                                    AddEllipsePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureBorderWidth / PFLToMMMultiplier);
                                                }
                                                else if (frame.ShowPictureEdge)
                                                {
                                                    AddEllipsePathNode(numberInfo, objXmlTextWriter, frame, frame.PictureEdgeWidth / PFLToMMMultiplier);
                                                }
                                                else
                                                {
                                                    AddEllipsePathNode(numberInfo, objXmlTextWriter, frame, 0.0);
                                                }

                                                break;
                                            }
                                    }

                                    // The content object; it is opened for every written frame and
                                    // closed just before the frame element.
                                    objXmlTextWriter.WriteStartElement("object", "");
                                    if (frame.IsText)
                                    {
                                        // Text content is placed at the frame's origin and takes
                                        // the frame's full size.
                                        objXmlTextWriter.WriteAttributeString("left", string.Format("{0:D}", 0));
                                        objXmlTextWriter.WriteAttributeString("top", string.Format("{0:D}", 0));
                                        objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.FrameRect.Width));
                                        objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.FrameRect.Height));
                                    }

                                    if (frame.IsPicture)
                                    {
                                        if (frame.HasFileLocation)
                                        {
                                            // A picture with a file but a zero-width or
                                            // zero-height ImageRect has DrawFrame called before
                                            // ImageRect is read.
                                            if (frame.ImageRect.Width == 0 || frame.ImageRect.Height == 0)
                                            {
                                                frame.DrawFrame();
                                            }
                                        }

                                        objXmlTextWriter.WriteAttributeString("left", string.Format("{0:D}", frame.ImageRect.Left));
                                        objXmlTextWriter.WriteAttributeString("top", string.Format("{0:D}", frame.ImageRect.Top));
                                        objXmlTextWriter.WriteAttributeString("width", string.Format("{0:D}", frame.ImageRect.Width));
                                        objXmlTextWriter.WriteAttributeString("height", string.Format("{0:D}", frame.ImageRect.Height));
                                        // Crop attributes are written only when HasCrop is set;
                                        // they are prefixed with "c" to keep them apart from the
                                        // image rectangle.
                                        if (frame.HasCrop)
                                        {
                                            objXmlTextWriter.WriteAttributeString("cleft", string.Format("{0:D}", frame.CropRect.Left));
                                            objXmlTextWriter.WriteAttributeString("ctop", string.Format("{0:D}", frame.CropRect.Top));
                                            objXmlTextWriter.WriteAttributeString("cwidth", string.Format("{0:D}", frame.CropRect.Width));
                                            objXmlTextWriter.WriteAttributeString("cheight", string.Format("{0:D}", frame.CropRect.Height));
                                        }
                                    }

                                    // Upload and offline orders always write a rotation of "0". A
                                    // local save writes the frame's own Rotation as an integer.
                                    if (Uploading || OfflineOrder)
                                    {
                                        objXmlTextWriter.WriteAttributeString("rotation", "0");
                                    }
                                    else
                                    {
                                        objXmlTextWriter.WriteAttributeString("rotation", string.Format("{0:D}", frame.Rotation));
                                    }

                                    if (frame.IsPicture)
                                    {
                                        // Alignment and fit are written only for pictures; for
                                        // text, HAlign becomes the paragraph's justification
                                        // instead.
                                        switch (frame.HAlign)
                                        {
                                            case Frame.HorizontalAlignmentIndex.Left:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("halign", "left");
                                                    break;
                                                }

                                            case Frame.HorizontalAlignmentIndex.Center:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("halign", "center");
                                                    break;
                                                }

                                            case Frame.HorizontalAlignmentIndex.Right:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("halign", "right");
                                                    break;
                                                }
                                        }

                                        switch (frame.VAlign)
                                        {
                                            case Frame.VerticalAlignmentIndex.Top:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("valign", "top");
                                                    break;
                                                }

                                            case Frame.VerticalAlignmentIndex.Center:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("valign", "center");
                                                    break;
                                                }

                                            case Frame.VerticalAlignmentIndex.Bottom:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("valign", "bottom");
                                                    break;
                                                }
                                        }

                                        objXmlTextWriter.WriteAttributeString("fit", frame.FitFrame ? "true" : "false");
                                    }

                                    if (frame.IsText)
                                    {
                                        // Text is written as galley, then paragraph, then one line
                                        // per source line, each holding one run; the four closes
                                        // at the end of each part must match these opens.
                                        objXmlTextWriter.WriteStartElement("galley", "");
                                        objXmlTextWriter.WriteStartElement("paragraph", "");
                                        switch (frame.HAlign)
                                        {
                                            case Frame.HorizontalAlignmentIndex.Left:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("justification", "left");
                                                    break;
                                                }

                                            case Frame.HorizontalAlignmentIndex.Center:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("justification", "center");
                                                    break;
                                                }

                                            case Frame.HorizontalAlignmentIndex.Right:
                                                {
                                                    objXmlTextWriter.WriteAttributeString("justification", "right");
                                                    break;
                                                }
                                        }

                                        // Splitting on '\n' alone leaves a '\r' at the end of a
                                        // line from "\r\n" text, and Trim below removes it.
                                        // "A\r\nB" yields the lines "A" and "B". Empty text still
                                        // yields one empty line.
                                        char[] lineFeedChar = {'\n'};
                                        var lineList = frame.SourceText.Split(lineFeedChar);
                                        foreach (string sourceLine in lineList)
                                        {
                                            objXmlTextWriter.WriteStartElement("line", "");
                                            // lead is written on both the line and its run with
                                            // the same value.
                                            objXmlTextWriter.WriteAttributeString("lead", string.Format(numberInfo, "{0:F}", frame.TextLead));
                                            objXmlTextWriter.WriteStartElement("run", "");
                                            objXmlTextWriter.WriteAttributeString("encoding", CharSetName(frame.TextEncoding));
                                            objXmlTextWriter.WriteAttributeString("font", frame.TextFont);
                                            objXmlTextWriter.WriteAttributeString("bold", frame.TextBold ? "true" : "false");
                                            objXmlTextWriter.WriteAttributeString("italic", frame.TextItalic ? "true" : "false");
                                            var fontName = new StringBuilder();
                                            // Screen fonts are mapped to the names written in
                                            // psfont. A null font goes through the empty-string
                                            // case into the default branch, which appends the font
                                            // name itself; appending a null string adds nothing.
                                            switch (frame.TextFont ?? "")
                                            {
                                                case "Century Gothic":
                                                    {
                                                        fontName.Append("CenturyGothic");
                                                        break;
                                                    }

                                                case "Courier New":
                                                    {
                                                        fontName.Append("Courier");
                                                        break;
                                                    }

                                                case "Microsoft Sans Serif":
                                                    {
                                                        fontName.Append("Trebuchet");
                                                        break;
                                                    }

                                                case "Times New Roman":
                                                    {
                                                        fontName.Append("TimesNewRoman");
                                                        break;
                                                    }

                                                default:
                                                    {
                                                        fontName.Append(frame.TextFont);
                                                        break;
                                                    }
                                            }

                                            // Style suffix appended to the mapped name. "Times New
                                            // Roman" bold and italic gives
                                            // "TimesNewRoman-BoldItalic"; "Courier New" bold gives
                                            // "Courier-Bold"; "Arial" plain stays "Arial".
                                            if (frame.TextBold && frame.TextItalic)
                                            {
                                                fontName.Append("-BoldItalic");
                                            }
                                            else if (frame.TextBold)
                                            {
                                                fontName.Append("-Bold");
                                            }
                                            else if (frame.TextItalic)
                                            {
                                                fontName.Append("-Italic");
                                            }

                                            objXmlTextWriter.WriteAttributeString("psfont", fontName.ToString());
                                            objXmlTextWriter.WriteAttributeString("size", string.Format(numberInfo, "{0:F}", frame.TextSize));
                                            objXmlTextWriter.WriteAttributeString("lead", string.Format(numberInfo, "{0:F}", frame.TextLead));
                                            // Uses the same colour table as fill and stroke,
                                            // except that a default case writes "0.00" for Black
                                            // and for every unmatched colour, so a run always
                                            // carries a colour.
                                            colorName = frame.TextColor.Name;
                                            switch (colorName)
                                            {
                                                case "Maroon":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.30 1.00 0.79 0.36");
                                                        break;
                                                    }

                                                case "Green":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "1.00 0.00 1.00 0.00");
                                                        break;
                                                    }

                                                case "Olive":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.64 0.40 1.00 0.27");
                                                        break;
                                                    }

                                                case "Navy":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "1.00 0.97 0.23 0.30");
                                                        break;
                                                    }

                                                case "Purple":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.55 1.00 0.30 0.15");
                                                        break;
                                                    }

                                                case "Teal":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.87 0.41 0.49 0.16");
                                                        break;
                                                    }

                                                case "Gray":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.05 0.00 0.00 0.20");
                                                        break;
                                                    }

                                                case "Red":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.00 1.00 1.00 0.00");
                                                        break;
                                                    }

                                                case "Lime":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.65 0.00 0.90 0.00");
                                                        break;
                                                    }

                                                case "Yellow":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.00 0.00 1.00 0.00");
                                                        break;
                                                    }

                                                case "Blue":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "1.00 1.00 0.00 0.00");
                                                        break;
                                                    }

                                                case "Fuchsia":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.05 0.75 0.10 0.00");
                                                        break;
                                                    }

                                                case "Aqua":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.80 0.00 0.10 0.00");
                                                        break;
                                                    }

                                                case "White":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "1.00");
                                                        break;
                                                    }

                                                case "LightGray":
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.80");
                                                        break;
                                                    }

                                                default:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("colorspace", string.Format("{0:D}", frame.TextColorSpace));
                                                        objXmlTextWriter.WriteAttributeString("color", "0.00");
                                                        break;
                                                    }
                                            }

                                            // Date attributes are always written; the padding
                                            // below depends on DateIndex.
                                            objXmlTextWriter.WriteAttributeString("dateindex", string.Format("{0:D}", frame.DateIndex));
                                            objXmlTextWriter.WriteAttributeString("dateaction", frame.DateAction);
                                            // Leading and trailing whitespace of each source line
                                            // is removed before writing.
                                            string xmlLine = sourceLine.Trim();
                                            if (Uploading || OfflineOrder)
                                            {
                                                // In upload or offline mode, a frame that is not
                                                // editable and has a positive DateIndex gets one
                                                // space on its aligned side. A left-aligned "Jan"
                                                // becomes " Jan" and a right-aligned one "Jan ";
                                                // centred lines are unchanged.
                                                if (!(frame.Editable || frame.DateIndex <= 0))
                                                {
                                                    if (frame.HAlign == Frame.HorizontalAlignmentIndex.Left)
                                                    {
                                                        xmlLine = " " + xmlLine;
                                                    }
                                                    else if (frame.HAlign == Frame.HorizontalAlignmentIndex.Right)
                                                    {
                                                        xmlLine = xmlLine + " ";
                                                    }
                                                }
                                            }

                                            // The trimmed, possibly padded line is written as the
                                            // run's text content.
                                            char[] xmlLineArray = xmlLine.ToCharArray(0, xmlLine.Length);
                                            objXmlTextWriter.WriteChars(xmlLineArray, 0, xmlLineArray.Length);
                                            // Closes the run, then the line; the two closes after
                                            // the loop end the paragraph and then the galley.
                                            objXmlTextWriter.WriteEndElement();
                                            objXmlTextWriter.WriteEndElement();
                                        }

                                        objXmlTextWriter.WriteEndElement();
                                        objXmlTextWriter.WriteEndElement();
                                    }
                                    else if (frame.IsPicture)
                                    {
                                        if (frame.HasFileLocation)
                                        {
                                            // Image element for a picture with a file. Border
                                            // flags, width and colour name are always written;
                                            // bordercolor uses Color.Name, so a custom colour
                                            // appears as its hex ARGB string.
                                            objXmlTextWriter.WriteStartElement("image", "");
                                            objXmlTextWriter.WriteAttributeString("border", frame.ShowPictureBorder ? "true" : "false");
                                            objXmlTextWriter.WriteAttributeString("bordershadow", frame.ShowPictureEdge ? "true" : "false");
                                            objXmlTextWriter.WriteAttributeString("borderwidth", string.Format(numberInfo, "{0:F}", frame.PictureBorderWidth));
                                            objXmlTextWriter.WriteAttributeString("bordercolor", frame.PictureBorderColor.Name.ToString());
                                            // The master file path is kept only in a local save;
                                            // orders carry only filelocation and, further down,
                                            // the staged src name.
                                            if (!(Uploading | OfflineOrder))
                                            {
                                                objXmlTextWriter.WriteAttributeString("masterfile", frame.MasterFileLocation);
                                            }

                                            objXmlTextWriter.WriteAttributeString("filelocation", frame.FileLocation);
                                            // Resolution, rendering intent and enhance each write
                                            // an attribute only for the listed values; other
                                            // values leave the attribute out.
                                            switch (frame.ImageResolution)
                                            {
                                                case Frame.ImageResolutionIndex.Normal:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("imageresolution", "normal");
                                                        break;
                                                    }

                                                case Frame.ImageResolutionIndex.Professional:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("imageresolution", "professional");
                                                        break;
                                                    }
                                            }

                                            // Subsample rate uses numberInfo (six decimals); JPEG
                                            // quality is a plain integer.
                                            objXmlTextWriter.WriteAttributeString("subsamplerate", string.Format(numberInfo, "{0:F}", frame.SubsampleRate));
                                            objXmlTextWriter.WriteAttributeString("jpegquality", string.Format("{0:D}", frame.JPEGQuality));
                                            switch (frame.RenderingIntent)
                                            {
                                                case Frame.RenderingIntentIndex.Perceptual:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("renderingintent", "perceptual");
                                                        break;
                                                    }

                                                case Frame.RenderingIntentIndex.AbsoluteColorimetric:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("renderingintent", "absolute");
                                                        break;
                                                    }

                                                case Frame.RenderingIntentIndex.RelativeColorimetric:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("renderingintent", "relative");
                                                        break;
                                                    }

                                                case Frame.RenderingIntentIndex.Saturation:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("renderingintent", "saturation");
                                                        break;
                                                    }
                                            }

                                            switch (frame.EnhanceImage)
                                            {
                                                case Frame.ImageEnhanceIndex.Enhance:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("enhance", "true");
                                                        break;
                                                    }

                                                case Frame.ImageEnhanceIndex.NotEnhanced:
                                                    {
                                                        objXmlTextWriter.WriteAttributeString("enhance", "false");
                                                        break;
                                                    }
                                            }

                                            if (Uploading || OfflineOrder)
                                            {
                                                // The JPEG name combines TempPath with the base name
                                                // of a new system temp file plus ".jpg".
                                                // GetTempFileName creates that zero-byte file in the
                                                // system temp folder; only its name is used here.
                                                string outputFileName = $"{TempPath}{Path.DirectorySeparatorChar}{Path.GetFileNameWithoutExtension(Path.GetTempFileName())}.jpg";
                                                string oldStatusMessage = progress.ProgressLabel;
                                                statusMessage = "";
                                                if (Uploading)
                                                {
                                                    // The label shows the master file name and the page
                                                    // label out of PageCount. The status is held in the
                                                    // shared statusMessage and the old label is saved so
                                                    // it can be restored after the send.
                                                    statusMessage = $"{RM.GetString("uploading")}... {Path.GetFileName(frame.MasterFileLocation)} [{pageWindow.PageLabel} {RM.GetString("of")} {PageCount:D}]";
                                                }
                                                else if (OfflineOrder)
                                                {
                                                    statusMessage = $"{RM.GetString("saving")}... {Path.GetFileName(frame.MasterFileLocation)} [{pageWindow.PageLabel} {RM.GetString("of")} {PageCount:D}]";
                                                }

                                                progress.ProgressLabel = statusMessage;
                                                // SendFrame tells the progress form which frame is
                                                // being sent.
                                                progress.SendFrame = frame;
                                                try
                                                {
                                                    // imageCount grows for every picture that reaches
                                                    // this point, even when sending is skipped; fileID
                                                    // grows only when SendImage returns true. Five
                                                    // pictures with one failed send give 5 against 4 and
                                                    // trip the image check after the XML is finished.
                                                    imageCount = checked(imageCount + 1);
                                                    if (!(progress.Abort | ErrorFlag))
                                                    {
                                                        if (SendImage(frame, outputFileName))
                                                        {
                                                            fileID = checked(fileID + 1);
                                                        }

                                                        // A 10 ms pause follows each attempted send.
                                                        Thread.Sleep(10);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // The exception message is shown only for the first
                                                    // problem. ErrorFlag and Abort are then set
                                                    // unconditionally, so the abort branch below runs at
                                                    // once.
                                                    if (!(progress.Abort | ErrorFlag))
                                                    {
                                                        MessageBox.Show(this, ex.Message, "" + RM.GetString("error") + " fS-CA1003");
                                                    }

                                                    ErrorFlag = true;
                                                    progress.Abort = true;
                                                    if (!progress.CancelInProgress)
                                                    {
                                                        // The "FTPABORT" tracking event is sent only when
                                                        // the abort did not come from a cancel already under
                                                        // way.
                                                        FM.WebTrackSend("FTPABORT");
                                                    }
                                                }

                                                // Abort is tested only here, after a picture with a
                                                // file is handled in upload or offline mode, so an
                                                // abort set by a size check or missing file takes
                                                // effect at the next such picture. Otherwise the
                                                // loop runs to the end and ErrorFlag handles the
                                                // failure.
                                                if (progress.Abort)
                                                {
                                                    if (Directory.Exists(TempPath))
                                                    {
                                                        Application.DoEvents();
                                                        var tmpFolder = new DirectoryInfo(TempPath);
                                                        tmpFolder.Delete(true);
                                                    }

                                                    // Clears Uploading, so later code that tests the
                                                    // upload mode no longer sees an upload.
                                                    if (Uploading)
                                                    {
                                                        Uploading = false;
                                                    }

                                                    // The normal releases at the end of the frame and
                                                    // page are skipped by this return, so both locks are
                                                    // released here, frame first.
                                                    Monitor.Exit(frame);
                                                    Monitor.Exit(pageWindow);
                                                    objXmlTextWriter.Close();
                                                    // Negating Step makes Next count down, and the loop
                                                    // steps the bar back to its minimum with a 50 ms
                                                    // pause per step. A Step of 1 becomes -1, so a Value
                                                    // of 7 takes seven calls.
                                                    progress.Step = checked(0 - progress.Step);
                                                    while (progress.Value > progress.Minimum)
                                                    {
                                                        progress.Next();
                                                        Thread.Sleep(50);
                                                    }

                                                    // The early return skips the XML upload, the
                                                    // replacement of FilePath and the old-file cleanup.
                                                    // TempPath has already been removed above, and the
                                                    // lock statement releases Pages.
                                                    progress.Dispose();
                                                    return false;
                                                }

                                                // Only a successful or continued send reaches here;
                                                // the label goes back to the text shown before this
                                                // picture.
                                                progress.ProgressLabel = oldStatusMessage;
                                                fileList[fileIndex] = Path.GetFileName(outputFileName);
                                                fileIndex = checked(fileIndex + 1);
                                                // src holds only the staged file's name, not its
                                                // folder, so the XML refers to the file relative to
                                                // the folder that holds it.
                                                objXmlTextWriter.WriteAttributeString("src", Path.GetFileName(outputFileName));
                                            }

                                            objXmlTextWriter.WriteEndElement();
                                        }
                                        else
                                        {
                                            // A picture without a usable file location but with a
                                            // FileLocation longer than one character whose file is
                                            // missing reports an error in every mode. Upload and
                                            // offline runs also show the order error once and set
                                            // Abort.
                                            if (frame.FileLocation.Length > 1 && !File.Exists(frame.FileLocation))
                                            {
                                                ErrorFlag = true;
                                                Message = $"{RM.GetString("page")}: {pageWindow.PageNo}\r\n{RM.GetString("error")} - {RM.GetString("missingfile")}";
                                                MessageBox.Show(Message, $"{RM.GetString("error")} fS-CA1009S");
                                                if (Uploading || OfflineOrder)
                                                {
                                                    if (!progress.Abort)
                                                    {
                                                        MessageBox.Show(RM.GetString("errororder"), $"{RM.GetString("error")} fS-CA1009U");
                                                        progress.Abort = true;
                                                    }
                                                }
                                            }

                                            // In a local save with no error so far, a picture
                                            // without a file still gets an image element with its
                                            // settings but no file attributes; once ErrorFlag is
                                            // set these elements are left out.
                                            if (!(Uploading | OfflineOrder | ErrorFlag))
                                            {
                                                objXmlTextWriter.WriteStartElement("image", "");
                                                objXmlTextWriter.WriteAttributeString("border", frame.ShowPictureBorder ? "true" : "false");
                                                objXmlTextWriter.WriteAttributeString("bordershadow", frame.ShowPictureEdge ? "true" : "false");
                                                objXmlTextWriter.WriteAttributeString("borderwidth", string.Format(numberInfo, "{0:F}", frame.PictureBorderWidth));
                                                objXmlTextWriter.WriteAttributeString("bordercolor", frame.PictureBorderColor.Name.ToString());
                                                switch (frame.ImageResolution)
                                                {
                                                    case Frame.ImageResolutionIndex.Normal:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("imageresolution", "normal");
                                                            break;
                                                        }

                                                    case Frame.ImageResolutionIndex.Professional:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("imageresolution", "professional");
                                                            break;
                                                        }
                                                }

                                                objXmlTextWriter.WriteAttributeString("subsamplerate", string.Format(numberInfo, "{0:F}", frame.SubsampleRate));
                                                objXmlTextWriter.WriteAttributeString("jpegquality", string.Format("{0:D}", frame.JPEGQuality));
                                                switch (frame.RenderingIntent)
                                                {
                                                    case Frame.RenderingIntentIndex.Perceptual:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("renderingintent", "perceptual");
                                                            break;
                                                        }

                                                    case Frame.RenderingIntentIndex.AbsoluteColorimetric:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("renderingintent", "absolute");
                                                            break;
                                                        }

                                                    case Frame.RenderingIntentIndex.RelativeColorimetric:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("renderingintent", "relative");
                                                            break;
                                                        }

                                                    case Frame.RenderingIntentIndex.Saturation:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("renderingintent", "saturation");
                                                            break;
                                                        }
                                                }

                                                switch (frame.EnhanceImage)
                                                {
                                                    case Frame.ImageEnhanceIndex.Enhance:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("enhance", "true");
                                                            break;
                                                        }

                                                    case Frame.ImageEnhanceIndex.NotEnhanced:
                                                        {
                                                            objXmlTextWriter.WriteAttributeString("enhance", "false");
                                                            break;
                                                        }
                                                }

                                                objXmlTextWriter.WriteEndElement();
                                            }
                                        }
                                    }

                                    // Closes the clip path and clip object opened by the crop
                                    // switch before the content. The cases must mirror it: None
                                    // closes only when a file location exists, and each crop shape
                                    // closes two elements. A crop value not listed in either
                                    // switch opens and closes nothing.
                                    switch (frame.BuiltInCrop)
                                    {
                                        case BuiltInCropIndex.None:
                                            {
                                                if (frame.HasFileLocation)
                                                {
                                                    objXmlTextWriter.WriteEndElement();
                                                    objXmlTextWriter.WriteEndElement();
                                                }

                                                break;
                                            }

                                        case BuiltInCropIndex.Rectangle:
                                            {
                                                objXmlTextWriter.WriteEndElement();
                                                objXmlTextWriter.WriteEndElement();
                                                break;
                                            }

                                        case BuiltInCropIndex.RoundedCorners:
                                            {
                                                objXmlTextWriter.WriteEndElement();
                                                objXmlTextWriter.WriteEndElement();
                                                break;
                                            }

                                        case BuiltInCropIndex.Circle:
                                            {
                                                objXmlTextWriter.WriteEndElement();
                                                objXmlTextWriter.WriteEndElement();
                                                break;
                                            }

                                        case BuiltInCropIndex.Ellipse:
                                            {
                                                objXmlTextWriter.WriteEndElement();
                                                objXmlTextWriter.WriteEndElement();
                                                break;
                                            }
                                    }

                                    // Closes the content object and then the frame element, in
                                    // that order.
                                    objXmlTextWriter.WriteEndElement();
                                    objXmlTextWriter.WriteEndElement();
                                    // The frame is marked clean only after it is fully written.
                                    frame.ForceDirty(false);
                                    Monitor.Exit(frame);
                                }
                            }

                            // Closes the page element. The Next call here is made in every mode,
                            // once for each page that is not skipped.
                            objXmlTextWriter.WriteEndElement();
                            progress.Next();
                            pageWindow.ForceDirty(false);
                            Monitor.Exit(pageWindow);
                        }
                    }

                    // Card sets in upload or offline mode write CardSetMultiplier minus one extra
                    // passes of pages through SaveUploadXmlPages, each given the names staged so
                    // far in fileList.
                    if (IsCard)
                    {
                        if (Uploading || OfflineOrder)
                        {
                            int pageSum = pageIndex;
                            // Passes run from 2 up to CardSetMultiplier, so a multiplier of 1 adds
                            // none. Each call receives the pass number minus one and returns its
                            // page count. A zero count stops the passes and sets pageSum to 0,
                            // which fails the check below unless the expected total is also 0.
                            for (int seedPass = 2, loopTo = CardSetMultiplier; seedPass <= loopTo; seedPass++)
                            {
                                int pageCount = SaveUploadXmlPages(objXmlTextWriter, numberInfo, fileList, checked(seedPass - 1));
                                if (pageCount == 0)
                                {
                                    pageSum = 0;
                                    break;
                                }
                                pageSum = checked(pageSum + pageCount);
                            }

                            // Expected total is PagesPerDocID times the multiplier. With 2 pages
                            // per document and a multiplier of 3: pageIndex 2 plus two passes of 2
                            // gives 6, which matches.
                            int pagesPerDocID = checked(PagesPerDocID(DocID) * CardSetMultiplier);
                            if (pagesPerDocID != pageSum)
                            {
                                ErrorFlag = true;
                                if (!progress.Abort)
                                {
                                    MessageBox.Show(RM.GetString("errororder"), "" + RM.GetString("error") + " fS-CA1004");
                                    progress.Abort = true;
                                }
                            }
                        }
                    }

                    // Closes the root. The last fixed progress step follows, and the form is
                    // marked clean before the document is ended and flushed.
                    objXmlTextWriter.WriteEndElement();
                    progress.Next();
                    ForceDirty(false);
                    objXmlTextWriter.WriteEndDocument();
                    objXmlTextWriter.Flush();
                    // A full collection is forced and pending finalizers are waited for before the
                    // count checks and file operations.
                    GC.Collect(GC.MaxGeneration);
                    GC.WaitForPendingFinalizers();
                    // In a local save both counters stay 0, so this check can only fail for
                    // orders; the message is shown only in those modes anyway.
                    if (imageCount != fileID)
                    {
                        ErrorFlag = true;
                        if (Uploading || OfflineOrder)
                        {
                            if (!progress.Abort)
                            {
                                MessageBox.Show(RM.GetString("errorsavingimages"), "" + RM.GetString("error") + " fS-CA1005");
                                progress.Abort = true;
                            }
                        }
                    }

                    // Runs in every mode. A page count that differs from LoadedPageCount or from
                    // PagesPerDocID(DocID) sets ErrorFlag, so even a local save then reports an
                    // error and leaves FilePath unchanged; the order message is shown only in
                    // upload or offline mode.
                    if (LoadedPageCount != pageIndex || PagesPerDocID(DocID) != pageIndex)
                    {
                        ErrorFlag = true;
                        if (Uploading || OfflineOrder)
                        {
                            if (!progress.Abort)
                            {
                                MessageBox.Show(RM.GetString("errororder"), "" + RM.GetString("error") + " fS-CA1006");
                                progress.Abort = true;
                            }
                        }
                    }
                }
                finally
                {
                    // Closing the writer releases the temp XML file so it can be copied and moved
                    // below. This runs on every exit from the try, including the early return.
                    objXmlTextWriter.Close();
                }

                // XML upload: runs only when sending images did not abort.
                if (Uploading && !progress.Abort)
                {
                    progress.ProgressLabel = $"{RM.GetString("uploading")} {Path.GetFileName(FilePath)}...";
                    FM.WebTrackSend("FTPXMLSTART");
                    var uploadUri = new StringBuilder();
                    string uploadProtocol = "http";
                    if (useHTTPs)
                    {
                        uploadProtocol = "https";
                    }

                    // Host comes from the "orderhost" app setting, with a built-in default when
                    // the setting is missing; the page comes from HTTPUploadPage.
                    string uploadHost = ConfigurationSettings.AppSettings["orderhost"] != null ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string uploadPage = HTTPUploadPage;
                    uploadUri.Append(uploadProtocol);
                    uploadUri.Append("://");
                    uploadUri.Append(uploadHost);
                    uploadUri.Append("/");
                    uploadUri.Append(uploadPage);
                    HTTPErrorCount = 0;
                    // The XML is uploaded under the name "<JobID>-album.xml", copied into
                    // TempPath; the temp file itself stays in place for the final move to
                    // FilePath.
                    string alxmlFilename = $"{TempPath}{Path.DirectorySeparatorChar}{FM.JobID.ToString()}-album.xml";
                    File.Copy(tempXmlFile, alxmlFilename, true);
                    // The loop repeats only while HTTPErrorCount is between 1 and 4. This method
                    // only resets it to 0, so a retry depends on SendFileHTTP raising the count.
                    // Once the count passes 4, a false return sets ErrorFlag and Abort and clears
                    // Uploading; an exception shows its message and sets Abort. The loop then ends
                    // because the count is no longer below 5.
                    do
                    {
                        try
                        {
                            if (SendFileHTTP(uploadUri.ToString(), alxmlFilename))
                            {
                                HTTPErrorCount = 0;
                            }
                            else if (HTTPErrorCount > 4)
                            {
                                ErrorFlag = true;
                                progress.Abort = true;
                                Uploading = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            if (HTTPErrorCount > 4)
                            {
                                progress.Abort = true;
                                MessageBox.Show(this, ex.Message, $"{RM.GetString("error")} fS-CA1007");
                                Uploading = false;
                            }
                        }
                    }
                    while (HTTPErrorCount > 0 && HTTPErrorCount < 5);
                    // The uploaded copy is deleted after the loop, whatever the outcome; its
                    // attributes are reset first so a read-only flag cannot block the delete.
                    Application.DoEvents();
                    File.SetAttributes(alxmlFilename, FileAttributes.Normal);
                    File.Delete(alxmlFilename);
                }

                // Job check: runs only when the upload is still active and nothing aborted.
                if (Uploading && !progress.Abort)
                {
                    progress.ProgressLabel = RM.GetString("finalizing");
                    FM.WebTrackSend("FTPCHECKJOB");
                    var webClient = new WebClient();
                    try
                    {
                        string checkProtocol = "http";
                        if (useHTTPs)
                        {
                            checkProtocol = "https";
                        }

                        string checkHost = ConfigurationSettings.AppSettings["orderhost"] != null ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                        string checkPage = ConfigurationSettings.AppSettings["check_job"] != null ? ConfigurationSettings.AppSettings["check_job"] : "check_job.php";
                        // The UI culture name, such as "en-US", is sent as lang; jobid, email and
                        // GUID are appended as they are, without URL encoding.
                        string checkLanguage = Thread.CurrentThread.CurrentUICulture.Name;
                        var checkUri = new StringBuilder();
                        checkUri.Append(checkProtocol);
                        checkUri.Append("://");
                        checkUri.Append(checkHost);
                        checkUri.Append("/");
                        checkUri.Append(checkPage);
                        checkUri.Append("?");
                        checkUri.Append("jobid=");
                        checkUri.Append(FM.JobID);
                        checkUri.Append("&");
                        checkUri.Append("email=");
                        checkUri.Append(FM.Email);
                        checkUri.Append("&");
                        checkUri.Append("lang=");
                        checkUri.Append(checkLanguage);
                        checkUri.Append("&");
                        checkUri.Append("GUID=");
                        checkUri.Append(FM.GUID);
                        // The whole response body is read synchronously and decoded as ASCII into
                        // FM.ConnectID.
                        var replyBytes = webClient.DownloadData(checkUri.ToString());
                        FM.ConnectID = Encoding.ASCII.GetString(replyBytes);
                        FM.WebTrackSend("FTPTOORDER");
                    }
                    catch (WebException ex)
                    {
                        // Every WebException is shown first. Success, ConnectionClosed and
                        // KeepAliveFailure then leave Abort unset, while any other status sets it;
                        // ConnectID keeps its earlier value in all these cases.
                        FM.DisplayWebException(ex, "fS-CA");
                        switch (ex.Status)
                        {
                            case WebExceptionStatus.Success:
                                {
                                    break;
                                }

                            case WebExceptionStatus.ConnectionClosed:
                                {
                                    break;
                                }

                            case WebExceptionStatus.KeepAliveFailure:
                                {
                                    break;
                                }

                            default:
                                {
                                    progress.Abort = true;
                                    break;
                                }
                        }
                    }
                    finally
                    {
                        // WebClient is disposed whether the check succeeded or threw.
                        if (webClient != null)
                            webClient.Dispose();
                    }
                }

                // Offline packaging: runs only when nothing aborted and TempPath still exists.
                if (OfflineOrder && !progress.Abort)
                {
                    if (Directory.Exists(TempPath))
                    {
                        string docFile = $"{TempPath}{Path.DirectorySeparatorChar}document.xml";
                        // The XML goes into the package as document.xml, and order.xml is moved,
                        // not copied, from the startup folder. File.Move throws when the source is
                        // missing or the target already exists.
                        File.Copy(tempXmlFile, docFile, true);
                        docFile = $"{TempPath}{Path.DirectorySeparatorChar}order.xml";
                        string odrFile = $"{Application.StartupPath}{Path.DirectorySeparatorChar}order.xml";
                        File.Move(odrFile, docFile);
                        var tmpFolder = new DirectoryInfo(TempPath);
                        string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                        // When no desktop path is returned, the startup folder is used instead.
                        if (desktopPath == null)
                        {
                            desktopPath = Application.StartupPath;
                        }

                        Directory.CreateDirectory(desktopPath); // Mono names ~/Desktop even where there is none

                        // The package folder takes the document's base name on the desktop. An
                        // existing folder with that name is deleted recursively first, so MoveTo
                        // can create it.
                        string sourceFolder = $"{desktopPath}{Path.DirectorySeparatorChar}{Path.GetFileNameWithoutExtension(FilePath)}";
                        if (Directory.Exists(sourceFolder))
                        {
                            Application.DoEvents();
                            var srcFolder = new DirectoryInfo(sourceFolder);
                            srcFolder.Delete(true);
                        }

                        // Moving TempPath leaves no staging folder behind, so the final TempPath
                        // cleanup finds nothing to delete.
                        tmpFolder.MoveTo(sourceFolder);
                    }

                    // The instructions text depends on FM.VendorDeliveryOption: a positive value
                    // selects the copy-to-CD message, anything else the finalize-order message.
                    // Cancel is disabled, so OK is the only choice.
                    var offlineInstructions = new frmOfflineInstructions(FM);
                    offlineInstructions.OkButtonText = RM.GetString("done");
                    if (FM.VendorDeliveryOption > 0)
                    {
                        offlineInstructions.Instructions = RM.GetString("copytocdmessage");
                    }
                    else
                    {
                        offlineInstructions.Instructions = RM.GetString("finalizeorder");
                    }

                    offlineInstructions.CancelEnabled = false;
                    offlineInstructions.ShowDialog();
                    offlineInstructions.Dispose();
                }

                // The backup name adds "-old" before the extension in the same folder:
                // "C:\Docs\trip.abc" gives "C:\Docs\trip-old.abc".
                string oldFileName = Path.Combine(Path.GetDirectoryName(FilePath), $"{Path.GetFileNameWithoutExtension(FilePath)}-old{Path.GetExtension(FilePath)}");
                // On error the saved document is left as it was, and only the generic save error
                // is shown.
                if (ErrorFlag)
                {
                    MessageBox.Show(RM.GetString("errorsaving"), "" + RM.GetString("error") + " fS-CA1008");
                }
                else
                {
                    Application.DoEvents();
                    if (File.Exists(FilePath))
                    {
                        // The current file is moved to the backup name first, so the temp XML can
                        // take its name; IsV30Document is cleared only when an existing file was
                        // replaced.
                        File.Move(FilePath, oldFileName);
                        IsV30Document = false;
                    }

                    // The temp XML becomes the document; DeleteDeletedFiles then gets the base
                    // name, the same argument ConvertEditFiles got at the start.
                    File.Move(tempXmlFile, FilePath);
                    FM.DeleteDeletedFiles(Path.GetFileNameWithoutExtension(FilePath));
                }

                // Removes the backup after a successful replace, and any leftover backup in the
                // error case too.
                if (File.Exists(oldFileName))
                {
                    Application.DoEvents();
                    File.SetAttributes(oldFileName, FileAttributes.Normal);
                    File.Delete(oldFileName);
                }

                // Final cleanup of staged JPEGs and copies; after an offline package the folder
                // has already been moved away, so nothing is deleted here.
                if (Directory.Exists(TempPath))
                {
                    Application.DoEvents();
                    var tempDirInfo = new DirectoryInfo(TempPath);
                    tempDirInfo.Delete(true);
                }

                // True only when no step set ErrorFlag; an abort that did not set ErrorFlag can
                // still reach here and return true.
                return !ErrorFlag;
            }
        }
    }
}
