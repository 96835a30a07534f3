/*
 * Loads a book layout from an XML element into the form. Root attributes set document-wide values.
 * Each cover or page child element becomes a Page, and the pages are added to ControlsList in
 * document order. Cover attributes fill the form's Cover* and spine properties. Each page element
 * fills its Page's background and frames from nested elements, and hands image and galley content
 * to LoadObjectAttributes, LoadImageAttributes and LoadGalleyAttributes. Color strings are turned
 * into named colors through two lookup tables kept on color, built on the first call that finds
 * them unset. One counter numbers the cover and pages together, and its final value sets
 * LoadedPageCount and may set NewDocID.
 */
namespace MimeVia
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    partial class frmSpread
    {
        /// <summary>
        /// Expects the root element of the layout. Only direct children named cover or page are
        /// read. A malformed number or boolean in any attribute makes XmlConvert throw partway
        /// through, and any pages added to ControlsList before that point stay there.
        /// </summary>
        internal void LoadABMv2(XmlNode document)
        {
#pragma warning disable 612, 618
            // Obsolete-member warnings are silenced around the shared tables. The tables are built
            // only while cmyk is still null, so later calls reuse the existing ones. The grayscale
            // table is built only inside this branch, so it is filled on that same first call or
            // not at all.
            if (color.cmyk == null)
            {
                // Keys are the exact attribute strings found in the XML. Values are indexes 0 to
                // 15, which the fill and stroke switches further down turn into named colors and a
                // color space.
                Hashtable objTable = new Hashtable(32, 0.5F);
                // Worked trace: a strokecolor of "0.30 1.00 0.79 0.36" finds 0 here, and the
                // stroke switch turns 0 into Maroon with the CMYK color space.
                objTable.Add("0.30 1.00 0.79 0.36", 0);
                objTable.Add("1.00 0.00 1.00 0.00", 1);
                objTable.Add("0.64 0.40 1.00 0.27", 2);
                objTable.Add("1.00 0.97 0.23 0.30", 3);
                objTable.Add("0.55 1.00 0.30 0.15", 4);
                objTable.Add("0.87 0.41 0.49 0.16", 5);
                objTable.Add("0.05 0.00 0.00 0.20", 6);
                objTable.Add("0.00 1.00 1.00 0.00", 7);
                objTable.Add("0.65 0.00 0.90 0.00", 8);
                objTable.Add("0.00 0.00 1.00 0.00", 9);
                objTable.Add("1.00 1.00 0.00 0.00", 10);
                objTable.Add("0.05 0.75 0.10 0.00", 11);
                objTable.Add("0.80 0.00 0.10 0.00", 12);
                // The last three keys are single values rather than four. Their indexes, 13 to 15,
                // are the only ones the switches put in the K color space; for example "0.80"
                // gives 14, which becomes LightGray in K.
                objTable.Add("1.00", 13);
                objTable.Add("0.80", 14);
                objTable.Add("0.00", 15);

                // Lookup is an exact string match. A value written with other spacing or
                // precision, such as "1.0 0.0 1.0 0.0", is not found, and the frame's color stays
                // as it was.
                color.cmyk = objTable;

                if (color.grayscale == null)
                {
                    // Holds the same sixteen key-to-index pairs as the cmyk table. Fill colors are
                    // looked up here and stroke colors in cmyk, so when this method built both
                    // tables, the same string yields the same color for fill and stroke.
                    Hashtable objTable2 = new Hashtable(32, 0.5f);
                    objTable2.Add("0.30 1.00 0.79 0.36", 0);
                    objTable2.Add("1.00 0.00 1.00 0.00", 1);
                    objTable2.Add("0.64 0.40 1.00 0.27", 2);
                    objTable2.Add("1.00 0.97 0.23 0.30", 3);
                    objTable2.Add("0.55 1.00 0.30 0.15", 4);
                    objTable2.Add("0.87 0.41 0.49 0.16", 5);
                    objTable2.Add("0.05 0.00 0.00 0.20", 6);
                    objTable2.Add("0.00 1.00 1.00 0.00", 7);
                    objTable2.Add("0.65 0.00 0.90 0.00", 8);
                    objTable2.Add("0.00 0.00 1.00 0.00", 9);
                    objTable2.Add("1.00 1.00 0.00 0.00", 10);
                    objTable2.Add("0.05 0.75 0.10 0.00", 11);
                    objTable2.Add("0.80 0.00 0.10 0.00", 12);
                    objTable2.Add("1.00", 13);
                    objTable2.Add("0.80", 14);

                    objTable2.Add("0.00", 15);

                    color.grayscale = objTable2;
                }
            }
#pragma warning restore 612, 618

            // type
            XmlAttribute attr = document.Attributes["type"];
            // The type attribute is passed even when it is absent; in that case the attribute
            // indexer returns null, and SetDocumentType receives null.
            this.FM.SetDocumentType(attr);

            // startyear
            if (document.Attributes["startyear"] != null)
            {
                // When startyear, startmonth or startweekday is absent, the current value is kept.
                // When present, XmlConvert parses it as an invariant-culture integer and throws on
                // anything else, such as "2024.0".
                this.StartYear = XmlConvert.ToInt32(document.Attributes["startyear"].Value);
            }

            // startmonth
            if (document.Attributes["startmonth"] != null)
            {
                this.StartMonth = XmlConvert.ToInt32(document.Attributes["startmonth"].Value);
            }

            // startweekday
            if (document.Attributes["startweekday"] != null)
            {
                this.StartWeekday = XmlConvert.ToInt32(document.Attributes["startweekday"].Value);
            }

            // Shared by cover and page elements. If the cover comes first it is page 1, and the
            // first content page is page 2.
            int pageNo = 0;
            // Holds a frame marked split="left" until a split="right" frame is read. It is
            // declared outside the loop, so a left half on one page can pair with a right half on
            // the next page element.
            Frame rightHalf = null;

            // Text nodes, comments and any element named other than cover or page fall through the
            // switch without effect.
            foreach (XmlNode node in document.ChildNodes)
            {
                switch (node.Name)
                {
                    case "cover":
                        {
                            XmlNode coverNode = node;
                            // Set as soon as a cover element exists, even one with no attributes
                            // or children.
                            this.CoverRequired = true;

                            // cover name
                            if (coverNode.Attributes["name"] != null)
                            {
                                // Each cover attribute below is optional; when one is absent, the
                                // matching form property keeps whatever value it had before this
                                // call.
                                this.CoverLabel = coverNode.Attributes["name"].Value;
                            }

                            // cover font
                            if (coverNode.Attributes["font"] != null)
                            {
                                this.CoverFont = coverNode.Attributes["font"].Value;
                            }

                            // proxy
                            if (coverNode.Attributes["proxy"] != null)
                            {
                                this.CoverProxy = coverNode.Attributes["proxy"].Value;
                            }

                            // binding
                            if (coverNode.Attributes["binding"] != null)
                            {
                                // Binding is lowercased before matching, so "Clamp" and "CLAMP"
                                // both select Clamp. Any value not listed sets None.
                                switch (coverNode.Attributes["binding"].Value.ToLower())
                                {
                                    case "clamp":
                                        this.CoverBinding = BindingIndex.Clamp;
                                        break;

                                    // The proxy attribute was read just above, so wireo overrides
                                    // it with an empty CoverProxy and raises
                                    // ShowCoverNotAvailable. The cover page created below then
                                    // gets an empty BackgroundProxyString.
                                    case "wireo":
                                        this.CoverBinding = BindingIndex.None;
                                        this.CoverProxy = "";
                                        this.ShowCoverNotAvailable = true;
                                        break;

                                    case "perfect":
                                        this.CoverBinding = BindingIndex.Perfect;
                                        break;

                                    case "case":
                                        this.CoverBinding = BindingIndex.Case;
                                        break;

                                    case "jacket":
                                        this.CoverBinding = BindingIndex.Jacket;
                                        break;

                                    case "special":
                                        this.CoverBinding = BindingIndex.Special;
                                        break;

                                    default:
                                        this.CoverBinding = BindingIndex.None;
                                        break;
                                }
                            }

                            // manifest name
                            if (coverNode.Attributes["manifestname"] != null)
                            {
                                this.CoverManifestName = coverNode.Attributes["manifestname"].Value;
                            }

                            // foil
                            if (coverNode.Attributes["foil"] != null)
                            {
                                // Unlike binding, an unrecognized foil value has no default case
                                // and leaves CoverFoil unchanged.
                                switch (coverNode.Attributes["foil"].Value.ToLower())
                                {
                                    case "gold":
                                        this.CoverFoil = CoverFoilIndex.Gold;
                                        break;

                                    case "silver":
                                        this.CoverFoil = CoverFoilIndex.Silver;
                                        break;

                                    case "none":
                                        this.CoverFoil = CoverFoilIndex.None;
                                        break;
                                }
                            }

                            // corners
                            if (coverNode.Attributes["corners"] != null)
                            {
                                // Lowercased like foil. An unknown corners value also leaves
                                // CoverCorners as it was.
                                switch (coverNode.Attributes["corners"].Value.ToLower())
                                {
                                    case "roundgold":
                                        this.CoverCorners = CoverCornersIndex.RoundGold;
                                        break;

                                    case "roundsilver":
                                        this.CoverCorners = CoverCornersIndex.RoundSilver;
                                        break;

                                    case "squaregold":
                                        this.CoverCorners = CoverCornersIndex.SquareGold;
                                        break;

                                    case "squaresilver":
                                        this.CoverCorners = CoverCornersIndex.SquareSilver;
                                        break;

                                    case "none":
                                        this.CoverCorners = CoverCornersIndex.None;
                                        break;
                                }
                            }

                            // paper
                            if (coverNode.Attributes["paper"] != null)
                            {
                                // Compared exactly, without lowercasing. Only "0" and "1" change
                                // PaperBetweenPages; "true", "false" or any other text is ignored.
                                switch (coverNode.Attributes["paper"].Value)
                                {
                                    case "0":
                                        this.PaperBetweenPages = false;
                                        break;
                                    case "1":
                                        this.PaperBetweenPages = true;
                                        break;
                                }
                            }

                            // cover lines
                            foreach (XmlNode coverChild in coverNode.ChildNodes)
                            {
                                // Only coverline children are read. A second coverline with the
                                // same location overwrites both the text and the encoding stored
                                // by the first.
                                if (String.Equals(coverChild.Name, "coverline"))
                                {
                                    XmlNode coverlineNode = coverChild;
                                    // A missing encoding gives 0. Otherwise CharSetId turns the
                                    // attribute text into the byte stored alongside the line.
                                    byte encoding = (coverlineNode.Attributes["encoding"] != null) ? CharSetId(coverlineNode.Attributes["encoding"].Value) : (byte) 0;
                                    if (coverlineNode.Attributes["location"] != null)
                                    {
                                        // Location is matched case-sensitively against four exact
                                        // strings. A coverline with no location, or with "cover 1"
                                        // or any other text, is dropped.
                                        switch (coverlineNode.Attributes["location"].Value)
                                        {
                                            case "Cover 1":
                                                if (coverlineNode.InnerText != null)
                                                {
                                                    this.CoverLine1 = coverlineNode.InnerText;
                                                    this.CoverLine1Encoding = encoding;
                                                }
                                                break;
                                            case "Cover 2":
                                                if (coverlineNode.InnerText != null)
                                                {
                                                    this.CoverLine2 = coverlineNode.InnerText;
                                                    this.CoverLine2Encoding = encoding;
                                                }
                                                break;
                                            case "Spine":
                                                if (coverlineNode.InnerText != null)
                                                {
                                                    this.SpineLine = coverlineNode.InnerText;
                                                    this.SpineLineEncoding = encoding;
                                                }
                                                break;
                                            case "Edition":
                                                if (coverlineNode.InnerText != null)
                                                {
                                                    this.SpineEdition = coverlineNode.InnerText;
                                                    this.SpineEditionEncoding = encoding;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }

                            // The cover page is created only after all cover attributes and lines
                            // are read, so it picks up the final CoverProxy, including the wireo
                            // reset.
                            Page cover = new Page(this.FM);
                            ++pageNo;
                            cover.PageNo = pageNo;

                            // width and height
                            if (coverNode.Attributes["width"] != null && coverNode.Attributes["height"] != null)
                            {
                                // Size is set only when both width and height are present. With
                                // just one of them, the page keeps the size it had on
                                // construction.
                                cover.Size = new Size(XmlConvert.ToInt32(coverNode.Attributes["width"].Value), XmlConvert.ToInt32(coverNode.Attributes["height"].Value));
                            }

                            cover.BackgroundProxyString = this.CoverProxy;
                            // The cover is added here, so it precedes in ControlsList every page
                            // element that follows it in the XML.
                            this.ControlsList.Add(cover);
                        }
                        break;

                    case "page":
                        {
                            XmlNode pageNode = node;
                            // Each page element yields a fresh Page, numbered from the same
                            // counter as the cover.
                            Page page = new Page(this.FM);
                            ++pageNo;
                            page.PageNo = pageNo;

                            // width and height
                            if (pageNode.Attributes["width"] != null && pageNode.Attributes["height"] != null)
                            {
                                // The same rule as for the cover: width and height must both be
                                // present for the size to change.
                                page.Size = new Size(XmlConvert.ToInt32(pageNode.Attributes["width"].Value), XmlConvert.ToInt32(pageNode.Attributes["height"].Value));
                            }

                            // layout id
                            if (pageNode.Attributes["layout"] != null)
                            {
                                page.LayoutID = XmlConvert.ToInt32(pageNode.Attributes["layout"].Value);
                            }

                            // The position of the current frame element within this page. Existing
                            // frames in page.Frames are reused by this index, and it restarts at 0
                            // for every page element.
                            int frameNo = 0;

                            foreach (XmlNode pageChild in pageNode.ChildNodes)
                            {
                                switch (pageChild.Name)
                                {
                                    // A background element may set the proxy string, luminance,
                                    // fill color and image. If a page has more than one background
                                    // element, later ones overwrite the earlier values.
                                    case "background":
                                        {
                                            XmlNode backgroundNode = pageChild;

                                            // background image proxy string
                                            if (backgroundNode.Attributes["proxy"] != null)
                                            {
                                                page.BackgroundProxyString = backgroundNode.Attributes["proxy"].Value;
                                            }

                                            // background image luminance
                                            if (backgroundNode.Attributes["luminance"] != null)
                                            {
                                                page.BackgroundLuminance = XmlConvert.ToDouble(backgroundNode.Attributes["luminance"].Value);
                                            }

                                            // background color
                                            if (backgroundNode.Attributes["fillcolor"] != null && backgroundNode.Attributes["fillcolorspace"] != null)
                                            {
                                                // Both fillcolor and fillcolorspace must be present,
                                                // but only fillcolor is read, as a plain integer.
                                                // The color tables are not used here.
                                                page.BackgroundColor = XmlConvert.ToInt32(backgroundNode.Attributes["fillcolor"].Value);
                                            }

                                            // background image proxy
                                            string imageproxy = backgroundNode.InnerText;
                                            // The element's text holds Base64 image data. Text of
                                            // length 0 or 1 counts as no image, and the page is
                                            // then marked for composing as well as drawing.
                                            if (imageproxy != null)
                                            {
                                                if (imageproxy.Length > 1)
                                                {
                                                    int length = imageproxy.Length;
                                                    byte[] proxy = new byte[(length)];

                                                    // Invalid Base64 makes Convert.FromBase64String
                                                    // throw a FormatException. Bytes that are not a
                                                    // readable image make the Bitmap constructor throw
                                                    // an ArgumentException.
                                                    proxy = Convert.FromBase64String(imageproxy);
                                                    // The stream is left undisposed. A Bitmap built from
                                                    // a stream needs that stream to stay open for as
                                                    // long as the bitmap is used.
                                                    MemoryStream stm = new MemoryStream(proxy);
                                                    page.BackgroundProxyImage = new Bitmap(stm);
                                                    // BackgroundImage is a separate Bitmap copied from
                                                    // the proxy image, so the two can be changed
                                                    // independently. An embedded image marks the page
                                                    // only as needing drawing.
                                                    page.BackgroundImage = new Bitmap(page.BackgroundProxyImage);
                                                    page.NeedsDrawing = true;
                                                }
                                                else
                                                {
                                                    // Without image data, the page is flagged for both
                                                    // composing and drawing.
                                                    page.NeedsDrawing = true;
                                                    page.NeedsComposing = true;
                                                }
                                            }
                                            else
                                            {
                                                page.NeedsDrawing = true;
                                                page.NeedsComposing = true;
                                            }
                                        }
                                        break;

                                    case "frame":
                                        {
                                            XmlNode frameNode = pageChild;
                                            // When the page has no frame at index frameNo,
                                            // CreateFrame is called once. For example, a page
                                            // holding two frames calls it when reading its third
                                            // frame element, where frameNo is 2.
                                            if (frameNo >= page.Frames.Count)
                                            {
                                                page.CreateFrame();
                                            }

                                            // If the entry is not a Frame, the element is skipped.
                                            // The left, top, width and height attributes are read
                                            // without null checks when FrameRect is built, so a
                                            // frame element missing any of them throws.
                                            Frame frame = page.Frames[frameNo] as Frame;
                                            if (frame != null)
                                            {
                                                // Editable is forced on before loading. The XML's
                                                // editable value is applied only at the end of this
                                                // block, after the content is loaded.
                                                frame.Editable = true; // since we may get an editable="false" in the XML
                                                // Clear runs on every frame, reused or newly
                                                // created, before any of its attributes are applied.
                                                frame.Clear();

                                                // location and size
                                                frame.FrameRect = new Rectangle(XmlConvert.ToInt32(frameNode.Attributes["left"].Value), XmlConvert.ToInt32(frameNode.Attributes["top"].Value), XmlConvert.ToInt32(frameNode.Attributes["width"].Value), XmlConvert.ToInt32(frameNode.Attributes["height"].Value));

                                                // split
                                                if (frameNode.Attributes["split"] != null)
                                                {
                                                    // A left half is only remembered here. Linking
                                                    // happens when its right partner arrives.
                                                    if (frameNode.Attributes["split"].Value == "left")
                                                    {
                                                        rightHalf = frame;
                                                    }

                                                    // A right split links to the most recently stored
                                                    // left half, so it must come after a split="left"
                                                    // frame. Resetting rightHalf afterwards means each
                                                    // stored left frame pairs with only one right frame.
                                                    if (frameNode.Attributes["split"].Value == "right")
                                                    {
                                                        rightHalf.LeftHalf = rightHalf;
                                                        frame.LeftHalf = rightHalf;
                                                        rightHalf.RightHalf = frame;
                                                        frame.RightHalf = frame;
                                                        rightHalf = null;
                                                        // Called once both frames hold their LeftHalf and
                                                        // RightHalf references.
                                                        frame.SyncSplitFrame();
                                                    }
                                                }

                                                // clip
                                                if (frameNode.Attributes["clip"] != null)
                                                {
                                                    // XmlConvert.ToBoolean accepts only "true", "false",
                                                    // "1" and "0", and throws on anything else. The same
                                                    // holds for the move, fill, stroke and editable
                                                    // attributes below.
                                                    frame.Clip = XmlConvert.ToBoolean(frameNode.Attributes["clip"].Value);
                                                }

                                                // bleed
                                                if (frameNode.Attributes["bleed"] != null)
                                                {
                                                    frame.Bleed = XmlConvert.ToDouble(frameNode.Attributes["bleed"].Value);
                                                }

                                                // built-in crop
                                                if (frameNode.Attributes["bic"] != null)
                                                {
                                                    // Matched exactly, without lowercasing. An unknown
                                                    // value, such as "Circle" with a capital letter,
                                                    // leaves BuiltInCrop unchanged.
                                                    switch (frameNode.Attributes["bic"].Value)
                                                    {
                                                        case "none":
                                                            frame.BuiltInCrop = BuiltInCropIndex.None;
                                                            break;

                                                        case "rectangle":
                                                            frame.BuiltInCrop = BuiltInCropIndex.Rectangle;
                                                            break;

                                                        case "roundedcorners":
                                                            frame.BuiltInCrop = BuiltInCropIndex.RoundedCorners;
                                                            break;

                                                        case "circle":
                                                            frame.BuiltInCrop = BuiltInCropIndex.Circle;
                                                            break;

                                                        case "ellipse":
                                                            frame.BuiltInCrop = BuiltInCropIndex.Ellipse;
                                                            break;
                                                    }
                                                }

                                                // move
                                                if (frameNode.Attributes["move"] != null)
                                                {
                                                    frame.Moveable = XmlConvert.ToBoolean(frameNode.Attributes["move"].Value);
                                                }

                                                // grouptype
                                                if (frameNode.Attributes["grouptype"] != null)
                                                {
                                                    // Only the integer 1 selects CalendarSquare. Any
                                                    // other integer, including 0 or 2, sets None.
                                                    int grouptype = XmlConvert.ToInt32(frameNode.Attributes["grouptype"].Value);
                                                    if (grouptype == 1)
                                                    {
                                                        frame.GroupType = Frame.GroupTypeIndex.CalendarSquare;
                                                    }
                                                    else
                                                    {
                                                        frame.GroupType = Frame.GroupTypeIndex.None;
                                                    }
                                                }

                                                // group id
                                                if (frameNode.Attributes["groupid"] != null)
                                                {
                                                    frame.GroupID = XmlConvert.ToInt32(frameNode.Attributes["groupid"].Value);
                                                }

                                                // fill
                                                if (frameNode.Attributes["fill"] != null)
                                                {
                                                    frame.Fill = XmlConvert.ToBoolean(frameNode.Attributes["fill"].Value);
                                                }

                                                // fillcolor
                                                if (frameNode.Attributes["fillcolor"] != null)
                                                {
                                                    // Worked trace: fillcolor="0.00" finds 15 and sets
                                                    // Black in K, while "0.00 0.00 1.00 0.00" finds 9
                                                    // and sets Yellow in CMYK. A string not in the table
                                                    // leaves both FillColor and FillColorSpace
                                                    // unchanged.
                                                    string fillValue = frameNode.Attributes["fillcolor"].Value;
                                                    object fillKey = null;
                                                    if (fillValue != null)
                                                    {
#pragma warning disable 612, 618
                                                        // The Hashtable indexer returns null for a missing
                                                        // key rather than throwing, and the null check below
                                                        // relies on that.
                                                        fillKey = color.grayscale[fillValue];
#pragma warning restore 612, 618
                                                    }
                                                    if (fillKey != null)
                                                    {
                                                        // The stored values are boxed ints, so this unboxing
                                                        // cast matches them. Indexes 0 to 12 set the CMYK
                                                        // space and 13 to 15 set K.
                                                        switch ((int)fillKey)
                                                        {
                                                            case 0:
                                                                frame.FillColor = System.Drawing.Color.FromName("Maroon");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 1:
                                                                frame.FillColor = System.Drawing.Color.FromName("Green");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 2:
                                                                frame.FillColor = System.Drawing.Color.FromName("Olive");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 3:
                                                                frame.FillColor = System.Drawing.Color.FromName("Navy");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 4:
                                                                frame.FillColor = System.Drawing.Color.FromName("Purple");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 5:
                                                                frame.FillColor = System.Drawing.Color.FromName("Teal");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 6:
                                                                frame.FillColor = System.Drawing.Color.FromName("Gray");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 7:
                                                                frame.FillColor = System.Drawing.Color.FromName("Red");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 8:
                                                                frame.FillColor = System.Drawing.Color.FromName("Lime");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 9:
                                                                frame.FillColor = System.Drawing.Color.FromName("Yellow");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 10:
                                                                frame.FillColor = System.Drawing.Color.FromName("Blue");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 11:
                                                                frame.FillColor = System.Drawing.Color.FromName("Fuchsia");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 12:
                                                                frame.FillColor = System.Drawing.Color.FromName("Aqua");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 13:
                                                                frame.FillColor = System.Drawing.Color.FromName("White");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.K;
                                                                break;
                                                            case 14:
                                                                frame.FillColor = System.Drawing.Color.FromName("LightGray");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.K;
                                                                break;
                                                            case 15:
                                                                frame.FillColor = System.Drawing.Color.FromName("Black");
                                                                frame.FillColorSpace = Frame.ColorSpaceIndex.K;
                                                                break;
                                                        }
                                                    }
                                                }

                                                // stroke
                                                if (frameNode.Attributes["stroke"] != null)
                                                {
                                                    frame.Stroke = XmlConvert.ToBoolean(frameNode.Attributes["stroke"].Value);
                                                }

                                                // strokewidth
                                                if (frameNode.Attributes["strokewidth"] != null)
                                                {
                                                    frame.StrokeWidth = XmlConvert.ToDouble(frameNode.Attributes["strokewidth"].Value);
                                                }

                                                // strokecolor
                                                if (frameNode.Attributes["strokecolor"] != null)
                                                {
                                                    // Stroke strings are looked up in the cmyk table
                                                    // rather than grayscale, and then go through the
                                                    // same index-to-color mapping as fill.
                                                    string strokeValue = frameNode.Attributes["strokecolor"].Value;
                                                    object strokeKey = null;
                                                    if (strokeValue != null)
                                                    {
#pragma warning disable 612, 618
                                                        strokeKey = color.cmyk[strokeValue];
#pragma warning restore 612, 618
                                                    }
                                                    if (strokeKey != null)
                                                    {
                                                        // This mirrors the fill switch case for case.
                                                        // Editing one switch or table without the other
                                                        // makes fill and stroke give different colors for
                                                        // the same string.
                                                        switch ((int)strokeKey)
                                                        {
                                                            case 0:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Maroon");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 1:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Green");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 2:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Olive");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 3:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Navy");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 4:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Purple");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 5:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Teal");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 6:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Gray");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 7:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Red");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 8:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Lime");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 9:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Yellow");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 10:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Blue");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 11:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Fuchsia");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 12:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Aqua");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
                                                                break;
                                                            case 13:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("White");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.K;
                                                                break;
                                                            case 14:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("LightGray");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.K;
                                                                break;
                                                            case 15:
                                                                frame.StrokeColor = System.Drawing.Color.FromName("Black");
                                                                frame.StrokeColorSpace = Frame.ColorSpaceIndex.K;
                                                                break;

                                                        }
                                                    }
                                                }

                                                // Only object children carry frame content. Other
                                                // child names are ignored.
                                                foreach (XmlNode frameChild in frameNode.ChildNodes)
                                                {
                                                    switch (frameChild.Name)
                                                    {
                                                        case "object":
                                                            {
                                                                XmlNode objectNode = frameChild;
                                                                // Only the object's first child node decides how it
                                                                // is read. A leading comment, or a preserved
                                                                // whitespace node, matches neither branch, and the
                                                                // whole object is skipped.
                                                                if (objectNode.FirstChild != null && !(objectNode.FirstChild.Name == null))
                                                                {
                                                                    // two types of object: image/galley or path
                                                                    if (String.Equals(objectNode.FirstChild.Name, "image") || String.Equals(objectNode.FirstChild.Name, "galley"))
                                                                    {
                                                                        // The object's own attributes are applied to the
                                                                        // frame first. Its image and galley children are
                                                                        // then handled in document order, so a later child
                                                                        // can overwrite what an earlier one set.
                                                                        LoadObjectAttributes(objectNode, frame);
                                                                        foreach (XmlNode item in objectNode.ChildNodes)
                                                                        {
                                                                            switch (item.Name)
                                                                            {
                                                                                case "image":
                                                                                    {
                                                                                        XmlNode imageNode = item;
                                                                                        // Receives the enclosing object node as well as the
                                                                                        // image node, so image loading can draw on
                                                                                        // attributes from both.
                                                                                        LoadImageAttributes(objectNode, imageNode, frame);
                                                                                    }
                                                                                    break;

                                                                                case "galley":
                                                                                    {
                                                                                        XmlNode galleyNode = item;
                                                                                        // The galley node alone is passed, with the frame
                                                                                        // that receives its content.
                                                                                        LoadGalleyAttributes(galleyNode, frame);

                                                                                    }
                                                                                    break;
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // For path objects, geometry elements are skipped.
                                                                        // Only object elements nested directly inside a path
                                                                        // element are loaded, and all of them target this
                                                                        // same frame.
                                                                        if (objectNode.FirstChild != null && !(objectNode.FirstChild.Name == null) && String.Equals(objectNode.FirstChild.Name, "path"))
                                                                        {
                                                                            foreach (XmlNode objectChild in objectNode.ChildNodes)
                                                                            {
                                                                                switch (objectChild.Name)
                                                                                {
                                                                                    case "path":
                                                                                        {
                                                                                            foreach (XmlNode pathChild in objectChild.ChildNodes)
                                                                                            {
                                                                                                switch (pathChild.Name)
                                                                                                {
                                                                                                    // moveto, lineto, arcto and closepath are listed
                                                                                                    // only so they are explicitly skipped. Nothing from
                                                                                                    // them is stored on the frame.
                                                                                                    case "moveto":
                                                                                                        //ignore
                                                                                                        break;

                                                                                                    case "lineto":
                                                                                                        //ignore
                                                                                                        break;

                                                                                                    case "arcto":
                                                                                                        //ignore
                                                                                                        break;

                                                                                                    case "closepath":
                                                                                                        //ignore
                                                                                                        break;

                                                                                                    case "object":
                                                                                                        {
                                                                                                            // The nested object node is passed in the object
                                                                                                            // role here, so its own attributes, not the outer
                                                                                                            // object's, are applied before its image and galley
                                                                                                            // children.
                                                                                                            LoadObjectAttributes(pathChild, frame);
                                                                                                            foreach (XmlNode pathObjectChild in pathChild.ChildNodes)
                                                                                                            {
                                                                                                                switch (pathObjectChild.Name)
                                                                                                                {
                                                                                                                    case "image":
                                                                                                                        {
                                                                                                                            XmlNode imageNode = pathObjectChild;
                                                                                                                            LoadImageAttributes(pathChild, imageNode, frame);
                                                                                                                        }
                                                                                                                        break;

                                                                                                                    case "galley":
                                                                                                                        {
                                                                                                                            XmlNode galleyNode = pathObjectChild;
                                                                                                                            LoadGalleyAttributes(galleyNode, frame);
                                                                                                                        }
                                                                                                                        break;
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                        break;
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }

                                                // make editable
                                                if (frameNode.Attributes["editable"] != null)
                                                {
                                                    // Without this attribute, the frame stays editable
                                                    // from the reset at the top of the block.
                                                    frame.Editable = XmlConvert.ToBoolean(frameNode.Attributes["editable"].Value);
                                                }
                                            }
                                            // Advances even when the entry was not a Frame, so
                                            // frame elements and page.Frames stay aligned by
                                            // index.
                                            ++frameNo;
                                        }
                                        break;
                                }
                            }

                            // The page is added only after all its frames are built, and
                            // SyncPictureBoxesToFrames then runs against the final frame list.
                            this.ControlsList.Add(page);
                            page.SyncPictureBoxesToFrames();

                            // make editable
                            if (pageNode.Attributes["editable"] != null)
                            {
                                // The page-level editable flag is applied last, after the page is
                                // in ControlsList and synced. Without the attribute, the page
                                // keeps its prior Editable value.
                                page.Editable = XmlConvert.ToBoolean(pageNode.Attributes["editable"].Value);
                            }
                        }
                        break;
                }
            }

            // The total of cover and page elements read; for example, one cover and twelve pages
            // gives 13.
            this.LoadedPageCount = pageNo;

            // NewDocID is set to DocID when PagesPerDocID reports more pages for the current DocID
            // than were loaded. For example, 13 loaded against 24 sets it, while 24 loaded against
            // 24 leaves NewDocID untouched.
            if (PagesPerDocID(this.DocID) > pageNo)
            {
                this.NewDocID = this.DocID;
            }
        }
    }
}
