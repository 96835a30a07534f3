/*
 * Event handlers and file loading for the spread editing form. Invalidating the form cascades to
 * the navigation, assistant and spread panels, and each of those has its own handler. The
 * navigation handler re-reads localized strings and lays out the navigation bar. The paint handler
 * draws page outlines and cover shadows and records which pages it last drew, so the next paint
 * can tell whether the working pages changed. Load, Closing and SizeChanged set up, guard and
 * resize the form. LoadABM chooses a document loader by whether the root element carries a build
 * attribute.
 */
#region Using directives

using System;
using System.IO;
using System.Timers;
using System.Xml;
using System.Text;
using System.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

#endregion

namespace MimeVia
{
	internal partial class frmSpread : System.Windows.Forms.Form
	{
		#region Controls

		/// <summary>
		/// Invalidating with true also invalidates child controls, so the panel, label and button
		/// Invalidated handlers run after the culture is refreshed here.
		/// </summary>
		private void frmSpread_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			if (this.Visible && !this.Disposing)
			{
				UpdateCulture();
				pnlNavRegion.Invalidate(true);
				pnlAssistant.Invalidate(true);
				pnlSpread.Invalidate(true);
			}
		}

		private void pnlSpread_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
		}

		private void pnlNavRegion_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			if (pnlNavRegion.Visible && !this.Disposing)
			{
				// Receives the x just past cmdEnd, which later decides whether the assistant
				// button keeps its image.
				int buttonsLeft = 0;

				// Update current culture
				UpdateCulture();

				// Set toolbar button info
				tlbexMoveToFront.ToolTipText = RM.GetString("movetofront");
				tlbexMoveToBack.ToolTipText = RM.GetString("movetoback");
				tlbexAddPhoto.ToolTipText = RM.GetString("addphotoframe");
				tlbexAddText.ToolTipText = RM.GetString("addtextframe");
				tlbexExpertMode.ToolTipText = RM.GetString("expertmode");
				// The button shows the mode it would switch to, so expert mode shows the easy-mode
				// text.
				if (ExpertMode)
				{
					tlbexExpertMode.Text = RM.GetString("easymode");
				}
				else
				{
					tlbexExpertMode.Text = RM.GetString("expertmode");
				}
				if (ShowGrid)
				{
					tlbexGrid.ToolTipText = RM.GetString("hidegrid");
				}
				else
				{
					tlbexGrid.ToolTipText = RM.GetString("showgrid");
				}
				tlbexPreview.Text = RM.GetString("view");
				tlbexPreview.ToolTipText = RM.GetString("view");

				// Enable toolbar buttons
				if (ExpertMode)
				{
					// Enabling happens only in expert mode, and nothing here disables these
					// buttons when leaving it.
					tlbexMoveToBack.Enabled = true;
					tlbexMoveToFront.Enabled = true;
				}

				// Prevent "Move to back" if the selected item is a full page frame
				if (SelectedPage != null)
				{
					if (SelectedPage.HasFullPageFrame)
						tlbexMoveToBack.Enabled = false;
				}

				// Update buttons
				cmdHome.Text = RM.GetString("home");
				cmdNext.Text = RM.GetString("next");
				cmdBack.Text = RM.GetString("back");
				cmdEnd.Text = RM.GetString("end");

				string workingLabel = WorkingLeft != null ? WorkingLeft.PageLabel : "";
				string workingRightLabel = WorkingRight != null ? WorkingRight.PageLabel : "";
				lblSpread.Text = String.Format("{0} | {1}", workingLabel, workingRightLabel);
				lblSpread.ForeColor = System.Drawing.SystemColors.ControlText;
				
				int bdist = 4;//x distance from edge of panel to control
				// The four 10-pixel gaps total 40, matching the gaps used below (4+16+16+4). With
				// widths 60, 60, 100, 60 and 60 this is 380.
				int spreadLabelWidth = cmdHome.Width + 10 + cmdBack.Width + 10 + lblSpread.Width + 10 + cmdNext.Width + 10 + cmdEnd.Width;
				int paperInPagesWidth = pnlNavRegion.Width - cmdShowHideAssistant.Width - spreadLabelWidth - 40, paperInPagesDist = 16;
				int left = (pnlNavRegion.Width - spreadLabelWidth) / 2 - paperInPagesWidth - paperInPagesDist;
				// Vertical centring rounds down and then adds one pixel. A 40-pixel bar with a
				// 23-pixel button gives (17/2.0)=8.5, then 8, then 9.
				cmdPaperInPages.SetBounds(left, (int)((pnlNavRegion.Height - cmdPaperInPages.Height) / 2.0) + 1, paperInPagesWidth, cmdPaperInPages.Height);

				// Centres the group horizontally. A 1000-pixel bar with the 380-pixel group from
				// above puts cmdHome at 310. Each later button starts after the previous one's
				// width plus its gap.
				left = (pnlNavRegion.Width - spreadLabelWidth) / 2;
				cmdHome.SetBounds(left, (int)((pnlNavRegion.Height - cmdHome.Height) / 2.0) + 1, cmdHome.Width, cmdHome.Height);
				left += cmdHome.Width + 4;
				cmdBack.SetBounds(left, (int)((pnlNavRegion.Height - cmdBack.Height) / 2.0) + 1, cmdBack.Width, cmdBack.Height);
				left += cmdBack.Width + 16;
				lblSpread.SetBounds(left, (int)((pnlNavRegion.Height - lblSpread.Height) / 2.0) + 1, lblSpread.Width, lblSpread.Height);
				left += lblSpread.Width + 16;
				cmdNext.SetBounds(left, (int)((pnlNavRegion.Height - cmdNext.Height) / 2.0) + 1, cmdNext.Width, cmdNext.Height);
				left += cmdNext.Width + 4;
				cmdEnd.SetBounds(left, (int)((pnlNavRegion.Height - cmdEnd.Height) / 2.0) + 1, cmdEnd.Width, cmdEnd.Height);
				left += cmdEnd.Width + 4;
				// With the example widths this is 310+64+76+116+64+64 = 694.
				buttonsLeft = left;

				// Set the position of the wall calendar options hide/show buttons
				left = cmdHome.Left / 2 - (cmdPhotoText.Width + cmdPhotoOnly.Width + cmdTextOnly.Width) / 2;
				cmdPhotoText.SetBounds(left, (int)((pnlNavRegion.Height - cmdPhotoText.Height) / 2.0) + 1, cmdPhotoText.Width, cmdPhotoText.Height);
				left += cmdPhotoText.Width + 4;
				cmdPhotoOnly.SetBounds(left, (int)((pnlNavRegion.Height - cmdPhotoOnly.Height) / 2.0) + 1, cmdPhotoOnly.Width, cmdPhotoOnly.Height);
				left += cmdPhotoText.Width + 4;
				cmdTextOnly.SetBounds(left, (int)((pnlNavRegion.Height - cmdTextOnly.Height) / 2.0) + 1, cmdTextOnly.Width, cmdTextOnly.Height);

				// Enable preview menu and buttons
				tlbexPreview.Enabled = WorkingLeft != null || WorkingRight != null;

				// The first page disables Home and Back. For example, page 1 of 10 leaves only
				// Next and End enabled.
				cmdHome.Enabled = SelectedPage != null && SelectedPage.PageNo > 1;
				cmdBack.Enabled = SelectedPage != null && SelectedPage.PageNo > 1;
				// Next and End are disabled once PageNo reaches Pages.Count.
				cmdNext.Enabled = SelectedPage != null && SelectedPage.PageNo < Pages.Count;
				cmdEnd.Enabled = SelectedPage != null && SelectedPage.PageNo < Pages.Count;

				// Set button background colors
				cmdHome.BackColor = frmMain.VendorColorLightLight;
				cmdBack.BackColor = frmMain.VendorColorLightLight;
				cmdNext.BackColor = frmMain.VendorColorLightLight;
				cmdEnd.BackColor = frmMain.VendorColorLightLight;
				cmdPhotoText.BackColor = frmMain.VendorColorLightLight;
				cmdPhotoOnly.BackColor = frmMain.VendorColorLightLight;
				cmdTextOnly.BackColor = frmMain.VendorColorLightLight;

				// Show/hide wall calendar options
				if (IsAlbum)
				{
					cmdPhotoText.Hide();
					cmdPhotoOnly.Hide();
					cmdTextOnly.Hide();
					cmdPaperInPages.Checked = PaperBetweenPages;
					cmdPaperInPages.Show();
				}
				else
				{
					cmdPaperInPages.Hide();
					if (IsWallCalendar)
					{
						cmdPhotoText.Show();
						cmdPhotoOnly.Show();
						cmdTextOnly.Show();
					}
				}

				cmdHome.Show();
				cmdBack.Show();
				cmdNext.Show();
				cmdEnd.Show();

				// Update Text
				cmdPaperInPages.Text = RM.GetString("paperinpages");

				// Set assistant button state
				cmdShowHideAssistant.BackColor = frmMain.TTPColorGold;
				FM.AssistantMenuState = FM.AssistantMenuState;
				cmdShowHideAssistant.Text = FM.AssistantMenuText;
				cmdShowHideAssistant.Enabled = true;
				string butImg = null;
				if (FM.AssistantMenuState)
					butImg = String.Format("icons.butt_hideassistant.gif");
				else
					butImg = String.Format("icons.butt_showassistant.gif");
				// The bitmap is read from an embedded resource scoped to this form's type and
				// namespace.
				cmdShowHideAssistant.BackgroundImage = new System.Drawing.Bitmap(this.GetType(), butImg);

				// Set cmdShowHideAssistant position in navigation bar
				int spaceLeft = pnlNavRegion.ClientRectangle.Left + pnlNavRegion.ClientRectangle.Width - cmdShowHideAssistant.BackgroundImage.Width;
				// With a 1000-pixel bar and a 150-pixel image, spaceLeft is 850. At buttonsLeft
				// 694 the image is kept, and the button is placed at 1000-4-150 = 846.
				if (buttonsLeft > spaceLeft)
				{
					// Calculate the width of the cmdShowHideAssistant button
					cmdShowHideAssistant.Width = pnlNavRegion.ClientRectangle.Left + pnlNavRegion.ClientRectangle.Width - buttonsLeft - bdist * 2;

					// Remove image if width of cmdShowHideAssistant is smaller than image width
					cmdShowHideAssistant.BackgroundImage.Dispose();
					cmdShowHideAssistant.BackgroundImage = null;
				}
				// With an image, the button takes the image's size. Without one, it keeps the size
				// just computed.
				int btnWidth = cmdShowHideAssistant.BackgroundImage != null ? cmdShowHideAssistant.BackgroundImage.Width : cmdShowHideAssistant.Width;
				int btnHeight = cmdShowHideAssistant.BackgroundImage != null ? cmdShowHideAssistant.BackgroundImage.Height : cmdShowHideAssistant.Height;
				int btnLeft = pnlNavRegion.ClientRectangle.Left + pnlNavRegion.ClientRectangle.Width - bdist - btnWidth;
				int btnTop = (int)((pnlNavRegion.Height - btnHeight) / 2.0);
				cmdShowHideAssistant.SetBounds(btnLeft, btnTop, btnWidth, btnHeight);

				cmdShowHideAssistant.Show();
			}
		}

		private void assistantLabel_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			if (this.Assistant != null && !this.Disposing)
			{
				assistantLabel.Text = RM.GetString("assistant");
				// Swaps the icon only while the button is wide enough for it. A button shrunk by
				// the navigation layout stays imageless and text-only.
				if (cmdShowHideAssistant.BackgroundImage != null && cmdShowHideAssistant.Width >= cmdShowHideAssistant.BackgroundImage.Width)
				{
					string butImg = null;
					if (Assistant.IsAssistantVisible)
						butImg = String.Format("icons.butt_hideassistant.gif");
					else
						butImg = String.Format("icons.butt_showassistant.gif");
					cmdShowHideAssistant.BackgroundImage = new System.Drawing.Bitmap(this.GetType(), butImg);
				}
				cmdShowHideAssistant.Text = Assistant.IsAssistantVisible ? RM.GetString("hideassistant") : RM.GetString("showassistant");
			}
		}

		private void pnlAssistant_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			// Forwards the region to the label, which runs assistantLabel_Invalidated and
			// refreshes its text.
			assistantLabel.Invalidate(e.InvalidRect, true);
		}

		private void pnlSpread_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Panel pnl = sender as Panel;
			if (pnl != null && pnl.Visible && !this.Disposing)
			{
				// Serializes painting with SizeChanged, which locks the same form instance.
				lock (this)
				{
					// Set the clipping rectangle
					e.Graphics.SetClip(e.ClipRectangle);
					// An album whose right page is the cover always refreshes that page's
					// background.
					if (IsAlbum && WorkingRight == FM.BrowseView.CoverPage)
					{
						SpreadRight.UpdateBackground();
					}
					if (WorkingLeft != null)
					{
						// Update the background of the paper if the working page is unchanged
						if (SavedLeft == WorkingLeft)
						{
							SpreadLeft.UpdateBackground();
						}

						// Draw paper cover drop shadow
						if (HasCover && FM.BrowseView.CoverPage.BackgroundImage != null)
						{
							// The cover proxy image is drawn 4 pixels beyond the page. The white
							// fill then leaves only that margin as a shadow. On the left page the
							// margin extends left, top and bottom, and it stops 2 pixels past the
							// right edge.
							e.Graphics.DrawImage(FM.BrowseView.CoverPage.BackgroundProxyImage, SpreadLeft.Left - 4, SpreadLeft.Top - 4, SpreadLeft.Width + 6, SpreadLeft.Height + 8);
							e.Graphics.FillRectangle(Brushes.White, SpreadLeft.Left, SpreadLeft.Top, SpreadLeft.Width, SpreadLeft.Height);
						}

						// Draw left page outline
						e.Graphics.DrawRectangle(Pens.Gray, SpreadLeft.Left - 1, SpreadLeft.Top - 1, SpreadLeft.Width + 2, SpreadLeft.Height + 2);

						// Update last left page
						if (SavedLeft != WorkingLeft)
						{
							SavedLeft = WorkingLeft;
						}
					}
					
					if (WorkingRight != null)
					{
						// Update the background of the paper if the working page is unchanged
						if (SavedRight == WorkingRight)
						{
							SpreadRight.UpdateBackground();
						}

						// Draw paper cover drop shadow
						if (HasCover && FM.BrowseView.CoverPage.BackgroundImage != null)
						{
							// On the right page the shadow starts flush with the left edge and
							// extends 4 pixels right, top and bottom. The two pages therefore read
							// as one spread.
							e.Graphics.DrawImage(FM.BrowseView.CoverPage.BackgroundProxyImage, SpreadRight.Left, SpreadRight.Top - 4, SpreadRight.Width + 4, SpreadRight.Height + 8);
							e.Graphics.FillRectangle(Brushes.White, SpreadRight.Left, SpreadRight.Top, SpreadRight.Width, SpreadRight.Height);
						}

						// Draw right page outline
						e.Graphics.DrawRectangle(Pens.Gray, SpreadRight.Left - 1, SpreadRight.Top - 1, SpreadRight.Width + 2, SpreadRight.Height + 2);

						// Update last right page
						if (SavedRight != WorkingRight)
						{
							SavedRight = WorkingRight;
						}
					}
				}
			}

			// Refresh the other tool bar
			if (!FM.BrowseView.Visible && !Disposing)
			{
				FM.OtherToolBar.Refresh();
			}
		}

		#endregion

		private void frmSpread_Load(object sender, System.EventArgs e)
		{
			assistantLabel.BackColor = pnlSpread.BackColor;
			// A missing registry value counts as on, so the assistant is shown by default.
			FM.AssistantMenuState = (FM.GetRegValue("Assistant") == null) || (FM.GetRegValue("Assistant") == "on");
			pnlAssistant.Visible = FM.AssistantMenuState;
			// The assistant HTML is parsed and displayed before pnlNavRegion.Refresh, so the
			// navigation handler sees the assistant state.
			SetExpertMode(false);

			Assistant.ParseAssistantHTML();
			Assistant.DisplayHtmlCode();
			pnlNavRegion.Refresh();

			// Set wall calendar options tolltips
			this.toolTipPhotoText.SetToolTip(cmdPhotoText, RM.GetString("wcalpopuptextandphoto"));
			this.toolTipPhotoOnly.SetToolTip(cmdPhotoOnly, RM.GetString("wcalpopupdragphoto"));
			this.toolTipTextOnly.SetToolTip(cmdTextOnly, RM.GetString("wcalpopupputtext"));

			// Disable frame wall calendar options show/hide buttons
			this.EnableCalendarFrameButtons(false);
			Dock = DockStyle.Fill;	// fills the MDI area in place of Maximized (see the constructor), once the panels above are set
		}

		private void frmSpread_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Pumps pending messages before deciding, so the Saving flag reflects any work still
			// queued on the UI thread.
			Application.DoEvents();
			DialogResult saveResult = DialogResult.Cancel;
			e.Cancel = false;

			// prevent closing if a save is in progress
			if (Saving)
			{
				e.Cancel = true;
				return;
			}
			
			if (NeedsSaving)
			{
				// A Yes answer stops both draw threads before Save runs. A No answer stops them
				// and deletes the edit files. Cancel keeps the form open.
				saveResult = SaveAsk();

				if (saveResult == DialogResult.Yes)
				{
					FM.BrowseView.KillDrawThread();
					FM.ExplorerView.KillDrawThread();
					Save();
				}
				else if (saveResult == DialogResult.Cancel)
				{
					Saving = false;
					e.Cancel = true;
				}
				else if (saveResult == DialogResult.No)
				{
					Saving = false;
					NeedsSaving = false;
					
					FM.BrowseView.KillDrawThread();
					FM.ExplorerView.KillDrawThread();

					FM.DeleteEditFiles();
				}
			}
			else
			{
				FM.BrowseView.KillDrawThread();
				FM.ExplorerView.KillDrawThread();
			}
		}

		private void frmSpread_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag over the form is accepted as a copy, whatever data it carries.
			e.Effect = DragDropEffects.Copy;
		}

		private void frmSpread_SizeChanged(object sender, System.EventArgs e)
		{
			frmSpread frm = sender as frmSpread;
			if (frm != null && frm.Visible && !this.Disposing)
			{
				lock (frm)
				{
					// The spread panel ends where the assistant panel begins, or uses the full
					// client width when the assistant is hidden.
					frm.pnlSpread.Width = (frm.pnlAssistant.Visible) ? frm.pnlAssistant.Left - frm.pnlSpread.Left : frm.ClientRectangle.Width;
					// Leaves room for the navigation bar and the expert toolbar.
					frm.pnlSpread.Height = frm.ClientRectangle.Height - frm.pnlNavRegion.Height - tlbExpert.Height;

					frm.pnlNavRegion.Width = frm.ClientRectangle.Width;
					frm.pnlAssistant.Height = frm.pnlSpread.Height;
					WebAssistant.Top = frm.pnlAssistant.Top + frm.assistantLabel.Height;
					WebAssistant.Height = frm.pnlAssistant.Height - frm.assistantLabel.Height;

					// A zero-sized Bitmap would throw, so the background is rebuilt only for a
					// positive size.
					if (frm.pnlNavRegion.Width > 0 && frm.pnlNavRegion.Height > 0)
					{
						Image backimg = new Bitmap(frm.pnlNavRegion.Width, frm.pnlNavRegion.Height);
						using (Graphics grfx = Graphics.FromImage(backimg))
						{
							// The bar gets a light fill and a two-pixel top edge: a dark line on
							// row 0 and a lighter line on row 1.
							grfx.Clear(frmMain.VendorColorLightLight);
							grfx.DrawLine(new Pen(frmMain.VendorColorDark), frm.pnlNavRegion.Left, 0, frm.pnlNavRegion.Width, 0);
							grfx.DrawLine(new Pen(frmMain.VendorColorLight), frm.pnlNavRegion.Left, 1, frm.pnlNavRegion.Width, 1);
						}
						frm.pnlNavRegion.BackgroundImage = backimg;
					}

					// ComposeSpread runs only while mPreventRedraw is false.
					if (!mPreventRedraw)
						ComposeSpread();
				}
			}
		}

		#region Methods

		internal void LoadABM()
		{
			if (FilePath != null && File.Exists(FilePath))
			{
				XmlDocument xDoc = new XmlDocument();
				// XmlDocument.Load throws on malformed XML, and nothing here catches it.
				xDoc.Load(FilePath);
				XmlNode mainnode = xDoc.DocumentElement;
				// A build attribute selects the v2 loader, and its absence selects the v1 loader.
				if (mainnode.Attributes["build"] != null)
				{
					// XmlConvert.ToInt32 throws FormatException when the attribute is not an
					// integer.
					int build = XmlConvert.ToInt32(mainnode.Attributes["build"].Value);
					if (build < 2372)
					{
						// v2371 is the last version that could create a v3 file
						IsV30Document = true;
					}
					IsUnsupported = false;

					LoadABMv2(mainnode);
				}
				else
				{
					// Change file name to album.abm   albumv1.abm
					string dir = Path.GetDirectoryName(this.FilePath);
					string fil = Path.GetFileNameWithoutExtension(this.FilePath);
					string ext = Path.GetExtension(this.FilePath);

					// The following 'if' prevents an error when loading a v1 abm twice, the second time the file would be renamed to "albumv1v1.abm"
					if (!fil.EndsWith("v1", StringComparison.Ordinal))
						File.Move(this.FilePath, String.Format("{0}{1}{2}v1{3}", dir, Path.DirectorySeparatorChar, fil, ext));

					IsUnsupported = true;
					// Loading uses the XML already parsed into memory, so the file move above does
					// not affect it.
					LoadABMv1(mainnode);
				}
				FM.Update();
			}
		}

		#endregion
	}
}
