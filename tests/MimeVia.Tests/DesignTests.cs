using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>Layouts, backgrounds and the cover (jobs J7, J8, J9).</summary>
	public class DesignTests
	{
		/// <summary>Answers the next message box (MessageBox.Show) with the button of that text.</summary>
		internal static void AnswerMessageBox(string button)
		{
			// MessageBox.Show blocks until answered, so callers must register this before the
			// action that shows the box. The '&' is stripped because button texts carry mnemonic
			// markers.
			Answer<Form>(form => form.GetType().Name.Contains("MessageBox"), form =>
			{
				foreach (Control c in form.Controls)
					if (c is Button && c.Text.Replace("&", "") == button)
						((Button)c).PerformClick();
			});
		}

		/// <summary>Acts once (or on each, until the timer returned is stopped) on the next visible form of type T
		/// that matches, from a timer of its own (it also ticks while Ui.When's handler has a dialog open).</summary>
		internal static System.Windows.Forms.Timer Answer<T>(Func<T, bool> matches, Action<T> act, bool once = true) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, including inside a modal dialog's
			// message loop. That lets it reach a dialog that blocks the test.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// Only the first matching form per tick is acted on. Returning at once also avoids
				// enumerating OpenForms after act has closed a form, which would throw.
				foreach (Form form in Application.OpenForms)
				{
					if (form.Visible && form is T && matches((T)form))
					{
						// Stopped before act so that a dialog act opens, or a pump it runs, cannot
						// tick again and act a second time on the same still-visible form.
						if (once) timer.Stop();
						act((T)form);
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>The first album page (after the cover), selected.</summary>
		static Page FirstPage(frmMain fm)
		{
			Page page = fm.Doc.Pages.Cast<Page>().First(p => !p.IsCoverPage);
			// SelectedPage's setter is not public, so it is set through reflection. The pump lets
			// the selection's redraw and events run before the page is used.
			fm.Doc.GetType().GetProperty("SelectedPage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(fm.Doc, page);
			Ui.Pump(100);
			return page;
		}

		/// <summary>Places a new photo of the frame's shape, saved under that name in the temp folder, into the page's frame; its path.</summary>
		static string PlacePhoto(Page page, int index, string name)
		{
			Frame frame = page.Frames[index] as Frame;
			string photo = Path.Combine(Path.GetTempPath(), name);
			// The photo has the frame's shape, height = 400 × FrameAspect, e.g. aspect 0.75 gives
			// 400x300. Math.Max keeps the height at least 1, since a Bitmap of height 0 throws.
			using (Bitmap b = new Bitmap(400, Math.Max(1, (int)(400 * frame.FrameAspect))))
			{
				using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.SteelBlue);
				b.Save(photo, ImageFormat.Jpeg);
			}
			page.SelectedFrameIndex = index;
			page.PlaceAPhoto(photo);
			return photo;
		}

		/// <summary>Double-clicks the first layout of the Layouts view that matches; its id.</summary>
		static int PlaceLayout(frmMain fm, Func<int, bool> matches)
		{
			fm.LayoutsView.LoadLayouts();
			// Each thumbnail's Tag holds its layout id as text. Loading first makes sure the
			// thumbnails exist.
			PictureBox layout = Ui.Field<Panel>(fm.LayoutsView, "mThumbView").Controls.OfType<PictureBox>()
				.First(pb => matches(int.Parse(pb.Tag.ToString())));
			Ui.Call(fm.LayoutsView, "Layout_DoubleClick", layout, EventArgs.Empty);
			Ui.Pump(200);
			return int.Parse(layout.Tag.ToString());
		}

		/// <summary>The first album page of a new album, the notes that placing photos and layouts shows answered OK while act runs.</summary>
		static void OnNewAlbumPage(Action<frmMain, Page> act)
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = FirstPage(fm);
				// the notes a new document shows (expert mode photo and layout, photo quality): OK
				System.Windows.Forms.Timer notes = Answer<frmNoBorder>(f => !Ui.Field<Button>(f, "cmdNo").Visible, f => Ui.Click(f, "cmdYes"), false);
				System.Windows.Forms.Timer quality = Answer<frmPictureMessage>(f => true, f => Ui.Click(f, "cmdOk"), false);
				// The timers are stopped in finally, even when act fails, so they cannot click
				// into the dialogs of a later test.
				try { act(fm, page); }
				finally { notes.Stop(); quality.Stop(); }
			});
		}

		[Fact]
		public void PlacingAnotherLayoutKeepsThePagesPhotos()
		{
			OnNewAlbumPage((fm, page) =>
			{
				string photo = PlacePhoto(page, page.Frames.Cast<Frame>().ToList().FindIndex(f => f.IsPicture), "design-photo.jpg");
				int other = PlaceLayout(fm, id => id != page.LayoutID);
				Assert.Equal(other, page.LayoutID);
				Assert.Contains(page.Frames.Cast<Frame>(), f => f.IsPicture && f.MasterFileLocation == photo);
			});
		}

		[Fact]
		public void PlacingAgainALayoutThePageHeldKeepsThePhotoPlacedSince()
		{
			OnNewAlbumPage((fm, page) =>
			{
				int one = page.LayoutID;
				// The page starts with a one-frame layout. Layout 102 has at least two frames,
				// since frame 1 is filled below.
				Assert.Equal(1, page.Frames.Count);
				PlacePhoto(page, 0, "design-a.jpg");
				PlaceLayout(fm, id => id == 102);
				string b = PlacePhoto(page, 0, "design-b.jpg");
				PlaceLayout(fm, id => id == one);
				Assert.Equal(one, page.LayoutID);
				Assert.Equal(b, ((Frame)page.Frames[0]).MasterFileLocation);

				// a photo kept in the second frame and placed since in the first is not shown twice
				PlaceLayout(fm, id => id == 102);
				string c = PlacePhoto(page, 1, "design-c.jpg");
				PlaceLayout(fm, id => id == one);
				PlacePhoto(page, 0, "design-c.jpg");
				PlaceLayout(fm, id => id == 102);
				Assert.Equal(new[] { c, "" }, page.Frames.Cast<Frame>().Select(f => f.MasterFileLocation ?? ""));
			});
		}

		[Fact]
		public void BackgroundSetOnOnePageThenOnAllPages()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = FirstPage(fm);
				fm.SelectBackgroundsTab();
				Ui.Pump(300);
				ListView list = Ui.Field<ListView>(fm.BackgroundsView, "mBackgroundsList");
				Assert.True(list.Items.Count >= 2);

				// one page
				BackgroundItem first = list.Items[0] as BackgroundItem;
				list.Items[0].Selected = true;
				// Registered before the double-click because the "all pages?" question blocks it.
				// No limits the background to the selected page.
				AnswerMessageBox("No");
				Ui.Call(fm.BackgroundsView, "lvwBackground_DoubleClick", list, EventArgs.Empty);
				Ui.Pump(200);
				Assert.Equal(first.Proxy, page.BackgroundProxyString);
				Page other = fm.Doc.Pages.Cast<Page>().Last();
				// The last page is assumed to start with a background other than the first list
				// item.
				Assert.NotEqual(first.Proxy, other.BackgroundProxyString);

				// all pages
				BackgroundItem second = list.Items[1] as BackgroundItem;
				list.Items[1].Selected = true;
				AnswerMessageBox("Yes");
				Ui.Call(fm.BackgroundsView, "lvwBackground_DoubleClick", list, EventArgs.Empty);
				Ui.Pump(200);
				// Yes reaches only pages that allow a background change. The cover page is
				// excluded.
				Assert.All(fm.Doc.Pages.Cast<Page>().Where(p => p.AllowsBackgroundChange && !p.IsCoverPage),
					p => Assert.Equal(second.Proxy, p.BackgroundProxyString));
			});
		}

		/// <summary>A new album with the first cover of the Covers view dropped on its cover page (no text, no corners asked).</summary>
		static frmMain AlbumWithCover()
		{
			frmMain fm = Program.NewDocument(Program.MediumAlbum);
			ListView covers = Ui.Field<Control>(fm.CoversView, "mCoversList") as ListView;
			// Only a cover whose file name allows cover text is picked, so the text options below
			// are on offer.
			CoverItem cover = covers.Items.OfType<CoverItem>().First(c => fm.CoversView.CoverTextAllowedByFilename(c.Proxy));
			Page coverPage = fm.BrowseView.CoverPage;
			// Two questions follow the drop. Each queued handler answers one of them with No, so
			// no text and no corners are set up.
			Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
			Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
			// DragEventArgs carries screen coordinates, so the client point (2,2) on the cover
			// page is converted first.
			Point at = coverPage.PointToScreen(new Point(2, 2));
			Ui.Call(coverPage, "Page_Drop", coverPage,
				new DragEventArgs(new DataObject(cover), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move));
			Ui.Pump(200);
			Assert.Equal(cover.Proxy, fm.Doc.CoverProxy);
			return fm;
		}

		[Fact]
		public void CoverTextAndCornersOfCoverOptionsReachTheDocumentAndCancelLeavesIt()
		{
			Ui.Run(() =>
			{
				frmMain fm = AlbumWithCover();

				// OK path: lines, spine, silver foil and square gold corners
				Ui.When<frmCoverEdit>(f =>
				{
					Ui.Field<TextBox>(f, "txtCoverLine1").Text = "OUR HOLIDAY";
					Ui.Field<TextBox>(f, "txtCoverLine2").Text = "Summer";
					Ui.Click(f, "rdoSilver");
					Ui.Click(f, "rdoSGoldCorners");
					// OK is clicked again while the dialog stays open, at most three times, so a
					// dialog that never closes cannot loop the test forever.
					for (int i = 0; i < 3 && f.Visible; i++)
						Ui.Click(f, "cmdOk");
				});
				fm.Doc.GetCoverText(0);
				Assert.Equal("OUR HOLIDAY", fm.Doc.CoverLine1);
				Assert.Equal("Summer", fm.Doc.CoverLine2);
				Assert.Equal(CoverFoilIndex.Silver, fm.Doc.CoverFoil);
				Assert.Equal(CoverCornersIndex.SquareGold, fm.Doc.CoverCorners);

				// Cancel: nothing of the document changes
				string font = fm.Doc.CoverFont;
				double height1 = fm.Doc.CoverLine1FontHeight, height2 = fm.Doc.CoverLine2FontHeight;
				// Heights are set to values the dialog would not produce. A Cancel that rewrote
				// them would then show in the asserts below.
				fm.Doc.CoverLine1FontHeight = 3.0;
				fm.Doc.CoverLine2FontHeight = 2.0;
				Ui.When<frmCoverEdit>(f =>
				{
					Ui.Field<TextBox>(f, "txtCoverLine1").Text = "OTHER";
					Ui.Click(f, "rdoNoCorners");
					Ui.Click(f, "cmdCancel");
				});
				fm.Doc.GetCoverText(0);
				Assert.Equal("OUR HOLIDAY", fm.Doc.CoverLine1);
				Assert.Equal(CoverCornersIndex.SquareGold, fm.Doc.CoverCorners);
				Assert.Equal(font, fm.Doc.CoverFont);
				Assert.Equal(3.0, fm.Doc.CoverLine1FontHeight);
				Assert.Equal(2.0, fm.Doc.CoverLine2FontHeight);
			});
		}

		[Fact]
		public void CancelOfCoverOptionsOffersCornersAndYesKeepsTheDialogOpenOnTheCorners()
		{
			Ui.Run(() =>
			{
				frmMain fm = AlbumWithCover();
				Assert.Equal(CoverCornersIndex.None, fm.Doc.CoverCorners);
				string tab = null;
				Ui.When<frmCoverEdit>(f =>
				{
					// Answers the question Cancel raises. It must be registered before the click
					// because that question is modal.
					Answer<frmNoBorder>(ask => true, ask => Ui.Click(ask, "cmdYes"));
					Ui.Click(f, "cmdCancel");
					// still open afterwards: OK on the corners tab
					Ui.When<frmCoverEdit>(g =>
					{
						tab = Ui.Field<TabControl>(g, "tabControlCovers").SelectedTab.Name;
						Ui.Click(g, "cmdOk");
					});
				});
				fm.Doc.GetCoverText(0);
				Assert.Equal("tabPage3", tab);
				Assert.Equal(CoverCornersIndex.RoundGold, fm.Doc.CoverCorners);
			});
		}
	}
}
