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

    public class OfflineUpload
    {
        private bool mHasCoverText = false;
        private int mImagesToUpload = 0;
        private int mPagesToUpload = 0;
        private int mHTTPErrorCount = 0;
        private int mTotalQuantity = 0;
        internal frmUploadProgress mActiveProgress;
        private CoverCornersIndex mCoverCorners = CoverCornersIndex.None;
        private BindingIndex mCoverBinding = BindingIndex.None;
        private bool mPaperBetweenPages = false;
        private string mPrimaryAddress = "";
        private string mStoreID = "0";
        private string mEmail = "";
        private string mDocID = "0";
        private string mJobID = "0";
        private string mTotalPrice = "0";
        private string mDocumentPrice = "0";
        private string mVoucherCode = "";
        private string mParams = "";
        private string mOrderID = "Not Ordered";
        private string mServerOrderXMLFile = "";
        private string mCoverManifestName;
        private string mOrderFileName;
        private string mBuildNumber;
        private string mLanguage;
        private string mVendor;
        private string mSubvendor;
        private DocumentTypeIndex mDocumentType;
        private frmMain mFormMain = null;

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

        private ResourceManager RM
        {
            get
            {
                ResourceManager result = new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly());
                return result;
            }
        }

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

        public bool LoadOrderWebPage()
        {
            this.UpdateCulture();
            bool flag = false;
            string str = "";
            string price = "";
            string serverOrderXMLFile = this.ServerOrderXMLFile;
            string path = string.Format("{0}order.html", Path.GetTempPath());
            string[] ad = new string[15];
            if (File.Exists(serverOrderXMLFile))
            {
                if (File.Exists(path))
                {
                    Application.DoEvents();
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                StreamWriter stream2 = new StreamWriter(File.Create(path), Encoding.BigEndianUnicode);
                int num = 0;
                XmlDocument document = new XmlDocument();
                document.Load(serverOrderXMLFile);
                XmlNode element = document.DocumentElement;
                if (element.Attributes["totalsale"] != null)
                {
                    stream2.WriteLine("<html><head><title></title></head><body bgcolor=\"FFFFFF\">");
                    stream2.WriteLine("<table border=\"0\" width=\"100%\" cellpadding=\"5\"><tr><td colspan=\"2\"><h1>" + this.RM.GetString("ordersummary") + "</h1></td></tr>");
                    stream2.WriteLine("<tr><td colspan=\"2\"><b>" + DateTime.Now.ToString() + "</b></td></tr>");
                    price = (element.Attributes["voucher"] == null) ? "0.00" : element.Attributes["voucher"].Value;
                    if (this.VoucherCode.Length > 0)
                    {
                        string[] textArray1 = new string[] { "<tr><td colspan=\"2\"><b>", this.RM.GetString("vouchercode"), ": ", this.VoucherCode, ", ", this.RM.GetString("price"), ": ", price, "</b></td></tr>" };
                        stream2.WriteLine(string.Concat(textArray1));
                    }
                    stream2.WriteLine("<tr><td colspan=\"2\">");
                    string[] textArray2 = new string[] { "<b>", this.RM.GetString("jobid"), ": ", this.JobID, "</b><br>" };
                    stream2.WriteLine(string.Concat(textArray2));
                    object[] objArray1 = new object[] { "<b>", this.RM.GetString("quantity"), ": ", this.TotalQuantity, "</b><br>" };
                    stream2.WriteLine(string.Concat(objArray1));
                    DocIDIndex docID = (DocIDIndex) Enum.Parse(typeof(DocIDIndex), this.DocID, true);
                    stream2.WriteLine("<b>" + this.FM.AlbumTypeName(docID) + " " + this.RM.GetString("price") + ": " + element.Attributes["album"].Value + "</b><br>");
                    if (this.HasCoverText)
                    {
                        price = "0.00";
                        if (element.Attributes["covertext"] != null)
                        {
                            price = element.Attributes["covertext"].Value;
                        }
                        string[] textArray3 = new string[] { "<b>", this.RM.GetString("covertext"), ": ", this.RM.GetString("yes"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                        stream2.WriteLine(string.Concat(textArray3));
                    }
                    else
                    {
                        string[] textArray4 = new string[] { "<b>", this.RM.GetString("covertext"), ": ", this.RM.GetString("no"), "</b><br>" };
                        stream2.WriteLine(string.Concat(textArray4));
                    }
                    price = "0.00";
                    if (element.Attributes["corners"] != null)
                    {
                        price = element.Attributes["corners"].Value;
                    }
                    switch (this.CoverCorners)
                    {
                        case CoverCornersIndex.RoundGold:
                        {
                            string[] textArray6 = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("roundgoldcorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(textArray6));
                            break;
                        }
                        case CoverCornersIndex.RoundSilver:
                        {
                            string[] textArray9 = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("roundsilvercorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(textArray9));
                            break;
                        }
                        case CoverCornersIndex.SquareGold:
                        {
                            string[] textArray10 = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("squaregoldcorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(textArray10));
                            break;
                        }
                        case CoverCornersIndex.SquareSilver:
                        {
                            string[] textArray11 = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("squaresilvercorners"), ", ", this.RM.GetString("price"), ": ", price, "</b><br>" };
                            stream2.WriteLine(string.Concat(textArray11));
                            break;
                        }
                        default:
                        {
                            string[] textArray7 = new string[] { "<b>", this.RM.GetString("covercorners"), ": ", this.RM.GetString("nocorners"), "</b><br>" };
                            stream2.WriteLine(string.Concat(textArray7));
                            break;
                        }
                    }
                    if (this.PaperBetweenPages)
                    {
                        string str6 = "0.00";
                        if (element.Attributes["paper"] != null)
                        {
                            str6 = element.Attributes["paper"].Value;
                        }
                        string[] textArray8 = new string[] { "<b>", this.RM.GetString("paperinpages"), ": ", this.RM.GetString("yes"), ", ", this.RM.GetString("price"), ": ", str6, "</b><br>" };
                        stream2.WriteLine(string.Concat(textArray8));
                    }
                    if (element.Attributes["shipping"] != null)
                    {
                        string[] textArray12 = new string[] { "<b>", this.RM.GetString("totaltransportcost"), ": ", element.Attributes["shipping"].Value, "</b><br>" };
                        stream2.WriteLine(string.Concat(textArray12));
                    }
                    string[] textArray13 = new string[] { "<b>", this.RM.GetString("totalprice"), ": ", this.TotalPrice, "</b><br>" };
                    stream2.WriteLine(string.Concat(textArray13));
                    stream2.WriteLine("</td></tr>");
                    if (this.PrimaryAddress.Length > 0)
                    {
                        ad = this.PrimaryAddress.Split(new char[] { '\t' });
                        stream2.WriteLine("<tr><td width=\"50%\">");
                        stream2.WriteLine("<font size=\"+2\"><b>" + this.RM.GetString("customerinfo") + "</b></font><br>");
                        str = ad[0];
                        if (ad[1].Length > 0)
                        {
                            str = str + " " + ad[1];
                        }
                        str = str + " " + ad[2];
                        stream2.WriteLine(str + "<br>");
                        str = ad[3];
                        if (ad[4].Length > 0)
                        {
                            str = str + ", " + ad[4];
                        }
                        if (ad[5].Length > 0)
                        {
                            str = str + ", " + ad[5];
                        }
                        if (ad[6].Length > 0)
                        {
                            str = str + ", " + ad[6];
                        }
                        if (ad[7].Length > 0)
                        {
                            str = str + ", " + ad[7];
                        }
                        stream2.WriteLine(str + "<br>");
                        stream2.WriteLine(ad[8] + "<br>");
                        stream2.WriteLine(ad[9] + "<br>");
                        stream2.WriteLine("</td><td width=\"50%\">&nbsp;</td></tr>");
                        flag = true;
                    }
                    ad = new string[15];
                    foreach (XmlNode deliver in element.ChildNodes)
                    {
                        if (deliver.Name != "deliver")
                        {
                            continue;
                        }
                        if (num == 0)
                        {
                            stream2.WriteLine("<tr><td colspan=\"2\"><font size=\"+2\"><b>" + this.RM.GetString("orderinfo") + "</b></font></td></tr>");
                        }
                        if (num % 2 == 0)
                        {
                            stream2.WriteLine("<tr><td width=\"50%\" valign=\"top\">");
                        }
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
                        if (ad[10].Length < 1)
                        {
                            ad[10] = "&nbsp;";
                        }
                        ad[11] = deliver.Attributes["delivery"].Value;
                        ad[12] = deliver.Attributes["quantity"].Value;
                        ad[13] = deliver.Attributes["cost"].Value;
                        if (flag)
                        {
                            str = ad[0];
                            if (ad[1].Length > 0)
                            {
                                str = str + " " + ad[1];
                            }
                            str = str + " " + ad[2];
                            stream2.WriteLine("<table border=\"1\" cellpadding=\"5\">");
                            string[] headerRow = new string[] { "<tr><td><b>", this.RM.GetString("quantity"), "</b></td><td><b>", this.RM.GetString("deliveryaddress"), "</b></td><td><b>", this.RM.GetString("deliverytype"), "</b></td><td><b>", this.RM.GetString("giftnote"), "</b></td></tr>" };
                            stream2.WriteLine(string.Concat(headerRow));
                            stream2.WriteLine("<tr><td align=\"left\" valign=\"top\">" + ad[12] + "</td>");
                            stream2.WriteLine("<td align=\"left\" valign=\"top\">" + str + "<br>");
                            str = ad[3];
                            if (ad[4].Length > 0)
                            {
                                str = str + ", " + ad[4];
                            }
                            if (ad[5].Length > 0)
                            {
                                str = str + ", " + ad[5];
                            }
                            if (ad[6].Length > 0)
                            {
                                str = str + ", " + ad[6];
                            }
                            if (ad[7].Length > 0)
                            {
                                str = str + ", " + ad[7];
                            }
                            stream2.WriteLine(str + "<br>");
                            stream2.WriteLine(ad[8] + "<br>");
                            stream2.WriteLine(ad[9] + "<br>");
                            string[] textArray5 = new string[] { "</td><td align=\"left\" valign=\"top\">", ad[11], "<br>", this.RM.GetString("price"), ": ", ad[13] };
                            stream2.WriteLine(string.Concat(textArray5));
                            stream2.WriteLine("</td><td align=\"left\" valign=\"top\">" + ad[10]);
                            stream2.WriteLine("</td></tr></table>");
                        }
                        if (num % 2 == 0)
                        {
                            stream2.WriteLine("</td><td width=\"50%\">");
                        }
                        else
                        {
                            stream2.WriteLine("</td></tr>");
                        }
                        num++;
                    }
                }
                if (num % 2 > 0)
                {
                    stream2.WriteLine("&nbsp;</td></tr>");
                }
                stream2.WriteLine("</table></body></html>");
                stream2.Flush();
                stream2.Close();
            }
            if (flag)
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
            return flag;
        }

        public bool LoadOrderXml()
        {
            bool flag = false;
            if (File.Exists(this.OrderFileName))
            {
                XmlDocument document = new XmlDocument();
                document.Load(this.OrderFileName);
                XmlNode node = document.DocumentElement;
                if (node.Attributes["build"] != null)
                {
                    this.BuildNumber = node.Attributes["build"].Value;
                    flag = true;
                    if (node.Attributes["type"] != null)
                    {
                        this.DocID = node.Attributes["type"].Value;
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
            return flag;
        }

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

        public bool SaveDummyOrderXML(string filepath)
        {
            XmlTextWriter writer = new XmlTextWriter(filepath, null) {
                Formatting = Formatting.Indented,
                Indentation = 3,
                Namespaces = true
            };
            writer.WriteStartDocument();
            writer.WriteStartElement("pflorder", "");
            writer.WriteAttributeString("build", FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileBuildPart.ToString());
            writer.WriteAttributeString("type", string.Format("{0:D}", this.DocID));
            writer.WriteAttributeString("jobid", "99999");
            string text1 = (this.FM.Email != null) ? this.FM.Email : "";
            if (text1.Length < 5)
            {
                text1 = "offline";
            }
            writer.WriteAttributeString("email", text1);
            string name = Thread.CurrentThread.CurrentUICulture.Name;
            writer.WriteAttributeString("lang", name);
            string regValue = (ConfigurationSettings.AppSettings["vendor"] != null) ? ConfigurationSettings.AppSettings["vendor"] : "";
            if ((regValue == null) || ((regValue != null) && (regValue.Length < 1)))
            {
                regValue = this.FM.GetRegValue("vendor");
            }
            string str2 = this.FM.GetRegValue("subvendor");
            writer.WriteAttributeString("vid", regValue);
            writer.WriteAttributeString("svid", str2);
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

        public bool VerifyDocument()
        {
            bool flag = true;
            int num = 0;
            int num2 = 0;
            this.ImagesToUpload = num;
            this.PagesToUpload = num2;
            string filename = this.OrderFileName;
            string directoryName = Path.GetDirectoryName(filename);
            string str6 = directoryName + Path.DirectorySeparatorChar;
            filename = string.Format("{0}document.xml", str6);
            flag = File.Exists(filename);
            if (flag)
            {
                string getPriceParams = "";
                this.GetPriceParams = getPriceParams;
                this.CoverManifestName = "";
                this.DocID = "0";
                this.HasCoverText = false;
                XmlDocument document = new XmlDocument();
                document.Load(filename);
                XmlNode node = document.DocumentElement;
                if (node.Attributes["build"] != null)
                {
                    string str5;
                    this.DocID = node.Attributes["type"].Value;
                    if (node.Attributes["params"] != null)
                    {
                        getPriceParams = node.Attributes["params"].Value;
                    }
                    this.GetPriceParams = getPriceParams;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "page")
                        {
                            num2++;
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
                                            if ((image.Name == "image") && (image.Attributes["filelocation"] != null))
                                            {
                                                str5 = image.Attributes["src"].Value;
                                                if ((str5 != null) && (str5.Length > 0) && File.Exists(string.Format("{0}{1}", str6, str5)))
                                                {
                                                    num++;
                                                }
                                                else
                                                {
                                                    flag = false;
                                                }
                                            }
                                        }
                                    }
                                    else if ((frameObject.FirstChild != null) && (frameObject.FirstChild.Name == "path"))
                                    {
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
                                                        str5 = image.Attributes["src"].Value;
                                                        if ((str5 != null) && (str5.Length > 0) && File.Exists(string.Format("{0}{1}", str6, str5)))
                                                        {
                                                            num++;
                                                        }
                                                        else
                                                        {
                                                            flag = false;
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
                            this.CoverManifestName = (child.Attributes["manifestname"] == null) ? "" : child.Attributes["manifestname"].Value;
                            this.HasCoverText = false;
                            this.CoverCorners = CoverCornersIndex.None;
                            this.PaperBetweenPages = false;
                            if (child.Attributes["binding"] != null)
                            {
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
                                str5 = child.Attributes["paper"].Value;
                                if (str5 == "0")
                                {
                                    this.PaperBetweenPages = false;
                                }
                                else if (str5 == "1")
                                {
                                    this.PaperBetweenPages = true;
                                }
                            }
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
            }
            if (flag)
            {
                this.ImagesToUpload = num;
                this.PagesToUpload = num2;
            }
            return flag;
        }

        public bool UploadDocument()
        {
            bool flag = true;
            int num = 0;
            int num2 = 0;
            string str = "";
            int num3 = 0;
            int num4 = 0;
            string filename = this.OrderFileName;
            string directoryName = Path.GetDirectoryName(filename);
            string str4 = directoryName + Path.DirectorySeparatorChar;
            filename = string.Format("{0}document.xml", str4);
            if (File.Exists(filename) && (this.DocID != "0"))
            {
                this.FM.Cursor = Cursors.WaitCursor;
                try
                {
                    StringBuilder builder = new StringBuilder();
                    string str3 = "http";
                    string host = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string page = (ConfigurationSettings.AppSettings["data"] != null) ? ConfigurationSettings.AppSettings["data"] : "image.php";
                    builder.Append(str3);
                    builder.Append("://");
                    builder.Append(host);
                    builder.Append("/");
                    builder.Append(page);
                    using (frmUploadProgress progress = new frmUploadProgress(this.FM, 0, this.ImagesToUpload + 2, 1, str, false))
                    {
                        flag = false;
                        this.mActiveProgress = progress;
                        progress.UploadInformationText = this.RM.GetString("uploadstaketime");
                        progress.BringToFront();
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
                            this.DocID = node.Attributes["type"].Value;
                            foreach (XmlNode child in node.ChildNodes)
                            {
                                if (child.Name == "page")
                                {
                                    num4++;
                                    Size size = new Size(0, 0);
                                    if ((child.Attributes["width"] != null) && (child.Attributes["height"] != null))
                                    {
                                        size = new Size(XmlConvert.ToInt32(child.Attributes["width"].Value), XmlConvert.ToInt32(child.Attributes["height"].Value));
                                    }
                                    if (num == 0)
                                    {
                                        num = size.Width;
                                    }
                                    else if (num != size.Width)
                                    {
                                        flag = true;
                                        if (!progress.Abort)
                                        {
                                            MessageBox.Show(this.RM.GetString("errornoproduct"), this.RM.GetString("error") + " OU-UD1001");
                                            progress.Abort = true;
                                        }
                                    }
                                    if (num2 == 0)
                                    {
                                        num2 = size.Height;
                                    }
                                    else if (num2 != size.Height)
                                    {
                                        flag = true;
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
                                                    string src = image.Attributes["src"].Value;
                                                    if ((src != null) && (src.Length > 0))
                                                    {
                                                        string imagePath = string.Format("{0}{1}", str4, src);
                                                        if (File.Exists(imagePath))
                                                        {
                                                            num3++;
                                                            Frame sendFrame = new Frame(null, imagePath);
                                                            sendFrame.FileLocation = imagePath;
                                                            string previousLabel = progress.ProgressLabel;
                                                            str = string.Format("{0}... {1} [{2} {3} {4:D}]", "Uploading....", Path.GetFileName(sendFrame.FileLocation), num3, "of", this.ImagesToUpload);
                                                            progress.ProgressLabel = str;
                                                            progress.SendFrame = sendFrame;
                                                            try
                                                            {
                                                                if (!this.SendFile(builder.ToString(), imagePath))
                                                                {
                                                                    flag = true;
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
                                                            flag = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        flag = true;
                                                    }
                                                }
                                            }
                                            else if ((frameObject.FirstChild != null) && (frameObject.FirstChild.Name == "path"))
                                            {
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
                                                                string imagePath = string.Format("{0}{1}", str4, src);
                                                                if (File.Exists(imagePath))
                                                                {
                                                                    num3++;
                                                                    Frame sendFrame = new Frame(null, imagePath);
                                                                    sendFrame.FileLocation = imagePath;
                                                                    string previousLabel = progress.ProgressLabel;
                                                                    str = string.Format("{0}... {1} [{2} {3} {4:D}]", "Uploading....", Path.GetFileName(sendFrame.FileLocation), num3, "of", this.ImagesToUpload);
                                                                    progress.ProgressLabel = str;
                                                                    progress.SendFrame = sendFrame;
                                                                    try
                                                                    {
                                                                        if (!this.SendFile(builder.ToString(), imagePath))
                                                                        {
                                                                            flag = true;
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
                                                                    flag = true;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                flag = true;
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
                        if ((this.ImagesToUpload == num3) && !progress.Abort)
                        {
                            if (this.SendXML(builder.ToString(), progress))
                            {
                                if (this.CheckJob())
                                {
                                    this.CoverManifestName = "";
                                    this.HasCoverText = false;
                                    this.DocID = "0";
                                }
                                else
                                {
                                    MessageBox.Show(this.RM.GetString("errororder"), this.RM.GetString("error") + " OU-UD1001");
                                    flag = true;
                                    progress.Abort = true;
                                }
                            }
                            else
                            {
                                MessageBox.Show(this.RM.GetString("errororder"), this.RM.GetString("error") + " OU-UD1002");
                                flag = true;
                                progress.Abort = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this.RM.GetString("errororder"), this.RM.GetString("error") + " OU-UD1003");
                            flag = true;
                        }
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, this.RM.GetString("error") + " OU-UD1004");
                    flag = true;
                }
                finally
                {
                    this.FM.Cursor = Cursors.Default;
                }
            }
            if (flag)
            {
                return false;
            }
            return true;
        }

        private bool SendXML(string url, frmUploadProgress p)
        {
            bool flag = true;
            string tempFile = string.Format("{0}{1}-order.xml", Path.GetTempPath(), this.JobID);
            string sourceFile = this.OrderFileName;
            try
            {
                if (File.Exists(sourceFile))
                {
                    Application.DoEvents();
                    File.Copy(sourceFile, tempFile, true);
                    File.SetAttributes(tempFile, FileAttributes.Normal);
                    this.SaveOrderXmlEmail(tempFile, this.FM.Email);
                    flag = this.SendFile(url, tempFile);
                    p.Next();
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
                tempFile = string.Format("{0}{1}-document.xml", Path.GetTempPath(), this.JobID);
                string directory = Path.GetDirectoryName(sourceFile) + Path.DirectorySeparatorChar;
                sourceFile = string.Format("{0}document.xml", directory);
                if (File.Exists(sourceFile))
                {
                    Application.DoEvents();
                    File.Copy(sourceFile, tempFile, true);
                    File.SetAttributes(tempFile, FileAttributes.Normal);
                    flag = this.SendFile(url, tempFile) && flag;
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
            if (p.Abort)
            {
                flag = false;
            }
            if (File.Exists(tempFile))
            {
                Application.DoEvents();
                File.SetAttributes(tempFile, FileAttributes.Normal);
                File.Delete(tempFile);
            }
            return flag;
        }

        private bool SendFile(string url, string path)
        {
            bool flag = true;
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
                        flag = false;
                    }
                }
                catch (Exception exception1)
                {
                    if (this.HTTPErrorCount > 4)
                    {
                        this.mActiveProgress.Abort = true;
                        bool cancelInProgress = this.mActiveProgress.CancelInProgress;
                        MessageBox.Show(exception1.Message, this.RM.GetString("error") + " OU-SF1001");
                        flag = false;
                    }
                }
                if (this.HTTPErrorCount <= 0)
                {
                    break;
                }
            }
            while (this.HTTPErrorCount < 5);
            return flag;
        }

        private bool SendFileHTTP(string url, string path)
        {
            bool flag = true;
            try
            {
                string str = this.UploadAFile(url, path, false);
                if (str.StartsWith("*"))
                {
                    this.HTTPErrorCount++;
                    flag = false;
                }
                else
                {
                    try
                    {
                        if (int.Parse(str.Trim()) == new FileInfo(path).Length)
                        {
                            this.HTTPErrorCount = 0;
                            flag = true;
                        }
                        else
                        {
                            this.HTTPErrorCount++;
                            flag = false;
                        }
                    }
                    catch (Exception exception1)
                    {
                        str = exception1.ToString();
                        this.HTTPErrorCount++;
                        flag = false;
                    }
                }
                if (this.HTTPErrorCount <= 4)
                {
                    return flag;
                }
                if (str == "*")
                {
                    str = this.RM.GetString("errororder");
                }
                if (MessageBox.Show(str, this.RM.GetString("error") + " OU-SFH1001", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                {
                    this.HTTPErrorCount = 1;
                }
                else
                {
                    this.mActiveProgress.Abort = true;
                }
                flag = false;
            }
            catch (Exception exception2)
            {
                this.HTTPErrorCount++;
                if (this.HTTPErrorCount > 4)
                {
                    MessageBox.Show(exception2.Message, this.RM.GetString("error") + " OU-SFH1002");
                    this.mActiveProgress.Abort = true;
                }
                flag = false;
            }
            return flag;
        }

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

        internal string UploadFileEx(string uploadfile, string url, string fileFormName, string contenttype, NameValueCollection querystring, CookieContainer cookies)
        {
            FileStream stream;
            Stream requestStream;
            string responseData = "";
            if ((fileFormName == null) || (fileFormName.Length == 0))
            {
                fileFormName = "file";
            }
            if ((contenttype == null) || (contenttype.Length == 0))
            {
                contenttype = "application/octet-stream";
            }
            string str = "";
            if ((querystring != null) && (querystring.Count > 0))
            {
                str = "?";
                foreach (string str3 in querystring.Keys)
                {
                    str = str + str3 + "=" + querystring.Get(str3) + "&";
                }
            }
            string requestUriString = url + str;
            Uri requestUri = new Uri(requestUriString);
            string str5 = "-------------------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(requestUri);
            try
            {
                if (cookies.Count > 0)
                {
                    request.CookieContainer = cookies;
                }
                request.ContentType = "multipart/form-data; boundary=" + str5;
                request.Method = "POST";
                StringBuilder builder = new StringBuilder();
                builder.Append("--");
                builder.Append(str5);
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
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                byte[] buffer2 = Encoding.ASCII.GetBytes("\r\n--" + str5 + "--\r\n");
                stream = new FileStream(uploadfile, FileMode.Open, FileAccess.Read);
                long num = (bytes.Length + stream.Length) + buffer2.Length;
                request.ContentLength = num;
                requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Flush();
                long num2 = num / 100L;
                int num3 = 0;
                byte[] buffer = new byte[Math.Min(0x1000, (int) stream.Length)];
                int count = 0;
                long num5 = 0L;
                this.mActiveProgress.FileMinimum = 0;
                this.mActiveProgress.FileMaximum = 100;
                while ((count = stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, count);
                    requestStream.Flush();
                    num5 += count;
                    num3 = (int) (num5 / num2) + 1;
                    if (num3 > 100)
                    {
                        num3 = 100;
                    }
                    this.mActiveProgress.FileValue = num3;
                    this.mActiveProgress.FileCompletion = (num3 > 0) ? string.Format("{0}%", num3) : "";
                    Application.DoEvents();
                }
                stream.Close();
                requestStream.Write(buffer2, 0, buffer2.Length);
                requestStream.Flush();
                requestStream.Close();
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
                if (this.HTTPErrorCount > 3)
                {
                    this.FM.DisplayWebException(exception1, "OU-UFE");
                }
                responseData = "*";
            }
            return responseData;
        }

        public void GetPrice()
        {
            using (WebClient client = new WebClient())
            {
                this.FM.Cursor = Cursors.WaitCursor;
                try
                {
                    string[] textArray3;
                    StringBuilder builder = new StringBuilder();
                    string str = "http";
                    string str2 = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string str3 = (ConfigurationSettings.AppSettings["get_price"] != null) ? ConfigurationSettings.AppSettings["get_price"] : "get_price.php";
                    string str4 = string.Format("{0:D}", this.DocID);
                    string str5 = ((this.DocumentType == default(DocumentTypeIndex)) && (this.CoverManifestName.Length > 0)) ? this.CoverManifestName : "0";
                    string str6 = ((this.DocumentType == default(DocumentTypeIndex)) && this.HasCoverText) ? "1" : "0";
                    string str7 = "None";
                    switch (this.CoverCorners)
                    {
                        case CoverCornersIndex.RoundGold:
                            str7 = "roundgold";
                            break;

                        case CoverCornersIndex.RoundSilver:
                            str7 = "roundsilver";
                            break;

                        case CoverCornersIndex.SquareGold:
                            str7 = "squaregold";
                            break;

                        case CoverCornersIndex.SquareSilver:
                            str7 = "squaresilver";
                            break;
                    }
                    builder.Append(str);
                    builder.Append("://");
                    builder.Append(str2);
                    builder.Append("/");
                    builder.Append(str3);
                    builder.Append("?");
                    builder.Append("pcode=");
                    builder.Append(str4);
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
                    builder.Append(str5);
                    builder.Append("&");
                    builder.Append("covertext=");
                    builder.Append(str6);
                    builder.Append("&");
                    builder.Append("corners=");
                    builder.Append(str7);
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
                    if (this.GetPriceParams.Length > 0)
                    {
                        builder.Append("&");
                        builder.Append(this.GetPriceParams);
                    }
                    byte[] bytes = client.DownloadData(builder.ToString());
                    string text2 = Encoding.ASCII.GetString(bytes);
                    if (text2 == "-1")
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + " (CODE=" + text2 + ")", this.RM.GetString("error") + " OU-GP1001");
                        text2 = "*";
                    }
                    else if (text2.IndexOf("*") == 0)
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + "\r\n(" + text2 + ")", this.RM.GetString("error") + " OU-GP1002");
                        text2 = "*";
                    }
                    string[] strArray = text2.Split(new char[] { '|' });
                    if (strArray.Length > 1)
                    {
                        CultureInfo culture = Application.CurrentCulture;
                        Application.CurrentCulture = new CultureInfo("en-US");
                        this.JobID = strArray[0];
                        this.TotalPrice = strArray[1];
                        textArray3 = this.TotalPrice.Split(new char[] { ' ' });
                        if (textArray3.Length > 1)
                        {
                            double num = double.Parse(textArray3[1]);
                            double num2 = ((double) this.TotalQuantity) * num;
                            this.TotalPrice = textArray3[0] + " " + num2.ToString("0.00");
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
                    this.FM.Cursor = Cursors.Default;
                    this.FM.DisplayWebException(exception1, "OU-GP");
                }
                finally
                {
                    this.FM.Cursor = Cursors.Default;
                }
            }
        }

        public string GetPriceXML(string xmldata64, bool bGetJobId)
        {
            string response = "";
            using (WebClient client = new WebClient())
            {
                this.FM.Cursor = Cursors.WaitCursor;
                try
                {
                    string str = "http";
                    string str2 = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                    string str4 = (ConfigurationSettings.AppSettings["xml_price"] != null) ? ConfigurationSettings.AppSettings["xml_price"] : "get_offline_price.php";
                    StringBuilder builder = new StringBuilder();
                    builder.Append(str);
                    builder.Append("://");
                    builder.Append(str2);
                    builder.Append("/");
                    builder.Append(str4);
                    StringBuilder builder2 = new StringBuilder();
                    string str5 = string.Format("{0:D}", this.DocID);
                    string str6 = ((this.DocumentType == default(DocumentTypeIndex)) && (this.CoverManifestName.Length > 0)) ? this.CoverManifestName : "0";
                    string str7 = ((this.DocumentType == default(DocumentTypeIndex)) && this.HasCoverText) ? "1" : "0";
                    string str8 = "None";
                    switch (this.CoverCorners)
                    {
                        case CoverCornersIndex.RoundGold:
                            str8 = "roundgold";
                            break;

                        case CoverCornersIndex.RoundSilver:
                            str8 = "roundsilver";
                            break;

                        case CoverCornersIndex.SquareGold:
                            str8 = "squaregold";
                            break;

                        case CoverCornersIndex.SquareSilver:
                            str8 = "squaresilver";
                            break;
                    }
                    builder2.Append("pcode=");
                    builder2.Append(str5);
                    builder2.Append("&");
                    builder2.Append("vendor=");
                    builder2.Append(this.Vendor);
                    builder2.Append("&");
                    builder2.Append("subvendor=");
                    builder2.Append(this.Subvendor);
                    builder2.Append("&");
                    builder2.Append("build=");
                    builder2.Append(this.BuildNumber);
                    builder2.Append("&");
                    builder2.Append("lang=");
                    builder2.Append(this.Language);
                    builder2.Append("&");
                    builder2.Append("cover=");
                    builder2.Append(str6);
                    builder2.Append("&");
                    builder2.Append("covertext=");
                    builder2.Append(str7);
                    builder2.Append("&");
                    builder2.Append("corners=");
                    builder2.Append(str8);
                    builder2.Append("&");
                    builder2.Append("paper=");
                    if (this.PaperBetweenPages)
                    {
                        builder2.Append("1");
                    }
                    else
                    {
                        builder2.Append("0");
                    }
                    builder2.Append("&store=editor");
                    if (!bGetJobId)
                    {
                        builder2.Append("&display=1");
                    }
                    if (this.GetPriceParams.Length > 0)
                    {
                        builder2.Append("&");
                        builder2.Append(this.GetPriceParams);
                    }
                    builder2.Append("&");
                    builder2.Append("xml=");
                    builder2.Append(xmldata64.Replace("+", "%2B").Replace("/", "%2F").Replace("=", "%3D"));
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    byte[] buffer = Encoding.ASCII.GetBytes(builder2.ToString());
                    byte[] bytes = client.UploadData(builder.ToString(), "POST", buffer);
                    string text2 = Encoding.ASCII.GetString(bytes);
                    if (text2 == "-1")
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + " (CODE=" + text2 + ")", this.RM.GetString("error") + " OU-GPX1001");
                        text2 = "*";
                    }
                    else if (text2.IndexOf("*") == 0)
                    {
                        MessageBox.Show(this.RM.GetString("errororder") + " (" + text2 + ")", this.RM.GetString("error") + " OU-GPX1002");
                        text2 = "*";
                    }
                    string[] strArray = text2.Split(new char[] { '|' });
                    if (strArray.Length > 1)
                    {
                        string[] strArray2;
                        double num2;
                        CultureInfo culture = Application.CurrentCulture;
                        Application.CurrentCulture = new CultureInfo("en-US");
                        this.JobID = strArray[0];
                        this.TotalPrice = strArray[1];
                        strArray2 = this.TotalPrice.Split(new char[] { ' ' });
                        if (strArray2.Length > 1)
                        {
                            double num = double.Parse(strArray2[1]);
                            num2 = ((double) this.TotalQuantity) * num;
                            this.TotalPrice = strArray2[0] + " " + num2.ToString("0.00");
                        }
                        Application.CurrentCulture = culture;
                        if (strArray.Length > 2)
                        {
                            response = text2;
                            text2 = Encoding.Default.GetString(Convert.FromBase64String(strArray[2]));
                            this.parseResponseXML(text2);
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

        private void parseResponseXML(string response)
        {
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

        private bool CheckJob()
        {
            bool flag = false;
            string guid = "";
            string str2 = "";
            string serverOrderXMLFile = this.OrderFileName;
            if (File.Exists(serverOrderXMLFile))
            {
                XmlDocument document = new XmlDocument();
                document.Load(serverOrderXMLFile);
                XmlNode node = document.DocumentElement;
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
                    str2 = node.Attributes["lang"].Value;
                }
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        if ((this.StoreID == null) || (this.StoreID.Length < 1))
                        {
                            this.StoreID = "0";
                        }
                        string str4 = "http";
                        string str5 = (ConfigurationSettings.AppSettings["orderhost"] != null) ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
                        string str6 = (ConfigurationSettings.AppSettings["check_off_job"] != null) ? ConfigurationSettings.AppSettings["check_off_job"] : "check_offline_job.php";
                        StringBuilder builder = new StringBuilder();
                        builder.Append(str4);
                        builder.Append("://");
                        builder.Append(str5);
                        builder.Append("/");
                        builder.Append(str6);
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
                        builder.Append(str2);
                        builder.Append("&");
                        builder.Append("GUID=");
                        builder.Append(guid);
                        byte[] bytes = client.DownloadData(builder.ToString());
                        string s = Encoding.ASCII.GetString(bytes);
                        if (s == "-1")
                        {
                            MessageBox.Show(this.RM.GetString("error") + " (CODE=" + s + ")", this.RM.GetString("error") + " OU-CJ1001");
                            flag = false;
                        }
                        else if (s.StartsWith("*"))
                        {
                            MessageBox.Show(s, this.RM.GetString("error") + " OU-CJ1002");
                            flag = false;
                        }
                        else
                        {
                            this.OrderID = s;
                            if ((this.OrderID != "0") && (this.StoreID != "editor"))
                            {
                                MessageBox.Show(this.RM.GetString("ordersuccessfull") + " " + s, this.FM.VendorName);
                            }
                            flag = true;
                        }
                    }
                    catch (WebException exception1)
                    {
                        this.FM.DisplayWebException(exception1, "OU-CJ");
                        return false;
                    }
                }
                return flag;
            }
            return false;
        }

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
            string str = "http";
            string host = (ConfigurationSettings.AppSettings["webhost"] != null) ? ConfigurationSettings.AppSettings["webhost"] : "www.photo-orders.example";
            string page = (ConfigurationSettings.AppSettings["order"] != null) ? ConfigurationSettings.AppSettings["order"] : "order.php";
            string step = "2";
            StringBuilder builder = new StringBuilder();
            builder.Append(str);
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
            builder.Append(this.OrderID);
            frmMain.OpenUrl(builder.ToString());
            this.FM.SendToBack();
            return true;
        }
    }
}
