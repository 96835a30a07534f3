/*
 * Handles the main window's document lifecycle: opening an album file, checking its format
 * version, placing an order and building scaled images. OpenDocument asks to save the current
 * document, gets a path through OpenLoad and CheckABMVersion, disposes the old frmSpread, then
 * builds the new one behind a progress bar and sets up the tabs, browse view and layout views.
 * GetOrder runs a chain of checks: cover, photo count, photo quality, missing files, blank pages
 * and product. It then sends the order online through frmOrder, or saves it for an offline order
 * through DoOfflineOrder. DisableMenus/EnableMenus and DisableAll/EnableAll bracket long work so
 * that user input is blocked while it runs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Resources;
using System.Xml;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Forms;
using Crownwood.DotNetMagic.Menus;


using Microsoft.Win32;

namespace MimeVia
{
	internal partial class frmMain : Form
	{
        #region Helper Methods
        /// <summary>
        /// Cards always get the browse-view popup. Wall calendars get the squares popup unless the
        /// WallCalendarSquares bit is set in HidePopupValue, and are then offered the chance to
        /// hide the browse view. Hiding goes through the same menu handler that toggles it, so it
        /// is only called while the view is visible.
        /// </summary>
        private void UserPromptBrowseView()
		{
			if (Doc.IsCard)
			{
				BrowseView.ShowBrowseViewPopup();
			}
			else if (Doc.IsWallCalendar)
			{
				if ((Doc.HidePopupValue & (int)HidePopupIndex.WallCalendarSquares) == 0)
				{
					using (frmCalendarPopup f = new frmCalendarPopup(this))
					{
						f.ShowDialog();
					}
				}
				if (BrowseView.Visible)
				{
					if (MessageBox.Show(RM.GetString("wallcalendarhidebrowse"), RM.GetString("hidebrowse"), MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						mnuShowHideBrowse_Click(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Does nothing until the form is loaded and visible and a document exists. Tab titles are
		/// re-read from the resource manager on each call so that they follow the current language.
		/// The covers view is only refreshed for albums.
		/// </summary>
		private void Update()
		{
			if (Loaded && Visible && Doc != null)
			{
                if (CoversView != null)
                {
                    Covers.Title = RM.GetString("coverbutton");
                    if (Doc.IsAlbum)
                    {
                        CoversView.Refresh();
                    }
                }
                if (BackgroundsView != null)
                {
                    Backgrounds.Title = RM.GetString("backgroundbutton");
                    BackgroundsView.Refresh();
                }

                if (LayoutsView != null)
                {
                    Layouts.Title = RM.GetString("layoutsbutton");
                    LayoutsView.Refresh();
                }

                if (LayoutsTextView != null)
                {
                    LayoutsText.Title = RM.GetString("layoutswithtextbutton");
                    LayoutsTextView.Refresh();
                }
                if (ExplorerView != null)
                {
                    Explorer.Title = RM.GetString("myphotosbutton");
                    ExplorerView.Refresh();
                }
			}
		}

		public void SelectExplorerTab()
		{
			TabsContent.BringContentToFront(Explorer);
		}

		public void SelectBackgroundsTab()
		{
			TabsContent.BringContentToFront(Backgrounds);
		}

		/// <summary>
		/// Each product check is a separate if rather than else-if, so a document matching several
		/// flags ends with the last matching layout. Post cards and folded cards leave the Explorer
		/// tab's visibility as it was before. The whole method is skipped until both Covers and
		/// CoversView exist.
		/// </summary>
		private void ShowTabs()
		{
			if (Covers != null && CoversView != null)
			{
				if (Doc.IsAlbum)
				{
					TabsManager.ShowContent(Covers);
					TabsManager.ShowContent(Backgrounds);
					TabsManager.ShowContent(Layouts);
					TabsManager.ShowContent(LayoutsText);
					TabsManager.ShowContent(Explorer);
					TabsContent.BringContentToFront(Covers);
				}
				if (Doc.IsWallCalendar)
				{
					TabsManager.HideContent(Covers);
					TabsManager.ShowContent(Backgrounds);
					TabsManager.ShowContent(Layouts);
					TabsManager.HideContent(LayoutsText);
					TabsManager.ShowContent(Explorer);
					TabsContent.BringContentToFront(Backgrounds);
				}
				if (Doc.IsDeskCalendar)
				{
					TabsManager.HideContent(Covers);
					TabsManager.ShowContent(Backgrounds);
					TabsManager.HideContent(Layouts);
					TabsManager.HideContent(LayoutsText);
					TabsManager.ShowContent(Explorer);
					TabsContent.BringContentToFront(Backgrounds);
				}
				if (Doc.IsPostCard)
				{
					TabsManager.HideContent(Covers);
					TabsManager.ShowContent(Backgrounds);
					TabsManager.ShowContent(Layouts);
					TabsManager.ShowContent(LayoutsText);
					TabsContent.BringContentToFront(Layouts);
				}
				if (Doc.IsFoldedCard)
				{
					TabsManager.HideContent(Covers);
					TabsManager.ShowContent(Backgrounds);
					TabsManager.ShowContent(Layouts);
					TabsManager.ShowContent(LayoutsText);
					TabsContent.BringContentToFront(Layouts);
				}
			}
		}

		/// <summary>
		/// Mirror of EnableMenus: the same menus and toolbar buttons are switched off. Refresh
		/// repaints at once so the disabled state shows before the following work blocks the UI
		/// thread.
		/// </summary>
		internal void DisableMenus()
		{
			mnuFile.Enabled = false;
			mnuEdit.Enabled = false;
			mnuOrder.Enabled = false;
			mnuTools.Enabled = false;
			mnuLanguage.Enabled = false;
			mnuWindows.Enabled = false;
			mnuHelp.Enabled = false;
			tlbOther.Enabled = false;
			tlbSave.Enabled = false;
			tlbPlaceOrder.Enabled = false;
			Refresh();
		}

		internal void EnableMenus()
		{
			mnuFile.Enabled = true;
			mnuEdit.Enabled = true;
			mnuOrder.Enabled = true;
			mnuTools.Enabled = true;
			mnuLanguage.Enabled = true;
			mnuWindows.Enabled = true;
			mnuHelp.Enabled = true;
			tlbOther.Enabled = true;
			tlbSave.Enabled = true;
			tlbPlaceOrder.Enabled = true;
			Refresh();
		}

		/// <summary>
		/// Application.DoEvents lets pending paint messages run so the disabled toolbar, browse
		/// view and spread appear before the caller continues; EnableAll undoes exactly these
		/// three.
		/// </summary>
		internal void DisableAll()
		{
			tlbOther.Enabled = false;
			BrowseView.Enabled = false;
			Doc.Enabled = false;
			Application.DoEvents();
		}

		internal void EnableAll()
		{
			tlbOther.Enabled = true;
			BrowseView.Enabled = true;
			Doc.Enabled = true;
			Application.DoEvents();
		}

		#region Ordering
		/// <summary>
		/// Opens the order form only to quote a price. Albums without a cover are stopped first and
		/// the Covers tab is raised.
		/// </summary>
		private void GetPriceOnly()
		{
			UpdateMenus();
			UpdateStatusBar();

			if (Doc.IsAlbum && !Doc.HasCover)
			{
				MessageBox.Show(RM.GetString("errornocoverset"), VendorName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Covers.BringToFront();
			}
			else if (IsConnected())
			{
				using (frmOrder f = new frmOrder(this))
				{
					try
					{
						f.GetPriceOnly();
						// JobID holds "99999" only while the price dialog is open. It is cleared
						// at 218 whether the dialog ends normally or through the caught exception.
						JobID = "99999";
						f.ShowDialog();
					}
					catch (Exception e)
					{
						MessageBox.Show(this, e.Message, RM.GetString("error") + " fM-GPO1001");
					}
				}
				JobID = "";
			}

			UpdateToolbar();
		}

		// returns true if issues exist
		public bool DocHasMissingFiles()
		{
			foreach (Page page in Doc.Pages)
			{
				foreach (Frame frame in page.Frames)
				{
					if (frame.FileLocation != null && frame.FileLocation.Length > 0 && !frame.HasFileLocation)
					{
						int pageNumber;
						// For albums the shown page number is PageNo minus one, in line with page
						// 0 being the cover (see the start index in OpenBackgroundColorDialog).
						// PageNo 5 in an album is reported as page 4.
						if (Doc.IsAlbum)
						{
							pageNumber = (int)page.PageNo - 1;
						}
						else
						{
							pageNumber = (int)page.PageNo;
						}

						string message = string.Format("{0}: {1}\r\n{2}: {3}",
							RM.GetString("page"), pageNumber.ToString(),
							RM.GetString("missingfile"), frame.FileLocation);

						MessageBox.Show(message, VendorName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						Doc.ComposeSpread();
						Application.DoEvents();

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Every failed check returns before anything is sent. The checks run in this order: cover
		/// (albums), at least one photo, bad-quality photos, missing files, blank pages, then
		/// product reset.
		/// </summary>
		private void GetOrder()
		{
			UpdateMenus();
			UpdateStatusBar();

			Doc.Assistant.AssistantMode = AssistantModeIndex.AboutOrder;
			if (Doc.IsAlbum && !Doc.HasCover)
			{
				MessageBox.Show(RM.GetString("errornocoverset"), VendorName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Covers.BringToFront();
				return;
			}
			if (Doc.TotalPictureAdded < 1)
			{
				MessageBox.Show(RM.GetString("errornophotos"), VendorName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Explorer.BringToFront();
				return;
			}
			bool hasIssues = false;

			// Doc.Pages and each page's Frames are locked while they are scanned, so code that
			// locks the same objects cannot change them mid-iteration. The scan stops after the
			// first Bad-quality photo: answering No returns to the Explorer tab, and Yes accepts
			// it for the whole document.
			lock (Doc.Pages)
			{
				foreach (Page page in Doc.Pages)
				{
					lock (page.Frames)
					{
						foreach (Frame frame in page.Frames)
						{
							if (frame.GetPictureQuality(Doc) == Frame.PictureQualityIndex.Bad)
							{
								hasIssues = true;
								if (MessageBox.Show(RM.GetString("hasbadphotos"), VendorName, MessageBoxButtons.YesNo,
									MessageBoxIcon.Warning,
									MessageBoxDefaultButton.Button1) == DialogResult.No)
								{
									Explorer.BringToFront();
									return;
								}
							}
							if (hasIssues)
							{
								break;
							}
						}
					}
					if (hasIssues)
					{
						break;
					}
				}
			}

			// Reused flag for the missing-file scan; the first missing file aborts the order with
			// two messages and a recomposed spread.
			hasIssues = false;
			lock (Doc.Pages)
			{
				foreach (Page page in Doc.Pages)
				{
					lock (page.Frames)
					{
						foreach (Frame frame in page.Frames)
						{
							if (frame.FileLocation != null && frame.FileLocation.Length > 0 && !frame.HasFileLocation)
							{
								hasIssues = true;
								int pageNumber;
								if (Doc.IsAlbum)
								{
									pageNumber = (int)page.PageNo - 1;
								}
								else
								{
									pageNumber = (int)page.PageNo;
								}

								string message = string.Format("{0}: {1}\r\n{2}: {3}", RM.GetString("page"),
									pageNumber.ToString(), RM.GetString("missingfile"), frame.FileLocation);

								MessageBox.Show(message, VendorName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								Doc.ComposeSpread();
								Application.DoEvents();
								MessageBox.Show(RM.GetString("errororder"), RM.GetString("error"));
								return;
							}
						}
						if (hasIssues)
						{
							break;
						}
					}
					if (hasIssues)
					{
						break;
					}
				}
			}

			// warn user if there are blank pages
			if (Doc.BlankPages > 0)
			{
				if (MessageBox.Show(RM.GetString("hasblankpages"), VendorName, MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
				{
					return;
				}
			}

			// BrowseView.Reset returning false means no product could be set, and the order is
			// aborted.
			if (!BrowseView.Reset())
			{
				MessageBox.Show(RM.GetString("errornoproduct"), RM.GetString("error") + " fM-GO1001",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				Doc.ComposeSpread();
				Application.DoEvents();
				MessageBox.Show(RM.GetString("errororder"), RM.GetString("error"));
				return;
			}

			// The spread is composed and both draw threads are stopped before any upload dialog
			// runs.
			Doc.ComposeSpread();
			BrowseView.KillDrawThread();
			ExplorerView.KillDrawThread();
			Application.DoEvents();

			// online pickup vendor is actually offline so fix this
			if (IsOfflineVendor)
			{
				VendorDeliveryOption = 1;
			}

			// The online path needs both a connection and a delivery option above zero. Without
			// them, non-offline vendors get a PC-to-PC offline order (PCtoPCUpload true), and
			// offline vendors get a plain offline order.
			if (IsConnected() && VendorDeliveryOption > 0)
			{
				WebTrackSend("APPORDERBEGIN");
				using (frmOrder f = new frmOrder(this))
				{
					try
					{
						f.GetJobID();
						DialogResult orderResult = f.ShowDialog();
						// The frmOrder result selects the path. OK uploads online, with
						// WebTrackSend events around Doc.Upload(false). Retry switches to saving
						// the order for a CD burn. Any other result is logged as a user cancel.
						// APPORDEREND is sent after the using block in every case, including after
						// a caught exception.
						if (orderResult == DialogResult.OK)
						{
							if (Doc.PreviewMode)
							{
								Doc.PreviewMode = false;
							}
							WebTrackSend("BEGINUPLOAD");
							Doc.Upload(false);
							WebTrackSend("ENDUPLOAD");
							Doc.Assistant.AssistantMode = AssistantModeIndex.Start;
						}
						else if (orderResult == DialogResult.Retry)
						{
							using (frmOfflineInstructions offlineInstructions = new frmOfflineInstructions(this))
							{
								offlineInstructions.Instructions = RM.GetString("burnordercdmessage");
								offlineInstructions.AskAgainVisible = false;
								DialogResult saveDialog = offlineInstructions.ShowDialog();
								offlineInstructions.Dispose();
								if (saveDialog == DialogResult.OK)
								{
									PCtoPCUpload = true;
									if (DoOfflineOrder())
									{
										WebTrackSend("APPORDERBURNCD");
									}
								}
							}
						}
						else
						{
							// order was canceled
							WebTrackSend("APPORDERUSERCANCELED");
						}
					}
					catch (Exception e)
					{
						MessageBox.Show(this, e.Message, RM.GetString("error") + " fM-GO1002");
					}
				}
				WebTrackSend("APPORDEREND");
			}
			else if (!IsOfflineVendor)
			{
				using (frmOfflineInstructions offlineInstructions = new frmOfflineInstructions(this))
				{
					offlineInstructions.Instructions = RM.GetString("burnordercdmessage");
					DialogResult saveDialog = offlineInstructions.ShowDialog();
					offlineInstructions.Dispose();
					if (saveDialog == DialogResult.OK)
					{
						PCtoPCUpload = true;
						DoOfflineOrder();
					}
				}
			}
			else
			{
				using (frmOfflineInstructions offlineInstructions = new frmOfflineInstructions(this))
				{
					offlineInstructions.Instructions = RM.GetString("burnordercdmessage");
					DialogResult saveDialog = offlineInstructions.ShowDialog();
					offlineInstructions.Dispose();
					if (saveDialog == DialogResult.OK)
					{
						PCtoPCUpload = false;
						DoOfflineOrder();
					}
				}
			}
			UpdateToolbar();
		}

		/// <summary>
		/// Runs only when the vendor is offline or PCtoPCUpload is set; otherwise it shows the
		/// no-network message. Returns true only when frmOfflineOrder is confirmed and
		/// Doc.Upload(true) has run.
		/// </summary>
		private bool DoOfflineOrder()
		{
			if (IsOfflineVendor || PCtoPCUpload)
			{
				// For a first-pickup vendor, the question is asked until the user ticks "don't ask
				// again". That writes "1" under the askFirstOrder registry value, and once the
				// value exists the prompt is skipped and VendorDeliveryOption is left unchanged.
				// Yes sets the option to 0, No sets it to 1.
				if (IsFirstPickupVendor)
				{
					if (GetRegValue("askFirstOrder") == null)
					{
						frmOfflineInstructions OfflineInstructions = new frmOfflineInstructions(this);
						OfflineInstructions.Instructions = RM.GetString("askfirstorder");
						OfflineInstructions.OkButtonText = RM.GetString("yes");
						OfflineInstructions.CancelButtonText = RM.GetString("no");
						OfflineInstructions.AskAgainVisible = true;
						DialogResult result = OfflineInstructions.ShowDialog();
						if (OfflineInstructions.DontAskAgain)
						{
							SetRegValue("askFirstOrder", "1");
						}
						OfflineInstructions.Dispose();
						if (result == DialogResult.OK)
						{
							VendorDeliveryOption = 0;
						}
						else
						{
							VendorDeliveryOption = 1;
						}
					}
				}
				using (frmOfflineOrder offlineOrder = new frmOfflineOrder(this))
				{
					offlineOrder.Instructions = RM.GetString("saveordercdmessage");
					if (offlineOrder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						if (Doc.PreviewMode)
						{
							Doc.PreviewMode = false;
						}
						Doc.Upload(true);
						Doc.Assistant.AssistantMode = AssistantModeIndex.Start;
						return true;
					}
				}
			}
			else
			{
				MessageBox.Show(RM.GetString("errornonetwork"), RM.GetString("assistant"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}
		#endregion

		#region Pictures and Resizing
		
		/// <summary>
		/// The overloads fill in defaults: an all-zero rectangle meaning no crop,
		/// InterpolationMode.Default, and FilterIndex.None.
		/// </summary>
		internal static Image CreateFittedImage(string filepath, int width, int height)
		{
			return CreateFittedImage(filepath, width, height, new Rectangle(0, 0, 0, 0), InterpolationMode.Default);
		}

		internal static Image CreateFittedImage(string filepath, int width, int height, Rectangle crop)
		{
			return CreateFittedImage(filepath, width, height, crop, InterpolationMode.Default);
		}

		internal static Image CreateFittedImage(string filepath, int width, int height, InterpolationMode mode)
		{
			return CreateFittedImage(filepath, width, height, new Rectangle(0, 0, 0, 0), mode);
		}

		internal static Image CreateFittedImage(string filepath, int width, int height, Rectangle crop, InterpolationMode mode)
		{
			return CreateFittedImage(filepath, width, height, crop, mode, CSharpFilters.BitmapFilter.FilterIndex.None);
		}

		/// <summary>
		/// Checks that the file exists before Image.FromFile, so a missing path gives a
		/// FileNotFoundException that includes the path. The loaded image is handed to the Image
		/// overload, which disposes it.
		/// </summary>
		internal static Image CreateFittedImage(string filepath, int width, int height, Rectangle crop, InterpolationMode mode, CSharpFilters.BitmapFilter.FilterIndex effect)
		{
			if (!File.Exists(filepath))
			{
				throw new FileNotFoundException(string.Format("File Not Found: {0}", filepath));
			}
			return CreateFittedImage(Image.FromFile(filepath), width, height, crop, mode, effect);
		}

		/// <summary>
		/// Scales the source, or the crop area when crop has positive width and height, to the
		/// largest size that fits inside width × height while keeping the aspect ratio. Divisor =
		/// long side / matching target side, switched to the other side if that one would overflow.
		/// Example: 4000×3000 into 800×600 gives div 5 and a 800×600 result. 3000×4000 into 800×600
		/// gives div 6.667 and a 450×600 result.
		/// </summary>
		internal static Image CreateFittedImage(Image src, int width, int height, Rectangle crop, InterpolationMode mode, CSharpFilters.BitmapFilter.FilterIndex effect)
		{
			double div = 0;
			int h = src.Height;
			int w = src.Width;
			if (crop.Width > 0 && crop.Height > 0)
			{
				h = crop.Height;
				w = crop.Width;
			}

			if (h > w)
			{
				div = (double)h / height;
				if ((int)(w / div) > width)
				{
					div = (double)w / width;
				}
			}
			else
			{
				div = (double)w / width;
				if ((int)(h / div) > height)
				{
					div = (double)h / height;
				}
			}

			int h1 = (int)(Math.Round(h / div, 0));
			int w1 = (int)(Math.Round(w / div, 0));

			Image img = new Bitmap(w1, h1);

			using (Graphics g = System.Drawing.Graphics.FromImage(img))
			{
				g.InterpolationMode = mode;
				// A crop with both sides zero draws the whole source. Any other crop draws that
				// pixel rectangle scaled into the new bitmap.
				if (crop.Width == 0 && crop.Height == 0)
				{
					g.DrawImage(src, 0, 0, w1, h1);
				}
				else
				{
					g.DrawImage(src, new Rectangle(0, 0, w1, h1), crop.X, crop.Y, crop.Width, crop.Height, GraphicsUnit.Pixel);
				}
			}

			// The source image is disposed here, so callers must not use src after this call; the
			// caller owns the returned bitmap.
			src.Dispose();
			src = null;

			return img;
		}


		/// <summary>
		/// Yes applies the picked color to every page from the start index through BrowseView. For
		/// albums it starts at 1 so the cover (page 0) keeps its color. No changes only the
		/// selected page: its background proxy string is cleared, the color is set, and the
		/// background is rebuilt and repainted.
		/// </summary>
		public void OpenBackgroundColorDialog()
		{
			using (frmColorPicker CP = new frmColorPicker())
			{
				CP.SetColor = SelectedPage.BackgroundColor;
				if (CP.ShowDialog() == DialogResult.OK)
				{
					DialogResult answer = MessageBox.Show(RM.GetString("allbackgroundsthesame?"), RM.GetString("background"), MessageBoxButtons.YesNo);
					if (answer == DialogResult.Yes)
					{
						int start = 0;
						if (Doc.IsAlbum)
						{
							// do not change covers's background color
							start = 1;
						}
						BrowseView.ReplaceAllBackgroundColors(start, CP.SelectedColor);
					}
					else
					{
						SelectedPage.BackgroundProxyString = "";
						SelectedPage.BackgroundColor = CP.SelectedColor;
						SelectedPage.UpdateBackground();
						SelectedPage.RefreshPage();
					}
				}
			}
		}

		/// <summary>
		/// The result is stretched to the requested width × height: each dimension works out to the
		/// target value, so the source aspect ratio is not kept. The source is loaded with
		/// high-quality interpolation and disposed after drawing.
		/// </summary>
		internal static Image CreateBackground(string filepath, int width, int height)
		{
			if (!File.Exists(filepath))
			{
				throw new FileNotFoundException(string.Format("{0}: {1}", "File not found", filepath));
			}
			Image src = Image.FromFile(filepath);

			int h1 = (int)(src.Height / ((double)src.Height / (double)height));
			int w1 = (int)(src.Width / ((double)src.Width / (double)width));

			Image img = new Bitmap(w1, h1);

			using (Graphics g = System.Drawing.Graphics.FromImage(img))
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
				g.DrawImage(src, 0, 0, w1, h1);
			}

			src.Dispose();
			src = null;

			return img;
		}
		#endregion

		#region Open and Save
		/// <summary>
		/// With the dialog, a cancelled or empty selection returns false, and StartupAlbum is only
		/// replaced when the chosen file passes the version check. Without the dialog, the existing
		/// StartupAlbum is checked. ABMText receives the file name used as the spread's window
		/// title.
		/// </summary>
		private bool OpenLoad(bool useDialog)
		{
			bool result = false;

			if (useDialog)
			{
				openDialog.FileName = "";
				openDialog.Filter = string.Format("{0} (*.abm)|*.{1}", RM.GetString("album"), "abm");
				openDialog.ShowDialog();
				if (openDialog.FileName.Length > 0)
				{
					string path = openDialog.FileName;
					if (CheckABMVersion(path))
					{
						result = true;
						StartupAlbum = openDialog.FileName;
						ABMText = Path.GetFileName(StartupAlbum);
					}
					else
					{
						MessageBox.Show(RM.GetString("badversion"), RM.GetString("error") + " fM-OL1001");
					}
				}
			}
			else
			{
				result = false;
				string path = StartupAlbum;
				if (CheckABMVersion(path))
				{
					result = true;
					ABMText = Path.GetFileName(StartupAlbum);
				}
				else
				{
					MessageBox.Show(RM.GetString("badversion"), RM.GetString("error") + " fM-OL1002");
				}
			}

			return result;
		}


		/// <summary>
		/// A null or nonexistent path skips the check and returns true. Otherwise the root element
		/// needs a type attribute and an integer build attribute. Type "14" is compared with
		/// MinimumWallCalendarVersion and every other type with MinimumAlbumVersion. A build below
		/// the minimum gives false.
		/// </summary>
		private bool CheckABMVersion(string filePath)
		{
			int versioning = 0;
			bool result = true;

			if (filePath != null && File.Exists(filePath))
			{
				try
				{
				XmlDocument doc = new XmlDocument();
				// With no XmlResolver, external DTDs and entities referenced by the file are not
				// fetched while loading.
				doc.XmlResolver = null;
				doc.Load(filePath);
				XmlNode root = doc.DocumentElement;
				XmlAttribute attr = root.Attributes["type"];

				if (attr != null)
				{
					switch (attr.Value)
					{
						case "14":
							// wall calendar
							if (root.Attributes["build"] != null)
							{
								versioning = XmlConvert.ToInt32(root.Attributes["build"].Value);
								if (versioning < MinimumWallCalendarVersion)
								{
									result = false;
								}
							}
							else
							{
								result = false;
							}
							break;

						default:
							if (root.Attributes["build"] != null)
							{
								versioning = XmlConvert.ToInt32(root.Attributes["build"].Value);
								if (versioning < MinimumAlbumVersion)
								{
									result = false;
								}
							}
							else
							{
								result = false;
							}
							break;
					}
				}
				else
				{
					result = false;
				}
				}
				catch (XmlException)
				{
					result = false;
				}
				catch (FormatException)
				{
					result = false;
				}
				catch (OverflowException)
				{
					result = false;
				}
			}

			return result;
		}

		#region Event Handlers
		/// <summary>
		/// Opens StartupAlbum directly, without the open dialog.
		/// </summary>
		private void LoadFromAssociation()
		{
			// open/close
			OpenDocument(false);
		}
		#endregion

		/// <summary>
		/// Returns false only when the user cancels the save prompt, leaving the current document
		/// open. Otherwise it returns true whether or not a new file was loaded. When OpenLoad
		/// fails, control passes to LoadFromUser.
		/// </summary>
		private bool OpenDocument(bool useOpenDialog)
		{
			if (Doc != null)
			{
				// try and save if there are changes
				DialogResult result = DialogResult.Cancel;
				if (Doc.NeedsSaving)
				{
					// Both Yes and No stop the browse and explorer draw threads before touching
					// the document. Yes saves it. No clears NeedsSaving and deletes the edit
					// files.
					result = Doc.SaveAsk();
					if (result == DialogResult.Yes)
					{
						BrowseView.KillDrawThread();
						ExplorerView.KillDrawThread();
						Doc.Save();
					}
					else if (result == DialogResult.Cancel)
					{
						// exit so active document can be saved
						return false;
					}
					else if (result == DialogResult.No)
					{
						Doc.NeedsSaving = false;
						BrowseView.KillDrawThread();
						ExplorerView.KillDrawThread();
						DeleteEditFiles();
					}
				}
			}

			// get new album from user
			if (OpenLoad(useOpenDialog))
			{
				BringToFront();
				Application.DoEvents();
				Cursor = Cursors.WaitCursor;
				DisableMenus();

				// The old spread is taken out of expert and preview mode and disposed. Forced
				// garbage collection and finalizers run before the new document is built.
				if (Doc != null)
				{
					Doc.SetExpertMode(false);
					if (Doc.PreviewMode)
					{
						// exit preview mode
						Doc.PreviewMode = false;
					}
					Cursor = Cursors.WaitCursor;
					Application.DoEvents();

					Doc.Dispose();
					Doc = null;
					GC.Collect();
					GC.WaitForPendingFinalizers();
					Application.DoEvents();
					UpdateStatusBar();
				}

				using (frmProgressBar pb = new frmProgressBar(0, 7, 1, RM.GetString("loading") + "..."))
				{
					// The order matters: LoadABM reads the file, then the browse view takes its
					// pages from the spread, and only after that is the spread view initialised.
					// pb.Next advances the progress bar between stages.
					Doc = new frmSpread(this);

					pb.Next();

					Doc.MdiParent = this;
					Doc.Text = ABMText;
					Doc.FilePath = StartupAlbum;
					Doc.LoadABM();

					pb.Next();


					// start new spread doc
					pb.TopMost = false;
					BrowseView.AcquirePagesFromSpread();
					pb.TopMost = true;

					pb.Next();

					// finish spread doc
					Doc.InitSpreadView();

					pb.Next();

					if (Loaded)
					{
						ShowTabs();
						BackgroundsView.ForceUpdate();
						if (Doc.IsAlbum)
						{
							if (!BrowseView.Visible)
							{
								mnuShowHideBrowse_Click(this, new EventArgs());
							}
							CoversView.ForceUpdate();
						}
						else if (Doc.IsCard)
						{
							// For cards, the hide-browse question is asked only when the
							// BrowseMessage bit is set in HidePopupValue and the browse view is
							// visible.
							if ((Doc.HidePopupValue & (int)HidePopupIndex.BrowseMessage) > 0)
							{
								if (BrowseView.Visible)
								{
									if (MessageBox.Show(RM.GetString("wallcalendarhidebrowse"), RM.GetString("hidebrowse"), MessageBoxButtons.YesNo) == DialogResult.Yes)
									{
										mnuShowHideBrowse_Click(this, new EventArgs());
									}
								}
							}
						}
					}

					pb.Next();
					// finish views
					ExplorerView.Update();

					// The start-up price request is made only for connected albums; any exception
					// from it is ignored so loading continues.
					if (IsConnected() && Doc != null && Doc.IsAlbum)
					{
						try
						{
							GetStartUpPriceXML(Doc, Doc.DocID);
						}
						catch { }
					}

					// get layouts
					LayoutsView.LoadLayouts();
					LayoutsView.Update();
					LayoutsTextView.LoadLayouts();
					LayoutsTextView.Update();

					pb.Next();
				}

				// correct the spread doc's selected photo, for covers the spine is selected by default
				if (SelectedPage != null && SelectedPage != BrowseView.CoverPage)
				{
					SelectedPage.SelectedFrameIndex = 0;
				}
				if (Loaded)
				{
					if (Doc.ShowCoverNotAvailable)
					{
						MessageBox.Show(RM.GetString("covernotavailable"), RM.GetString("information"));
						Doc.ShowCoverNotAvailable = false;
					}
					DocHasMissingFiles();
				}

				// The document has just been loaded, so it is marked clean even if the setup steps
				// above set it dirty.
				Doc.ForceDirty(false);		// as opened
				EnableMenus();
				Cursor = Cursors.Default;
			}
			else
			{
				LoadFromUser();
			}

			UpdateStatusBar();
			UpdateToolbar();
			return true;
		}
		#endregion
		#endregion
	}
}
