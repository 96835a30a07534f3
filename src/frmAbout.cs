/*
 * Builds the About dialog from the owning main form and this assembly's resources. The constructor
 * fills the title, the button and the labels with localized strings, the product name and version,
 * and the vendor details read from frmMain. It then loads the splash picture from
 * frmMain.SplashImage, but only when that file exists. Dispose releases that picture together with
 * the designer components.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace MimeVia
{
	// frmAbout is the Help > About box: the splash picture, the product, its version and the vendor.
	internal class frmAbout : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private System.Windows.Forms.PictureBox pctSplash;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblVendor;
		private System.Windows.Forms.Label lblWebHost;
		private System.Windows.Forms.Button cmdOk;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Each read creates a new ResourceManager over the MimeVia.MimeVia resources of this
		/// assembly, so strings follow the current UI culture at the moment they are read.
		/// </summary>
		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmAbout(frmMain main)
		{
			mFormMain = main;

			//Required for Windows Form Designer support
			InitializeComponent();

			this.Text = string.Format("{0} {1}", RM.GetString("about"), FM.VendorName);
			this.cmdOk.Text = RM.GetString("ok");
			this.lblProduct.Text = Application.ProductName;
			this.lblVersion.Text = string.Format("{0} {1}", RM.GetString("version"), Application.ProductVersion);
			this.lblVendor.Text = FM.VendorName;
			this.lblWebHost.Text = FM.VendorWebHost;

			// Without a splash file the picture box stays empty, and Dispose then finds a null
			// Image and skips it.
			if (File.Exists(frmMain.SplashImage))
			{
				this.pctSplash.Image = Image.FromFile(frmMain.SplashImage);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Image.FromFile keeps the file open until the image is disposed, so the picture
				// is released here before the base form disposes its controls.
				if (this.pctSplash.Image != null)
				{
					this.pctSplash.Image.Dispose();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pctSplash = new System.Windows.Forms.PictureBox();
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblVendor = new System.Windows.Forms.Label();
			this.lblWebHost = new System.Windows.Forms.Label();
			this.cmdOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pctSplash
			// 
			this.pctSplash.Location = new System.Drawing.Point(0, 0);
			this.pctSplash.Name = "pctSplash";
			this.pctSplash.Size = new System.Drawing.Size(448, 300);
			this.pctSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pctSplash.TabIndex = 5;
			this.pctSplash.TabStop = false;
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblProduct.Location = new System.Drawing.Point(16, 312);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(300, 20);
			this.lblProduct.TabIndex = 1;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(16, 336);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(300, 16);
			this.lblVersion.TabIndex = 2;
			// 
			// lblVendor
			// 
			this.lblVendor.Location = new System.Drawing.Point(16, 356);
			this.lblVendor.Name = "lblVendor";
			this.lblVendor.Size = new System.Drawing.Size(300, 16);
			this.lblVendor.TabIndex = 3;
			// 
			// lblWebHost
			// 
			this.lblWebHost.Location = new System.Drawing.Point(16, 376);
			this.lblWebHost.Name = "lblWebHost";
			this.lblWebHost.Size = new System.Drawing.Size(300, 16);
			this.lblWebHost.TabIndex = 4;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(344, 368);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(88, 24);
			this.cmdOk.TabIndex = 0;
			this.cmdOk.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton = this.cmdOk;
			this.ClientSize = new System.Drawing.Size(448, 404);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.lblWebHost);
			this.Controls.Add(this.lblVendor);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.pctSplash);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
