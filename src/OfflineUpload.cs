/*
 * Takes an offline-prepared photo order from disk to the order server. It reads an order XML file
 * and the document.xml beside it, checks that the referenced image files exist, and prices the
 * order. It then uploads each image and both XML files as multipart HTTP posts, confirms the job
 * and opens the order page. Instance fields carry state between calls: LoadOrderXml and
 * VerifyDocument fill them, GetPrice or GetPriceXML set JobID and TotalPrice, and UploadDocument,
 * CheckJob, LoadOrderWebPage and GoToOrderPage read them. Uploads pass from UploadDocument through
 * SendFile, SendFileHTTP and UploadAFile to UploadFileEx, which share one error counter and the
 * active progress form for retries and aborts.
 */
namespace MimeVia
{
    using ExpTreeLib;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Resources;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Holds one order's state in mutable fields. The public methods read fields set by earlier
    /// calls and write fields that later calls read, so the order of calls matters. It runs on the
    /// UI thread, showing message boxes and pumping messages with Application.DoEvents during file
    /// work and uploads.
    /// </summary>
    public class OfflineUpload
    {
        /// <summary>
        /// Set by VerifyDocument and UploadDocument when a cover line at one of four known
        /// locations has text. It is sent as covertext to the price pages and shown on the summary
        /// page.
        /// </summary>
        private bool mHasCoverText = false;
        /// <summary>
        /// Counted by VerifyDocument. UploadDocument sizes its progress bar from it, and any
        /// difference from the number of images it actually sends is treated as an error.
        /// </summary>
        private int mImagesToUpload = 0;
        private int mPagesToUpload = 0;
        /// <summary>
        /// Shared retry counter. SendFileHTTP raises it on each failed attempt, SendFile loops
        /// while it stays below 5, and UploadFileEx reads it to decide whether to show the full web
        /// error.
        /// </summary>
        private int mHTTPErrorCount = 0;
        /// <summary>
        /// Sum of the quantity attributes of all deliver elements in the order file, used to scale
        /// the unit price returned by the price pages.
        /// </summary>
        private int mTotalQuantity = 0;
        /// <summary>
        /// Progress form of the upload under way. UploadDocument sets it before any SendFile call,
        /// and the send methods use it to report file progress and raise Abort, so it must be set
        /// before they run.
        /// </summary>
        internal frmUploadProgress mActiveProgress;
        private CoverCornersIndex mCoverCorners = CoverCornersIndex.None;
        private BindingIndex mCoverBinding = BindingIndex.None;
        private bool mPaperBetweenPages = false;
        /// <summary>
        /// Tab-separated primary address built by LoadOrderXml and split again by LoadOrderWebPage.
        /// When it is empty, no summary page is opened.
        /// </summary>
        private string mPrimaryAddress = "";
        /// <summary>
        /// Sent as the store parameter by CheckJob, which replaces an empty value with "0". The
        /// value "editor" suppresses CheckJob's success message.
        /// </summary>
        private string mStoreID = "0";
        private string mEmail = "";
        /// <summary>
        /// Document type id read from document.xml. The value "0" means no verified document, and
        /// UploadDocument refuses to run while it holds that value.
        /// </summary>
        private string mDocID = "0";
        /// <summary>
        /// Job id returned by the price pages. It names the temporary XML copies, goes into every
        /// upload query string, and identifies the job in CheckJob and GoToOrderPage.
        /// </summary>
        private string mJobID = "0";
        private string mTotalPrice = "0";
        private string mDocumentPrice = "0";
        private string mVoucherCode = "";
        private string mParams = "";
        /// <summary>
        /// Becomes the server's order reference after CheckJob succeeds, and is sent as pw by
        /// GoToOrderPage.
        /// </summary>
        private string mOrderID = "Not Ordered";
        /// <summary>
        /// Path of the temporary file where parseResponseXML stores the priced order XML;
        /// LoadOrderWebPage builds its summary from that file.
        /// </summary>
        private string mServerOrderXMLFile = "";
        private string mCoverManifestName;
        private string mOrderFileName;
        private string mBuildNumber;
        private string mLanguage;
        private string mVendor;
        private string mSubvendor;
        /// <summary>
        /// Set from the order file's type attribute through the main form. The price methods send
        /// cover details only when it holds the enum's default value.
        /// </summary>
        private DocumentTypeIndex mDocumentType;
        private frmMain mFormMain = null;

        /// <summary>
        /// The main form is taken with an as cast, so passing any other form leaves FM null and
        /// every method that uses it throws. The filename is the order XML; document.xml and the
        /// images are looked up in its directory.
        /// </summary>
        public OfflineUpload(Form main, string filename)
        {
            this.mFormMain = main as frmMain;
            this.mOrderFileName = filename;
        }

        private frmMain FM
        {
            get
            {
                return this.mFormMain;
            }
        }

        /// <summary>
        /// Creates a new ResourceManager over the MimeVia.MimeVia resources of this assembly on
        /// every access, so each localized string lookup goes through a fresh instance.
        /// </summary>
        private ResourceManager RM
        {
            get
            {
                ResourceManager result = new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly());
                return result;
            }
        }

        /// <summary>
        /// Copies the application culture to the thread's UI culture, so the resource strings
        /// looked up afterwards come out in that language.
        /// </summary>
        private void UpdateCulture()
        {
            Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
        }

        internal string ServerOrderXMLFile
        {
            get
            {
                return this.mServerOrderXMLFile;
            }
            set
            {
                this.mServerOrderXMLFile = value;
            }
        }

        internal string OrderFileName
        {
            get
            {
                return this.mOrderFileName;
            }
        }

        internal int ImagesToUpload
        {
            get
            {
                return this.mImagesToUpload;
            }
            set
            {
                this.mImagesToUpload = value;
            }
        }

        internal int PagesToUpload
        {
            get
            {
                return this.mPagesToUpload;
            }
            set
            {
                this.mPagesToUpload = value;
            }
        }

        internal string PrimaryAddress
        {
            get
            {
                return this.mPrimaryAddress;
            }
            set
            {
                this.mPrimaryAddress = value;
            }
        }

        internal string StoreID
        {
            get
            {
                return this.mStoreID;
            }
            set
            {
                this.mStoreID = value;
            }
        }

        internal string Email
        {
            get
            {
                return this.mEmail;
            }
            set
            {
                this.mEmail = value;
            }
        }

        internal string DocID
        {
            get
            {
                return this.mDocID;
            }
            set
            {
                this.mDocID = value;
            }
        }

        internal string JobID
        {
            get
            {
                return this.mJobID;
            }
            set
            {
                this.mJobID = value;
            }
        }

        internal string OrderID
        {
            get
            {
                return this.mOrderID;
            }
            set
            {
                this.mOrderID = value;
            }
        }

        /// <summary>
        /// The setter assigns under the instance's monitor while the getter reads without it.
        /// CoverManifestName and DocumentType follow the same pattern.
        /// </summary>
        internal BindingIndex CoverBinding
        {
            get
            {
                return this.mCoverBinding;
            }
            set
            {
                OfflineUpload obj;
                Monitor.Enter(obj = this);
                try
                {
                    this.mCoverBinding = value;
                }
                finally
                {
                    Monitor.Exit(obj);
                }
            }
        }

        public int TotalQuantity
        {
            get
            {
                return this.mTotalQuantity;
            }
            set
            {
                this.mTotalQuantity = value;
            }
        }

        internal string DocumentPrice
        {
            get
            {
                return this.mDocumentPrice;
            }
            set
            {
                this.mDocumentPrice = value;
            }
        }

        internal string TotalPrice
        {
            get
            {
                return this.mTotalPrice;
            }
            set
            {
                this.mTotalPrice = value;
            }
        }

        internal string VoucherCode
        {
            get
            {
                return this.mVoucherCode;
            }
            set
            {
                this.mVoucherCode = value;
            }
        }

        /// <summary>
        /// Extra parameters for the price pages. The setter turns every slash into an ampersand, so
        /// "a=1/b=2" is stored as "a=1&amp;b=2", which GetPrice and GetPriceXML append as is. A
        /// null value throws on the Replace call.
        /// </summary>
        internal string GetPriceParams
        {
            get
            {
                return this.mParams;
            }
            set
            {
                this.mParams = value;
                this.mParams = this.mParams.Replace('/', '&');
            }
        }

        /// <summary>
        /// Kept as a property so the send methods share one count per SendFile call; SendFile
        /// resets it to 0 before the first attempt.
        /// </summary>
        private int HTTPErrorCount
        {
            get
            {
                return this.mHTTPErrorCount;
            }
            set
            {
                this.mHTTPErrorCount = value;
            }
        }

        internal string CoverManifestName
        {
            get
            {
                return this.mCoverManifestName;
            }
            set
            {
                OfflineUpload obj;
                Monitor.Enter(obj = this);
                try
                {
                    this.mCoverManifestName = value;
                }
                finally
                {
                    Monitor.Exit(obj);
                }
            }
        }

        internal bool HasCoverText
        {
            get
            {
                return this.mHasCoverText;
            }
            set
            {
                this.mHasCoverText = value;
            }
        }

        internal CoverCornersIndex CoverCorners
        {
            get
            {
                return this.mCoverCorners;
            }
            set
            {
                this.mCoverCorners = value;
            }
        }

        internal bool PaperBetweenPages
        {
            get
            {
                return this.mPaperBetweenPages;
            }
            set
            {
                this.mPaperBetweenPages = value;
            }
        }

        private DocumentTypeIndex DocumentType
        {
            get
            {
                return this.mDocumentType;
            }
            set
            {
                OfflineUpload obj;
                Monitor.Enter(obj = this);
                try
                {
                    this.mDocumentType = value;
                }
                finally
                {
                    Monitor.Exit(obj);
                }
            }
        }

        private string BuildNumber
        {
            get
            {
                return this.mBuildNumber;
            }
            set
            {
                this.mBuildNumber = value;
            }
        }

        private string Language
        {
            get
            {
                return this.mLanguage;
            }
            set
            {
                this.mLanguage = value;
            }
        }

        private string Vendor
        {
            get
            {
                return this.mVendor;
            }
            set
            {
                this.mVendor = value;
            }
        }

        private string Subvendor
        {
            get
            {
                return this.mSubvendor;
            }
            set
            {
                this.mSubvendor = value;
            }
        }

        /// <summary>
        /// Builds an HTML order summary in the temp folder from the server's priced order XML
        /// (ServerOrderXMLFile, written by parseResponseXML) and this object's fields, then opens
        /// it through the main form. It returns true, and opens the page, only when a primary
        /// address was written. With no server file or no address it returns false and nothing is
        /// opened. Missing required attributes in the XML throw out of this method.
        /// </summary>
        public bool LoadOrderWebPage()
        {
            this.UpdateCulture();
            bool hasPrimaryAddress = false;
            string addressLine = "";
            string price = "";
            string serverOrderXMLFile = this.ServerOrderXMLFile;
            // Fixed file name, so each call replaces the previous summary.
            string path = string.Format("{0}order.html", Path.GetTempPath());
            // Scratch array, used first for the primary address fields and then reused for each
            // delivery's 14 fields.
            string[] ad = new string[15];
            if (File.Exists(serverOrderXMLFile))
            {
                // Pending window messages are handled first, and the old summary is made writable
                // so a read-only attribute does not make File.Delete fail.
                if (File.Exists(path))
                {
                    Application.DoEvents();
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                // The summary is written as big-endian UTF-16 text.
                StreamWriter stream2 = new StreamWriter(File.Create(path), Encoding.BigEndianUnicode);
                int deliveryCount = 0;
                XmlDocument document = new XmlDocument();
                document.Load(serverOrderXMLFile);
                XmlNode element = document.DocumentElement;
                // The summary body is written only when the root has a totalsale attribute.
                // Otherwise the file gets just the closing tags further down, and deliveryCount
                // stays 0.
                if (element.Attributes["totalsale"] != null)
                {
                    stream2.WriteLine("<html><head><title></title></head><body bgcolor=\"FFFFFF\">");
                    stream2.WriteLine("<table border=\"0\" width=\"100%\" cellpadding=\"5\"><tr><td colspan=\"2\"><h1>" + this.RM.GetString("ordersummary") + "</h1></td></tr>");
                    stream2.WriteLine("<tr><td colspan=\"2\"><b>" + DateTime.Now.ToString() + "</b></td></tr>");
                    // The voucher price falls back to "0.00" when the server XML has no voucher
                    // attribute. The voucher line itself appears only when a voucher code was
                    // loaded.
                    price = (element.Attributes["voucher"] == null) ? "0.00" : element.Attributes["voucher"].Value;
                    if (this.VoucherCode.Length > 0)
                    {
                        string[] voucherLine = new string[] { "<tr><td colspan=\"2\"><b>", this.RM.GetString("vouchercode"), ": ", this.VoucherCode, ", ", this.RM.GetString("price"), ": ", price, "</b></td></tr>" };
                        stream2.WriteLine(string.Concat(voucherLine));
                    }
                    stream2.WriteLine("<tr><td colspan=\"2\">");
                    string[] jobIdLine = new string[] { "<b>", this.RM.GetString("jobid"), ": ", this.JobID, "</b><br>" };
                    stream2.WriteLine(string.Concat(jobIdLine));
                    // An object array because TotalQuantity is an int; string.Concat converts each
                    // element to text.
                    object[] quantityLine = new object[] { "<b>", this.RM.GetString("quantity"), ": ", this.TotalQuantity, "</b><br>" };
                    stream2.WriteLine(string.Concat(quantityLine));
                    // Enum.Parse accepts a member name, matched case-insensitively, or a numeric
                    // string. An empty string or an unknown name throws.
                    DocIDIndex docID = (DocIDIndex) Enum.Parse(typeof(DocIDIndex), this.DocID, true);
                    // The album attribute is required here; without it the Value access throws.
                    stream2.WriteLine("<b>" + this.FM.AlbumTypeName(docID) + " " + this.RM.GetString("price") + ": " + element.Attributes["album"].Value + "</b><br>");
                    // Cover text shows a price only when it was chosen. The price defaults to
                    // "0.00" when the server sent none.
                    if (this.HasCoverText)
                    {
                        price = "0.00";
                        if (element.Attributes["covertext"] != null)
                        {
                            price = element.Attributes["covertext"].Value;
                        }
                        string[] coverTextLine = new string[] { "<b>", this.RM.GetString("covertext"), ": ", this.RM.GetString("yes"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                        stream2.WriteLine(string.Concat(coverTextLine));
                    }
                    else
                    {
                        string[] coverTextLine = new string[] { "<b>", this.RM.GetString("covertext"), ": ", this.RM.GetString("no"), "</b><br>" };
                        stream2.WriteLine(string.Concat(coverTextLine));
                    }
                    // The corners price is read once and used by every branch except the default
                    // one, which shows no price.
                    price = "0.00";
                    if (element.Attributes["corners"] != null)
                    {
                        price = element.Attributes["corners"].Value;
                    }
                    switch (this.CoverCorners)
                    {
                        case CoverCornersIndex.RoundGold:
                        {
                            string[] cornersLine = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("roundgoldcorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(cornersLine));
                            break;
                        }
                        case CoverCornersIndex.RoundSilver:
                        {
                            string[] cornersLine = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("roundsilvercorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(cornersLine));
                            break;
                        }
                        case CoverCornersIndex.SquareGold:
                        {
                            string[] cornersLine = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("squaregoldcorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(cornersLine));
                            break;
                        }
                        case CoverCornersIndex.SquareSilver:
                        {
                            string[] cornersLine = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("squaresilvercorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(cornersLine));
                            break;
                        }
                        default:
                        {
                            string[] cornersLine = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("nocorners"), "</b><br>" };
                            stream2.WriteLine(string.Concat(cornersLine));
                            break;
                        }
                    }
                    // Paper between pages adds a line only when it was chosen; nothing is written
                    // otherwise.
                    if (this.PaperBetweenPages)
                    {
                        string paperPrice = "0.00";
                        if (element.Attributes["paper"] != null)
                        {
                            paperPrice = element.Attributes["paper"].Value;
                        }
                        string[] paperLine = new string[] { "<b>", this.RM.GetString("paperinpages"), ": ", this.RM.GetString("yes"), ", ", this.RM.GetString("price"), ": ", paperPrice, "</b><br>" };
                        stream2.WriteLine(string.Concat(paperLine));
                    }
                    // Shipping appears only when the server supplied it.
                    if (element.Attributes["shipping"] != null)
                    {
                        string[] shippingLine = new string[] { "<b>", this.RM.GetString("totaltransportcost"), ": ", element.Attributes["shipping"].Value, "</b><br>" };
                        stream2.WriteLine(string.Concat(shippingLine));
                    }
                    // The total comes from this object's TotalPrice, which parseResponseXML sets
                    // from the server's totalsale value when present.
                    string[] totalPriceLine = new string[] { "<b>", this.RM.GetString("totalprice"), ": ", this.TotalPrice, "</b><br>" };
                    stream2.WriteLine(string.Concat(totalPriceLine));
                    stream2.WriteLine("</td></tr>");
                    // PrimaryAddress is the tab-joined string from LoadOrderXml: firstname,
                    // initials, lastname, address1, address2, city, state, postal, country, phone1
                    // and birthday. Indexes 0 to 9 are shown here and birthday is not. Fewer than
                    // ten fields throw IndexOutOfRangeException.
                    if (this.PrimaryAddress.Length > 0)
                    {
                        ad = this.PrimaryAddress.Split(new char[] { '\t' });
                        stream2.WriteLine("<tr><td width=\"50%\">");
                        stream2.WriteLine("<font size=\"+2\"><b>" + this.RM.GetString("customerinfo") + "</b></font><br>");
                        // The first line joins the name parts with spaces and drops empty
                        // initials. "Ann", "", "Lee" gives "Ann Lee", and with initials "J" it
                        // gives "Ann J Lee".
                        addressLine = ad[0];
                        if (ad[1].Length > 0)
                        {
                            addressLine = addressLine + " " + ad[1];
                        }
                        addressLine = addressLine + " " + ad[2];
                        stream2.WriteLine(addressLine + "<br>");
                        // The second line starts with address1 and appends each non-empty part
                        // after a comma. "1 Main St", "", "Town", "", "1000" gives "1 Main St,
                        // Town, 1000".
                        addressLine = ad[3];
                        if (ad[4].Length > 0)
                        {
                            addressLine = addressLine + ", " + ad[4];
                        }
                        if (ad[5].Length > 0)
                        {
                            addressLine = addressLine + ", " + ad[5];
                        }
                        if (ad[6].Length > 0)
                        {
                            addressLine = addressLine + ", " + ad[6];
                        }
                        if (ad[7].Length > 0)
                        {
                            addressLine = addressLine + ", " + ad[7];
                        }
                        stream2.WriteLine(addressLine + "<br>");
                        stream2.WriteLine(ad[8] + "<br>");
                        stream2.WriteLine(ad[9] + "<br>");
                        stream2.WriteLine("</td><td width=\"50%\">&nbsp;</td></tr>");
                        hasPrimaryAddress = true;
                    }
                    // A fresh 15-slot array is needed because the split above may have produced
                    // only 11 slots, while each delivery fills indexes 0 to 13.
                    ad = new string[15];
                    // Deliveries are laid out two per table row. An even count opens a row and its
                    // left cell; an odd count fills the right cell and closes the row. With three
                    // deliveries, the first two share a row and the third opens a second row whose
                    // right cell is filled after the loop.
                    foreach (XmlNode deliver in element.ChildNodes)
                    {
                        if (deliver.Name != "deliver")
                        {
                            continue;
                        }
                        if (deliveryCount == 0)
                        {
                            stream2.WriteLine("<tr><td colspan=\"2\"><font size=\"+2\"><b>" + this.RM.GetString("orderinfo") + "</b></font></td></tr>");
                        }
                        if (deliveryCount % 2 == 0)
                        {
                            stream2.WriteLine("<tr><td width=\"50%\" valign=\"top\">");
                        }
                        // Every one of these attributes must exist on each deliver element; a
                        // missing one throws.
                        ad[0] = deliver.Attributes["firstname"].Value;
                        ad[1] = deliver.Attributes["initials"].Value;
                        ad[2] = deliver.Attributes["lastname"].Value;
                        ad[3] = deliver.Attributes["address1"].Value;
                        ad[4] = deliver.Attributes["address2"].Value;
                        ad[5] = deliver.Attributes["city"].Value;
                        ad[6] = deliver.Attributes["state"].Value;
                        ad[7] = deliver.Attributes["postal"].Value;
                        ad[8] = deliver.Attributes["country"].Value;
                        ad[9] = deliver.Attributes["phone1"].Value;
                        ad[10] = deliver.Attributes["giftnote"].Value;
                        // An empty gift note becomes a non-breaking space so its table cell still
                        // renders.
                        if (ad[10].Length < 1)
                        {
                            ad[10] = "&nbsp;";
                        }
                        ad[11] = deliver.Attributes["delivery"].Value;
                        ad[12] = deliver.Attributes["quantity"].Value;
                        ad[13] = deliver.Attributes["cost"].Value;
                        // The delivery table is written only when a primary address was shown.
                        // Otherwise the cells stay empty, and the page is not opened at the end.
                        if (hasPrimaryAddress)
                        {
                            addressLine = ad[0];
                            if (ad[1].Length > 0)
                            {
                                addressLine = addressLine + " " + ad[1];
                            }
                            addressLine = addressLine + " " + ad[2];
                            stream2.WriteLine("<table border=\"1\" cellpadding=\"5\">");
                            string[] headerRow = new string[] { "<tr><td><b>", this.RM.GetString("quantity"), "</b></td><td><b>", this.RM.GetString("deliveryaddress"), "</b></td><td><b>", this.RM.GetString("deliverytype"), "</b></td><td><b>", this.RM.GetString("giftnote"), "</b></td></tr>" };
                            stream2.WriteLine(string.Concat(headerRow));
                            stream2.WriteLine("<tr><td align=\"left\" valign=\"top\">" + ad[12] + "</td>");
                            stream2.WriteLine("<td align=\"left\" valign=\"top\">" + addressLine + "<br>");
                            addressLine = ad[3];
                            if (ad[4].Length > 0)
                            {
                                addressLine = addressLine + ", " + ad[4];
                            }
                            if (ad[5].Length > 0)
                            {
                                addressLine = addressLine + ", " + ad[5];
                            }
                            if (ad[6].Length > 0)
                            {
                                addressLine = addressLine + ", " + ad[6];
                            }
                            if (ad[7].Length > 0)
                            {
                                addressLine = addressLine + ", " + ad[7];
                            }
                            stream2.WriteLine(addressLine + "<br>");
                            stream2.WriteLine(ad[8] + "<br>");
                            stream2.WriteLine(ad[9] + "<br>");
                            // The delivery type and its cost share one cell, with the cost
                            // labelled by the localized price word.
                            string[] deliveryCell = new string[] { "</td><td align=\"left\" valign=\"top\">", ad[11], "<br>", this.RM.GetString("price"), ": ", ad[13] };
                            stream2.WriteLine(string.Concat(deliveryCell));
                            stream2.WriteLine("</td><td align=\"left\" valign=\"top\">" + ad[10]);
                            stream2.WriteLine("</td></tr></table>");
                        }
                        if (deliveryCount % 2 == 0)
                        {
                            stream2.WriteLine("</td><td width=\"50%\">");
                        }
                        else
                        {
                            stream2.WriteLine("</td></tr>");
                        }
                        deliveryCount++;
                    }
                }
                // After an odd number of deliveries the last row still has an open right cell; it
                // is filled with a space and the row is closed.
                if (deliveryCount % 2 > 0)
                {
                    stream2.WriteLine("&nbsp;</td></tr>");
                }
                stream2.WriteLine("</table></body></html>");
                stream2.Flush();
                stream2.Close();
            }
            // The summary is opened as a file URL built from the temp path. A Win32Exception from
            // OpenUrl shows that URL in an error box instead.
            if (hasPrimaryAddress)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("file");
                builder.Append(":///");
                builder.Append(path);
                try
                {
                    frmMain.OpenUrl(builder.ToString());
                }
                catch (Win32Exception)
                {
                    MessageBox.Show(builder.ToString(), this.RM.GetString("error") + " OU-LOWP1001");
                }
            }
            return hasPrimaryAddress;
        }

        /// <summary>
        /// Reads the order XML named by OrderFileName into this object: build number, document id
        /// and type, language, vendor ids, email, voucher, total quantity and primary address. It
        /// returns true only when the file exists and its root has a build attribute; otherwise the
        /// fields are left as they were.
        /// </summary>
        public bool LoadOrderXml()
        {
            bool loaded = false;
            if (File.Exists(this.OrderFileName))
            {
                XmlDocument document = new XmlDocument();
                document.Load(this.OrderFileName);
                XmlNode node = document.DocumentElement;
                if (node.Attributes["build"] != null)
                {
                    this.BuildNumber = node.Attributes["build"].Value;
                    loaded = true;
                    if (node.Attributes["type"] != null)
                    {
                        this.DocID = node.Attributes["type"].Value;
                        // The main form's current document and type are saved and Doc is cleared
                        // before SetDocumentType maps the type attribute. Both are restored
                        // afterwards, so the main form's values are unchanged by this call.
                        DocumentTypeIndex documentType = this.FM.DocumentType;
                        frmSpread doc = this.FM.Doc;
                        this.FM.Doc = null;
                        this.DocumentType = this.FM.SetDocumentType(node.Attributes["type"]);
                        this.FM.Doc = doc;
                        this.FM.DocumentType = documentType;
                    }
                    if (node.Attributes["lang"] != null)
                    {
                        this.Language = node.Attributes["lang"].Value;
                    }
                    if (node.Attributes["vid"] != null)
                    {
                        this.Vendor = node.Attributes["vid"].Value;
                    }
                    if (node.Attributes["svid"] != null)
                    {
                        this.Subvendor = node.Attributes["svid"].Value;
                    }
                    // The main form's email is cleared first, so an order without an email
                    // attribute leaves it empty. The marker "offline", which SaveDummyOrderXML
                    // writes for a short email, and the marker "editor" also count as no email.
                    this.FM.Email = "";
                    if (node.Attributes["email"] != null)
                    {
                        this.FM.Email = node.Attributes["email"].Value;
                        if (this.FM.Email.Length > 0)
                        {
                            if ((this.FM.Email == "offline") || (this.FM.Email == "editor"))
                            {
                                this.FM.Email = "";
                            }
                        }
                    }
                    this.VoucherCode = (node.Attributes["voucher"] == null) ? "" : node.Attributes["voucher"].Value;
                    // Quantities of all deliver elements are summed: two deliveries with quantity
                    // 2 and 3 give 5. A non-integer quantity makes XmlConvert.ToInt32 throw.
                    this.TotalQuantity = 0;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "deliver")
                        {
                            if (child.Attributes["quantity"] != null)
                            {
                                this.TotalQuantity += XmlConvert.ToInt32(child.Attributes["quantity"].Value);
                            }
                        }
                        else if (child.Name == "primary")
                        {
                            // The primary address is packed into one tab-separated string of 11
                            // fields, the format LoadOrderWebPage splits again. All 11 attributes
                            // are required, and when several primary elements exist the last one
                            // wins.
                            string address = child.Attributes["firstname"].Value;
                            address = address + "\t" + child.Attributes["initials"].Value;
                            address = address + "\t" + child.Attributes["lastname"].Value;
                            address = address + "\t" + child.Attributes["address1"].Value;
                            address = address + "\t" + child.Attributes["address2"].Value;
                            address = address + "\t" + child.Attributes["city"].Value;
                            address = address + "\t" + child.Attributes["state"].Value;
                            address = address + "\t" + child.Attributes["postal"].Value;
                            address = address + "\t" + child.Attributes["country"].Value;
                            address = address + "\t" + child.Attributes["phone1"].Value;
                            address = address + "\t" + child.Attributes["birthday"].Value;
                            this.PrimaryAddress = address;
                        }
                    }
                }
            }
            return loaded;
        }

        /// <summary>
        /// Rewrites the email attribute of a copied order file so the uploaded copy carries the
        /// main form's address; SendXML calls it on the temp copy, not on OrderFileName. When a
        /// build attribute is present, the email attribute must exist too or the assignment throws.
        /// The file is saved back in both cases.
        /// </summary>
        private void SaveOrderXmlEmail(string sendfile, string emailaddress)
        {
            if (File.Exists(sendfile))
            {
                XmlDocument document = new XmlDocument();
                document.Load(sendfile);
                XmlNode node = document.DocumentElement;
                if (node.Attributes["build"] != null)
                {
                    node.Attributes["email"].Value = emailaddress;
                }
                document.Save(sendfile);
            }
        }

        /// <summary>
        /// Writes an order file at filepath with fixed contact details, one delivery of quantity 1
        /// and a fixed job id. It also records the current document id, email, language, vendor,
        /// subvendor and GUID. It always returns true; I/O errors propagate as exceptions.
        /// </summary>
        public bool SaveDummyOrderXML(string filepath)
        {
            // A null encoding makes XmlTextWriter write UTF-8; output is indented by three spaces
            // per level.
            XmlTextWriter writer = new XmlTextWriter(filepath, null) {
                Formatting = Formatting.Indented,
                Indentation = 3,
                Namespaces = true
            };
            writer.WriteStartDocument();
            writer.WriteStartElement("pflorder", "");
            // Only the build part of this assembly's file version is recorded. LoadOrderXml later
            // reads it into BuildNumber, and the price pages send it as build.
            writer.WriteAttributeString("build", FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileBuildPart.ToString());
            // DocID is a string, so the D format is ignored and the id is written unchanged.
            writer.WriteAttributeString("type", string.Format("{0:D}", this.DocID));
            writer.WriteAttributeString("jobid", "99999");
            // Any email shorter than five characters, including an empty or null one, is replaced
            // by the marker "offline".
            string email = (this.FM.Email != null) ? this.FM.Email : "";
            if (email.Length < 5)
            {
                email = "offline";
            }
            writer.WriteAttributeString("email", email);
            // The language is the UI culture name, for example "en-US".
            string name = Thread.CurrentThread.CurrentUICulture.Name;
            writer.WriteAttributeString("lang", name);
            // The vendor comes from the vendor app setting and falls back to the registry, through
            // the main form, when that setting is missing or empty. The subvendor always comes
            // from the registry.
            string regValue = (ConfigurationSettings.AppSettings["vendor"] != null) ? ConfigurationSettings.AppSettings["vendor"] : "";
            if ((regValue == null) || ((regValue != null) && (regValue.Length < 1)))
            {
                regValue = this.FM.GetRegValue("vendor");
            }
            string subvendor = this.FM.GetRegValue("subvendor");
            writer.WriteAttributeString("vid", regValue);
            writer.WriteAttributeString("svid", subvendor);
            // A null GUID is written as the literal text "{0}", not as a formatted value.
            writer.WriteAttributeString("guid", (this.FM.GUID != null) ? this.FM.GUID : "{0}");
            writer.WriteStartElement("primary", "");
            writer.WriteAttributeString("firstname", "First");
            writer.WriteAttributeString("initials", "");
            writer.WriteAttributeString("lastname", "Last");
            writer.WriteAttributeString("address1", "Address 1");
            writer.WriteAttributeString("address2", "");
            writer.WriteAttributeString("city", "Sampletown");
            writer.WriteAttributeString("state", "");
            writer.WriteAttributeString("postal", "1000");
            writer.WriteAttributeString("country", "Belgium");
            writer.WriteAttributeString("phone1", "");
            writer.WriteAttributeString("birthday", "");
            writer.WriteEndElement();
            writer.WriteStartElement("deliver", "");
            writer.WriteAttributeString("quantity", string.Format("{0:D}", 1));
            writer.WriteAttributeString("firstname", "First");
            writer.WriteAttributeString("initials", "");
            writer.WriteAttributeString("lastname", "Last");
            writer.WriteAttributeString("address1", "Address 1");
            writer.WriteAttributeString("address2", "");
            writer.WriteAttributeString("city", "Sampletown");
            writer.WriteAttributeString("state", "");
            writer.WriteAttributeString("postal", "1000");
            writer.WriteAttributeString("country", "Belgium");
            writer.WriteAttributeString("phone1", "");
            writer.WriteAttributeString("giftnote", "");
            writer.WriteAttributeString("delivery", "post");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
            return true;
        }

        /// <summary>
        /// Checks that document.xml exists in the order file's directory and that every image it
        /// references with a filelocation attribute exists beside it. Along the way it counts pages
        /// and images and reads the cover options and price params. It returns false for a missing
        /// document, a missing image or a wireo binding. ImagesToUpload and PagesToUpload keep the
        /// new counts only on success and are 0 otherwise.
        /// </summary>
        public bool VerifyDocument()
        {
            bool isValid = true;
            int imageCount = 0;
            int pageCount = 0;
            this.ImagesToUpload = imageCount;
            this.PagesToUpload = pageCount;
            string filename = this.OrderFileName;
            // document.xml is expected in the same folder as the order file: for
            // orders\a\order.xml it is orders\a\document.xml.
            string directoryName = Path.GetDirectoryName(filename);
            string directory = directoryName + Path.DirectorySeparatorChar;
            filename = string.Format("{0}document.xml", directory);
            isValid = File.Exists(filename);
            if (isValid)
            {
                // Price params, cover manifest, document id and cover text are reset before
                // parsing, so values from an earlier document do not survive.
                string getPriceParams = "";
                this.GetPriceParams = getPriceParams;
                this.CoverManifestName = "";
                this.DocID = "0";
                this.HasCoverText = false;
                XmlDocument document = new XmlDocument();
                document.Load(filename);
                XmlNode node = document.DocumentElement;
                // Without a build attribute the document counts as valid, with zero pages and
                // images.
                if (node.Attributes["build"] != null)
                {
                    string attributeValue;
                    // The type attribute is required once build is present; without it this
                    // throws.
                    this.DocID = node.Attributes["type"].Value;
                    if (node.Attributes["params"] != null)
                    {
                        getPriceParams = node.Attributes["params"].Value;
                    }
                    this.GetPriceParams = getPriceParams;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // Every page element counts as a page, whether or not it holds images.
                        if (child.Name == "page")
                        {
                            pageCount++;
                            foreach (XmlNode frame in child.ChildNodes)
                            {
                                if (frame.Name != "frame")
                                {
                                    continue;
                                }
                                foreach (XmlNode frameObject in frame.ChildNodes)
                                {
                                    if (frameObject.Name != "object")
                                    {
                                        continue;
                                    }
                                    // Only the object's first child picks the branch. An image
                                    // first means direct image children; a path first means images
                                    // nested in path and object elements. Objects starting with
                                    // anything else are ignored.
                                    if ((frameObject.FirstChild != null) && (frameObject.FirstChild.Name == "image"))
                                    {
                                        foreach (XmlNode image in frameObject.ChildNodes)
                                        {
                                            // Only images with a filelocation attribute are
                                            // checked. Each of those must also have a src
                                            // attribute, or the Value access throws.
                                            if ((image.Name == "image") && (image.Attributes["filelocation"] != null))
                                            {
                                                attributeValue = image.Attributes["src"].Value;
                                                // src is taken relative to the document folder. A
                                                // missing or empty file name marks the document
                                                // invalid, but scanning goes on so later cover data
                                                // is still read.
                                                if ((attributeValue != null) && (attributeValue.Length > 0) && File.Exists(string.Format("{0}{1}", directory, attributeValue)))
                                                {
                                                    imageCount++;
                                                }
                                                else
                                                {
                                                    isValid = false;
                                                }
                                            }
                                        }
                                    }
                                    else if ((frameObject.FirstChild != null) && (frameObject.FirstChild.Name == "path"))
                                    {
                                        // Same check one level deeper: object, path, object,
                                        // image.
                                        foreach (XmlNode pathNode in frameObject.ChildNodes)
                                        {
                                            if (pathNode.Name != "path")
                                            {
                                                continue;
                                            }
                                            foreach (XmlNode pathObject in pathNode.ChildNodes)
                                            {
                                                if (pathObject.Name != "object")
                                                {
                                                    continue;
                                                }
                                                foreach (XmlNode image in pathObject.ChildNodes)
                                                {
                                                    if ((image.Name == "image") && (image.Attributes["filelocation"] != null))
                                                    {
                                                        attributeValue = image.Attributes["src"].Value;
                                                        if ((attributeValue != null) && (attributeValue.Length > 0) && File.Exists(string.Format("{0}{1}", directory, attributeValue)))
                                                        {
                                                            imageCount++;
                                                        }
                                                        else
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (child.Name == "cover")
                        {
                            // Each cover element resets the cover text, corners and paper choices
                            // before reading its own attributes, so only the last cover element
                            // counts.
                            this.CoverManifestName = (child.Attributes["manifestname"] == null) ? "" : child.Attributes["manifestname"].Value;
                            this.HasCoverText = false;
                            this.CoverCorners = CoverCornersIndex.None;
                            this.PaperBetweenPages = false;
                            if (child.Attributes["binding"] != null)
                            {
                                // Binding names are matched case-insensitively, and unknown names
                                // give None. A wireo binding shows a notice and returns false at
                                // once, skipping the rest of the document with the counts still at
                                // 0.
                                switch (child.Attributes["binding"].Value.ToLower())
                                {
                                    case "clamp":
                                        this.CoverBinding = BindingIndex.Clamp;
                                        break;

                                    case "wireo":
                                        this.CoverBinding = BindingIndex.None;
                                        MessageBox.Show(this.RM.GetString("covernotavailable"), this.RM.GetString("information"));
                                        return false;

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
                            if (child.Attributes["corners"] != null)
                            {
                                // Corner names are matched case-insensitively; an unknown value
                                // leaves the None set above.
                                switch (child.Attributes["corners"].Value.ToLower())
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
                            if (child.Attributes["paper"] != null)
                            {
                                attributeValue = child.Attributes["paper"].Value;
                                // Only "0" and "1" are understood; any other value leaves paper
                                // between pages off.
                                if (attributeValue == "0")
                                {
                                    this.PaperBetweenPages = false;
                                }
                                else if (attributeValue == "1")
                                {
                                    this.PaperBetweenPages = true;
                                }
                            }
                            foreach (XmlNode coverLine in child.ChildNodes)
                            {
                                // Cover text counts only for the four exact, case-sensitive
                                // locations listed; one non-empty line among them is enough.
                                if ((coverLine.Name == "coverline") && (coverLine.Attributes["location"] != null))
                                {
                                    switch (coverLine.Attributes["location"].Value)
                                    {
                                        case "Cover 1":
                                        case "Cover 2":
                                        case "Spine":
                                        case "Edition":
                                            if ((coverLine.InnerText != null) && (coverLine.InnerText.Length > 0))
                                            {
                                                this.HasCoverText = true;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (isValid)
            {
                this.ImagesToUpload = imageCount;
                this.PagesToUpload = pageCount;
            }
            return isValid;
        }

        /// <summary>
        /// Uploads every referenced image of document.xml, then the order and document XML, and
        /// confirms the job with CheckJob. It needs a DocID other than "0" and ImagesToUpload from
        /// VerifyDocument, plus JobID from a price call, since the job id travels with every
        /// upload. It returns true only if all pages share one size, every image was found and
        /// sent, both XML files were sent and the job check passed.
        /// </summary>
        public bool UploadDocument()
        {
            // failed starts true, so a missing document or a DocID of "0" returns false without
            // any upload. It is cleared once the progress form exists.
            bool failed = true;
            int pageWidth = 0;
            int pageHeight = 0;
            string progressLabel = "";
            int imagesSent = 0;
            int pageCount = 0;
            string filename = this.OrderFileName;
            string directoryName = Path.GetDirectoryName(filename);
            string directory = directoryName + Path.DirectorySeparatorChar;
            filename = string.Format("{0}document.xml", directory);
            if (File.Exists(filename) && (this.DocID != "0"))
            {
                this.FM.Cursor = Cursors.WaitCursor;
                try
                {
                    StringBuilder builder = new StringBuilder();
                    string protocol = "http";
                    // The upload URL is built from the orderhost and data app settings, each with
                    // a built-in default. The same URL is used for images and XML files.
                    string host = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string page = (ConfigurationSettings.AppSettings["data"] != null) ? ConfigurationSettings.AppSettings["data"] : "image.php";
                    builder.Append(protocol);
                    builder.Append("://");
                    builder.Append(host);
                    builder.Append("/");
                    builder.Append(page);
                    // The progress range has one step per image plus two for the order and
                    // document XML that SendXML sends. Three images give a maximum of 5; no images
                    // give 2.
                    using (frmUploadProgress progress = new frmUploadProgress(this.FM, 0, this.ImagesToUpload + 2, 1, progressLabel, false))
                    {
                        failed = false;
                        // Stored in a field so SendFile, SendFileHTTP and UploadFileEx can update
                        // file progress and raise Abort on this form.
                        this.mActiveProgress = progress;
                        progress.UploadInformationText = this.RM.GetString("uploadstaketime");
                        progress.BringToFront();
                        // The form is first shown modally. After it closes, its OkToUpload decides
                        // whether it is shown again, modelessly, during the upload.
                        progress.ShowDialog();
                        progress.ProgressLabel = string.Format("{0}...", this.RM.GetString("uploading"));
                        if (progress.OkToUpload)
                        {
                            progress.Show();
                        }
                        XmlDocument document = new XmlDocument();
                        document.Load(filename);
                        XmlNode node = document.DocumentElement;
                        if (node.Attributes["build"] != null)
                        {
                            // DocID is read again from the document, so it matches the file being
                            // uploaded.
                            this.DocID = node.Attributes["type"].Value;
                            foreach (XmlNode child in node.ChildNodes)
                            {
                                if (child.Name == "page")
                                {
                                    pageCount++;
                                    // Pages without both width and height count as 0 by 0.
                                    Size size = new Size(0, 0);
                                    if ((child.Attributes["width"] != null) && (child.Attributes["height"] != null))
                                    {
                                        size = new Size(XmlConvert.ToInt32(child.Attributes["width"].Value), XmlConvert.ToInt32(child.Attributes["height"].Value));
                                    }
                                    // While the reference width is still 0, each page's width is
                                    // taken as the reference, so a leading page without a size is
                                    // skipped over. After that, any page that differs sets failed
                                    // and aborts: with widths 100, 100, 120 the third page fails.
                                    // Height is checked the same way below.
                                    if (pageWidth == 0)
                                    {
                                        pageWidth = size.Width;
                                    }
                                    else if (pageWidth != size.Width)
                                    {
                                        failed = true;
                                        // The message is shown only on the first mismatch. The
                                        // page loop keeps running, and the abort later makes the
                                        // method return false, either in the abort check after the
                                        // next image send or at the final check.
                                        if (!progress.Abort)
                                        {
                                            MessageBox.Show(this.RM.GetString("errornoproduct"), this.RM.GetString("error") + " OU-UD1001");
                                            progress.Abort = true;
                                        }
                                    }
                                    if (pageHeight == 0)
                                    {
                                        pageHeight = size.Height;
                                    }
                                    else if (pageHeight != size.Height)
                                    {
                                        failed = true;
                                        if (!progress.Abort)
                                        {
                                            MessageBox.Show(this.RM.GetString("errornoproduct"), this.RM.GetString("error") + " OU-UD1002");
                                            progress.Abort = true;
                                        }
                                    }
                                    foreach (XmlNode frame in child.ChildNodes)
                                    {
                                        if (frame.Name != "frame")
                                        {
                                            continue;
                                        }
                                        foreach (XmlNode frameObject in frame.ChildNodes)
                                        {
                                            if (frameObject.Name != "object")
                                            {
                                                continue;
                                            }
                                            if ((frameObject.FirstChild != null) && (frameObject.FirstChild.Name == "image"))
                                            {
                                                foreach (XmlNode image in frameObject.ChildNodes)
                                                {
                                                    if ((image.Name != "image") || (image.Attributes["filelocation"] == null))
                                                    {
                                                        continue;
                                                    }
                                                    // Images with filelocation need a src attribute; a
                                                    // missing one throws and is caught by the outer
                                                    // handler.
                                                    string src = image.Attributes["src"].Value;
                                                    if ((src != null) && (src.Length > 0))
                                                    {
                                                        string imagePath = string.Format("{0}{1}", directory, src);
                                                        if (File.Exists(imagePath))
                                                        {
                                                            // imagesSent counts only images found on disk, and
                                                            // is compared with ImagesToUpload once all pages are
                                                            // done.
                                                            imagesSent++;
                                                            Frame sendFrame = new Frame(null, imagePath);
                                                            sendFrame.FileLocation = imagePath;
                                                            string previousLabel = progress.ProgressLabel;
                                                            // The label reads, for example, "Uploading.......
                                                            // a.jpg [2 of 5]", because the format string adds
                                                            // three dots to the fixed text.
                                                            progressLabel = string.Format("{0}... {1} [{2} {3} {4:D}]", "Uploading....", Path.GetFileName(sendFrame.FileLocation), imagesSent, "of", this.ImagesToUpload);
                                                            progress.ProgressLabel = progressLabel;
                                                            // The frame built from the image path is handed to
                                                            // the progress form while that image uploads.
                                                            progress.SendFrame = sendFrame;
                                                            try
                                                            {
                                                                // A false result means SendFile gave up after its
                                                                // retries or the user cancelled. A success advances
                                                                // the overall bar one step.
                                                                if (!this.SendFile(builder.ToString(), imagePath))
                                                                {
                                                                    failed = true;
                                                                    progress.Abort = true;
                                                                }
                                                                else
                                                                {
                                                                    progress.Next();
                                                                }
                                                            }
                                                            catch (Exception exception)
                                                            {
                                                                progress.Abort = true;
                                                                bool cancelInProgress = progress.CancelInProgress;
                                                                MessageBox.Show(exception.Message, this.RM.GetString("error") + " OU-UD1003");
                                                            }
                                                            // On abort the bar is wound back by negating Step
                                                            // and calling Next until Value reaches Minimum. The
                                                            // form is then disposed and false is returned
                                                            // without sending the XML files.
                                                            if (progress.Abort)
                                                            {
                                                                progress.Step = -progress.Step;
                                                                while (progress.Value > progress.Minimum)
                                                                {
                                                                    progress.Next();
                                                                }
                                                                progress.Dispose();
                                                                return false;
                                                            }
                                                            // The label shown before this image is restored once
                                                            // the image has gone through.
                                                            progress.ProgressLabel = previousLabel;
                                                        }
                                                        else
                                                        {
                                                            // A missing image file or an empty src sets failed
                                                            // but does not stop the loop; the count check at the
                                                            // end then reports the order error.
                                                            failed = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        failed = true;
                                                    }
                                                }
                                            }
                                            else if ((frameObject.FirstChild != null) && (frameObject.FirstChild.Name == "path"))
                                            {
                                                // Images nested under path elements follow the same
                                                // upload and abort steps as direct images.
                                                foreach (XmlNode pathNode in frameObject.ChildNodes)
                                                {
                                                    if (pathNode.Name != "path")
                                                    {
                                                        continue;
                                                    }
                                                    foreach (XmlNode pathObject in pathNode.ChildNodes)
                                                    {
                                                        if (pathObject.Name != "object")
                                                        {
                                                            continue;
                                                        }
                                                        foreach (XmlNode image in pathObject.ChildNodes)
                                                        {
                                                            if ((image.Name != "image") || (image.Attributes["filelocation"] == null))
                                                            {
                                                                continue;
                                                            }
                                                            string src = image.Attributes["src"].Value;
                                                            if ((src != null) && (src.Length > 0))
                                                            {
                                                                string imagePath = string.Format("{0}{1}", directory, src);
                                                                if (File.Exists(imagePath))
                                                                {
                                                                    imagesSent++;
                                                                    Frame sendFrame = new Frame(null, imagePath);
                                                                    sendFrame.FileLocation = imagePath;
                                                                    string previousLabel = progress.ProgressLabel;
                                                                    progressLabel = string.Format("{0}... {1} [{2} {3} {4:D}]", "Uploading....", Path.GetFileName(sendFrame.FileLocation), imagesSent, "of", this.ImagesToUpload);
                                                                    progress.ProgressLabel = progressLabel;
                                                                    progress.SendFrame = sendFrame;
                                                                    try
                                                                    {
                                                                        if (!this.SendFile(builder.ToString(), imagePath))
                                                                        {
                                                                            failed = true;
                                                                            progress.Abort = true;
                                                                        }
                                                                        else
                                                                        {
                                                                            progress.Next();
                                                                        }
                                                                    }
                                                                    catch (Exception exception)
                                                                    {
                                                                        progress.Abort = true;
                                                                        bool cancelInProgress = progress.CancelInProgress;
                                                                        MessageBox.Show(exception.Message, this.RM.GetString("error") + " OU-UD1004");
                                                                    }
                                                                    if (progress.Abort)
                                                                    {
                                                                        progress.Step = -progress.Step;
                                                                        while (progress.Value > progress.Minimum)
                                                                        {
                                                                            progress.Next();
                                                                        }
                                                                        progress.Dispose();
                                                                        return false;
                                                                    }
                                                                    progress.ProgressLabel = previousLabel;
                                                                }
                                                                else
                                                                {
                                                                    failed = true;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                failed = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (child.Name == "cover")
                                {
                                    // The cover element refreshes only the manifest name and cover
                                    // text; corners and paper keep the values VerifyDocument read.
                                    this.CoverManifestName = (child.Attributes["manifestname"] == null) ? "" : child.Attributes["manifestname"].Value;
                                    this.HasCoverText = false;
                                    foreach (XmlNode coverLine in child.ChildNodes)
                                    {
                                        if ((coverLine.Name == "coverline") && (coverLine.Attributes["location"] != null))
                                        {
                                            switch (coverLine.Attributes["location"].Value)
                                            {
                                                case "Cover 1":
                                                case "Cover 2":
                                                case "Spine":
                                                case "Edition":
                                                    if ((coverLine.InnerText != null) && (coverLine.InnerText.Length > 0))
                                                    {
                                                        this.HasCoverText = true;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The XML files are sent only when the number of images sent equals the
                        // verified count and nothing aborted. For example, 4 sent against 5
                        // verified shows the order error without sending.
                        if ((this.ImagesToUpload == imagesSent) && !progress.Abort)
                        {
                            if (this.SendXML(builder.ToString(), progress))
                            {
                                // On a confirmed job the manifest name, cover text and DocID are
                                // cleared, so a second UploadDocument call returns false until
                                // VerifyDocument runs again.
                                if (this.CheckJob())
                                {
                                    this.CoverManifestName = "";
                                    this.HasCoverText = false;
                                    this.DocID = "0";
                                }
                                else
                                {
                                    MessageBox.Show(this.RM.GetString("errororder"), this.RM.GetString("error") + " OU-UD1001");
                                    failed = true;
                                    progress.Abort = true;
                                }
                            }
                            else
                            {
                                MessageBox.Show(this.RM.GetString("errororder"), this.RM.GetString("error") + " OU-UD1002");
                                failed = true;
                                progress.Abort = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this.RM.GetString("errororder"), this.RM.GetString("error") + " OU-UD1003");
                            failed = true;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Other exceptions, such as an unreadable document.xml or a missing src
                    // attribute, are shown and count as failure. The cursor is restored in every
                    // case.
                    MessageBox.Show(exception.Message, this.RM.GetString("error") + " OU-UD1004");
                    failed = true;
                }
                finally
                {
                    this.FM.Cursor = Cursors.Default;
                }
            }
            if (failed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the order file and document.xml as temporary copies named after the job id, for
        /// example 123-order.xml and 123-document.xml in the temp folder. Each send advances the
        /// progress form one step, filling the two extra steps UploadDocument reserved. The result
        /// is true only when both sends succeed and the form was not aborted.
        /// </summary>
        private bool SendXML(string url, frmUploadProgress p)
        {
            bool success = true;
            string tempFile = string.Format("{0}{1}-order.xml", Path.GetTempPath(), this.JobID);
            string sourceFile = this.OrderFileName;
            try
            {
                if (File.Exists(sourceFile))
                {
                    Application.DoEvents();
                    // The copy overwrites any older one and gets normal attributes, so it can be
                    // deleted afterwards even if the source was read-only.
                    File.Copy(sourceFile, tempFile, true);
                    File.SetAttributes(tempFile, FileAttributes.Normal);
                    // The main form's email is written only into the copy; the order file itself
                    // is left unchanged.
                    this.SaveOrderXmlEmail(tempFile, this.FM.Email);
                    // XML files go through UploadAFile with the same form field and image content
                    // type as the photos.
                    success = this.SendFile(url, tempFile);
                    p.Next();
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
                // tempFile now names the document copy, so the cleanup after the catch covers only
                // that copy; the order copy is deleted right after its send.
                tempFile = string.Format("{0}{1}-document.xml", Path.GetTempPath(), this.JobID);
                string directory = Path.GetDirectoryName(sourceFile) + Path.DirectorySeparatorChar;
                sourceFile = string.Format("{0}document.xml", directory);
                if (File.Exists(sourceFile))
                {
                    Application.DoEvents();
                    File.Copy(sourceFile, tempFile, true);
                    File.SetAttributes(tempFile, FileAttributes.Normal);
                    // Combined with the earlier result, so a failed order send still makes the
                    // method return false.
                    success = this.SendFile(url, tempFile) && success;
                    p.Next();
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, this.RM.GetString("error") + " OU-SX1001");
                p.Abort = true;
            }
            // An abort raised by SendFile or by the catch forces false, even if the last send
            // reported success.
            if (p.Abort)
            {
                success = false;
            }
            // Removes a document copy left behind when an exception skipped the normal delete.
            if (File.Exists(tempFile))
            {
                Application.DoEvents();
                File.SetAttributes(tempFile, FileAttributes.Normal);
                File.Delete(tempFile);
            }
            return success;
        }

        /// <summary>
        /// Sends one file with retries and returns true when an attempt succeeds. It resets
        /// HTTPErrorCount and calls SendFileHTTP, which raises the count on each failure; the loop
        /// repeats while the count is below 5. On the fifth failure SendFileHTTP asks Retry or
        /// Cancel. Retry sets the count to 1 and the loop goes on. Cancel leaves it at 5, so this
        /// method aborts the progress form and returns false.
        /// </summary>
        private bool SendFile(string url, string path)
        {
            bool success = true;
            this.HTTPErrorCount = 0;
            do
            {
                try
                {
                    if (this.SendFileHTTP(url.ToString(), path))
                    {
                        this.HTTPErrorCount = 0;
                    }
                    else if (this.HTTPErrorCount > 4)
                    {
                        this.mActiveProgress.Abort = true;
                        success = false;
                    }
                }
                catch (Exception exception1)
                {
                    if (this.HTTPErrorCount > 4)
                    {
                        this.mActiveProgress.Abort = true;
                        bool cancelInProgress = this.mActiveProgress.CancelInProgress;
                        MessageBox.Show(exception1.Message, this.RM.GetString("error") + " OU-SF1001");
                        success = false;
                    }
                }
                // A count of 0 after a call means the file went through, which ends the loop with
                // success still true.
                if (this.HTTPErrorCount <= 0)
                {
                    break;
                }
            }
            while (this.HTTPErrorCount < 5);
            return success;
        }

        /// <summary>
        /// Makes one upload attempt and judges the reply. A reply starting with "*" is a failure.
        /// Any other reply, trimmed, must parse as an integer equal to the local file's length, so
        /// a 2048-byte file needs the reply 2048. Each failure raises HTTPErrorCount, and only when
        /// the count passes 4 is the user asked whether to retry.
        /// </summary>
        private bool SendFileHTTP(string url, string path)
        {
            bool success = true;
            try
            {
                string responseText = this.UploadAFile(url, path, false);
                if (responseText.StartsWith("*"))
                {
                    this.HTTPErrorCount++;
                    success = false;
                }
                else
                {
                    try
                    {
                        if (int.Parse(responseText.Trim()) == new FileInfo(path).Length)
                        {
                            this.HTTPErrorCount = 0;
                            success = true;
                        }
                        else
                        {
                            this.HTTPErrorCount++;
                            success = false;
                        }
                    }
                    catch (Exception exception1)
                    {
                        // A reply that is not a number is replaced by the exception text, which is
                        // what the retry dialog shows if this was the fifth failure.
                        responseText = exception1.ToString();
                        this.HTTPErrorCount++;
                        success = false;
                    }
                }
                // Up to four failures return quietly so SendFile can try again.
                if (this.HTTPErrorCount <= 4)
                {
                    return success;
                }
                // A bare "*" from UploadFileEx is replaced by the localized order error. Longer
                // replies starting with "*" are shown as the server sent them.
                if (responseText == "*")
                {
                    responseText = this.RM.GetString("errororder");
                }
                if (MessageBox.Show(responseText, this.RM.GetString("error") + " OU-SFH1001", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                {
                    // Retry sets the count to 1, not 0: at 0, SendFile would leave its loop and
                    // report success for a file that was not sent.
                    this.HTTPErrorCount = 1;
                }
                else
                {
                    this.mActiveProgress.Abort = true;
                }
                success = false;
            }
            catch (Exception exception2)
            {
                // Unexpected errors, such as the file vanishing, count as a failure too. From the
                // fifth one on, the message is shown and the upload is aborted.
                this.HTTPErrorCount++;
                if (this.HTTPErrorCount > 4)
                {
                    MessageBox.Show(exception2.Message, this.RM.GetString("error") + " OU-SFH1002");
                    this.mActiveProgress.Abort = true;
                }
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Adds the file length in bytes and the job id as query parameters, then picks the form
        /// field and content type. False gives "uploadfile" with image/jpeg; true gives "file" with
        /// application/octet-stream. Each request gets a new, empty cookie container.
        /// </summary>
        private string UploadAFile(string url, string filename, bool type)
        {
            CookieContainer cookies = new CookieContainer();
            NameValueCollection querystring = new NameValueCollection();
            querystring["length"] = new FileInfo(filename).Length.ToString();
            querystring["jobid"] = this.JobID.ToString();
            string fileFormName = "uploadfile";
            string contenttype = "image/jpeg";
            if (type)
            {
                fileFormName = "file";
                contenttype = "application/octet-stream";
            }
            return this.UploadFileEx(filename, url, fileFormName, contenttype, querystring, cookies);
        }

        /// <summary>
        /// Posts one file as multipart/form-data with a single part and returns the response body
        /// as text, or "*" when a WebException occurs. File progress on the active progress form
        /// runs from 0 to 100 while the file is written. Other exceptions, such as a file that
        /// cannot be opened, propagate to the caller.
        /// </summary>
        internal string UploadFileEx(string uploadfile, string url, string fileFormName, string contenttype, NameValueCollection querystring, CookieContainer cookies)
        {
            FileStream stream;
            Stream requestStream;
            string responseData = "";
            // An empty or null field name falls back to "file", and an empty or null content type
            // to application/octet-stream.
            if ((fileFormName == null) || (fileFormName.Length == 0))
            {
                fileFormName = "file";
            }
            if ((contenttype == null) || (contenttype.Length == 0))
            {
                contenttype = "application/octet-stream";
            }
            string query = "";
            // Each pair is appended as it stands, followed by an ampersand: length 2048 and jobid
            // 123 give "?length=2048&jobid=123&".
            if ((querystring != null) && (querystring.Count > 0))
            {
                query = "?";
                foreach (string key in querystring.Keys)
                {
                    query = query + key + "=" + querystring.Get(key) + "&";
                }
            }
            string requestUriString = url + query;
            Uri requestUri = new Uri(requestUriString);
            // The boundary is a run of dashes plus the current tick count in hex, so it changes
            // with every request.
            string boundary = "-------------------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(requestUri);
            try
            {
                // Cookies are attached only when the container holds any.
                if (cookies.Count > 0)
                {
                    request.CookieContainer = cookies;
                }
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "POST";
                // Part header: the boundary line, Content-Disposition with the field name and the
                // file's bare name, Content-Type, then a blank line before the file bytes.
                StringBuilder builder = new StringBuilder();
                builder.Append("--");
                builder.Append(boundary);
                builder.Append("\r\n");
                builder.Append("Content-Disposition: form-data; name=\"");
                builder.Append(fileFormName);
                builder.Append("\"; filename=\"");
                builder.Append(Path.GetFileName(uploadfile));
                builder.Append("\"");
                builder.Append("\r\n");
                builder.Append("Content-Type: ");
                builder.Append(contenttype);
                builder.Append("\r\n");
                builder.Append("\r\n");
                string s = builder.ToString();
                byte[] headerBytes = Encoding.UTF8.GetBytes(s);
                // Closing boundary, preceded by the line break that ends the file data.
                byte[] trailerBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                stream = new FileStream(uploadfile, FileMode.Open, FileAccess.Read);
                // ContentLength must equal the exact bytes written. A 150-byte header, a 2048-byte
                // file and a 42-byte trailer give 2240.
                long contentLength = (headerBytes.Length + stream.Length) + trailerBytes.Length;
                request.ContentLength = contentLength;
                requestStream = request.GetRequestStream();
                requestStream.Write(headerBytes, 0, headerBytes.Length);
                requestStream.Flush();
                // One percent of the whole body. The header alone exceeds 100 bytes, so this is at
                // least 1 and the division below is never by zero.
                long bytesPerPercent = contentLength / 100L;
                int percent = 0;
                // Reads in 4096-byte chunks, or one chunk the size of a smaller file. An empty
                // file gets an empty buffer, and the loop below does not run.
                byte[] buffer = new byte[Math.Min(0x1000, (int) stream.Length)];
                int count = 0;
                long bytesSent = 0L;
                this.mActiveProgress.FileMinimum = 0;
                this.mActiveProgress.FileMaximum = 100;
                while ((count = stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, count);
                    requestStream.Flush();
                    bytesSent += count;
                    // Percent compares file bytes sent against the whole body, adds 1 and is
                    // capped at 100. With a 10000-byte body each percent is 100 bytes, so after
                    // 4096 bytes the bar shows 41%.
                    percent = (int) (bytesSent / bytesPerPercent) + 1;
                    if (percent > 100)
                    {
                        percent = 100;
                    }
                    this.mActiveProgress.FileValue = percent;
                    this.mActiveProgress.FileCompletion = (percent > 0) ? string.Format("{0}%", percent) : "";
                    // Pumps window messages after each chunk so the progress form repaints and can
                    // take a cancel click.
                    Application.DoEvents();
                }
                stream.Close();
                // The trailer has to follow the file data before the stream closes; otherwise the
                // body would be shorter than ContentLength.
                requestStream.Write(trailerBytes, 0, trailerBytes.Length);
                requestStream.Flush();
                requestStream.Close();
                // The whole reply is read as text for SendFileHTTP to judge.
                using (WebResponse response = request.GetResponse())
                {
                    Stream responseStream = response.GetResponseStream();
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        responseData = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException exception1)
            {
                // The detailed web error is shown only when HTTPErrorCount is above 3. That is the
                // fifth attempt of a SendFile call, or the fourth after a Retry; earlier failures
                // stay silent. Returning "*" marks the attempt as failed.
                if (this.HTTPErrorCount > 3)
                {
                    this.FM.DisplayWebException(exception1, "OU-UFE");
                }
                responseData = "*";
            }
            return responseData;
        }

        /// <summary>
        /// Asks the price page for a job id and price with a GET request. The query carries the
        /// document id, vendor ids, build, language, cover options, paper choice, a fixed store
        /// value and any extra params. A reply of the form job|currency unitprice sets JobID, and
        /// sets TotalPrice to the unit price multiplied by TotalQuantity. LoadOrderXml and
        /// VerifyDocument must have run first, and CoverManifestName must not be null.
        /// </summary>
        public void GetPrice()
        {
            using (WebClient client = new WebClient())
            {
                this.FM.Cursor = Cursors.WaitCursor;
                try
                {
                    StringBuilder builder = new StringBuilder();
                    string protocol = "http";
                    string host = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string page = (ConfigurationSettings.AppSettings["get_price"] != null) ? ConfigurationSettings.AppSettings["get_price"] : "get_price.php";
                    string productCode = string.Format("{0:D}", this.DocID);
                    // Cover manifest and cover text are sent only when DocumentType is the enum's
                    // default value; otherwise both go as "0".
                    string cover = ((this.DocumentType == default(DocumentTypeIndex)) && (this.CoverManifestName.Length > 0)) ? this.CoverManifestName : "0";
                    string coverText = ((this.DocumentType == default(DocumentTypeIndex)) && this.HasCoverText) ? "1" : "0";
                    // No corners is sent as "None"; the four corner styles are sent in lower case.
                    string corners = "None";
                    switch (this.CoverCorners)
                    {
                        case CoverCornersIndex.RoundGold:
                            corners = "roundgold";
                            break;

                        case CoverCornersIndex.RoundSilver:
                            corners = "roundsilver";
                            break;

                        case CoverCornersIndex.SquareGold:
                            corners = "squaregold";
                            break;

                        case CoverCornersIndex.SquareSilver:
                            corners = "squaresilver";
                            break;
                    }
                    builder.Append(protocol);
                    builder.Append("://");
                    builder.Append(host);
                    builder.Append("/");
                    builder.Append(page);
                    builder.Append("?");
                    builder.Append("pcode=");
                    builder.Append(productCode);
                    builder.Append("&");
                    builder.Append("vendor=");
                    builder.Append(this.Vendor);
                    builder.Append("&");
                    builder.Append("subvendor=");
                    builder.Append(this.Subvendor);
                    builder.Append("&");
                    builder.Append("build=");
                    builder.Append(this.BuildNumber);
                    builder.Append("&");
                    builder.Append("lang=");
                    builder.Append(this.Language);
                    builder.Append("&");
                    builder.Append("cover=");
                    builder.Append(cover);
                    builder.Append("&");
                    builder.Append("covertext=");
                    builder.Append(coverText);
                    builder.Append("&");
                    builder.Append("corners=");
                    builder.Append(corners);
                    builder.Append("&");
                    builder.Append("paper=");
                    if (this.PaperBetweenPages)
                    {
                        builder.Append("1");
                    }
                    else
                    {
                        builder.Append("0");
                    }
                    builder.Append("&");
                    builder.Append("store=editor");
                    // Extra params from document.xml are appended raw, with their slashes already
                    // turned into ampersands.
                    if (this.GetPriceParams.Length > 0)
                    {
                        builder.Append("&");
                        builder.Append(this.GetPriceParams);
                    }
                    byte[] bytes = client.DownloadData(builder.ToString());
                    string responseText = Encoding.ASCII.GetString(bytes);
                    // An error reply of "-1", or one starting with "*", is shown and turned into
                    // "*". That has no '|', so JobID and TotalPrice are cleared below.
                    if (responseText == "-1")
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + " (CODE=" + responseText + ")", this.RM.GetString("error") + " OU-GP1001");
                        responseText = "*";
                    }
                    else if (responseText.IndexOf("*") == 0)
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + "\r\n(" + responseText + ")", this.RM.GetString("error") + " OU-GP1002");
                        responseText = "*";
                    }
                    // The reply splits on '|': "123|EUR 12.50" gives job id 123 and price "EUR
                    // 12.50".
                    string[] responseParts = responseText.Split(new char[] { '|' });
                    if (responseParts.Length > 1)
                    {
                        // The culture is switched to en-US while the price is parsed and
                        // formatted, so a dot is the decimal separator whatever the user's
                        // culture. It is restored afterwards.
                        CultureInfo culture = Application.CurrentCulture;
                        Application.CurrentCulture = new CultureInfo("en-US");
                        this.JobID = responseParts[0];
                        this.TotalPrice = responseParts[1];
                        // When the price has a unit after a space, the unit is multiplied by
                        // TotalQuantity: "EUR 12.50" with quantity 3 becomes "EUR 37.50". A price
                        // without a space stays as received.
                        string[] priceParts = this.TotalPrice.Split(new char[] { ' ' });
                        if (priceParts.Length > 1)
                        {
                            double unitPrice = double.Parse(priceParts[1]);
                            double total = this.TotalQuantity * unitPrice;
                            this.TotalPrice = priceParts[0] + " " + total.ToString("0.00");
                        }
                        Application.CurrentCulture = culture;
                    }
                    else
                    {
                        this.JobID = "";
                        this.TotalPrice = "";
                    }
                    this.FM.Cursor = Cursors.Default;
                }
                catch (WebException exception1)
                {
                    // Network failures are shown through the main form; other exceptions, such as
                    // an unparsable price, leave this method.
                    this.FM.Cursor = Cursors.Default;
                    this.FM.DisplayWebException(exception1, "OU-GP");
                }
                finally
                {
                    this.FM.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Posts the order XML, base64-encoded, with the same pricing fields as GetPrice, and sets
        /// JobID and TotalPrice from the reply. When the reply has a third '|' part, that part is
        /// decoded and saved through parseResponseXML for LoadOrderWebPage, and the full raw reply
        /// is returned. In every other case the result is an empty string. When bGetJobId is false,
        /// the request also carries display=1.
        /// </summary>
        public string GetPriceXML(string xmldata64, bool bGetJobId)
        {
            string response = "";
            using (WebClient client = new WebClient())
            {
                this.FM.Cursor = Cursors.WaitCursor;
                try
                {
                    string protocol = "http";
                    string host = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string page = (ConfigurationSettings.AppSettings["xml_price"] != null) ? ConfigurationSettings.AppSettings["xml_price"] : "get_offline_price.php";
                    StringBuilder urlBuilder = new StringBuilder();
                    urlBuilder.Append(protocol);
                    urlBuilder.Append("://");
                    urlBuilder.Append(host);
                    urlBuilder.Append("/");
                    urlBuilder.Append(page);
                    StringBuilder postDataBuilder = new StringBuilder();
                    string productCode = string.Format("{0:D}", this.DocID);
                    string cover = ((this.DocumentType == default(DocumentTypeIndex)) && (this.CoverManifestName.Length > 0)) ? this.CoverManifestName : "0";
                    string coverText = ((this.DocumentType == default(DocumentTypeIndex)) && this.HasCoverText) ? "1" : "0";
                    string corners = "None";
                    switch (this.CoverCorners)
                    {
                        case CoverCornersIndex.RoundGold:
                            corners = "roundgold";
                            break;

                        case CoverCornersIndex.RoundSilver:
                            corners = "roundsilver";
                            break;

                        case CoverCornersIndex.SquareGold:
                            corners = "squaregold";
                            break;

                        case CoverCornersIndex.SquareSilver:
                            corners = "squaresilver";
                            break;
                    }
                    postDataBuilder.Append("pcode=");
                    postDataBuilder.Append(productCode);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("vendor=");
                    postDataBuilder.Append(this.Vendor);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("subvendor=");
                    postDataBuilder.Append(this.Subvendor);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("build=");
                    postDataBuilder.Append(this.BuildNumber);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("lang=");
                    postDataBuilder.Append(this.Language);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("cover=");
                    postDataBuilder.Append(cover);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("covertext=");
                    postDataBuilder.Append(coverText);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("corners=");
                    postDataBuilder.Append(corners);
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("paper=");
                    if (this.PaperBetweenPages)
                    {
                        postDataBuilder.Append("1");
                    }
                    else
                    {
                        postDataBuilder.Append("0");
                    }
                    postDataBuilder.Append("&store=editor");
                    if (!bGetJobId)
                    {
                        postDataBuilder.Append("&display=1");
                    }
                    if (this.GetPriceParams.Length > 0)
                    {
                        postDataBuilder.Append("&");
                        postDataBuilder.Append(this.GetPriceParams);
                    }
                    postDataBuilder.Append("&");
                    postDataBuilder.Append("xml=");
                    // Only the three base64 characters that have meaning in a form body are
                    // escaped: "ab+/=" is sent as "ab%2B%2F%3D".
                    postDataBuilder.Append(xmldata64.Replace("+", "%2B").Replace("/", "%2F").Replace("=", "%3D"));
                    // The body is sent as a url-encoded form in ASCII bytes.
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    byte[] buffer = Encoding.ASCII.GetBytes(postDataBuilder.ToString());
                    byte[] bytes = client.UploadData(urlBuilder.ToString(), "POST", buffer);
                    string responseText = Encoding.ASCII.GetString(bytes);
                    if (responseText == "-1")
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + " (CODE=" + responseText + ")", this.RM.GetString("error") + " OU-GPX1001");
                        responseText = "*";
                    }
                    else if (responseText.IndexOf("*") == 0)
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + " (" + responseText + ")", this.RM.GetString("error") + " OU-GPX1002");
                        responseText = "*";
                    }
                    string[] responseParts = responseText.Split(new char[] { '|' });
                    if (responseParts.Length > 1)
                    {
                        CultureInfo culture = Application.CurrentCulture;
                        Application.CurrentCulture = new CultureInfo("en-US");
                        this.JobID = responseParts[0];
                        this.TotalPrice = responseParts[1];
                        string[] priceParts = this.TotalPrice.Split(new char[] { ' ' });
                        if (priceParts.Length > 1)
                        {
                            double unitPrice = double.Parse(priceParts[1]);
                            double total = this.TotalQuantity * unitPrice;
                            this.TotalPrice = priceParts[0] + " " + total.ToString("0.00");
                        }
                        Application.CurrentCulture = culture;
                        // A third part holds the priced order XML in base64; it is decoded with
                        // the system's default ANSI code page.
                        if (responseParts.Length > 2)
                        {
                            response = responseText;
                            responseText = Encoding.Default.GetString(Convert.FromBase64String(responseParts[2]));
                            // parseResponseXML may replace TotalPrice again, this time with the
                            // server's totalsale value.
                            this.parseResponseXML(responseText);
                        }
                    }
                    else
                    {
                        this.JobID = "";
                        this.TotalPrice = "";
                    }
                    this.FM.Cursor = Cursors.Default;
                }
                catch (WebException exception1)
                {
                    this.FM.Cursor = Cursors.Default;
                    this.FM.DisplayWebException(exception1, "OU-GPX");
                }
                finally
                {
                    this.FM.Cursor = Cursors.Default;
                }
            }
            return response;
        }

        /// <summary>
        /// Saves the server's priced order XML to a new temp file, whose path LoadOrderWebPage
        /// reads later, then parses it. When the root has totalsale, TotalPrice and DocumentPrice
        /// take the server values, and the album attribute must then be present. Malformed XML
        /// throws after the file has been written.
        /// </summary>
        private void parseResponseXML(string response)
        {
            // GetTempFileName creates a new empty file with a unique name, so each call leaves a
            // separate file.
            this.ServerOrderXMLFile = Path.GetTempFileName();
            FileStream stream = new FileStream(this.ServerOrderXMLFile, FileMode.Create, FileAccess.Write);
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(response);
            writer.Flush();
            writer.Close();
            stream.Close();
            XmlDocument document = new XmlDocument();
            document.LoadXml(response);
            XmlNode node = document.DocumentElement;
            if (node.Attributes["totalsale"] != null)
            {
                this.TotalPrice = node.Attributes["totalsale"].Value;
                this.DocumentPrice = node.Attributes["album"].Value;
            }
        }

        /// <summary>
        /// Confirms the uploaded job with a GET request and stores the reply as OrderID. The email
        /// is the main form's when it has at least five characters, otherwise the one in the order
        /// file; guid and language come from the order file. It returns true for any reply other
        /// than "-1" or one starting with "*". It returns false when the order file is missing or
        /// the request fails.
        /// </summary>
        private bool CheckJob()
        {
            bool success = false;
            string guid = "";
            string language = "";
            string serverOrderXMLFile = this.OrderFileName;
            if (File.Exists(serverOrderXMLFile))
            {
                XmlDocument document = new XmlDocument();
                document.Load(serverOrderXMLFile);
                XmlNode node = document.DocumentElement;
                // Without a build attribute, guid and language stay empty and Email keeps its old
                // value, but the request is still sent. With one, guid and lang are required, and
                // so is email when the main form's address is shorter than five characters.
                if (node.Attributes["build"] != null)
                {
                    if (this.FM.Email.Length < 5)
                    {
                        this.Email = node.Attributes["email"].Value;
                    }
                    else
                    {
                        this.Email = this.FM.Email;
                    }
                    guid = node.Attributes["guid"].Value;
                    language = node.Attributes["lang"].Value;
                }
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        // An empty store id is sent as "0".
                        if ((this.StoreID == null) || (this.StoreID.Length < 1))
                        {
                            this.StoreID = "0";
                        }
                        string protocol = "http";
                        string host = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                        string page = (ConfigurationSettings.AppSettings["check_off_job"] != null) ? ConfigurationSettings.AppSettings["check_off_job"] : "check_offline_job.php";
                        StringBuilder builder = new StringBuilder();
                        builder.Append(protocol);
                        builder.Append("://");
                        builder.Append(host);
                        builder.Append("/");
                        builder.Append(page);
                        builder.Append("?");
                        builder.Append("jobid=");
                        builder.Append(this.JobID);
                        builder.Append("&");
                        builder.Append("vendor=");
                        builder.Append(this.Vendor);
                        builder.Append("&");
                        builder.Append("subvendor=");
                        builder.Append(this.Subvendor);
                        builder.Append("&");
                        builder.Append("store=");
                        builder.Append(this.StoreID);
                        builder.Append("&");
                        builder.Append("email=");
                        builder.Append(this.Email);
                        builder.Append("&");
                        builder.Append("lang=");
                        builder.Append(language);
                        builder.Append("&");
                        builder.Append("GUID=");
                        builder.Append(guid);
                        byte[] bytes = client.DownloadData(builder.ToString());
                        string s = Encoding.ASCII.GetString(bytes);
                        if (s == "-1")
                        {
                            MessageBox.Show(this.RM.GetString("error") + " (CODE=" + s + ")", this.RM.GetString("error") + " OU-CJ1001");
                            success = false;
                        }
                        else if (s.StartsWith("*"))
                        {
                            MessageBox.Show(s, this.RM.GetString("error") + " OU-CJ1002");
                            success = false;
                        }
                        else
                        {
                            this.OrderID = s;
                            // The success message is skipped when the order reference is "0" or
                            // the store is "editor"; the reply counts as success either way.
                            if ((this.OrderID != "0") && (this.StoreID != "editor"))
                            {
                                MessageBox.Show(this.RM.GetString("ordersuccessfull") + " " + s, this.FM.VendorName);
                            }
                            success = true;
                        }
                    }
                    catch (WebException exception1)
                    {
                        // A network failure is shown through the main form and reported as false.
                        this.FM.DisplayWebException(exception1, "OU-CJ");
                        return false;
                    }
                }
                return success;
            }
            return false;
        }

        /// <summary>
        /// Opens the web order page for the current job in the browser and sends the main form
        /// behind it. It returns false only when OrderID starts with "*" or equals "-1"; the
        /// initial "Not Ordered" passes both checks.
        /// </summary>
        public bool GoToOrderPage()
        {
            if (this.OrderID.StartsWith("*"))
            {
                return false;
            }
            if (this.OrderID == "-1")
            {
                return false;
            }
            string protocol = "http";
            string host = (ConfigurationSettings.AppSettings["webhost"] != null) ? ConfigurationSettings.AppSettings["webhost"] : "www.photo-orders.example";
            string page = (ConfigurationSettings.AppSettings["order"] != null) ? ConfigurationSettings.AppSettings["order"] : "order.php";
            string step = "2";
            StringBuilder builder = new StringBuilder();
            builder.Append(protocol);
            builder.Append("://");
            builder.Append(host);
            builder.Append("/");
            builder.Append(page);
            builder.Append("?");
            builder.Append("step=");
            builder.Append(step);
            builder.Append("&");
            builder.Append("oid=");
            builder.Append(this.JobID);
            builder.Append("&");
            builder.Append("email=");
            // When the stored email is one of the markers and the main form has none, the job id
            // plus "-offline" is sent, for example "123-offline". Otherwise the main form's email
            // is sent, even when it is empty.
            if (((this.Email == "offline") || (this.Email == "editor")) && (this.FM.Email == ""))
            {
                builder.Append(this.JobID + "-offline");
            }
            else
            {
                builder.Append(this.FM.Email);
            }
            builder.Append("&");
            builder.Append("lang=");
            builder.Append(this.Language);
            builder.Append("&");
            builder.Append("vid=");
            builder.Append(this.Vendor);
            builder.Append("&");
            builder.Append("pw=");
            // The order reference from CheckJob goes as the pw parameter.
            builder.Append(this.OrderID);
            frmMain.OpenUrl(builder.ToString());
            this.FM.SendToBack();
            return true;
        }
    }
}
