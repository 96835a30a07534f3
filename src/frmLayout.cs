/*
 * A borderless strip of layout thumbnails for the main form's current document, which applies a
 * layout to the selected page on double-click or drags it elsewhere. LoadImageList finds the
 * document's node in the main form's documents XML and loads each matching proxy image from the
 * startup folder. It stores the layout names, comma-separated and in image order, in the form's
 * Tag. LoadLayouts then rebuilds one PictureBox per image, tagged with the name at the same index.
 * Showing or resizing the form triggers this rebuild.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Resources;
using System.Threading;

namespace MimeVia
{
	internal class frmLayout : System.Windows.Forms.Form, System.IDisposable
	{
		private frmMain mFormMain;
		private bool mWithText;
		private ImageList mLayoutThumbs;
		private System.Windows.Forms.ToolTip tlTip;
		private System.Windows.Forms.Panel mThumbView;
		private System.Windows.Forms.Label lblDescription;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// main must be a frmMain; otherwise mFormMain is null and every FM access later throws.
		/// </summary>
		internal frmLayout(Form main, bool withtext)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			mFormMain = main as frmMain;
			mWithText = withtext;

			// Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw
			// repaints the whole form on every resize.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			UpdateCulture();
		}

		~frmLayout()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// The finalizer is suppressed only on explicit disposal; the designer components are
		/// disposed on both paths.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				GC.SuppressFinalize(this);
			}
			if (components != null) 
			{
				components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.mLayoutThumbs = new System.Windows.Forms.ImageList(this.components);
			this.tlTip = new System.Windows.Forms.ToolTip(this.components);
			this.mThumbView = new System.Windows.Forms.Panel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mLayoutThumbs
			// 
			this.mLayoutThumbs.ImageSize = new System.Drawing.Size(32, 32);
			this.mLayoutThumbs.TransparentColor = System.Drawing.Color.Empty;
			// 
			// mThumbView
			// 
			this.mThumbView.AutoScroll = true;
			this.mThumbView.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(247)), ((System.Byte)(245)), ((System.Byte)(247)));
			this.mThumbView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mThumbView.CausesValidation = false;
			this.mThumbView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mThumbView.Location = new System.Drawing.Point(0, 20);
			this.mThumbView.Name = "mThumbView";
			this.mThumbView.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.mThumbView.Size = new System.Drawing.Size(800, 80);
			this.mThumbView.TabIndex = 1;
			// 
			// lblDescription
			// 
			this.lblDescription.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescription.Location = new System.Drawing.Point(0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(800, 20);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Double-click to change the layout of the selected page.";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmLayout
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.ClientSize = new System.Drawing.Size(800, 100);
			this.ControlBox = false;
			this.Controls.Add(this.mThumbView);
			this.Controls.Add(this.lblDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLayout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
			this.Text = "Layout";
			this.Load += new System.EventHandler(this.frmLayout_Load);
			this.SizeChanged += new System.EventHandler(this.frmLayout_SizeChanged);
			this.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.frmLayout_Invalidated);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A new ResourceManager over the base name MimeVia.MimeVia is created on each access.
		/// </summary>
		private ResourceManager RM
		{
			get
			{
				ResourceManager _RM = new ResourceManager("MimeVia.MimeVia", System.Reflection.Assembly.GetExecutingAssembly());
				return _RM;
			}
		}

		/// <summary>
		/// Copies the application culture to the thread's UI culture so RM lookups return strings
		/// in that language.
		/// </summary>
		private void UpdateCulture()
		{
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}

		private frmMain FM
		{
			get
			{
				return mFormMain;
			}
		}

		/// <summary>
		/// The setter stores nothing: it focuses the page when the browse view is visible, else
		/// calls UpdatePageGotFocus on it.
		/// </summary>
		private Page SelectedPage
		{
			get
			{
				return FM.BrowseView.SelectPage;
			}
			set
			{
				if (FM.BrowseView.Visible)
				{
					value.Focus();
				}
				else
				{
					value.UpdatePageGotFocus();
				}
			}
		}

		internal bool WithText
		{
			get
			{
				return mWithText;
			}
		}

		private ImageList LayoutThumbs
		{
			get
			{
				return mLayoutThumbs;
			}
			set
			{
				lock(this)
				{
					mLayoutThumbs = value;
				}
			}
		}

		private Panel ThumbView
		{
			get
			{
				return mThumbView;
			}
		}

		#region Events
		/// <summary>
		/// The thumbnail's Tag must parse as an integer, or Int32.Parse throws. For an empty
		/// document the user may apply the layout to every page and stop there. Otherwise only the
		/// selected page changes, and on success its first frame is selected. Card documents then
		/// switch tabs.
		/// </summary>
		private void Layout_DoubleClick(object sender, EventArgs e)
		{
			Application.DoEvents();

			if (FM.Doc != null)
			{
				PictureBox Layout = sender as PictureBox;

				if (Layout != null)
				{
					// Apply the newly selected layout with current frame as the first frame of the array.
					Page p = SelectedPage;
					if (p != null)
					{
						int id = Int32.Parse(Layout.Tag.ToString());
						if (FM.Doc.IsEmpty && MessageBox.Show(RM.GetString("alllayoutsthesame"), RM.GetString("layout"), MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							FM.BrowseView.UpdateAllLayouts(id);
							FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
							return;
						}

						if (p.PlaceALayout(id))
						{
							p.SelectedFrameIndex = 0;
							if (FM.Doc.IsCard)
							{
								if (FM.BackgroundsView.SelectSpecialBackgrounds(true))
								{
									FM.SelectBackgroundsTab();
								}
								else
								{
									FM.SelectExplorerTab();
								}
							}
							FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only a single left click starts a drag, carrying the thumbnail's layout name. DoDragDrop
		/// returns only when the drag ends. If nothing accepted the drop, the frame selected
		/// beforehand is reselected; a null frame gives index -1.
		/// </summary>
		private void Layout_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				PictureBox Layout = sender as PictureBox;

				if (Layout != null)
				{
					FM.Doc.Assistant.AssistantMode = WithText ? AssistantModeIndex.AboutTextLayouts : AssistantModeIndex.AboutLayoutProxies;

					Page p = SelectedPage;
					Frame selFrame = p != null ? p.SelectedFrame : null;

					if (this.DoDragDrop((Layout as PictureBox).Tag, DragDropEffects.Move) == DragDropEffects.None && p != null)
					{
						p.SelectedFrameIndex = p.Frames.IndexOf(selFrame);
					}
				}
			}
		}

		private void frmLayout_Load(object sender, System.EventArgs e)
		{
			Invalidate(true);
		}

		/// <summary>
		/// Old thumbnails and their images are disposed before rebuilding. The result is false when
		/// there is no document, no image loaded or no box created.
		/// </summary>
		public bool LoadLayouts()
		{
			// Load the layouts in this documents
			int i = 0;

			lock(this)
			{
				this.tlTip.RemoveAll();
				for (int c = ThumbView.Controls.Count - 1; c >= 0; c--)
				{
					Control old = ThumbView.Controls[c];
					PictureBox oldBox = old as PictureBox;
					if (oldBox != null && oldBox.Image != null)
					{
						oldBox.Image.Dispose();
						oldBox.Image = null;
					}
					old.Dispose();
				}
				ThumbView.Controls.Clear();

				if (FM.Doc == null || !LoadImageList())
				{
					return false;
				}

				// Load layout thumbnails
				string[] layouts = Tag.ToString().Split(',');
				int ScrollWidth = 0;
				int gap = 4;
				int x = gap;
				int y = gap;
				int totalWidth;

				int imageHeight = ThumbView.DisplayRectangle.Height;
				// This width estimate uses the image list size plus three gaps per image. If it
				// exceeds the panel, 16 px is kept free for the horizontal scrollbar.
				totalWidth = (LayoutThumbs.ImageSize.Width + gap * 3) * LayoutThumbs.Images.Count;
				if (totalWidth > ThumbView.DisplayRectangle.Width)
				{
					ScrollWidth = 16;
				}
				// Wall calendar thumbnails are never shorter than the image list height, even if
				// that overflows the panel.
				if (FM.Doc.IsWallCalendar)
				{
					if (imageHeight < LayoutThumbs.ImageSize.Height)
					{
						imageHeight = LayoutThumbs.ImageSize.Height;
					}
				}
				foreach (Image vImage in LayoutThumbs.Images)
				{
					PictureBox Layout = new PictureBox();
					Layout.DoubleClick += new EventHandler(Layout_DoubleClick);
					Layout.MouseDown += new MouseEventHandler(Layout_MouseDown);

					// Box height is the panel height minus scrollbar and two gaps, with width
					// following the image's aspect ratio. For example, height 80 with a scrollbar
					// gives 80-16-8=56. A 64x48 image then gets 56*64/48=74 px, and x advances by
					// 74+12.
					Layout.Tag = layouts[i];
					Layout.Location = new Point(x, y);
					Layout.Size = new Size((int)((imageHeight - ScrollWidth - gap * 2) * (double)vImage.Size.Width / vImage.Size.Height), imageHeight - ScrollWidth - gap * 2);
					Layout.BorderStyle = BorderStyle.FixedSingle;
					Layout.SizeMode = PictureBoxSizeMode.StretchImage;
					Layout.Image = vImage;
					Layout.Show();

					this.tlTip.SetToolTip(Layout, String.Format("{0}: {1:D}", RM.GetString("layout"), layouts[i]));

					x += Layout.Width + gap * 3;
					this.ThumbView.Controls.Add(Layout);
					i++;
				}
			}

			if (i > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The thumbnail limit is the panel height, doubled minus 16 for wall calendars, capped at
		/// 256. For example, 80 becomes 144.
		/// </summary>
		private bool LoadImageList()
		{
			// Load the image list
			int imageHeight = this.ThumbView.DisplayRectangle.Height;

			if (FM.Doc.IsWallCalendar)
			{
				imageHeight = imageHeight * 2 - 16;
			}

			if (imageHeight > 256)
			{
				imageHeight = 256;
			}

			string xpath = String.Format("//document[@name='{0}']",FM.Doc.DocID.ToString());
			XmlNode p = FM.DocumentsXML.DocumentElement.SelectSingleNode(xpath);
			if (p != null)
			{
				ImageList ilist = new ImageList();
				ilist.ImageSize = new System.Drawing.Size(32,32);
				System.Text.StringBuilder layouts = new System.Text.StringBuilder();

				foreach (XmlNode n in p.ChildNodes)
				{
					if (String.Equals(n.Name,"layout"))
					{
						XmlNode l = n as XmlNode;

						int type = 0;
						int type2 = 0;

						if (l.Attributes["type"] != null)
						{
							type2 = XmlConvert.ToInt32(l.Attributes["type"].Value);
							type = WithText ? 1 : 0;
						}

						// Text mode accepts type 1 and the other mode type 0. Entries without a
						// type attribute leave both values 0, so they appear in both modes.
						if (l.Attributes["proxy"] != null && type2 == type)
						{
							string file = String.Format("{0}{1}{2}", Application.StartupPath, Path.DirectorySeparatorChar, l.Attributes["proxy"].Value);
							if (File.Exists(file))
							{
								Image im = Image.FromFile(file, true);
								// An image over the limit in either dimension is rescaled to the
								// limit height; its width follows the ratio and may still exceed
								// it.
								if (im.Width > imageHeight || im.Height > imageHeight)
								{
									double ratio = (double)im.Width / (double)im.Height;
									im = new Bitmap(im,(int)(imageHeight*ratio),imageHeight);
								}
								// The list's size grows from 32x32 to the largest width and height
								// seen.
								if (ilist.ImageSize.Width < im.Width)
								{
									ilist.ImageSize = new Size(im.Width, ilist.ImageSize.Height);
								}
								if (ilist.ImageSize.Height < im.Height)
								{
									ilist.ImageSize = new Size(ilist.ImageSize.Width, im.Height);
								}
								ilist.Images.Add(im);
								// Each added entry must have a name attribute, or this throws;
								// names are appended in the same order as the images.
								layouts.Append(String.Format("{0}{1}",layouts.Length > 0 ? "," : "",l.Attributes["name"].Value));
							}
						}
					}
				}

				// With no usable image, the previous thumbnails and Tag are kept and false is
				// returned.
				if (ilist.Images.Count > 0)
				{
					LayoutThumbs = ilist;
					Tag = layouts.ToString();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// While visible, each invalidation reapplies the culture and reloads both captions.
		/// </summary>
		private void frmLayout_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			if (Visible)
			{
				UpdateCulture();
				Text = RM.GetString("layout");
				this.lblDescription.Text = RM.GetString("layoutdescription");
			}
		}
		
		/// <summary>
		/// On showing, the thumbnails reload first; if none load, nothing else happens. Exactly one
		/// toolbar button ends up pushed, the one matching the text mode. An album showing its
		/// cover moves to the next page, and a wall calendar on page 1 selects Pages[1],
		/// recomposing the spread in both cases.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if (Visible)
			{
				if (LoadLayouts())
				{
					if (FM.Loaded)
					{
						if (FM.Doc.Assistant.LastIndexLoaded == 0)
						{
							FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutLayouts;
						}
						else
						{
							FM.Doc.Assistant.AssistantMode = WithText ? AssistantModeIndex.AboutTextLayouts : AssistantModeIndex.AboutLayoutProxies;
						}
					}

					lock(FM.OtherToolBar)
					{
						foreach (ToolBarButton b in FM.OtherToolBar.Buttons)
						{
							if (!WithText)
							{
								b.Pushed = b == FM.LayoutsButton;
							}
							else
							{
								b.Pushed = b == FM.LayoutsTextButton;
							}
						}
						FM.OtherToolBar.Refresh();
					}

					if (FM.Doc != null && FM.Doc.IsAlbum && SelectedPage == FM.BrowseView.CoverPage)
					{
						// Move past the cover page of an album and update
						FM.Doc.PressNext();
						FM.Doc.ComposeSpread();
					}

					if (FM.Doc != null && FM.Doc.IsWallCalendar && (SelectedPage.PageNo == 1))
					{
						SelectedPage = FM.Doc.Pages[1] as Page;
						FM.Doc.Invalidate();
						FM.Doc.ComposeSpread();
					}
					Update();
				}
			}
		}

		/// <summary>
		/// Thumbnail heights depend on the panel height, so every resize rebuilds them.
		/// </summary>
		private void frmLayout_SizeChanged(object sender, System.EventArgs e)
		{
			LoadLayouts();
			Update();
		}
		#endregion

	}
}
