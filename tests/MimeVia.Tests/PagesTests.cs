/*
 * Opens documents of each family and checks their pages against the document entry, drives page
 * swaps in the browse strip, and reads back the status bar counts and the page-count changes from
 * document options. Popups are answered by a repeating timer from Answer, which the caller must
 * stop. Dialogs known in advance are answered with Ui.When before the menu handler that opens
 * them. Answer is internal because AlbumTests also uses it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// The main window's pages: new documents of each family, the browse strip's page swap,
	/// the status bar's counts and the document options' page count.
	/// </summary>
	public class PagesTests
	{
		/// <summary>
		/// Answers, until stopped, the message boxes with the button whose text is answer (e.g. "Yes"),
		/// and closes the program's information popups with their OK button.
		/// </summary>
		internal static System.Windows.Forms.Timer Answer(string answer)
		{
			// Fires every 100 ms on the UI thread while the test waits in a dialog or handler, and
			// handles at most one form per tick.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// OpenForms is copied first because a click can close a form and change the
				// collection while it is being enumerated.
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					if (!form.Visible)
						continue;
					// frmNoBorder is always answered with cmdYes, whatever answer was given.
					if (form is frmNoBorder)
					{
						Ui.Click(form, "cmdYes");
						return;
					}
					if (form is frmPictureMessage || form is frmCalendarPopup)
					{
						Ui.Click(form, "cmdOk");
						return;
					}
					else if (form.GetType().Name == "MessageBoxForm")
					{
						foreach (Control c in form.Controls)
						{
							// Button text is compared with ampersands removed, so "&Yes" matches
							// "Yes".
							if (c is Button && c.Text.Replace("&", "") == answer)
							{
								((Button)c).PerformClick();
								return;
							}
						}
					}
				}
			};
			timer.Start();
			return timer;
		}

		static void WallCalendar(frmSelect select)
		{
			Ui.Click(select, "optWallCal");
			Ui.Click(select, "cmdNext");
			Ui.Field<NumericUpDown>(select, "spnYear").Value = 2028;
			// Month indexes start at 0, so index 2 becomes StartMonth 3.
			Ui.Field<ComboBox>(select, "cboMonth").SelectedIndex = 2;
			Ui.Field<ComboBox>(select, "cboWeekStart").SelectedIndex = 0;
			Ui.Click(select, "cmdOk");
		}

		static void FoldedCardLandscape(frmSelect select)
		{
			Ui.Click(select, "optFoldedCard");
			Ui.Click(select, "cmdNext");
			Ui.Click(select, "rdoLandscape");
			Ui.Click(select, "cmdNext");
			Ui.Click(select, "opt1Card");
			Ui.Click(select, "cmdOk");
		}

		static void AssertPagesOfItsEntry(frmMain fm)
		{
			XmlNode entry = Program.DocumentEntry(fm);
			// The entry's pagecount must equal the page count, and each page's layout attribute
			// must match that page's LayoutID. The loop stops at the shorter of the two lists.
			Assert.Equal(int.Parse(entry.Attributes["pagecount"].Value), fm.Doc.Pages.Count);
			XmlNodeList pages = entry.SelectNodes("page");
			for (int i = 0; i < pages.Count && i < fm.Doc.Pages.Count; i++)
				Assert.Equal(int.Parse(pages[i].Attributes["layout"].Value), ((Page)fm.Doc.Pages[i]).LayoutID);
		}

		[Fact]
		public void NewDocumentsOfEachFamilyHaveThePagesAndLayoutsOfTheirEntry()
		{
			Ui.Run(() =>
			{
				// No is answered for the whole run of three new documents, then the timer is
				// stopped.
				System.Windows.Forms.Timer popups = Answer("No");
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				AssertPagesOfItsEntry(fm);

				fm = Program.NewDocument(WallCalendar);
				Assert.Equal(DocIDIndex.WCAL, fm.Doc.DocID);
				Assert.Equal(2028, fm.Doc.StartYear);
				Assert.Equal(3, fm.Doc.StartMonth);
				AssertPagesOfItsEntry(fm);

				fm = Program.NewDocument(FoldedCardLandscape);
				Assert.True(fm.Doc.IsCard);
				Assert.Equal("FCL", fm.Doc.DocID.ToString().Substring(0, 3));
				AssertPagesOfItsEntry(fm);
				popups.Stop();
			});
		}

		[Fact]
		public void AWallCalendarShowsItsDatesAndEditDesignMovesThem()
		{
			Ui.Run(() =>
			{
				System.Windows.Forms.Timer popups = Answer("No");
				frmMain fm = Program.NewDocument(WallCalendar);
				// Finds the first frame on the page with the given date action and cell index and
				// returns its text.
				Func<int, string, int, string> text = (page, action, index) => ((Page)fm.Doc.Pages[page]).Frames.Cast<Frame>()
					.First(f => f.DateAction == action && f.DateIndex == index).SourceText;
				Assert.Equal("2028", text(0, "year", 1));
				Assert.Equal("March", text(1, "month", 1));
				// the 1st of March 2028, a Wednesday, in the fourth cell of a week from Sunday
				Assert.Equal("", text(1, "day", 3));
				Assert.Equal("1", text(1, "day", 4));

				// Index 5 picks the sixth month, so the month frame must then read June.
				Ui.When<frmDocOptions>(f => { Ui.Field<ComboBox>(f, "cboMonth").SelectedIndex = 5; Ui.Click(f, "cmdOk"); });
				Ui.Call(fm, "mnuDocument_Click", fm, EventArgs.Empty);
				Assert.Equal("June", text(1, "month", 1));
				popups.Stop();
			});
		}

		[Fact]
		public void TheAlbumWizardReachesTheCoverCornersStepWithNext()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(select =>
				{
					Ui.Click(select, "optSmall");
					Ui.Click(select, "cmdNext");
					Ui.Click(select, "opt40");
					Ui.Click(select, "cmdNext");
					// the paper step: Next stands in front of OK and leads on to the cover corners
					Button next = Ui.Field<Button>(select, "cmdNext");
					// A lower child index puts Next in front of OK in z-order.
					Assert.True(select.Controls.GetChildIndex(next) < select.Controls.GetChildIndex(Ui.Field<Button>(select, "cmdOk")));
					Ui.Click(select, "cmdNext");
					Assert.True(Ui.Field<Panel>(select, "pnlCoverCorners").Visible);
					Ui.Click(select, "rdoSGoldCorners");
					Ui.Click(select, "cmdOk");
				});
				Assert.Equal(DocIDIndex.S40, fm.Doc.DocID);
				Assert.Equal(CoverCornersIndex.SquareGold, fm.Doc.CoverCorners);
			});
		}

		[Fact]
		public void DraggingAPageOntoAnotherSwapsThemAfterTheQuestion()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				// an opened album, whose pages the browse view's thread draws after a reset
				fm.Doc.FilePath = Path.Combine(Path.GetTempPath(), "mimevia-pagestests-" + Guid.NewGuid().ToString("N") + ".abm");
				Assert.True(fm.Doc.Save());
				AlbumTests.Open(fm, fm.Doc.FilePath);
				Page one = (Page)fm.BrowseView.ControlsList[1];
				Page three = (Page)fm.BrowseView.ControlsList[3];
				int layoutOne = one.LayoutID, layoutThree = three.LayoutID;
				// The two layouts must differ, or a swap could not be seen.
				Assert.NotEqual(layoutOne, layoutThree);

				three.UpdatePageGotFocus();
				System.Windows.Forms.Timer popups = Answer("Yes");
				DataObject data = new DataObject(typeof(Page).FullName, one);
				Ui.Call(three, "Page_Drop", three, new DragEventArgs(data, 0, -1000, -1000, DragDropEffects.Move, DragDropEffects.Move));

				// A swap exchanges the layouts of the two Page objects. After it, page one holds
				// layoutThree and page three holds layoutOne.
				Assert.Equal(layoutThree, ((Page)fm.BrowseView.ControlsList[1]).LayoutID);
				Assert.Equal(layoutOne, ((Page)fm.BrowseView.ControlsList[3]).LayoutID);
				// the last page dragged onto page 1 at once, while the draw thread that the swap's reset started draws it
				Page last = (Page)fm.BrowseView.ControlsList[fm.BrowseView.ControlsList.Count - 1];
				int layoutLast = last.LayoutID;
				one.UpdatePageGotFocus();
				Ui.Call(one, "Page_Drop", one, new DragEventArgs(new DataObject(typeof(Page).FullName, last), 0, -1000, -1000, DragDropEffects.Move, DragDropEffects.Move));
				Ui.Pump(200);
				// Dropping the last page onto page one gives page one layoutLast and the last page
				// layoutThree, the layout page one held from the first swap.
				Assert.Equal(layoutLast, one.LayoutID);
				Assert.Equal(layoutThree, last.LayoutID);
				popups.Stop();
				// The swaps change layouts, not page numbers, so the second entry still shows page
				// 2.
				Assert.Equal(2, ((Page)fm.BrowseView.ControlsList[1]).PageNo);
				Assert.True(fm.Doc.Save());
			});
		}

		[Fact]
		public void TheStatusBarCountsADocumentWithOnePhoto()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				string photo = Path.Combine(Path.GetTempPath(), "pages-photo.jpg");
				using (Bitmap bmp = new Bitmap(3000, 2000))
				{
					using (Graphics g = Graphics.FromImage(bmp))
						g.Clear(Color.SteelBlue);
					bmp.Save(photo, ImageFormat.Jpeg);
				}
				Page page = fm.BrowseView.FirstNonCoverPage;
				page.UpdatePageGotFocus();
				page.SelectedFrameIndex = 0;
				System.Windows.Forms.Timer popups = Answer("OK");
				page.PlaceAPhoto(photo);
				popups.Stop();
				fm.UpdateStatusBar();

				int frames = fm.BrowseView.PictureSpaceInAlbum;
				Assert.EndsWith(": " + fm.Doc.PageCount, Ui.Field<StatusBarPanel>(fm, "stsBarPageCount").Text);
				Assert.EndsWith(": 1", Ui.Field<StatusBarPanel>(fm, "stsBarFilledFrames").Text);
				// With one photo placed, the empty count is every picture frame in the album minus
				// that one.
				Assert.EndsWith(": " + (frames - 1), Ui.Field<StatusBarPanel>(fm, "stsBarEmptyFrames").Text);
				Assert.EndsWith(": 1", Ui.Field<StatusBarPanel>(fm, "stsBarGoodPhotos").Text);
				Assert.EndsWith(": 0", Ui.Field<StatusBarPanel>(fm, "stsBarBadPhotos").Text);
			});
		}

		[Fact]
		public void DocumentOptionsChangeThePageCountBothWays()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				int before = fm.Doc.Pages.Count;

				// Index 2 is chosen here and index 0 below, so the page count is changed both ways
				// and each entry's pagecount is checked.
				Ui.When<frmDocOptions>(f => { Ui.Field<ComboBox>(f, "cboPages").SelectedIndex = 2; Ui.Click(f, "cmdOk"); });
				Ui.Call(fm, "mnuDocument_Click", fm, EventArgs.Empty);
				Assert.Equal(DocIDIndex.M50, fm.Doc.DocID);
				int raised = int.Parse(Program.DocumentEntry(fm).Attributes["pagecount"].Value);
				Assert.True(raised > before);
				Assert.Equal(raised, fm.Doc.Pages.Count);
				Assert.Equal(raised, fm.BrowseView.ControlsList.Count);

				// Yes answers the question that lowering the page count asks.
				System.Windows.Forms.Timer popups = Answer("Yes");
				Ui.When<frmDocOptions>(f => { Ui.Field<ComboBox>(f, "cboPages").SelectedIndex = 0; Ui.Click(f, "cmdOk"); });
				Ui.Call(fm, "mnuDocument_Click", fm, EventArgs.Empty);
				Assert.Equal(DocIDIndex.M30, fm.Doc.DocID);
				Assert.Equal(before, fm.Doc.Pages.Count);
				popups.Stop();
				Assert.Equal(before, fm.BrowseView.ControlsList.Count);
			});
		}
	}
}
