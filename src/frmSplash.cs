/*
 * Shows a borderless splash window while it checks a web server for newer program files, using the
 * file dates the server reports. CheckForUpdate first refreshes the local updater executable, then
 * compares the server date of the builder with the date kept in the registry through the main
 * form. If that date changed, it starts the updater and exits the application.
 * CheckForAssistantUpdate does the same date check for a help page kept in an "aide" subfolder.
 * Network failures in all of these go through HandleWebException, which decides whether the
 * current check may continue.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Drawing;
using System.IO.Compression;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Resources;

namespace MimeVia
{
	// frmSplash is the class for the Splash dialog
	internal class frmSplash : System.Windows.Forms.Form, System.IDisposable
	{
		/// <summary>
		/// Starts hidden and is shown only while CheckForUpdate talks to the server.
		/// </summary>
		private System.Windows.Forms.Label updateLabel;
		
		// Constructor
		//
		internal frmSplash(System.Windows.Forms.Form main)
		{
			//
			// Required for Windows Form Designer support
			//
			mFormMain = main as frmMain;
			// InitializeComponent must run first, because it creates updateLabel, which UpdateUI
			// then writes to.
			InitializeComponent();
			UpdateCulture();
			UpdateUI();
		}

		/// <summary>
		/// Runs only when Dispose was never called, so it passes false and the GC does not need to
		/// be told anything.
		/// </summary>
		~frmSplash() 
		{
			Dispose(false);
		}
		#region Disposed Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		public new void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only an explicit Dispose(true) suppresses finalization, so the finalizer does not run a
		/// second cleanup after it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				System.GC.SuppressFinalize(this);
			}
			if (components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Disposed Code

		#region Private members (Declarations, Constructor, Destructor, methods for CheckForUpdate and Init)
		//
		#region Selfwritten code
		#region Declarations
		private frmMain mFormMain;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Reset at the start of each CheckForUpdate and set only by the builder check; true means
		/// the builder's server date differs from the stored one.
		/// </summary>
		private bool mDoUpdateOnExit = false;

		#endregion  // Declarations
		#region Methods 

		/// <summary>
		/// Builds a new ResourceManager on every access. The localized message strings come from
		/// the "MimeVia.MimeVia" resources of this assembly.
		/// </summary>
		private System.Resources.ResourceManager RM
		{
			get
			{
				return new System.Resources.ResourceManager("MimeVia.MimeVia", System.Reflection.Assembly.GetExecutingAssembly());
			}
		}

		private void UpdateCulture()
		{
			// Makes resource lookups through RM use the application's current culture.
			System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}

		private frmMain FM
		{
			get
			{
				return mFormMain;
			}
		}

		private string BuilderName
		{
			get
			{
				return "Builder.exe";
			}
		}

		private string EditorUpdateName
		{
			get
			{
				return "EditorUpdate.exe";
			}
		}

		private string AssistantName
		{
			get
			{
				return "assistant.html";
			}
		}

		// UpdateUI
		//
		private void UpdateUI()
		{
			// If the splash image is missing, the designer's 448x300 client size and plain
			// background stay in place. Otherwise the window is resized to match the image
			// exactly.
			if(File.Exists(frmMain.SplashImage))
			{
				this.BackgroundImage = Image.FromFile(frmMain.SplashImage);
				this.ClientSize = new Size(this.BackgroundImage.Width, this.BackgroundImage.Height);
			}
			updateLabel.Text = string.Format("{0}...", "Checking for Updates");
		}
		#endregion // Methods
		#endregion  // Selfwritten code
		#endregion  // Private members

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof (frmSplash));
			this.updateLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// updateLabel
			// 
			this.updateLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.updateLabel.BackColor = System.Drawing.SystemColors.Info;
			this.updateLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.updateLabel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.updateLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.updateLabel.Location = new System.Drawing.Point(104, 120);
			this.updateLabel.Name = "updateLabel";
			this.updateLabel.Size = new System.Drawing.Size(240, 72);
			this.updateLabel.TabIndex = 0;
			this.updateLabel.Text = "Checking for Updates....";
			this.updateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.updateLabel.Visible = false;
			// 
			// frmSplash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 300);
			this.Controls.Add(this.updateLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmSplash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.frmSplash_Load);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region Event handlers

		// frmSplash_Load
		//
		private void frmSplash_Load(object sender, System.EventArgs e)
		{
			// Uses FM, so the form must have been built with a frmMain; a value is written on
			// every load.
			FM.SetRegValue("Version", Application.ProductVersion); //We use the product version in the resource file to stamp our release version
		}
		#endregion  // Event handlers


		private string BuildUrl()
		{
		// build url: protocol://host name/update/currentMajorMinorVersion/vendor/
		StringBuilder builder = new StringBuilder();
			string protocol = "http";
			string hostName = ConfigurationSettings.AppSettings["orderhost"] != null ? ConfigurationSettings.AppSettings["orderhost"] : "orderserver.example";
			string vendor = ConfigurationSettings.AppSettings["vendor"] != null ? ConfigurationSettings.AppSettings["vendor"] : "0"; 
			string currentAssemblyVersion = Application.ProductVersion;
			string[] parts = currentAssemblyVersion.Split('.');
			currentAssemblyVersion = string.Format("{0}.{1}.0", parts[0], parts[1]);

			builder.Append(protocol);
			builder.Append("://");
			builder.Append(hostName);
			builder.Append("/update/");
			builder.Append(currentAssemblyVersion);
			builder.Append("/");
			builder.Append(vendor);
			builder.Append("/");
			return builder.ToString();
		}
		
		#region GetFile
		// CheckForUpdate
		//
		internal bool CheckForUpdate()
		{
			// Every return in this method is false; its effect is the registry values, the
			// downloads and, possibly, launching the updater and exiting.
			this.Show();

			mDoUpdateOnExit = false;
			// Check for internet connection
			//
			if(!frmMain.IsConnected())
			{
				// DoEvents lets the splash paint before Sleep blocks the UI thread for two
				// seconds.
				Application.DoEvents();
				System.Threading.Thread.Sleep(2000);
				this.Hide();
				return false;
			}
 			#region We need to do Builder, Editor or EditorUpdater.

			// We need to do Builder, Editor or EditorUpdater.
			string versionInfo = null;
			string serverVersionInfo = null;

			string urlstring = BuildUrl();
			HttpWebRequest httpRequest   = null;
			HttpWebResponse httpResponse = null;
			string   regValue  = null, 
			regEntry	 = null,
			remoteFile = null,
			localFile = null;
			bool fileDownloadInProgress = false;

			// Update the updater
			//

			remoteFile = EditorUpdateName;
			Application.DoEvents();
			System.Threading.Thread.Sleep(1000);
			this.updateLabel.Show();
			#region Get last modified date
			try 
			{
				// Updater step. If the local updater exe is missing it is downloaded first, and
				// the flag stops a second download of it in the same run.
				regEntry  = "UpdateL";	// Name of RegEntry
				localFile  = remoteFile;	// Name of local file

				// Get last modified date
				// 
				fileDownloadInProgress = false;
				string fullName = string.Format("{0}{1}{2}",
					Application.StartupPath,
					Path.DirectorySeparatorChar,
					localFile);
				this.updateLabel.Show();
				if(!File.Exists(fullName))
				{
					DownloadFile(urlstring, localFile, localFile);
					fileDownloadInProgress = true;
				}

				Application.DoEvents();
				httpRequest  = WebRequest.Create(string.Format("{0}{1}", urlstring, remoteFile)) as HttpWebRequest;
				httpResponse = httpRequest.GetResponse() as HttpWebResponse; 
                                
				// Check if download file is new
				// 

				if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
				{
					versionInfo = FM.GetRegValue(regEntry);
					serverVersionInfo = httpResponse.LastModified.ToString();
					// The new date is stored before the comparison and whether or not a download
					// succeeds. Dates are compared as LastModified.ToString() text, which follows
					// the current culture's format.
					FM.SetRegValue(regEntry, serverVersionInfo);

					// Check if it has been modified
					// 
					if(versionInfo != null)
					{
						if(versionInfo != serverVersionInfo)
						{
							if(!fileDownloadInProgress)
							{
								DownloadFile(urlstring, localFile, localFile);
							}
						}
					}
					else
						// It is new. If file is not now being downloaded, download it
						// 
						if(!fileDownloadInProgress)
					{
						DownloadFile(urlstring, localFile, localFile);
					}
				}
				httpResponse.Close();
			}
			catch (WebException err)
			{
				// True (success or an HTTP error status) falls through to the builder check. Any
				// other failure hides the splash and ends the whole check.
				if(!HandleWebException(err))
				{
					if(httpResponse != null)
						httpResponse.Close();
					this.updateLabel.Hide();
					Application.DoEvents();
					System.Threading.Thread.Sleep(2000);
					this.Hide();
					return false;
				}
			}
			#endregion	// Get last modified date

			#endregion	// Update Update-exe
			#region Update Builder-exe
			//
			
			// Check the Builder
			//
			try 
			{
				// Builder step. The builder is not downloaded here; a changed or first-seen date
				// only sets mDoUpdateOnExit.
				regEntry  = "UpdateB";	// Name of RegEntry
				remoteFile = BuilderName;		// Name of remote file
				httpRequest  = WebRequest.Create(string.Format("{0}{1}", urlstring, remoteFile)) as HttpWebRequest;
				httpResponse = httpRequest.GetResponse() as HttpWebResponse;

				// Check if download file is new
				// 
				if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
				{
					regValue = FM.GetRegValue(regEntry);
					string sregValue = httpResponse.LastModified.ToString();
					FM.SetRegValue(regEntry, sregValue);

					// Check if it has been modified
					// 
					if(regValue != null)
					{
						// Example: a stored date that matches the server's gives false; any
						// difference, or no stored value at all, gives true.
						mDoUpdateOnExit = regValue != sregValue;					
					}
					else
						// It is new, so an update is needed
						// 
						mDoUpdateOnExit = true;
				}
				httpResponse.Close();
			}
			catch (WebException err)
			{
				if(!HandleWebException(err))
				{
					if(httpResponse != null)
						httpResponse.Close();
					System.Threading.Thread.Sleep(2000);
					this.Hide();
					return false;
				}
			}
			#endregion	// Update Builder-exe

			this.updateLabel.Hide();
			Application.DoEvents();
			#region Launch downloaded file
			
			if(mDoUpdateOnExit)
			{
				string fullName = string.Format("{0}{1}{2}",
					Application.StartupPath,
					Path.DirectorySeparatorChar,
					EditorUpdateName);

				if(File.Exists(fullName))
				{
					// The updater is started only if the updater step left its exe on disk.
					// Without it, no message appears and the splash stays shown.
					MessageBox.Show(RM.GetString("updatesfound"));
					try
					{
						Process updaterProcess =
							new Process();
						updaterProcess.StartInfo.FileName = fullName;
						// The localized "updating" text is passed in quotes with "..." appended,
						// so it reaches the updater as a single argument.
						updaterProcess.StartInfo.Arguments = string.Format(@"""{0}...""", RM.GetString("updating"));
						updaterProcess.StartInfo.WorkingDirectory = Application.StartupPath;
						updaterProcess.StartInfo.UseShellExecute = true;
						updaterProcess.Start();
					}
					catch
					{
						// A failed start returns before Application.Exit, so the program keeps
						// running without the update.
						return false;
					}
					// Application.Exit is called after the updater starts, so the updater can
					// proceed while this application closes.
					Application.Exit();
				}
				#endregion  // Launch downloaded file

				

			}
			else
			{
				System.Threading.Thread.Sleep(2000);
				this.Hide();
			}
			return false;
		}
		#endregion // GetFile

		#region Assistant

		// CheckForAssistantUpdate
		//
		internal bool CheckForAssistantUpdate()
		{
			// Check for internet connection
			//
			if(!frmMain.IsConnected())
			{
				return false;
			}

			// We need to do Assistant
			string urlstring = BuildUrl();
			HttpWebRequest httpRequest   = null;
			HttpWebResponse httpResponse = null;
			string   regValue  = null, 
			regEntry	 = null,
			remoteFile = null,
			localFile = null;
			bool fileDownloadInProgress = false;

			#region Update Assistant
			try 
			{
				// Same date check as the updater step, under its own registry entry. Nothing is
				// launched, and every return is false.
				regEntry  = "UpdateA";	// Name of RegEntry
				remoteFile = AssistantName;	// Name of remote file 
				// The remote name is the bare file name, while the local copy goes into the "aide"
				// subfolder of the startup path.
				localFile= string.Format("aide{0}{1}", Path.DirectorySeparatorChar, remoteFile);

				// Get last modified date
				// 
				fileDownloadInProgress = false;
				string fullName = string.Format("{0}{1}{2}",
					Application.StartupPath,
					Path.DirectorySeparatorChar,
					localFile);
				if(!File.Exists(fullName))
				{
					DownloadFile(urlstring, remoteFile, localFile);
					fileDownloadInProgress = true;
				}

				httpRequest  = WebRequest.Create(string.Format("{0}{1}", urlstring, remoteFile)) as HttpWebRequest;
				httpResponse = httpRequest.GetResponse() as HttpWebResponse;                                
                                
				// Check if download file is new
				// 
				if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
				{
					regValue = FM.GetRegValue(regEntry);
					string sregValue = httpResponse.LastModified.ToString();
					FM.SetRegValue(regEntry, sregValue);

					// Check if it has been modified
					// 
					if(regValue != null)
					{
						if(regValue != sregValue)
						{
							if(!fileDownloadInProgress)
							{
								DownloadFile(urlstring, remoteFile, localFile);
							}
						}
					}
					else
						// It is new. If file is not now being downloaded, download it
						// 
						if(!fileDownloadInProgress)
					{
						DownloadFile(urlstring, remoteFile, localFile);
					}
				}
				httpResponse.Close();
			}
			catch (WebException err)
			{
				if(!HandleWebException(err))
				{
					if(httpResponse != null)
						httpResponse.Close();
					return false;
				}
			}
			#endregion	// Update Assistant
			return false;
		}
		#endregion // Assistant 

		#region Download File
		// DownloadFile
		//
		private void DownloadFile(string urlstring, string rfilename, string lfilename)
		{
			// Both the local path and the download address are built the same way as in the
			// callers, so the file name must be relative to the startup path.
			string mylocalfile = string.Format("{0}{1}{2}",
				Application.StartupPath,
				Path.DirectorySeparatorChar,
				lfilename);
			string mydownfile   = string.Format("{0}{1}", urlstring, rfilename);

			using(WebClient wc = new WebClient())
			{
				try
				{
					wc.DownloadFile(mydownfile, mylocalfile);
				}
				catch(WebException err)
				{
					// The result is ignored, so a failed download never stops the caller. Any
					// message has already been shown inside HandleWebException.
					HandleWebException(err);
				}
			}
		}
		#endregion // Download File

		#region web exceptions

		// HandleWebException
		//
		private bool HandleWebException(WebException x)
		{
			// Returns true only for Success and ProtocolError; every other status returns false,
			// so the caller abandons its check. The message captions carry distinct codes per
			// status group.
			string hint = null;
			switch(x.Status)
			{
				case WebExceptionStatus.Success:
					return true;
				case WebExceptionStatus.ProtocolError:
					// The server answered with an error status; carry on
					//
					return true;
				case WebExceptionStatus.ConnectFailure:
				case WebExceptionStatus.Timeout:
					hint = RM.GetString("netok?");
					MessageBox.Show(this, 
						string.Format("{0}\n\n{1}\n{2}", 
						x.Status.ToString(),
						x.Message,
						hint),
						string.Format("{0} {1}", 
						RM.GetString("error"),
						"fS-HWE1001"));
					// If the connection check still succeeds after a connect failure or timeout, a
					// second message asks the user to allow this program's traffic.
					if(frmMain.IsConnected())
					{
						MessageBox.Show(string.Format("{0} {1}", RM.GetString("pleaseallowtraffic"), Path.GetFileName(Application.ProductName)));
					}
					break;
				case WebExceptionStatus.TrustFailure:
					hint = RM.GetString("clockok?");
					MessageBox.Show(this, 
						string.Format("{0}\n\n{1}\n{2}", 
						x.Status.ToString(),
						x.Message,
						hint),
						string.Format("{0} {1}", 
						RM.GetString("error"),
						"fS-HWE1002"));
					break;
				// These statuses show nothing but still return false.
				case WebExceptionStatus.NameResolutionFailure:
				case WebExceptionStatus.ConnectionClosed:
				case WebExceptionStatus.KeepAliveFailure:
				case WebExceptionStatus.ProxyNameResolutionFailure:
					// (Possible) Network problems (cable unplugged)
					// 
					break;
				default:
					MessageBox.Show(this, 
						string.Format("{0}\n\n{1}", 
						x.Status.ToString(),
						x.Message),
						string.Format("{0} {1}", 
						RM.GetString("error"),
						"fS-HWE1003"));
					break;
			}

			return false;
		}
		#endregion  // web exceptions

	}//end of class frmSplash
}//end of namespace
