/*
 * Lets the user pick the order.xml of a saved order, has an OfflineUpload object load and check
 * it, then sends the order file's text to GetPriceXML and shows the document type, counts, e-mail,
 * job id and price. The Summary and Upload buttons start disabled. Each new pick switches them off
 * again, and they are turned back on only at the end of a load that passes the checks. Uploading
 * hands the job id to the main form first. On success it opens the order page and ends the dialog
 * with OK.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace MimeVia
{
	//
	// Upload order CD: the user picks the order.xml of a saved order folder; the order is checked,
	// priced and shown (OfflineUpload), then uploaded and the order page opened
	//
	internal class frmOfflineUpload : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private OfflineUpload mUpload = null;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.Button cmdBrowse;
		private System.Windows.Forms.Label lblOrder;
		private System.Windows.Forms.Button cmdSummary;
		private System.Windows.Forms.Button cmdUpload;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A new ResourceManager is built on each access, reading the MimeVia.MimeVia resources of
		/// this assembly in the thread's current UI culture.
		/// </summary>
		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmOfflineUpload(frmMain fm)
		{
			mFormMain = fm;
			InitializeComponent();
			// Must run before the texts below are looked up, so that they come in the
			// application's culture.
			UpdateCulture();

			this.Text = RM.GetString("uploadordercd");
			this.cmdBrowse.Text = RM.GetString("open");
			this.cmdSummary.Text = RM.GetString("ordersummary");
			this.cmdUpload.Text = RM.GetString("upload");
			this.cmdCancel.Text = RM.GetString("cancel");
			// Both stay off until LoadUploadCD has checked and priced an order.
			this.cmdSummary.Enabled = false;
			this.cmdUpload.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblFile = new System.Windows.Forms.Label();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.lblOrder = new System.Windows.Forms.Label();
			this.cmdSummary = new System.Windows.Forms.Button();
			this.cmdUpload = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFile
			// 
			this.lblFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblFile.Location = new System.Drawing.Point(16, 16);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(296, 24);
			this.lblFile.TabIndex = 0;
			this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Location = new System.Drawing.Point(320, 16);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(88, 24);
			this.cmdBrowse.TabIndex = 1;
			this.cmdBrowse.Text = "Open";
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// lblOrder
			// 
			this.lblOrder.Location = new System.Drawing.Point(16, 56);
			this.lblOrder.Name = "lblOrder";
			this.lblOrder.Size = new System.Drawing.Size(392, 128);
			this.lblOrder.TabIndex = 2;
			// 
			// cmdSummary
			// 
			this.cmdSummary.Location = new System.Drawing.Point(16, 200);
			this.cmdSummary.Name = "cmdSummary";
			this.cmdSummary.Size = new System.Drawing.Size(120, 24);
			this.cmdSummary.TabIndex = 3;
			this.cmdSummary.Text = "Order summary";
			this.cmdSummary.Click += new System.EventHandler(this.cmdSummary_Click);
			// 
			// cmdUpload
			// 
			this.cmdUpload.Location = new System.Drawing.Point(184, 200);
			this.cmdUpload.Name = "cmdUpload";
			this.cmdUpload.Size = new System.Drawing.Size(108, 24);
			this.cmdUpload.TabIndex = 4;
			this.cmdUpload.Text = "Upload";
			this.cmdUpload.Click += new System.EventHandler(this.cmdUpload_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(300, 200);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(108, 24);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmOfflineUpload
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(424, 240);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.lblOrder);
			this.Controls.Add(this.cmdSummary);
			this.Controls.Add(this.cmdUpload);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOfflineUpload";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Upload order CD";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		private void UpdateCulture()
		{ System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture; }

		//
		// Lets the user pick the order.xml of an order folder, then checks, prices and shows the order
		//
		internal void LoadUploadCD()
		{
			// A cancelled dialog returns before anything changes, so the previous order, its
			// labels and its buttons stay as they were.
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = RM.GetString("uploadordercd");
				dlg.Filter = "order.xml|order.xml";
				dlg.FileName = "order.xml";
				if (dlg.ShowDialog() != DialogResult.OK)
					return;

				// The new OfflineUpload replaces the previous one at once, even when its checks
				// fail below; the buttons are switched off next, so a failed order cannot be
				// summarised or uploaded.
				mUpload = new OfflineUpload(FM, dlg.FileName);
				lblFile.Text = Path.GetDirectoryName(dlg.FileName);
			}

			lblOrder.Text = "";
			cmdSummary.Enabled = false;
			cmdUpload.Enabled = false;

			// the order (address, quantity, e-mail), then the document beside it and its images
			if (!mUpload.LoadOrderXml() || !mUpload.VerifyDocument())
			{
				MessageBox.Show(this, RM.GetString("errornoproduct"), RM.GetString("error"));
				return;
			}

			// price and job id from the order host, with the order summary
			string order;
			using (StreamReader sr = new StreamReader(mUpload.OrderFileName))
			{
				order = sr.ReadToEnd();
			}
			// The whole order file goes to GetPriceXML as Base64 of its bytes in the system's
			// default code page; the job id and price shown below are read back from mUpload
			// afterwards.
			mUpload.GetPriceXML(Convert.ToBase64String(Encoding.Default.GetBytes(order)), true);

			StringBuilder text = new StringBuilder();
			// DocID is matched to a DocIDIndex member name ignoring case; Enum.Parse throws if it
			// names none.
			text.AppendFormat("{0}\r\n", FM.AlbumTypeName((DocIDIndex)Enum.Parse(typeof(DocIDIndex), mUpload.DocID, true)));
			text.AppendFormat("{0}: {1:D}\r\n", RM.GetString("totalpages"), mUpload.PagesToUpload);
			text.AppendFormat("{0}: {1:D}\r\n", RM.GetString("framesfilled"), mUpload.ImagesToUpload);
			text.AppendFormat("{0}: {1:D}\r\n", RM.GetString("quantity"), mUpload.TotalQuantity);
			text.AppendFormat("{0}: {1}\r\n", RM.GetString("emailaddress"), FM.Email);
			text.AppendFormat("{0}: {1}\r\n", RM.GetString("jobid"), mUpload.JobID);
			text.AppendFormat("{0}: {1}\r\n", RM.GetString("totalprice"), mUpload.TotalPrice);
			lblOrder.Text = text.ToString();

			// Summary needs the server order file on disk; Upload needs a non-empty job id, so
			// without a job id from pricing the order cannot be sent.
			cmdSummary.Enabled = File.Exists(mUpload.ServerOrderXMLFile);
			cmdUpload.Enabled = mUpload.JobID.Length > 0;
		}

		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			LoadUploadCD();
		}

		//
		// Order summary in the user's browser
		//
		private void cmdSummary_Click(object sender, System.EventArgs e)
		{
			mUpload.LoadOrderWebPage();
		}

		//
		// Upload of the order and its document (the job is checked at the end), then the order page
		//
		private void cmdUpload_Click(object sender, System.EventArgs e)
		{
			// the job being uploaded (the upload progress asks for it before it lets the upload start)
			FM.JobID = mUpload.JobID;
			// On failure the form stays open for another try; on success, setting DialogResult
			// closes it when it was shown with ShowDialog.
			if (mUpload.UploadDocument())
			{
				mUpload.GoToOrderPage();
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
