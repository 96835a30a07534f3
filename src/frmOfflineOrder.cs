/*
 * Collects the customer's name, address, phone, e-mail and a quantity of 1 to 99 in a fixed
 * dialog. UpdateOk runs on each TextChanged of the required boxes and keeps OK disabled until all
 * six are non-blank. On OK, a non-empty e-mail is stored on the main form and the order XML is
 * written. DialogResult is then set to OK, which closes the dialog. The XML root holds build,
 * type, e-mail, language, vendor ids and a GUID. Its primary and deliver children repeat the same
 * address attributes, and deliver adds quantity, giftnote and delivery.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace MimeVia
{
	//
	// Offline order: asks for the customer's name, address, e-mail and the quantity, and writes them
	// to order.xml beside the program; the upload (frmSpread.Upload(true)) moves it into the order folder
	//
	internal class frmOfflineOrder : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.GroupBox gbCustomer;
		private System.Windows.Forms.Label lblFirstName;
		private System.Windows.Forms.TextBox tbxFirstName;
		private System.Windows.Forms.Label lblLastName;
		private System.Windows.Forms.TextBox tbxLastName;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.TextBox tbxAddress1;
		private System.Windows.Forms.TextBox tbxAddress2;
		private System.Windows.Forms.Label lblPostal;
		private System.Windows.Forms.TextBox tbxPostal;
		private System.Windows.Forms.Label lblCity;
		private System.Windows.Forms.TextBox tbxCity;
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.TextBox tbxCountry;
		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.TextBox tbxPhone;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.TextBox tbxEmail;
		private System.Windows.Forms.Label lblQuantity;
		private System.Windows.Forms.NumericUpDown spnQuantity;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmOfflineOrder(frmMain fm)
		{
			mFormMain = fm;
			InitializeComponent();
			// The UI culture must be set before the GetString calls below, because they look
			// strings up in the thread's current UI culture.
			UpdateCulture();

			this.Text = RM.GetString("burnordercd");
			this.gbCustomer.Text = RM.GetString("customerinfo");
			this.lblFirstName.Text = RM.GetString("firstname");
			this.lblLastName.Text = RM.GetString("lastname");
			this.lblAddress.Text = RM.GetString("address");
			this.lblPostal.Text = RM.GetString("postalcode");
			this.lblCity.Text = RM.GetString("city");
			this.lblCountry.Text = RM.GetString("country");
			this.lblPhone.Text = RM.GetString("phone");
			this.lblEmail.Text = RM.GetString("emailaddress");
			this.lblQuantity.Text = RM.GetString("quantity");
			this.cmdOk.Text = RM.GetString("ok");
			this.cmdCancel.Text = RM.GetString("cancel");

			// A null e-mail on the main form becomes an empty box.
			this.tbxEmail.Text = (FM.Email != null) ? FM.Email : "";
			// This runs once so OK starts disabled while the required boxes are empty.
			UpdateOk(this, EventArgs.Empty);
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
			this.lblInstructions = new System.Windows.Forms.Label();
			this.gbCustomer = new System.Windows.Forms.GroupBox();
			this.lblFirstName = new System.Windows.Forms.Label();
			this.tbxFirstName = new System.Windows.Forms.TextBox();
			this.lblLastName = new System.Windows.Forms.Label();
			this.tbxLastName = new System.Windows.Forms.TextBox();
			this.lblAddress = new System.Windows.Forms.Label();
			this.tbxAddress1 = new System.Windows.Forms.TextBox();
			this.tbxAddress2 = new System.Windows.Forms.TextBox();
			this.lblPostal = new System.Windows.Forms.Label();
			this.tbxPostal = new System.Windows.Forms.TextBox();
			this.lblCity = new System.Windows.Forms.Label();
			this.tbxCity = new System.Windows.Forms.TextBox();
			this.lblCountry = new System.Windows.Forms.Label();
			this.tbxCountry = new System.Windows.Forms.TextBox();
			this.lblPhone = new System.Windows.Forms.Label();
			this.tbxPhone = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.tbxEmail = new System.Windows.Forms.TextBox();
			this.lblQuantity = new System.Windows.Forms.Label();
			this.spnQuantity = new System.Windows.Forms.NumericUpDown();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.gbCustomer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnQuantity)).BeginInit();
			this.SuspendLayout();
			// 
			// lblInstructions
			// 
			this.lblInstructions.Location = new System.Drawing.Point(16, 8);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(392, 64);
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "";
			// 
			// gbCustomer
			// 
			this.gbCustomer.Controls.Add(this.lblFirstName);
			this.gbCustomer.Controls.Add(this.tbxFirstName);
			this.gbCustomer.Controls.Add(this.lblLastName);
			this.gbCustomer.Controls.Add(this.tbxLastName);
			this.gbCustomer.Controls.Add(this.lblAddress);
			this.gbCustomer.Controls.Add(this.tbxAddress1);
			this.gbCustomer.Controls.Add(this.tbxAddress2);
			this.gbCustomer.Controls.Add(this.lblPostal);
			this.gbCustomer.Controls.Add(this.tbxPostal);
			this.gbCustomer.Controls.Add(this.lblCity);
			this.gbCustomer.Controls.Add(this.tbxCity);
			this.gbCustomer.Controls.Add(this.lblCountry);
			this.gbCustomer.Controls.Add(this.tbxCountry);
			this.gbCustomer.Controls.Add(this.lblPhone);
			this.gbCustomer.Controls.Add(this.tbxPhone);
			this.gbCustomer.Controls.Add(this.lblEmail);
			this.gbCustomer.Controls.Add(this.tbxEmail);
			this.gbCustomer.Controls.Add(this.lblQuantity);
			this.gbCustomer.Controls.Add(this.spnQuantity);
			this.gbCustomer.Location = new System.Drawing.Point(16, 80);
			this.gbCustomer.Name = "gbCustomer";
			this.gbCustomer.Size = new System.Drawing.Size(392, 304);
			this.gbCustomer.TabIndex = 1;
			this.gbCustomer.TabStop = false;
			this.gbCustomer.Text = "Customer";
			// 
			// lblFirstName
			// 
			this.lblFirstName.Location = new System.Drawing.Point(16, 24);
			this.lblFirstName.Name = "lblFirstName";
			this.lblFirstName.Size = new System.Drawing.Size(112, 20);
			this.lblFirstName.TabIndex = 0;
			this.lblFirstName.Text = "First name";
			// 
			// tbxFirstName
			// 
			this.tbxFirstName.Location = new System.Drawing.Point(136, 24);
			this.tbxFirstName.Name = "tbxFirstName";
			this.tbxFirstName.Size = new System.Drawing.Size(240, 20);
			this.tbxFirstName.TabIndex = 1;
			this.tbxFirstName.TextChanged += new System.EventHandler(this.UpdateOk);
			// 
			// lblLastName
			// 
			this.lblLastName.Location = new System.Drawing.Point(16, 52);
			this.lblLastName.Name = "lblLastName";
			this.lblLastName.Size = new System.Drawing.Size(112, 20);
			this.lblLastName.TabIndex = 2;
			this.lblLastName.Text = "Last name";
			// 
			// tbxLastName
			// 
			this.tbxLastName.Location = new System.Drawing.Point(136, 52);
			this.tbxLastName.Name = "tbxLastName";
			this.tbxLastName.Size = new System.Drawing.Size(240, 20);
			this.tbxLastName.TabIndex = 3;
			this.tbxLastName.TextChanged += new System.EventHandler(this.UpdateOk);
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(16, 80);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(112, 20);
			this.lblAddress.TabIndex = 4;
			this.lblAddress.Text = "Address";
			// 
			// tbxAddress1
			// 
			this.tbxAddress1.Location = new System.Drawing.Point(136, 80);
			this.tbxAddress1.Name = "tbxAddress1";
			this.tbxAddress1.Size = new System.Drawing.Size(240, 20);
			this.tbxAddress1.TabIndex = 5;
			this.tbxAddress1.TextChanged += new System.EventHandler(this.UpdateOk);
			// 
			// tbxAddress2
			// 
			this.tbxAddress2.Location = new System.Drawing.Point(136, 108);
			this.tbxAddress2.Name = "tbxAddress2";
			this.tbxAddress2.Size = new System.Drawing.Size(240, 20);
			this.tbxAddress2.TabIndex = 6;
			// 
			// lblPostal
			// 
			this.lblPostal.Location = new System.Drawing.Point(16, 136);
			this.lblPostal.Name = "lblPostal";
			this.lblPostal.Size = new System.Drawing.Size(112, 20);
			this.lblPostal.TabIndex = 7;
			this.lblPostal.Text = "Postal code";
			// 
			// tbxPostal
			// 
			this.tbxPostal.Location = new System.Drawing.Point(136, 136);
			this.tbxPostal.Name = "tbxPostal";
			this.tbxPostal.Size = new System.Drawing.Size(80, 20);
			this.tbxPostal.TabIndex = 8;
			this.tbxPostal.TextChanged += new System.EventHandler(this.UpdateOk);
			// 
			// lblCity
			// 
			this.lblCity.Location = new System.Drawing.Point(16, 164);
			this.lblCity.Name = "lblCity";
			this.lblCity.Size = new System.Drawing.Size(112, 20);
			this.lblCity.TabIndex = 9;
			this.lblCity.Text = "City";
			// 
			// tbxCity
			// 
			this.tbxCity.Location = new System.Drawing.Point(136, 164);
			this.tbxCity.Name = "tbxCity";
			this.tbxCity.Size = new System.Drawing.Size(240, 20);
			this.tbxCity.TabIndex = 10;
			this.tbxCity.TextChanged += new System.EventHandler(this.UpdateOk);
			// 
			// lblCountry
			// 
			this.lblCountry.Location = new System.Drawing.Point(16, 192);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(112, 20);
			this.lblCountry.TabIndex = 11;
			this.lblCountry.Text = "Country";
			// 
			// tbxCountry
			// 
			this.tbxCountry.Location = new System.Drawing.Point(136, 192);
			this.tbxCountry.Name = "tbxCountry";
			this.tbxCountry.Size = new System.Drawing.Size(240, 20);
			this.tbxCountry.TabIndex = 12;
			this.tbxCountry.TextChanged += new System.EventHandler(this.UpdateOk);
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(16, 220);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(112, 20);
			this.lblPhone.TabIndex = 13;
			this.lblPhone.Text = "Phone";
			// 
			// tbxPhone
			// 
			this.tbxPhone.Location = new System.Drawing.Point(136, 220);
			this.tbxPhone.Name = "tbxPhone";
			this.tbxPhone.Size = new System.Drawing.Size(240, 20);
			this.tbxPhone.TabIndex = 14;
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(16, 248);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(112, 20);
			this.lblEmail.TabIndex = 15;
			this.lblEmail.Text = "E-mail";
			// 
			// tbxEmail
			// 
			this.tbxEmail.Location = new System.Drawing.Point(136, 248);
			this.tbxEmail.Name = "tbxEmail";
			this.tbxEmail.Size = new System.Drawing.Size(240, 20);
			this.tbxEmail.TabIndex = 16;
			// 
			// lblQuantity
			// 
			this.lblQuantity.Location = new System.Drawing.Point(16, 272);
			this.lblQuantity.Name = "lblQuantity";
			this.lblQuantity.Size = new System.Drawing.Size(112, 20);
			this.lblQuantity.TabIndex = 17;
			this.lblQuantity.Text = "Quantity";
			// 
			// spnQuantity
			// 
			this.spnQuantity.Location = new System.Drawing.Point(136, 272);
			this.spnQuantity.Maximum = new decimal(new int[] {
			99,
			0,
			0,
			0});
			this.spnQuantity.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnQuantity.Name = "spnQuantity";
			this.spnQuantity.Size = new System.Drawing.Size(80, 20);
			this.spnQuantity.TabIndex = 18;
			this.spnQuantity.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// cmdOk
			// 
			this.cmdOk.Location = new System.Drawing.Point(176, 392);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(112, 24);
			this.cmdOk.TabIndex = 2;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(296, 392);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(112, 24);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmOfflineOrder
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(424, 432);
			this.Controls.Add(this.lblInstructions);
			this.Controls.Add(this.gbCustomer);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOfflineOrder";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Order";
			this.gbCustomer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spnQuantity)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void UpdateCulture()
		{ System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture; }

		//
		// Text shown above the form's fields
		//
		internal string Instructions
		{
			set { lblInstructions.Text = value; }
		}

		//
		// OK only when the name and the address are filled in
		//
		private void UpdateOk(object sender, System.EventArgs e)
		{
			// Trim makes whitespace-only entries count as empty. Second address line, phone and
			// e-mail are optional and have no TextChanged handler.
			cmdOk.Enabled = tbxFirstName.Text.Trim().Length > 0 &&
				tbxLastName.Text.Trim().Length > 0 &&
				tbxAddress1.Text.Trim().Length > 0 &&
				tbxPostal.Text.Trim().Length > 0 &&
				tbxCity.Text.Trim().Length > 0 &&
				tbxCountry.Text.Trim().Length > 0;
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// A blank e-mail leaves FM.Email unchanged.
			if (tbxEmail.Text.Trim().Length > 0)
			{
				FM.Email = tbxEmail.Text.Trim();
			}
			// Any existing order.xml there is overwritten. If writing throws, the next line never
			// runs and the dialog stays open.
			SaveOrderXML(string.Format("{0}{1}order.xml", Application.StartupPath, Path.DirectorySeparatorChar));
			// cmdOk has no DialogResult of its own, so the dialog closes only here, after the file
			// is written.
			this.DialogResult = DialogResult.OK;
		}

		//
		// order.xml as OfflineUpload.LoadOrderXml reads it back from the order folder
		//
		private void SaveOrderXML(string filepath)
		{
			// With a null encoding the writer uses UTF-8 and omits the encoding attribute from the
			// declaration.
			XmlTextWriter xmlTW = new XmlTextWriter(filepath, null);

			// set some formatting
			xmlTW.Formatting = Formatting.Indented;
			xmlTW.Indentation = 3;
			xmlTW.Namespaces = true;

			xmlTW.WriteStartDocument();

			xmlTW.WriteStartElement("pflorder", "");
			xmlTW.WriteAttributeString("build", FM.Doc.BuildID.ToString());
			// DocID is written as a decimal number; jobid is always "0".
			xmlTW.WriteAttributeString("type", string.Format("{0:D}", FM.Doc.DocID));
			xmlTW.WriteAttributeString("jobid", "0");
			string email = (FM.Email != null) ? FM.Email : "";
			// Any e-mail shorter than 5 characters, empty included, is written as "offline". For
			// example, "a@b" has 3 characters and becomes "offline".
			if (email.Length < 5)
				email = "offline";
			xmlTW.WriteAttributeString("email", email);
			string lang = Thread.CurrentThread.CurrentUICulture.Name;
			xmlTW.WriteAttributeString("lang", lang);

			// The vendor comes from the app config's "vendor" setting, falling back to the
			// registry value when the setting is missing or empty. The subvendor is always read
			// from the registry.
			string vendor = (ConfigurationSettings.AppSettings["vendor"] != null) ? ConfigurationSettings.AppSettings["vendor"] : @"";
			if (vendor == null || (vendor != null && vendor.Length < 1))
				vendor = (string)FM.GetRegValue(@"vendor");
			string subVendor = (string)FM.GetRegValue(@"subvendor");
			xmlTW.WriteAttributeString("vid", vendor);
			xmlTW.WriteAttributeString("svid", subVendor);
			// A null GUID is written as the literal text "{0}".
			xmlTW.WriteAttributeString("guid", FM.GUID != null ? FM.GUID : "{0}");

			// primary
			xmlTW.WriteStartElement("primary", "");
			// Attributes can be written only while the start tag is open, so WriteAddress must run
			// right after WriteStartElement.
			WriteAddress(xmlTW);
			xmlTW.WriteAttributeString("birthday", "");
			xmlTW.WriteEndElement(); //primary

			// deliver
			xmlTW.WriteStartElement("deliver", "");
			// The spinner allows only whole values from 1 to 99, so the int cast loses nothing.
			xmlTW.WriteAttributeString("quantity", string.Format("{0:D}", (int)spnQuantity.Value));
			WriteAddress(xmlTW);
			xmlTW.WriteAttributeString("giftnote", "");
			xmlTW.WriteAttributeString("delivery", "post");
			xmlTW.WriteEndElement(); //deliver

			xmlTW.WriteEndElement(); //pflorder
			xmlTW.WriteEndDocument();
			xmlTW.Flush();
			xmlTW.Close();
		}

		/// <summary>
		/// Both elements get the same trimmed text box values; initials and state are always empty.
		/// </summary>
		private void WriteAddress(XmlTextWriter xmlTW)
		{
			xmlTW.WriteAttributeString("firstname", tbxFirstName.Text.Trim());
			xmlTW.WriteAttributeString("initials", "");
			xmlTW.WriteAttributeString("lastname", tbxLastName.Text.Trim());
			xmlTW.WriteAttributeString("address1", tbxAddress1.Text.Trim());
			xmlTW.WriteAttributeString("address2", tbxAddress2.Text.Trim());
			xmlTW.WriteAttributeString("city", tbxCity.Text.Trim());
			xmlTW.WriteAttributeString("state", "");
			xmlTW.WriteAttributeString("postal", tbxPostal.Text.Trim());
			xmlTW.WriteAttributeString("country", tbxCountry.Text.Trim());
			xmlTW.WriteAttributeString("phone1", tbxPhone.Text.Trim());
		}
	}
}
