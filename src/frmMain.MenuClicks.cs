/*
 * Handles the main window's menu clicks and menu-open events, and a few helpers that the menus and
 * other forms call. Language items set the thread culture and re-language the UI. Window items
 * bring a docked panel to the front. Fill, stroke and width items change the selected frame and
 * redraw it. The Design popup rebuilds its check and enable states from the selected frame, and
 * the other popups call UpdateMenus. The rest builds a sample order to fetch start-up prices,
 * shows tip dialogs gated by bits in Doc.HidePopupValue, and renames or deletes editor files in
 * ShoeBoxPath by name prefix.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Resources;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Forms;
using ExpTreeLib;
using System.Globalization;

namespace MimeVia
{
	internal partial class frmMain : System.Windows.Forms.Form
	{
		#region Language Menu Click

		/// <summary>
		/// The culture is set before ReLanguageApplication runs, so code that reads
		/// CultureInfo.CurrentCulture during or after the switch sees the new language. The popup
		/// helpers below are one such reader: "es-ES" gives TwoLetterISOLanguageName "es", so they
		/// look for images such as "icons.popup-expertphoto-es.jpg". The other language handlers
		/// follow the same two steps with their own culture name.
		/// </summary>
		private void mnuLangSpanish_Click(object sender, System.EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("es-ES");
			ReLanguageApplication("es-ES");
		}

		private void mnuLangNorwegian_Click(object sender, System.EventArgs e)
		{
			// Here "nb-NO" yields "nb", so the popup image lookup tries "-nb.jpg" and falls back
			// to the English image if that resource is absent.
			Application.CurrentCulture = new CultureInfo("nb-NO");
			ReLanguageApplication("nb-NO");
		}

		private void mnuLangDanish_Click(object sender, System.EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("da-DK");
			ReLanguageApplication("da-DK");
		}

		private void mnuLangPolish_Click(object sender, System.EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("pl-PL");
			ReLanguageApplication("pl-PL");
		}

		private void mnuLangPortuguese_Click(object sender, System.EventArgs e)
		{
			Application.CurrentCulture = new CultureInfo("pt-PT");
			ReLanguageApplication("pt-PT");
		}

#endregion

		#region Windows Menu Called From Tool Bar

		/// <summary>
		/// BringToFront changes the z-order, and DoEvents processes the pending messages so the
		/// panel repaints before the handler returns. The other window handlers do the same for
		/// their own panel.
		/// </summary>
		private void mnuWindowsCovers_Click(object sender, System.EventArgs e)
		{
			Covers.BringToFront();
			Application.DoEvents();
		}

		private void mnuWindowsBackgrounds_Click(object sender, System.EventArgs e)
		{
			Backgrounds.BringToFront();
			Application.DoEvents();
		}

		private void mnuWindowsLWOText_Click(object sender, System.EventArgs e)
		{
			Layouts.BringToFront();
			Application.DoEvents();
		}

		private void mnuWindowsLWText_Click(object sender, System.EventArgs e)
		{
			LayoutsText.BringToFront();
			Application.DoEvents();
		}

		private void mnuWindowsPhotos_Click(object sender, System.EventArgs e)
		{
			Explorer.BringToFront();
			Application.DoEvents();
		}

#endregion

		internal void mnuShowHideAssistant_Click(object sender, System.EventArgs e)
		{
			Doc.ShowHideAssistant();
			Application.DoEvents();
		}

#region Online Movies, Help and Website Calls

		internal void mnuOnlineMovies_Click(object sender, System.EventArgs e)
		{
			ShowMovie("0");
		}

		private void mnuHelpFile_Click(object sender, System.EventArgs e)
		{
			// The help file is expected beside the executable. A startup folder of <startup> gives
			// "<startup>\pfl.hlp" on Windows.
			Help.ShowHelp(this, String.Format("{0}{1}pfl.hlp", Application.StartupPath, Path.DirectorySeparatorChar));
		}

		internal void mnuWebSite_Click(object sender, System.EventArgs e)
		{
			ShowWebSite();				
		}

		internal void mnuOnlinePrices_Click(object sender, System.EventArgs e)
		{
			ShowPrices();				
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout dlg = new frmAbout(this);
			dlg.ShowDialog();
		}

		private void mnuCheckForUpdate_Click(object sender, System.EventArgs e)
		{
			// The splash form is created only to run its update check and is disposed when the
			// using block ends. It is never shown from here.
			using (frmSplash splash = new frmSplash(this))
			{
				splash.CheckForUpdate();
			}
		}

#endregion

		#region Fill and Stroke Menu Click

		/// <summary>
		/// The fill and stroke handlers share one pattern: read the selected frame, and do nothing
		/// to it when none is selected. Otherwise set the colour and its colour-space tag, then ask
		/// the page to redraw that frame. DoEvents runs even when no frame is selected.
		/// </summary>
		private void mnuFillColorWhite_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.White;
				// White, LightGray and Black are tagged with the K colour space in both the fill
				// and stroke handlers. Every other colour offered gets CMYK.
				frm.FillColorSpace = Frame.ColorSpaceIndex.K;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorLightGray_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.LightGray;
				frm.FillColorSpace = Frame.ColorSpaceIndex.K;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorBlack_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Black;
				frm.FillColorSpace = Frame.ColorSpaceIndex.K;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorRed_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Red;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorMaroon_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Maroon;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorGreen_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Green;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorOlive_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Olive;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorNavy_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Navy;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorPurple_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Purple;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorTeal_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Teal;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorGray_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Gray;
				// Gray is tagged CMYK while LightGray is tagged K, so the menu item alone decides
				// the colour space, not how grey the colour looks.
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorYellow_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Yellow;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorLime_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Lime;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorBlue_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Blue;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorFuchsia_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Fuchsia;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuFillColorAqua_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.FillColor = Color.Aqua;
				frm.FillColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Each click flips Stroke, so two clicks restore the border's original on/off state. The
		/// colour and width settings are left untouched.
		/// </summary>
		private void mnuFrameStroke_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change border
				frm.Stroke = !frm.Stroke;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// The stroke colour handlers mirror the fill handlers but write StrokeColor and
		/// StrokeColorSpace.
		/// </summary>
		private void mnuStrokeColorWhite_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.White;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.K;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorLightGray_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.LightGray;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.K;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorBlack_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Black;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.K;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorRed_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Red;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorMaroon_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Maroon;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorGreen_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Green;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorOlive_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Olive;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorNavy_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Navy;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorPurple_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Purple;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorTeal_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Teal;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorGray_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Gray;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorYellow_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Yellow;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorLime_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Lime;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorBlue_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Blue;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorFuchsia_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Fuchsia;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeColorAqua_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change color
				frm.StrokeColor = Color.Aqua;
				frm.StrokeColorSpace = Frame.ColorSpaceIndex.CMYK;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// The four width items set StrokeWidth to 0.25, 0.5, 1.0 and 2.0. They do not turn Stroke
		/// on.
		/// </summary>
		private void mnuStrokeWidthHair_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change border
				frm.StrokeWidth = 0.25;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeWidthHalf_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change border
				frm.StrokeWidth = 0.5;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeWidth1_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change border
				frm.StrokeWidth = 1.0;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}

		private void mnuStrokeWidth2_Click(object sender, System.EventArgs e)
		{
			Frame frm = this.SelectedPage.SelectedFrame;
			if (frm != null)
			{
				// change border
				frm.StrokeWidth = 2.0;
				SelectedPage.RefreshFrame(frm);
			}
			Application.DoEvents();
		}
		#endregion

		/// <summary>
		/// Nothing is updated when no document is open. The border item captions are reloaded from
		/// the resource manager on every open, so they follow a language change.
		/// </summary>
		private void mnuDesign_Popup(object sender, System.EventArgs e)
		{
			if (this.Doc != null)
			{
				// set the design menu headers
				// before we enable others
				this.mnuBorderMain.Text = this.RM.GetString("borders");
				this.mnuBorderSmall.Text = this.RM.GetString("bordersmall");
				this.mnuBorderLarge.Text = this.RM.GetString("borderlarge");
				this.mnuBorderEdge.Text = this.RM.GetString("borderedge");
				this.mnuBorderNone.Text = this.RM.GetString("borderoff");
				// When no frame is selected, the alignment, rotate, fit and border items keep
				// whatever state the previous popup left them in.
				Frame frm = this.SelectedPage.SelectedFrame;
				if (frm != null)
				{
					// An alignment item is checked only for picture frames whose current alignment
					// matches it. Text frames leave all six unchecked.
					this.mnuLeft.Checked = (frm.IsPicture && (frm.HAlign == Frame.HorizontalAlignmentIndex.Left));
					this.mnuLRCenter.Checked = (frm.IsPicture && (frm.HAlign == Frame.HorizontalAlignmentIndex.Center));
					this.mnuRight.Checked = (frm.IsPicture && (frm.HAlign == Frame.HorizontalAlignmentIndex.Right));
					this.mnuTop.Checked = (frm.IsPicture && (frm.VAlign == Frame.VerticalAlignmentIndex.Top));
					this.mnuTBCenter.Checked = (frm.IsPicture && (frm.VAlign == Frame.VerticalAlignmentIndex.Center));
					this.mnuBottom.Checked = (frm.IsPicture && (frm.VAlign == Frame.VerticalAlignmentIndex.Bottom));
					// Enabling needs a picture with a file and excludes the current alignment. A
					// picture aligned Left therefore has Left checked but disabled, with Center
					// and Right enabled.
					this.mnuLeft.Enabled = (frm.IsPicture && frm.HasFileLocation && (frm.HAlign != Frame.HorizontalAlignmentIndex.Left));
					this.mnuLRCenter.Enabled = (frm.IsPicture && frm.HasFileLocation && (frm.HAlign != Frame.HorizontalAlignmentIndex.Center));
					this.mnuRight.Enabled = (frm.IsPicture && frm.HasFileLocation && (frm.HAlign != Frame.HorizontalAlignmentIndex.Right));
					this.mnuTop.Enabled = (frm.IsPicture && frm.HasFileLocation && (frm.VAlign != Frame.VerticalAlignmentIndex.Top));
					this.mnuTBCenter.Enabled = (frm.IsPicture && frm.HasFileLocation && (frm.VAlign != Frame.VerticalAlignmentIndex.Center));
					this.mnuBottom.Enabled = (frm.IsPicture && frm.HasFileLocation && (frm.VAlign != Frame.VerticalAlignmentIndex.Bottom));
					this.mnuRotateLeft.Enabled = (frm.IsPicture && frm.HasFileLocation);
					this.mnuRotateRight.Enabled = (frm.IsPicture && frm.HasFileLocation);
					// Remove is allowed for a picture with a non-empty file path or a text frame
					// with source text. An empty picture or an empty text frame disables it.
					this.mnuRemove.Enabled = ((frm.IsPicture && (frm.FileLocation != null) && (frm.FileLocation.Length > 0)) || (frm.IsText && (frm.HasSourceText)));
					// The caption names the action the click will take, chosen by FitFrame's
					// current value.
					this.mnuFit.Text = frm.FitFrame ? this.RM.GetString("fitphoto") : this.RM.GetString("fitframe");
					// With a picture file loaded, Fit is enabled when FitFrame is false, or when
					// the frame's left and top are both above zero. For example, FitFrame true at
					// left 0 disables it, but at left 5 and top 5 it stays enabled.
					this.mnuFit.Enabled = ((frm.IsPicture && frm.HasFileLocation) && (((frm.FrameRect.Left > 0) && (frm.FrameRect.Top > 0)) || (!frm.FitFrame)));
					this.mnuEditImage.Enabled = (frm.IsPicture && frm.HasFileLocation);
					// Ctrl+E is bound only while the item is enabled, so the shortcut cannot fire
					// Edit Image for a frame without a picture file.
					this.mnuEditImage.Shortcut = this.mnuEditImage.Enabled ? Shortcut.CtrlE : Shortcut.None;
					// The border submenu follows AllowPictureBorder. Its three size items are
					// unchecked first, so only the branch below can check one of them.
					this.mnuBorderMain.Enabled = frm.AllowPictureBorder;
					this.mnuBorderSmall.Checked = false;
					this.mnuBorderLarge.Checked = false;
					this.mnuBorderEdge.Checked = false;
					this.mnuBorderSmall.Enabled = frm.IsPicture;
					this.mnuBorderLarge.Enabled = frm.IsPicture;
					this.mnuBorderEdge.Enabled = frm.IsPicture;
					this.mnuBorderNone.Checked = !frm.ShowPictureBorder;
					// With the border on, the width and edge flag pick at most one item. Width 0.5
					// checks Small. Width 2.0 checks Large without an edge and Edge with one.
					// Width 1.0 checks none of the three, and None stays unchecked.
					if (frm.ShowPictureBorder)
					{
						this.mnuBorderSmall.Checked = (frm.PictureBorderWidth == 0.5);
						this.mnuBorderLarge.Checked = ((frm.PictureBorderWidth == 2.0) && (!frm.ShowPictureEdge));
						this.mnuBorderEdge.Checked = ((frm.PictureBorderWidth == 2.0) && (frm.ShowPictureEdge));
					}
				}
			}
		}

		/// <summary>
		/// Menu states are refreshed only as a menu opens, and only when that top-level menu is
		/// enabled. The other popup handlers below do the same.
		/// </summary>
		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuFile.Enabled)
			{
				UpdateMenus();
			}
		}

		private void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuEdit.Enabled)
			{
				UpdateMenus();
			}
		}

		private void mnuOrder_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuOrder.Enabled)
			{
				UpdateMenus();
			}
		}

		private void mnuTools_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuTools.Enabled)
			{
				UpdateMenus();
			}
		}

		private void mnuLanguage_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuLanguage.Enabled)
			{
				UpdateMenus();
			}
		}

		private void mnuWindows_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuWindows.Enabled)
			{
				UpdateMenus();
			}
		}

		private void mnuHelp_Popup(object sender, System.EventArgs e)
		{
			if (this.mnuHelp.Enabled)
			{
				UpdateMenus();
			}
		}

		/// <summary>
		/// All four option price strings are cleared first, so any price that does not come back
		/// stays empty rather than keeping an older value. A dummy order is written to a temp file,
		/// read back, Base64-encoded and sent through OfflineUpload.GetPriceXML. The reply is then
		/// split and parsed.
		/// </summary>
		public void GetStartUpPriceXML(frmSpread Document, DocIDIndex DocID)
		{
			// this returns the price of the standard sample
			Document.OptionPriceAlbum = "";
			Document.OptionPriceCoverText = "";
			Document.OptionPriceCoverCorners = "";
			Document.OptionPricePaper = "";

			// we are going to build a sample file and send it
			string docID = String.Format("{0}", (int)DocID);
			// Fixed cover, corner and paper choices give the sample order values for the options
			// being priced.
			string cover = "Leather Black";
			CoverCornersIndex corners = CoverCornersIndex.RoundGold;
			// to a temp file
			string path = String.Format("{0}dummy.xml",Path.GetTempPath());

			// use this to retrieve send and retrieve the xml
			// Offline Upload
			OfflineUpload frm = new OfflineUpload(this,path);
			// The order ID is the numeric value of the DocIDIndex enum as text, so a member with
			// value 3 is sent as "3".
			frm.DocID = docID;
			// Success is judged only by the temp file existing afterwards. If it is missing,
			// nothing is requested and the cleared prices stay empty.
			frm.SaveDummyOrderXML(path);
			if (File.Exists(path))
			{
				// Load the file
				System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				// The file text is turned into bytes with the system default code page before
				// Base64 encoding. The price data in the reply is decoded with the same encoding.
				System.IO.StreamReader tr = new System.IO.StreamReader(fs);
				string response = tr.ReadToEnd();
				fs.Flush();
				tr.Close();
				fs.Close();
				string order = Convert.ToBase64String(Encoding.Default.GetBytes(response));

				string priceXML = "";
				if (frm != null)
				{
					// load the order xml
					frm.LoadOrderXml();

					//set some values so we don't get null reference exception
					frm.CoverManifestName = cover;
					frm.HasCoverText = true;
					frm.CoverCorners = corners;
					frm.PaperBetweenPages = true;

					// return the priceXML
					priceXML = frm.GetPriceXML(order,false);

					// The reply is treated as pipe-separated fields, and at least three are
					// needed. The third field holds the Base64 price XML, so a reply with only two
					// fields leaves the prices empty.
					string[] status = priceXML.Split(new char[]{'|'});
					if (status.Length > 2)
					{
						string priceData = System.Text.Encoding.Default.GetString(System.Convert.FromBase64String(status[2]));
						this.parseResponseXMLSpecial(Document,priceData);
					}
				}

				Application.DoEvents();
				// The temp file is deleted only on the path where it was found to exist.
				System.IO.File.Delete(path);
			}
		}

		/// <summary>
		/// Reads the price attributes from the root element of the decoded reply into the
		/// document's option price strings. Child elements are not examined.
		/// </summary>
		private void parseResponseXMLSpecial(frmSpread Document, string response)
		{
			// parse the result back from the server
			XmlDocument priceXml = new XmlDocument();
			// A null XmlResolver stops the loader from fetching external DTDs or entities named in
			// the reply.
			priceXml.XmlResolver = null;
			priceXml.LoadXml(response);
			XmlNode priceNode = priceXml.DocumentElement;
			// EUR is the default currency label, replaced when the root carries a suffix
			// attribute.
			string currency = "EUR";
			if (priceNode.Attributes["suffix"] != null)
			{
				currency = priceNode.Attributes["suffix"].Value;
			}

			// parse out some of the values
			if (priceNode.Attributes["album"] != null)
			{
				// Each price is the attribute text plus a space and the currency, for example
				// album="49.95" with no suffix gives "49.95 EUR". Attributes that are absent leave
				// their field as it was.
				Document.OptionPriceAlbum = String.Format("{0} {1}",priceNode.Attributes["album"].Value,currency);
			}
			if (priceNode.Attributes["covertext"] != null)
			{
				Document.OptionPriceCoverText = String.Format("{0} {1}",priceNode.Attributes["covertext"].Value,currency);;
			}
			if (priceNode.Attributes["corners"] != null)
			{
				Document.OptionPriceCoverCorners = String.Format("{0} {1}",priceNode.Attributes["corners"].Value,currency);;
			}
			if (priceNode.Attributes["paper"] != null)
			{
				Document.OptionPricePaper = String.Format("{0} {1}",priceNode.Attributes["paper"].Value,currency);;
			}
		}

		/// <summary>
		/// The tip is shown only while the PlacePhotoExpertMode bit in Doc.HidePopupValue is clear.
		/// Doc.PlacePhotoExpertModePopup is reset whether or not the dialog appeared.
		/// </summary>
		public void ShowPlacePhotoExpertModePopup()
		{
			// only do this if we haven't selected the checkbox
			if ((this.Doc.HidePopupValue & (int)HidePopupIndex.PlacePhotoExpertMode) == 0)
			{
				using (frmNoBorder frm = new frmNoBorder(this))
				{
					frm.WindowText = this.RM.GetString("popupexpertmodephotoinfo");
					frm.HideValue = (int)HidePopupIndex.PlacePhotoExpertMode;
					frm.WindowTitle = this.RM.GetString("editimage");

					// see if the jpg exists
					string language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
					// The resource name is built from the current UI language. For example,
					// culture "pl-PL" gives "icons.popup-expertphoto-pl.jpg".
					string image = String.Format("icons.popup-expertphoto-{0}.jpg",language.ToLower());
					try 
					{
						// The bitmap is loaded only to test that the embedded resource exists,
						// then disposed. A missing resource throws, which selects the English
						// image instead.
						Image img = new Bitmap(this.GetType(),image);
						frm.ImageFilename = image;
						// release img
						img.Dispose();
						img = null;
					} 
					catch
					{
						frm.ImageFilename = "icons.popup-expertphoto-en.jpg";
					}
					
					// show an OK button
					frm.ShowOKButton = true;

					// show it
					frm.ShowDialog();
				}
			}

			// reset the popup flag
			this.Doc.PlacePhotoExpertModePopup = false;
		}

		/// <summary>
		/// Same flow as the photo tip, gated by the LayoutExpertMode bit, using the expert-layout
		/// images and resetting Doc.LayoutExpertModePopup afterwards.
		/// </summary>
		public void ShowLayoutExpertModePopup()
		{
			// only do this if we haven't selected the checkbox
			if ((this.Doc.HidePopupValue & (int)HidePopupIndex.LayoutExpertMode) == 0)
			{
				using (frmNoBorder frm = new frmNoBorder(this))
				{
					frm.WindowText = this.RM.GetString("popupexpertmodelayoutinfo");
					frm.HideValue = (int)HidePopupIndex.LayoutExpertMode;
					frm.WindowTitle = this.RM.GetString("expertmode");

					// see if the jpg exists
					string language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
					string image = String.Format("icons.popup-expertlayout-{0}.jpg",language.ToLower());
					try 
					{
						Image img = new Bitmap(this.GetType(),image);
						frm.ImageFilename = image;
						// release img
						img.Dispose();
						img = null;
					} 
					catch
					{
						frm.ImageFilename = "icons.popup-expertlayout-en.jpg";
					}
					
					// show an OK button
					frm.ShowOKButton = true;

					// show it
					frm.ShowDialog();
				}
			}

			// reset the popup flag
			this.Doc.LayoutExpertModePopup = false;
		}

		/// <summary>
		/// Shown only while the PictureQualityWarning bit is clear. AddPhotoWarning is reset inside
		/// the dialog branch, so with the bit set the flag keeps its value.
		/// </summary>
		public void ShowPhotoWarning()
		{
			// only do this if we haven't selected the checkbox
			if ((this.Doc.HidePopupValue & (int)HidePopupIndex.PictureQualityWarning) == 0)
			{
				using (frmPictureMessage msg = new frmPictureMessage(this))
				{
					// All of the dialog's texts come from the resource manager, so the dialog uses
					// the language that is active when it opens.
					msg.MessageTop = this.RM.GetString("goodqualitygoodalbum");
					msg.MessageBottom = this.RM.GetString("badqualitybadalbum");
					msg.MessageTitle = this.RM.GetString("quality");
					msg.MessageSideTop = this.RM.GetString("qualityrighttop");
					msg.MessageSideMiddleTop = this.RM.GetString("qualityred");
					msg.MessageSideMiddleMiddle = this.RM.GetString("qualityyellow");
					msg.MessageSideMiddleBottom = this.RM.GetString("qualitygreen");
					msg.MessageSideBottom = this.RM.GetString("qualityrightbottom");
					msg.Picture = "icons.qualitywarning.jpg";
					// show it
					msg.ShowDialog();
					// reset the warning flag
					this.Doc.AddPhotoWarning = false;
				}
			}
		}

		/// <summary>
		/// Removes files from ShoeBoxPath whose names begin with "_E_" and whose extension is .jpg
		/// or .bmp, in any case. Other files are kept, and nothing happens if the folder is
		/// missing.
		/// </summary>
		public void DeleteEditFiles()
		{
			// this deletes all files that were created from the editor
			// primarily to save space in the shoebox
			DirectoryInfo di = new DirectoryInfo(this.ShoeBoxPath);
			if (di.Exists)
			{
				ArrayList files = new ArrayList();
				// The file list is taken as a snapshot before any deletion, so deleting files does
				// not disturb the loop.
				files.AddRange(di.GetFiles());
				if (files.Count > 0)
				{
					foreach (FileInfo fi in files)
					{
						if (fi.Exists)
						{
							string ext = Path.GetExtension(fi.Name).ToLower();
							// The extension test ignores case but the "_E_" test does not, so
							// "_e_x.jpg" is kept while "_E_x.JPG" is deleted.
							if ((String.Equals(ext,".jpg") || String.Equals(ext,".bmp")) && (fi.Name.StartsWith("_E_")))
							{
								Application.DoEvents();
								// Attributes are reset to Normal first because File.Delete throws
								// on a read-only file.
								System.IO.File.SetAttributes(fi.FullName, FileAttributes.Normal );
								System.IO.File.Delete(fi.FullName);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Renames every frame's "_E_" file inside ShoeBoxPath to a name tied to the given prefix,
		/// and points the frame at the new path. Frames whose files lie outside ShoeBoxPath are
		/// skipped.
		/// </summary>
		public void ConvertEditFiles(string prefix)
		{
			// this renames edit files from and old order to another order
			foreach (Page pg in Doc.Pages)
			{
				foreach (Frame frm in pg.Frames)
				{
					if ((frm.FileLocation != null) && frm.FileLocation.StartsWith(this.ShoeBoxPath))
					{
						// The name is upper-cased here, so the "_E_" test matches either case, and
						// names built from it come out upper case.
						string renamedFile = Path.GetFileName(frm.FileLocation).ToUpper();
						if (renamedFile.StartsWith("_E_"))
						{
							// When the frame has a saved backup, the new name is the backup's file
							// name. The backup is deleted first, so if it sits in ShoeBoxPath the
							// destination path is free for the move.
							if (frm.SavedFileLocation.Length > 0)
							{
								// this file was renamed and backed up from a saved document
								renamedFile = Path.GetFileName(frm.SavedFileLocation);
								// delete the backup file too
								if (File.Exists(frm.SavedFileLocation))
								{
									Application.DoEvents();
									File.SetAttributes(frm.SavedFileLocation, FileAttributes.Normal);
									File.Delete(frm.SavedFileLocation);
								}
								frm.SavedFileLocation = "";
							}
							else
							{
								// Without a backup, the first three characters are replaced by the
								// prefix and an underscore. Prefix "ORD1" with "_e_photo.jpg"
								// gives "ORD1_PHOTO.JPG".
								renamedFile = prefix + "_" + renamedFile.Substring(3);
							}
							// now rename it
							string newFileName = String.Format("{0}{1}{2}",this.ShoeBoxPath,Path.DirectorySeparatorChar,renamedFile);
							// File.Move throws if the destination already exists or the source is
							// missing, which stops the loop for all remaining frames.
							File.Move(frm.FileLocation,newFileName);
							frm.FileLocation = newFileName;
							frm.Update();
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes files listed in DeletedFiles whose names start with the prefix and an
		/// underscore. Files no longer on disk are skipped.
		/// </summary>
		public void DeleteDeletedFiles(string prefix)
		{
			// this deletes old files based on the prefixc
			foreach (string file in this.DeletedFiles)
			{
				if (File.Exists(file))
				{
					string check = Path.GetFileName(file);
					// The underscore keeps prefixes apart: prefix "ORD1" matches "ORD1_PHOTO.JPG"
					// but not "ORD10_PHOTO.JPG".
					if (check.StartsWith(prefix + "_"))
					{
						Application.DoEvents();
						File.SetAttributes(file, FileAttributes.Normal);
						File.Delete(file);
					}
				}
			}
		}

		/// <summary>
		/// Encodes the string as ISO-8859-1 bytes and decodes them as Windows-1252. Characters
		/// U+0080 to U+009F map to bytes 0x80 to 0x9F, which Windows-1252 reads as printable
		/// characters, for example 0x80 becomes the euro sign.
		/// </summary>
		public static string ChangeTextEncoding(string src)
		{
			// we are attempting to change the encoding of the buffer
			System.Text.Encoding Latin	 = System.Text.Encoding.GetEncoding("iso8859-1");
			System.Text.Encoding Unicode = System.Text.Encoding.GetEncoding("Windows-1252");
			// Characters above U+00FF cannot be encoded in ISO-8859-1 and are replaced by the
			// encoder's fallback character, so they are not preserved.
			byte[] unicode	 = Latin.GetBytes(src);
			return Unicode.GetString(unicode);	
		}
	}
}
