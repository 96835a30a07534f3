/*
 * Runs the main form's document-switching flow, its web links, registry settings, toolbar and
 * docking-tab handlers. DocumentWizard asks whether to save the open document, shows the selection
 * dialog and, on OK, disposes the old Doc and loads the new one. On Retry it hands over to
 * LoadFromUser, which can call DocumentWizard or OpenDocument again. The web helpers build URLs
 * from the "vendor" and host settings plus the UI culture, and pass them to OpenUrl. UpdateToolbar
 * derives each button's text and state from Doc, SelectedPage and the views, so it is re-run after
 * document, page or language changes.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Drawing;
using System.Configuration;
using System.Net;
using System.Text;
using System.Diagnostics;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Menus;
using ExpTreeLib;

namespace MimeVia
{
	/// <summary>
	/// The main editor form
	/// </summary>
	internal partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Open a document
		/// </summary>
		private bool DocumentWizard()
		{
			// Save the open document, if needed
			if (Doc != null && Doc.NeedsSaving)
			{
				System.Windows.Forms.DialogResult dlgret = Doc.SaveAsk();  // Check if the user wants to save the doc
				// Only Yes, No and Cancel are handled; any other answer leaves the document as it
				// is and continues to the selection dialog.
				switch (dlgret)
				{
					case System.Windows.Forms.DialogResult.Yes:
						// kill the drawing thread in case we have a hung thread (normally this is being done in KillDrawThread as part of Reset)
						BrowseView.KillDrawThread();
						ExplorerView.KillDrawThread();
						Doc.Save();				// Save the open document
						break;
					case System.Windows.Forms.DialogResult.Cancel:
						return false;	// Quit the wizard, by the user's request
					case System.Windows.Forms.DialogResult.No:	// Dump the document, if saving is not requested
						// Clearing the flag before the edit files are deleted means the discarded
						// document no longer counts as needing a save.
						Doc.NeedsSaving = false;
						// kill the drawing thread in case we have a hung thread (normally this is being done in KillDrawThread as part of Reset)
						BrowseView.KillDrawThread();
						ExplorerView.KillDrawThread();
						DeleteEditFiles();
						break;
				}
			}
			// The new document is built before the dialog so that frmSelect can fill it in; it
			// only becomes Doc when the dialog returns OK.
			frmSpread newDocument = new frmSpread(this);
			frmSelect sel = new frmSelect(this, newDocument);
			try
			{
				BringToFront();
				// OK loads the prepared document, and Retry discards it and falls back to the
				// new/open choice.
				switch (sel.ShowDialog())
				{
					case System.Windows.Forms.DialogResult.OK:
						BringToFront();
						System.Windows.Forms.Application.DoEvents();
						this.Cursor = Cursors.WaitCursor;
						// Menus stay disabled from here until EnableMenus below, across the whole
						// switch of documents.
						DisableMenus();
						if (Doc != null)
						{
							Doc.SetExpertMode(false);
							if (Doc.PreviewMode == true)
							{					                              
                                Doc.PreviewMode = false;
							}
							this.Cursor = Cursors.WaitCursor;
							System.Windows.Forms.Application.DoEvents();
							// The old document is disposed and a full collection with finalizers
							// is forced before the new document is attached. This lets its
							// resources be released first, and UpdateStatusBar then runs with Doc
							// set to null.
							Doc.Dispose();
							Doc = null;
							GC.Collect();
							GC.WaitForPendingFinalizers();
							System.Windows.Forms.Application.DoEvents();
							UpdateStatusBar();
						}
						// The new document becomes an MDI child of this form only after the old
						// one is gone.
						Doc = newDocument;
						Doc.MdiParent = this;

						// Must load document before loading control (to check if the cover control is necessary)

						Doc.LoadDocument();

						// loading Pages...new way
						using (frmProgressBar progress = new frmProgressBar(0, 5, 1, string.Format("{0}...", RM.GetString("loading"))))
						{
							// The progress bar runs from 0 to 5 in steps of 1 and is advanced four
							// times: after acquiring pages, after InitSpreadView, after the tab
							// setup and after the explorer update.
							BrowseView.AcquirePagesFromSpread();
							progress.Next(); // called halfway through due to lots of calculations after this step
							Doc.InitSpreadView();
							progress.Next();
							if (Loaded)
							{
								ShowTabs();
								BackgroundsView.ForceUpdate();
								// mnuShowHideBrowse_Click toggles the Browse panel. For an album
								// it is called only while Browse is hidden, so it shows it. For a
								// card it is called only while Browse is visible, so a Yes answer
								// hides it.
								if (Doc.IsAlbum)
								{
									if (!BrowseView.Visible)
									{
										this.mnuShowHideBrowse_Click(this, new System.EventArgs());
									}
									CoversView.ForceUpdate();
								}
								else if (Doc.IsCard && (Doc.HidePopupValue & (int)HidePopupIndex.BrowseMessage) > 0 && BrowseView.Visible)
								{
									if (MessageBox.Show(RM.GetString("wallcalendarhidebrowse"), RM.GetString("hidebrowse"), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
									{
										this.mnuShowHideBrowse_Click(this, new System.EventArgs());
									}
								}
							}
							progress.Next();
							ExplorerView.Update();
							progress.Next();
							LayoutsView.LoadLayouts();
							LayoutsView.Update();
							LayoutsTextView.LoadLayouts();
							LayoutsTextView.Update();
						}
						// The frame selection is reset to 0 on every page except the cover page.
						if(SelectedPage != null && SelectedPage != BrowseView.CoverPage)
						{
							SelectedPage.SelectedFrameIndex = 0;
						}
						EnableMenus();
						this.Cursor = Cursors.Default;
						break;
					case System.Windows.Forms.DialogResult.Retry:
						// The unused document is disposed and memory reclaimed before
						// LoadFromUser, which may start this wizard again recursively.
						newDocument.Dispose();
						GC.Collect(GC.MaxGeneration);
						GC.WaitForPendingFinalizers();
						System.Windows.Forms.Application.DoEvents();
						newDocument = null;
						LoadFromUser();
						break;
				}
			}
			finally
			{
				if (sel != null) sel.Dispose();
			}
			UpdateStatusBar();
			UpdateToolbar();
			return true;
		}
		
		/// <summary>
		/// Open frmDialog to determine if the user wants to start a document or wants to open one
		/// </summary>
		private void LoadFromUser()
		{
			// IsOpen tells the dialog that a document is already loaded.
			using (frmDialog frm = new frmDialog(this))
			{
				if (Doc != null)
				{
					frm.IsOpen = true;
				}
				if (frm.ShowDialog() == DialogResult.OK)
				{
					switch (frm.Action)
					{
						case Actions.New:
							DocumentWizard();
							break;
						case Actions.Open:
							OpenDocument(true);
							break;
					}
				}
				else
				{
					// Cancelling the dialog with no document loaded exits the application; with
					// one loaded, selection moves to the first page that is not the cover.
					if (Doc == null)
					{
						Application.Exit();
					}
					else
					{
						SelectedPage = BrowseView.FirstNonCoverPage;
					}
				}
			}
		}

		/// <summary>
		/// Send a message to the Webtrack log
		/// </summary>
		internal void WebTrackSend(string message)
		{
			// Nothing is sent unless GUID is set and IsConnected reports a connection.
			if (GUID != null)
			{
				if (IsConnected())
				{
					using (WebClient wsc = new WebClient())
					{
						try
						{
							string vendor;
							// A missing "vendor" setting becomes "0", and the host comes from the
							// "orderhost" setting, not the "webhost" setting the other links use.
							if (ConfigurationSettings.AppSettings["vendor"] != null)
							{
								vendor = ConfigurationSettings.AppSettings["vendor"];
							}
							else
							{
								vendor = "0";
							}
							string protocol = "http";
							string host;
							if (ConfigurationSettings.AppSettings["orderhost"] != null)
							{
								host = ConfigurationSettings.AppSettings["orderhost"];
							}
							else
							{
								host = "secure.order-host.example";
							}
							string partial_path = "log.php";
							StringBuilder url_builder = new StringBuilder();
							url_builder.Append(protocol);
							url_builder.Append("://");
							url_builder.Append(host);
							url_builder.Append("/");
							url_builder.Append(partial_path);
							// The body has the form "GUID=<guid>&vendor=<vendor>&msg=<message>".
							// It is sent ASCII-encoded as a form-encoded POST to log.php.
							StringBuilder contents_builder = new StringBuilder();
							contents_builder.Append("GUID=");
							contents_builder.Append(GUID == null ? "{0}" : GUID);
							contents_builder.Append("&");
							contents_builder.Append("vendor=");
							contents_builder.Append(vendor);
							contents_builder.Append("&");
							contents_builder.Append("msg=");
							contents_builder.Append(message);
							wsc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
							byte[] data = Encoding.ASCII.GetBytes(contents_builder.ToString());
							wsc.UploadData(url_builder.ToString(), "POST", data);
						}
						catch
						{
							// Bummer if this fails, but it's not a disaster
						}
					}
				}
			}
		}


		internal static void ShowMyOrders()
		{
			string vendor;
			// The same vendor and "webhost" fallbacks as the other link builders; with vendor "12"
			// and UI culture "de-DE" the path is "account.php?lang=de-DE&vendor=12".
			if (ConfigurationSettings.AppSettings["vendor"] != null)
			{
				vendor = ConfigurationSettings.AppSettings["vendor"];
			}
			else
			{
				vendor = "0";
			}
			string protocol = "http";
			string host;
			if (ConfigurationSettings.AppSettings["webhost"] != null)
			{
				host = ConfigurationSettings.AppSettings["webhost"];
			}
			else
			{
				host = "www.vendor-site.example";
			}
			string lang = Thread.CurrentThread.CurrentUICulture.Name;
			string partial_path = "account.php";
			StringBuilder url_builder = new StringBuilder();
			url_builder.Append(protocol);
			url_builder.Append("://");
			url_builder.Append(host);
			url_builder.Append("/");
			url_builder.Append(partial_path);
			url_builder.Append("?");
			url_builder.Append("lang=");
			url_builder.Append(lang);
			url_builder.Append("&");
			url_builder.Append("vendor=");
			url_builder.Append(vendor);
			OpenUrl(url_builder.ToString());
		}

		/// <summary>
		/// Opens a page in the user's browser; where the runtime cannot hand a URL to the desktop (Mono), xdg-open does
		/// </summary>
		internal static void OpenUrl(string url)
		{
			// Only Win32Exception triggers the fallback; any other exception from Process.Start,
			// and any failure of the fallback itself, reaches the caller.
			try
			{
				Process.Start(url);
			}
			catch (System.ComponentModel.Win32Exception)
			{
				Process.Start("xdg-open", String.Format("\"{0}\"", url));
			}
		}

		/// <summary>
		/// Builds
		/// "movies.php?step=&lt;step&gt;&amp;vendor=&lt;vendor&gt;&amp;lang=&lt;culture&gt;". Here
		/// lang comes last, unlike the other links, and step is appended exactly as passed.
		/// </summary>
		internal static void ShowMovie(string step)
		{
			string vendor;
			if (ConfigurationSettings.AppSettings["vendor"] != null)
			{
				vendor = ConfigurationSettings.AppSettings["vendor"];
			}
			else
			{
				vendor = "0";
			}
			string protocol = "http";
			string host;
			if (ConfigurationSettings.AppSettings["webhost"] != null)
			{
				host = ConfigurationSettings.AppSettings["webhost"];
			}
			else
			{
				host = "www.vendor-site.example";
			}
			string lang = Thread.CurrentThread.CurrentUICulture.Name;
			string partial_path = "movies.php";
			StringBuilder url_builder = new StringBuilder();
			url_builder.Append(protocol);
			url_builder.Append("://");
			url_builder.Append(host);
			url_builder.Append("/");
			url_builder.Append(partial_path);
			url_builder.Append("?");
			url_builder.Append("step=");
			url_builder.Append(step);
			url_builder.Append("&");
			url_builder.Append("vendor=");
			url_builder.Append(vendor);
			url_builder.Append("&");
			url_builder.Append("lang=");
			url_builder.Append(lang);
			OpenUrl(url_builder.ToString());
		}


		/// <summary>
		/// Builds "index.php?lang=&lt;culture&gt;&amp;vendor=&lt;vendor&gt;" on the "webhost" host
		/// and opens it; this is the only link builder that is an instance method.
		/// </summary>
		internal void ShowWebSite()
		{
			string vendor;
			if (ConfigurationSettings.AppSettings["vendor"] != null)
			{
				vendor = ConfigurationSettings.AppSettings["vendor"];
			}
			else
			{
				vendor = "0";
			}
			string protocol = "http";
			string host;
			if (ConfigurationSettings.AppSettings["webhost"] != null)
			{
				host = ConfigurationSettings.AppSettings["webhost"];
			}
			else
			{
				host = "www.vendor-site.example";
			}
			string lang = Thread.CurrentThread.CurrentUICulture.Name;
			string partial_path = "index.php";
			StringBuilder url_builder = new StringBuilder();
			url_builder.Append(protocol);
			url_builder.Append("://");
			url_builder.Append(host);
			url_builder.Append("/");
			url_builder.Append(partial_path);
			url_builder.Append("?");
			url_builder.Append("lang=");
			url_builder.Append(lang);
			url_builder.Append("&");
			url_builder.Append("vendor=");
			url_builder.Append(vendor);
			OpenUrl(url_builder.ToString());
		}

		/// <summary>
		/// Builds "pricing.php?lang=&lt;culture&gt;&amp;vendor=&lt;vendor&gt;", with the vendor
		/// defaulting to "0" and the host to the built-in fallback when "webhost" is missing.
		/// </summary>
		internal static void ShowPrices()
		{
			string vendor;
			if (ConfigurationSettings.AppSettings["vendor"] != null)
			{
				vendor = ConfigurationSettings.AppSettings["vendor"];
			}
			else
			{
				vendor = "0";
			}
			string protocol = "http";
			string host;
			if (ConfigurationSettings.AppSettings["webhost"] != null)
			{
				host = ConfigurationSettings.AppSettings["webhost"];
			}
			else
			{
				host = "www.vendor-site.example";
			}
			string lang = Thread.CurrentThread.CurrentUICulture.Name;
			string partial_path = "pricing.php";
			StringBuilder url_builder = new StringBuilder();
			url_builder.Append(protocol);
			url_builder.Append("://");
			url_builder.Append(host);
			url_builder.Append("/");
			url_builder.Append(partial_path);
			url_builder.Append("?");
			url_builder.Append("lang=");
			url_builder.Append(lang);
			url_builder.Append("&");
			url_builder.Append("vendor=");
			url_builder.Append(vendor);
			OpenUrl(url_builder.ToString());
		}

		[Conditional("FALSE")]
		public void DisplayWebException(WebException x, string prefix)
		{
			// Success, ConnectionClosed and KeepAliveFailure return silently. Other statuses show
			// the status and message, with a hint for connection, name-resolution or trust
			// failures, then rethrow. The caption ends in prefix plus a code from DWE1001 to
			// DWE1004.
			switch (x.Status)
			{
				case WebExceptionStatus.Success:
				case WebExceptionStatus.ConnectionClosed:
				case WebExceptionStatus.KeepAliveFailure:
					return;
				case WebExceptionStatus.ConnectFailure:
				case WebExceptionStatus.Timeout:
					{
						string diag = RM.GetString("netok?");
						MessageBox.Show(this, string.Format("{0}\n\n{1}\n{2}", x.Status, x.Message, diag), RM.GetString("error") + " " + prefix + "-DWE1001");
						throw x;
					}
				case WebExceptionStatus.NameResolutionFailure:
				case WebExceptionStatus.ProxyNameResolutionFailure:
					{
						string diag = RM.GetString("dnsok?");
						MessageBox.Show(this, string.Format("{0}\n\n{1}\n{2}", x.Status, x.Message, diag), RM.GetString("error") + " " + prefix + "-DWE1002");
						throw x;
					}
				case WebExceptionStatus.TrustFailure:
					{
						string diag = RM.GetString("clockok?");
						MessageBox.Show(this, string.Format("{0}\n\n{1}\n{2}", x.Status, x.Message, diag), RM.GetString("error") + " " + prefix + "-DWE1003");
						throw x;
					}
				default:
					MessageBox.Show(this, string.Format("{0}\n\n{1}", x.Status, x.Message), RM.GetString("error") + " " + prefix + "-DWE1004");
					throw x;
			}
		}
		/// <summary>
		/// The assistant's shown/hidden state is held only in the menu item's text. The getter is
		/// true when the text equals the current "hideassistant" string, meaning the next click
		/// hides it.
		/// </summary>
		internal bool AssistantMenuState
		{
			get
			{
				return (this.mnuShowHideAssistant.Text == this.RM.GetString("hideassistant"));
			}
			set
			{
				lock (this)
				{
					mnuShowHideAssistant.Text = value ? RM.GetString("hideassistant") : RM.GetString("showassistant");
				}
			}
		}
		internal string AssistantMenuText
		{
			get
			{
				return mnuShowHideAssistant.Text;
			}
		}
		
		/// <summary>
		/// Returns null when the vendor key under HKLM\Software is missing or when the value is
		/// absent or not a string.
		/// </summary>
		internal string GetRegValue(string keyname)
		{
			string ret = null;
			string vendor = this.VendorName;
			RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\{0}", vendor));
			if (key != null)
			{
				ret = key.GetValue(keyname) as string;
				key.Close();
			}
			return ret;
		}
		
		/// <summary>
		/// Writes only into an existing vendor key; if the key does not exist, nothing is created
		/// and the value is silently not stored.
		/// </summary>
		internal void SetRegValue(string keyname, string keyvalue)
		{
			string vendor = this.VendorName;
			RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\{0}", vendor), true);
			if (key != null)
			{
				key.SetValue(keyname, keyvalue);
				key.Close();
			}
		}
		/// <summary>
		/// Reads exactly 16 string values named "00" to "15" (index 7 is read from "07") and parses
		/// each as an int. A missing or non-numeric value makes int.Parse throw.
		/// </summary>
		internal int[] GetColorsReg()
		{
			int[] ret = new int[16];
			string val = null;
			string vendor = this.VendorName;
			RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\{0}\Colors", vendor));
			if (key != null)
			{
				for (int index = 0;index < 16;index++)
				{
					val = key.GetValue(index.ToString("00")) as string;
					ret[index] = int.Parse(val);
				}
				key.Close();
				return ret;
			}
			else
			{
				return null; // will return default colors
			}
		}
		
		/// <summary>
		/// Creates the Colors subkey when it is absent and writes colors[0..15] as decimal strings
		/// under "00" to "15", so the array needs at least 16 entries.
		/// </summary>
		internal void SetColorsReg(int[] colors)
		{
			string vendor = this.VendorName;
			RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\{0}\Colors", vendor), true);
			if (key == null)
			{
				key = Registry.LocalMachine.CreateSubKey(string.Format(@"Software\{0}\Colors", vendor));
			}
			if (key != null)
			{
				for (int index = 0;index < 16;index++)
				{
					key.SetValue(index.ToString("00"), colors[index].ToString());
				}
				key.Close();
			}
		}
	   #region ToolBar

		/// <summary>
		/// Dispatches on the button's Tag string; tags not listed here do nothing in this handler.
		/// </summary>
		private void tlbOther_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string tag = e.Button.Tag.ToString();
			switch (tag)
			{
				case "Cover":
					Covers.BringToFront();
					Update();
					break;
				case "Cover Options":
					// Cover text options are requested for index 0.
					Doc.GetCoverText(0);
					break;
				case "Background":
					Backgrounds.BringToFront();
					Update();
					break;
				case "Layout":
					Layouts.BringToFront();
					Update();
					break;
				case "LayoutText":
					LayoutsText.BringToFront();
					Update();
					break;
				case "Explorer":
					Explorer.BringToFront();
					ExplorerView.Update();
					Update();
					break;
				case "Auto-Fill":
					MakeAutoFill();
					break;
				case "Save":
					Doc.Save();
					break;
				case "Document":
					DocumentOptions();
					break;
				case "Order":
					GetOrder();
					break;
				case "GetPrice":
					GetPriceOnly();
					break;
			}
		}

		/// <summary>
		/// Update static Toolbar Text
		/// </summary>
		public void UpdateToolbar()
		{
			// All captions and tooltips are reloaded from RM on every call, so this also picks up
			// a changed UI language.
			tlbCover.Text = RM.GetString("coverbutton");
			tlbCover.ToolTipText = RM.GetString("covertip");
			tlbCoverText.Text = RM.GetString("coveroptions");
			tlbCoverText.ToolTipText = RM.GetString("coveroptionstip");
			tlbBackground.Text = RM.GetString("background");
			tlbBackground.ToolTipText = RM.GetString("backgroundtip");
			tlbLayout.Text = RM.GetString("layoutsbutton");
			tlbLayout.ToolTipText = RM.GetString("layoutstip");
			tlbLayoutText.Text = RM.GetString("layoutswithtextbutton");
			tlbLayoutText.ToolTipText = RM.GetString("layoutswithtexttip");
			tlbAutoFill.Text = RM.GetString("autofill");
			tlbAutoFill.ToolTipText = RM.GetString("autofilltip");
			tlbPages.Text = RM.GetString("pagesbutton");
			tlbPages.ToolTipText = RM.GetString("albumpagestip");
			tlbExplorer.Text = RM.GetString("myphotosbutton");
			tlbExplorer.ToolTipText = RM.GetString("myphotosbuttontip");
			tlbSave.Text = RM.GetString("savebutton");
			tlbSave.ToolTipText = RM.GetString("savetip");
			tlbPlaceOrder.Text = RM.GetString("orderbutton");
			// Ordering stays described as available offline when IsOfflineVendor is set, while the
			// price tooltip depends only on the connection.
			tlbPlaceOrder.ToolTipText = IsConnected() || IsOfflineVendor ? RM.GetString("ordertip") : RM.GetString("errornonetwork");
			tlbGetPrice.Text = RM.GetString("price");
			tlbGetPrice.ToolTipText = IsConnected() ? RM.GetString("getpricetip") : RM.GetString("errornonetwork");
			tlbPages.Visible = true;
			// The Pages button is made visible first. Calendars then relabel it and disable it
			// when unsupported, and cards hide it.
			if(Doc != null)
			{
				if(Doc.IsCalendar)
				{
					tlbPages.Text = RM.GetString("design");
					tlbPages.ToolTipText = RM.GetString("startdatetip");
					if (Doc.IsUnsupported)
					{
						tlbPages.Enabled = false;
					}
					else
					{
						tlbPages.Enabled = true;
					}
				}
				if(Doc.IsCard)
				{
					tlbPages.Visible = false;
				}
			}
            
            tlbCover.Visible = Doc != null && Doc.IsAlbum && CoversView.Enabled;
            tlbBackground.Enabled = Doc != null && BackgroundsView.Enabled;
			tlbLayout.Visible = Doc != null && (Doc.IsAlbum || Doc.IsWallCalendar || Doc.IsCard) && LayoutsView.Enabled;
			tlbLayoutText.Visible = Doc != null && (Doc.IsAlbum || Doc.IsCard) && LayoutsTextView.Enabled;
			tlbAutoFill.Enabled = Doc != null;
            // Must follow the line above, since the cover-options button simply mirrors the cover
            // button's visibility.
            tlbCoverText.Visible = tlbCover.Visible;
			// Cover options are enabled only while the cover page is the selected page and the
			// document has a cover.
			tlbCoverText.Enabled = Doc != null && SelectedPage == BrowseView.CoverPage && Doc.HasCover;
			tlbExplorer.Enabled = Doc != null && ExplorerView.Enabled;
			tlbSave.Enabled = Doc != null && Doc.NeedsSaving && !Doc.Saving;
			tlbPlaceOrder.Enabled = Doc != null && !Doc.Uploading;
			tlbGetPrice.Enabled = Doc != null && IsConnected();
			// The refresh repaints the toolbar, which runs tlbOther_Invalidated to paint the
			// background colour.
			this.tlbOther.Refresh();
		}

		/// <summary>Refreshes rectangle of the toolbar when it is changed</summary>
		private void tlbOther_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			// The invalidated area is painted directly through the toolbar's handle, clipped to
			// InvalidRect and filled with VendorColorLightLight; a hidden toolbar is not painted.
			ToolBar toolB = sender as ToolBar;
			if (toolB != null && toolB.Visible)
			{
				using (Graphics g = Graphics.FromHwnd(toolB.Handle))
				{
					g.SetClip(e.InvalidRect);
					g.Clear(VendorColorLightLight);
				}
			}
		}
		/// <summary>Refreshes whole toolbar</summary>
		private void tlbOther_Resize(object sender, System.EventArgs e)
		{
			ToolBar toolB = sender as ToolBar;
			if (toolB != null)
			{
				toolB.Invalidate(toolB.ClientRectangle, true);
			}
		}
		/// <summary>Refreshes around 300px around the mouse</summary>
		private void tlbOther_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ToolBar toolB = sender as ToolBar;
			if (toolB != null)
			{
				// Invalidates a band 600 pixels wide centred on the pointer over the full toolbar
				// height; for example, with X = 400 it covers x 100 to 700, including child
				// controls.
				toolB.Invalidate(new Rectangle(e.X - 300, toolB.ClientRectangle.Top, 600, toolB.ClientRectangle.Height), true);
			}
		}
		/// <summary>Refreshes whole toolbar</summary>
		private void tlbOther_VisibleChanged(object sender, System.EventArgs e)
		{
			ToolBar toolB = sender as ToolBar;
			if (toolB != null)
			{
				toolB.Invalidate(toolB.ClientRectangle, true);
			}
		}


		#region DockingTabControl
		protected void OnContentHiding(Crownwood.DotNetMagic.Docking.Content c, System.ComponentModel.CancelEventArgs cea)
		{
			// mIgnoreClose chooses what may not be hidden: 1 blocks every content, 2 blocks Panel
			// controls, 3 blocks Form controls and 4 blocks RichTextBox controls. Any other value
			// leaves Cancel untouched.
			switch (mIgnoreClose)
			{
				case 1:
					cea.Cancel = true;
					break;
				case 2:
					cea.Cancel = (c.Control as Panel != null);
					break;
				case 3:
					cea.Cancel = (c.Control as Form != null);
					break;
				case 4:
					cea.Cancel = (c.Control as RichTextBox != null);
					break;
			}
		}

		/// <summary>
		/// Each call flips the zone min/max setting, so two calls restore it.
		/// </summary>
		protected void OnAllowMinMax(object sender, EventArgs e)
		{
			TabsManager.ZoneMinMax = !TabsManager.ZoneMinMax;
		}

		protected void OnPlainTabBorder(object sender, EventArgs e)
		{
			TabsManager.PlainTabBorder = !TabsManager.PlainTabBorder;
		}

		protected void OnTabsMultiBox(object sender, EventArgs e)
		{
			mTabAppearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiBox;
			UpdateAllTabControls();
		}

		protected void OnTabsMultiDocument(object sender, EventArgs e)
		{
			mTabAppearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			UpdateAllTabControls();
		}

		protected void OnUpdateTabsDocument(object sender, EventArgs e)
		{
			// Checks the menu item only while the MultiDocument appearance is active.
			MenuCommand mc = (sender as MenuCommand);
			mc.Checked = (mTabAppearance == Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument);
		}

		protected void OnTabsTop(object sender, EventArgs e)
		{
			mTabsOnBottom = false;
			UpdateAllTabControls();
		}

		protected void OnTabsBottom(object sender, EventArgs e)
		{
			mTabsOnBottom = true;
			UpdateAllTabControls();
		}

		/// <summary>
		/// Pushes the current appearance and tab position to every content that sits in a tabbed
		/// window; contents without a tabbed parent window are skipped.
		/// </summary>
		protected void UpdateAllTabControls()
		{
			lock (TabsManager.Contents)
			{
				foreach (Content c in TabsManager.Contents)
				{
					if (c.ParentWindowContent != null)
					{
						Crownwood.DotNetMagic.Docking.WindowContentTabbed wct = (c.ParentWindowContent as Crownwood.DotNetMagic.Docking.WindowContentTabbed);
						if (wct != null)
						{
							wct.TabControl.Appearance = mTabAppearance;
							wct.TabControl.PositionTop = (mTabsOnBottom == false);
						}
					}
				}
			}
		}

		protected void DefineContentState(Content c)
		{
			c.CaptionBar = mCaptionBars;
			c.CloseButton = mCloseButtons;
		}

		/// <summary>
		/// Newly created tab controls get the same appearance and position that
		/// UpdateAllTabControls applies to existing ones, so both stay in step.
		/// </summary>
		protected void OnTabControlCreated(Crownwood.DotNetMagic.Controls.TabControl tabControl)
		{
			lock (tabControl)
			{
				// By default we require tabs at the top with MultiDocument style
				tabControl.PositionTop = (mTabsOnBottom == false);
				tabControl.Appearance = mTabAppearance;
			}
		}
		#endregion
		#endregion
		private void MakeAutoFill()
		{
			if (Doc != null)
			{
				// The photo warning is shown before the auto-fill dialog whenever the document
				// asks for it.
				if (Doc.AddPhotoWarning)
				{
					ShowPhotoWarning();
				}
				Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
				using (frmAutoFill autofillED = new frmAutoFill(this))
				{
					// Any result other than Cancel runs the fill, and the cursor is reset
					// afterwards in every case where Doc is set.
					if (autofillED.ShowDialog() != DialogResult.Cancel)
					{
						this.Cursor = Cursors.WaitCursor;
						if (BrowseView.Visible)
						{
							BrowseView.ComposePages();
						}
						else
						{
							// When Browse is hidden, its content is shown only while pages are
							// composed and then hidden again, so the user's layout is kept.
							this.BrowseManager.ShowContent(Browse);
							BrowseView.ComposePages();
							this.BrowseManager.HideContent(Browse);
						}
						// Pages are composed before the spread, the same order DocumentOptions
						// uses.
						Doc.ComposeSpread();
						System.Windows.Forms.Application.DoEvents();
						ExplorerView.Update();
						Explorer.BringToFront();
						MessageBox.Show(RM.GetString("usermustcrop"));
						Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPicture;
					}
				}
				this.Cursor = Cursors.Default;
			}
		}
		private void DocumentOptions()
		{
			using (frmDocOptions frmDoc = new frmDocOptions(this))
			{
				DialogResult dr = frmDoc.ShowDialog();
				// Only OK recomposes; other results leave pages and spread as they were.
				if (dr == DialogResult.OK)
				{
					BrowseView.ComposePages();
					Doc.ComposeSpread();
				}
			}
		}
		/// <summary>
		/// Relanguage application to a new language
		/// </summary>
		/// <param name="language">Culture info</param>
		private void ReLanguageApplication(string language)
		{
			this.Cursor = Cursors.WaitCursor;
			// The thread's UI culture is set from Application.CurrentCulture; the language
			// argument itself is only stored under the "Language" registry value further down.
			System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			if (Doc != null)
			{
                Doc.PreviewMode = false;
                OtherToolBar.Visible = true;
				// Every page in Browse is flagged for recomposing and redrawing so the reset below
				// rebuilds it with the new language.
				foreach (Page page in BrowseView.ControlsList)
				{
					page.NeedsComposing = true;
					page.NeedsDrawing = true;
				}
				this.BrowseManager.ShowContent(Browse);
                {
                    // Switching the assistant to Blank and back makes it go through a mode change
                    // while ending in the mode it had before.
                    AssistantModeIndex mode = Doc.Assistant.AssistantMode;
                    Doc.Assistant.AssistantMode = AssistantModeIndex.Blank;
                    Doc.Assistant.AssistantMode = mode;
                    BrowseView.Reset();
                    Doc.ComposeSpread();
                    CoversView.ForceUpdate();
                    BackgroundsView.ForceUpdate();
                    Update();
                }
			}
			UpdateMenus();
			SetRegValue("Language", language);
			System.Windows.Forms.Application.DoEvents();
			this.Cursor = Cursors.Default;
		}
	}
}
