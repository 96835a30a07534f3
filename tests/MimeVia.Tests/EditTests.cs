/*
 * Drives the photo editor, the text editor and the Frame and Photo menu commands on frames of new
 * medium albums, then checks what each command leaves in the Frame. Helpers build an album, move
 * it on by spreads, and select a photo frame or the first text frame, so each test starts where a
 * user would open a menu. Menu refreshes the menus around a click, so enabled and checked states
 * can be asserted. The last tests run BitmapFilter effects on a 3x3 sample bitmap and check exact
 * pixel values, plus parameter values that must leave the sample unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CSharpFilters;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// Editing a photo (frmEditImage) and a text (frmTextEdit), the Frame and Photo menu commands on a
	/// frame of a new album, and the BitmapFilter effects the image editor applies.
	/// </summary>
	public class EditTests
	{
		/// <summary>
		/// Reads a property of either visibility through reflection, so form state not exposed
		/// publicly, such as the crop or the proxy scale, can be asserted.
		/// </summary>
		static object Property(object owner, string name)
		{
			return owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner, null);
		}

		/// <summary>A 1200x800 photo of four coloured quarters under the temp folder.</summary>
		static string TestPhoto()
		{
			// One fixed file shared by every test in the class. It is drawn only when missing, so
			// later tests reuse the first test's photo.
			string path = Path.Combine(Path.GetTempPath(), "mimevia-edittests-photo.jpg");
			if (!File.Exists(path))
			{
				using (Bitmap b = new Bitmap(1200, 800))
				using (Graphics g = Graphics.FromImage(b))
				{
					// Four quarters in red, lime, blue and yellow, so a grey check at the centre
					// of each quarter covers every colour.
					g.FillRectangle(Brushes.Red, 0, 0, 600, 400);
					g.FillRectangle(Brushes.Lime, 600, 0, 600, 400);
					g.FillRectangle(Brushes.Blue, 0, 400, 600, 400);
					g.FillRectangle(Brushes.Yellow, 600, 400, 600, 400);
					b.Save(path, ImageFormat.Jpeg);
				}
			}
			return path;
		}

		/// <summary>A new medium album, moved on with the spread's Next button nextClicks times.</summary>
		static frmMain NewAlbumAt(int nextClicks)
		{
			frmMain fm = Program.NewDocument(Program.MediumAlbum);
			for (int i = 0; i < nextClicks; i++)
				Ui.Call(fm.Doc, "cmdNext_Click", fm.Doc, EventArgs.Empty);
			// Lets the spread changes settle before the caller reads BrowseView.
			Ui.Pump(200);
			return fm;
		}

		/// <summary>A new album whose page 1 frame holds the test photo, selected as a user does before the Photo menu.</summary>
		static Frame AlbumPhotoFrame(out frmMain fm)
		{
			fm = NewAlbumAt(1);
			Page page = fm.BrowseView.SelectPage;
			// Frame 0 is selected first because the photo is placed into the selected frame, which
			// is read back below.
			page.SelectedFrameIndex = 0;
			Ui.When<frmNoBorder>(f => f.Close()); // the expert-mode and photo-quality popups, when shown
			Ui.When<frmPictureMessage>(f => Ui.Click(f, "cmdOk"));
			page.PlaceAPhoto(TestPhoto());
			Ui.Pump(200);
			Frame frame = fm.BrowseView.SelectPage.SelectedFrame;
			// Fails early if the placement did not happen, so the tests using this helper don't
			// fail later for an unrelated reason.
			Assert.True(frame.IsPicture && frame.HasFileLocation);
			return frame;
		}

		/// <summary>A new album on the spread of its first text frame (pages 4|5), that frame selected as a click does.</summary>
		static Frame AlbumTextFrame(out frmMain fm)
		{
			fm = NewAlbumAt(2);
			// Pages are searched in order and frames by index, so the first text frame found wins.
			// It is then selected through BrowseView, as a click would select it.
			foreach (Page page in fm.Doc.Pages)
			{
				for (int i = 0; i < page.Frames.Count; i++)
				{
					if (((Frame)page.Frames[i]).IsText)
					{
						fm.BrowseView.SelectPage = page;
						page.SelectedFrameIndex = i;
						return fm.BrowseView.SelectPage.SelectedFrame;
					}
				}
			}
			throw new Exception("no page with a text frame");
		}

		internal static void Menu(frmMain fm, string item)
		{
			// The first UpdateMenus sets Enabled for the current selection, so a disabled item
			// stays inert. The second one shows the command's result in the checks and enabled
			// states the tests read.
			fm.UpdateMenus();
			Ui.Field<MenuItem>(fm, item).PerformClick();
			Ui.Pump(100);
			fm.UpdateMenus();
		}

		[Fact]
		public void EditImageOkAfterGreyScaleAndACropWritesAGreyPhotoAndTheCropInFullResolution()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				Size expected = Size.Empty;
				Ui.When<frmEditImage>(f =>
				{
					// The crop is reset so the drag below starts from a known state.
					Ui.Call(f, "btnResetCrop_Click", f, EventArgs.Empty);
					// Xoffset and Yoffset give where the image starts in the panel, so the drag
					// starts 20 pixels inside it.
					int x = (int)Property(f, "Xoffset") + 20, y = (int)Property(f, "Yoffset") + 20;
					Ui.Call(f, "pnlImgMouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
					Ui.Call(f, "pnlImgMouseMove", f, new MouseEventArgs(MouseButtons.Left, 0, x + 150, y + 90, 0));
					Ui.Call(f, "pnlImgMouseUp", f, new MouseEventArgs(MouseButtons.Left, 1, x + 150, y + 90, 0));
					// The drag is measured in preview pixels. The full-resolution crop is that
					// size times ProxyToHiResScale, rounded; with a scale of 2.0 it would be
					// 300x180.
					double scale = (double)Property(f, "ProxyToHiResScale");
					Rectangle crop = (Rectangle)Property(f, "CropRect");
					Assert.Equal(new Size(150, 90), crop.Size);
					expected = new Size((int)Math.Round(crop.Width * scale), (int)Math.Round(crop.Height * scale));
					Ui.Call(f, "cmdGrayscale_Click", f, EventArgs.Empty);
					// the preview shows each slider's adjustment, not the last one alone
					Ui.Field<HScrollBar>(f, "sbBrightness").Value = 40;
					Ui.Field<HScrollBar>(f, "sbContrast").Value = 30;
					// Applying both adjustments to a copy of the unadjusted preview must give the
					// same pixel as the editor's preview.
					using (Bitmap both = new Bitmap(Ui.Field<Image>(f, "mProxyClone")))
					{
						BitmapFilter.Brightness(both, 40);
						BitmapFilter.Contrast(both, 30);
						Assert.Equal(both.GetPixel(both.Width / 4, both.Height / 4), ((Bitmap)Ui.Field<Image>(f, "mProxy")).GetPixel(both.Width / 4, both.Height / 4));
					}
					// the red-eye cursor follows the mouse, made anew at each move
					Ui.Click(f, "cmdRedEyeRemoval");
					// Two mouse moves with no button held, while red-eye removal is chosen.
					Ui.Call(f, "pnlImgMouseMove", f, new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
					Ui.Call(f, "pnlImgMouseMove", f, new MouseEventArgs(MouseButtons.None, 0, x + 10, y, 0));
					Ui.Click(f, "cmdOk");
				});
				Ui.Call(fm, "mnuEditImage_Click", fm, EventArgs.Empty);

				// The editor's result goes to the shoebox under an _E_ name and keeps the photo's
				// full 1200x800 size, not the preview's.
				Assert.StartsWith(Path.Combine(fm.ShoeBoxPath, "_E_"), frame.FileLocation);
				using (Bitmap edited = new Bitmap(frame.FileLocation))
				{
					Assert.Equal(new Size(1200, 800), edited.Size);
					foreach (Point p in new[] { new Point(300, 200), new Point(900, 200), new Point(300, 600), new Point(900, 600) })
					{
						Color c = edited.GetPixel(p.X, p.Y);
						// Every sampled pixel must have equal red, green and blue, which is what
						// grey means here.
						Assert.True(c.R == c.G && c.G == c.B, "not grey at " + p + ": " + c);
					}
				}
				Assert.Equal(expected, frame.CropRect.Size);
			});
		}

		[Fact]
		public void TextEditOkSetsTheFramesTextAndFontAndRemoveContentClearsIt()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumTextFrame(out fm);
				bool opened = false;

				Ui.When<frmTextEdit>(f =>
				{
					opened = true;
					// The editor opens showing the frame's current text, with null taken as empty.
					Assert.Equal(frame.SourceText ?? "", Ui.Field<TextBox>(f, "txtTextData").Text);
					Ui.Field<TextBox>(f, "txtTextData").Text = "Hello album";
					// A No answer is queued for a message box that may appear during the edits
					// below.
					DesignTests.AnswerMessageBox("No");
					ComboBox font = Ui.Field<ComboBox>(f, "cboTextFont");
					font.SelectedIndex = font.Items.IndexOf("Times New Roman");
					Ui.Click(f, "chkTextBold");
					Ui.Field<ComboBox>(f, "cboTextColor").SelectedItem = "Red";
					Assert.True(Ui.Field<Button>(f, "cmdOk").Enabled);
					Ui.Click(f, "cmdOk");
				});
				Menu(fm, "mnuEditText");

				Assert.True(opened);
				Assert.Equal("Hello album", frame.SourceText);
				Assert.Equal("Times New Roman", frame.TextFont);
				Assert.True(frame.TextBold);
				Assert.Equal(Color.Red, frame.TextColor);
				// With text in the frame, Remove is enabled, and running it leaves the frame
				// without text.
				Assert.True(Ui.Field<MenuItem>(fm, "mnuRemove").Enabled);

				Menu(fm, "mnuRemove");
				Assert.False(frame.HasSourceText);
			});
		}

		[Fact]
		public void TooWideTextIsWarnedAboutAndCannotBeAccepted()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				AlbumTextFrame(out fm);
				bool opened = false;
				Ui.When<frmTextEdit>(f =>
				{
					opened = true;
					// 400 wide letters cannot fit the frame, so the editor shows its warning and
					// disables OK. The dialog is then cancelled.
					Ui.Field<TextBox>(f, "txtTextData").Text = new string('W', 400);
					Label warning = Ui.Field<Label>(f, "lblTextFitWarning");
					Assert.True(warning.Visible);
					Assert.False(Ui.Field<Button>(f, "cmdOk").Enabled);
					Ui.Click(f, "cmdCancel");
				});
				Menu(fm, "mnuEditText");
				// Checks that the dialog was actually shown, so the assertions inside it did run.
				Assert.True(opened);
			});
		}

		[Fact]
		public void FillColourMenusSetTheirOwnColour()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				Menu(fm, "mnuFillColorBlue");
				Assert.Equal(Color.Blue, frame.FillColor);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuFillColorBlue").Checked);
				Menu(fm, "mnuFillColorLightGray");
				Assert.Equal(Color.LightGray, frame.FillColor);
				Menu(fm, "mnuStrokeColorLightGray");
				Assert.Equal(Color.LightGray, frame.StrokeColor);
				// Frame Fill toggles, so the check compares against the value read before the
				// click and holds whatever the starting state is.
				bool fill = frame.Fill;
				Menu(fm, "mnuFrameFill");
				Assert.Equal(!fill, frame.Fill);
			});
		}

		[Fact]
		public void StrokeWidthMenusSetTheWidthAndItsCheck()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				Menu(fm, "mnuStrokeWidth2");
				Assert.Equal(2.0, frame.StrokeWidth);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuStrokeWidth2").Checked);
				Menu(fm, "mnuStrokeWidthHair");
				// Hair width is 0.25. Choosing it must clear the check on the width-2 item, so
				// only one width is checked at a time.
				Assert.Equal(0.25, frame.StrokeWidth);
				Assert.False(Ui.Field<MenuItem>(fm, "mnuStrokeWidth2").Checked);
			});
		}

		[Fact]
		public void ZOrderMenusMoveTheSelectedFrameInExpertMode()
		{
			Ui.Run(() =>
			{
				frmMain fm = NewAlbumAt(2);
				// The z-order menus are tested in expert mode. The finally block restores normal
				// mode even when an assertion fails.
				fm.Doc.ExpertMode = true;
				try
				{
					Page page = fm.BrowseView.SelectPage;
					// A page with a single frame can't show a move, so the test goes one spread
					// further.
					if (page.Frames.Count < 2)
					{
						Ui.Call(fm.Doc, "cmdNext_Click", fm.Doc, EventArgs.Empty);
						page = fm.BrowseView.SelectPage;
					}
					Assert.True(page.Frames.Count > 1);
					// Index 0 is the back-most frame, so Move to Back must be disabled and Move to
					// Front enabled.
					page.SelectedFrameIndex = 0;
					Frame frame = page.SelectedFrame;
					fm.UpdateMenus();
					Assert.True(Ui.Field<MenuItem>(fm, "mnuMoveToFront").Enabled);
					Assert.False(Ui.Field<MenuItem>(fm, "mnuMoveToBack").Enabled);
					Menu(fm, "mnuMoveToFront");
					// With 4 frames, Move to Front takes the selected frame from index 0 to 3, and
					// Move Back One then takes it to 2.
					Assert.Equal(page.Frames.Count - 1, fm.BrowseView.SelectPage.Frames.IndexOf(fm.BrowseView.SelectPage.SelectedFrame));
					Menu(fm, "mnuMoveBackOne");
					Assert.Equal(page.Frames.Count - 2, fm.BrowseView.SelectPage.SelectedFrameIndex);
				}
				finally
				{
					fm.Doc.ExpertMode = false;
				}
			});
		}

		[Fact]
		public void RotateMenusTurnThePhotoByQuarters()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				Menu(fm, "mnuRotateLeft");
				// Rotation counts in quarters modulo 360. Left from 0 gives 270, then two rights
				// go 270, 0, 90.
				Assert.Equal(270, frame.Rotation);
				Menu(fm, "mnuRotateRight");
				Menu(fm, "mnuRotateRight");
				Assert.Equal(90, frame.Rotation);
			});
		}

		[Fact]
		public void ATurnedPhotoKeepsItsCropWhenEdited()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				// turned and fitted: cropped to the frame's shape turned
				Menu(fm, "mnuRotateRight");
				Menu(fm, "mnuFit");
				Rectangle crop = frame.CropRect;
				Assert.True(crop.Width > 0);
				Ui.When<frmEditImage>(f => { Ui.Call(f, "cmdGrayscale_Click", f, EventArgs.Empty); Ui.Click(f, "cmdOk"); });
				Menu(fm, "mnuEditImage");
				// A tolerance of 3 pixels allows for rounding as the crop of the turned photo
				// passes through the editor and back.
				Assert.InRange(frame.CropRect.Width, crop.Width - 3, crop.Width + 3);
				Assert.InRange(frame.CropRect.Height, crop.Height - 3, crop.Height + 3);
			});
		}

		[Fact]
		public void TheFrameRightClickedAfterADialogIsTheOneItsContextMenuTurns()
		{
			Ui.Run(() =>
			{
				frmMain fm = NewAlbumAt(2);
				Page left = null, right = null;
				foreach (Page page in fm.Doc.Pages)
				{
					// Pages 3 and 4 face each other on this spread. Both get the test photo so
					// either could be turned.
					if (page.PageNo == 3) left = page;
					if (page.PageNo == 4) right = page;
				}
				foreach (Page page in new[] { left, right })
					((Frame)page.Frames[0]).FileLocation = ((Frame)page.Frames[0]).MasterFileLocation = TestPhoto();
				// the right page's photo selected and its image editor cancelled
				right.UpdatePageGotFocus();
				right.SelectedFrameIndex = 0;
				bool cancelled = false;
				Ui.When<frmEditImage>(f => { cancelled = true; Ui.Click(f, "cmdCancel"); });
				Menu(fm, "mnuEditImage");
				Assert.True(cancelled);

				// a right-click on the left page's photo, then Rotate right of its context menu
				Page spread = left.GetAsSpreadPage();
				Frame frame = (Frame)spread.Frames[0];
				// The click lands in the middle of the frame's on-screen box, found from pbLeft,
				// pbTop, pbWidth and pbHeight.
				Ui.Call(spread, "Page_MouseDown", spread, new MouseEventArgs(MouseButtons.Right, 1, frame.pbLeft + frame.pbWidth / 2, frame.pbTop + frame.pbHeight / 2, 0));
				Ui.Field<MenuItem>(spread, "mnuRotateRight").PerformClick();
				Assert.Equal(90, ((Frame)left.Frames[0]).Rotation);
				// Only the left photo turns by a quarter. The right one, last used by the dialog,
				// stays at 0.
				Assert.Equal(0, ((Frame)right.Frames[0]).Rotation);
			});
		}

		[Fact]
		public void AlignMenusSetTheAlignmentAndTheChecksFollow()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				Menu(fm, "mnuLeft");
				Assert.Equal(Frame.HorizontalAlignmentIndex.Left, frame.HAlign);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuLeft").Checked);
				// The chosen alignment item is checked and disabled, so it cannot be chosen again.
				Assert.False(Ui.Field<MenuItem>(fm, "mnuLeft").Enabled);
				Menu(fm, "mnuBottom");
				Assert.Equal(Frame.VerticalAlignmentIndex.Bottom, frame.VAlign);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuBottom").Checked);
			});
		}

		[Fact]
		public void BorderMenusSetTheBorderAndTheChecksFollow()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				DesignTests.AnswerMessageBox("No");
				Menu(fm, "mnuBorderEdge");
				// The edge border sets border and edge with width 2. The small border sets width
				// 0.5, turns the edge off, and moves the check.
				Assert.True(frame.ShowPictureBorder && frame.ShowPictureEdge);
				Assert.Equal(2.0, frame.PictureBorderWidth);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuBorderEdge").Checked);
				DesignTests.AnswerMessageBox("No");
				Menu(fm, "mnuBorderSmall");
				Assert.Equal(0.5, frame.PictureBorderWidth);
				Assert.False(frame.ShowPictureEdge);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuBorderSmall").Checked);
				Assert.False(Ui.Field<MenuItem>(fm, "mnuBorderEdge").Checked);
			});
		}

		[Fact]
		public void ExpertModeKeysEditCropInAndOutAndDeleteTheFrame()
		{
			Ui.Run(() =>
			{
				frmMain fm;
				Frame frame = AlbumPhotoFrame(out fm);
				fm.Doc.ExpertMode = true;
				try
				{
					Page page = fm.BrowseView.SelectPage.GetAsSpreadPage();
					// OnKeyDown is protected on Control, so it is invoked through reflection to
					// press keys on the spread page.
					MethodInfo key = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
					frame = page.SelectedFrame;
					// Enter opens the image editor, whose OK sets the crop that + and - work on
					bool opened = false;
					Ui.When<frmEditImage>(f => { opened = true; Ui.Click(f, "cmdOk"); });
					key.Invoke(page, new object[] { new KeyEventArgs(Keys.Enter) });
					Assert.True(opened);
					Rectangle crop = frame.CropRect;
					key.Invoke(page, new object[] { new KeyEventArgs(Keys.Add) });
					// Plus must shrink the crop width, and minus must bring it back to exactly the
					// earlier width.
					Assert.True(frame.CropRect.Width < crop.Width, "+ " + crop + " -> " + frame.CropRect);
					key.Invoke(page, new object[] { new KeyEventArgs(Keys.Subtract) });
					Assert.Equal(crop.Width, frame.CropRect.Width);
					int frames = page.Frames.Count;
					key.Invoke(page, new object[] { new KeyEventArgs(Keys.Delete) });
					Ui.Pump(100);
					// Delete counts as done if the frame count drops, the frame leaves the page,
					// or the frame loses its photo. The message gives the state needed when none
					// of these holds.
					Assert.True(page.Frames.Count < frames || !page.Frames.Contains(frame) || !frame.HasFileLocation, "Delete left " + page.Frames.Count + " frames, in edit mode " + page.InFrameEditMode + ", moveable " + frame.Moveable);
				}
				finally
				{
					fm.Doc.ExpertMode = false;
				}
			});
		}

		[Fact]
		public void DraggingAFramesInnerEdgePastTheSpineSplitsItAcrossTheSpread()
		{
			Ui.Run(() =>
			{
				frmMain fm = NewAlbumAt(2);
				fm.Doc.ExpertMode = true;
				try
				{
					// the right page of the spread (its top-left frame touches the spine), through the mouse as a user drags
					Page page = fm.BrowseView.SelectPage.GetAsSpreadPage();
					// A right page has an even PageNo, so its left edge lies at the spine.
					Assert.True(page.PageNo % 2 == 0, "page " + page.PageNo + " is not a right page");
					page.SelectedFrameIndex = 0;
					Frame frame = (Frame)page.Frames[0];
					// The grab point is 2 pixels inside the frame's left edge at half its height.
					// Moving left in steps of 10 up to 80 pixels drags that edge across the spine.
					int x = frame.pbLeft + 2, y = frame.pbTop + frame.pbHeight / 2;
					Ui.Call(page, "Page_MouseDown", page, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
					for (int dx = 10; dx <= 80; dx += 10)
						Ui.Call(page, "Page_MouseMove", page, new MouseEventArgs(MouseButtons.Left, 0, x - dx, y, 0));
					Ui.Call(page, "Page_MouseUp", page, new MouseEventArgs(MouseButtons.Left, 1, x - 80, y, 0));
					Ui.Pump(100);
					Assert.True(frame.IsSplit, "not split: " + frame.FrameRect);
					// A split frame has two halves, each on a different page of the spread.
					Assert.NotSame(frame.LeftHalf.Parent, frame.RightHalf.Parent);
				}
				finally
				{
					fm.Doc.ExpertMode = false;
				}
			});
		}

		// BitmapFilter: a 3x3 bitmap all (100,150,200) except the centre (200,100,50) and (0,0) (10,20,30)

		static Bitmap Sample()
		{
			// 24-bit RGB, so the filters see no alpha channel.
			Bitmap b = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
			for (int y = 0; y < 3; y++)
				for (int x = 0; x < 3; x++)
					b.SetPixel(x, y, Color.FromArgb(100, 150, 200));
			b.SetPixel(1, 1, Color.FromArgb(200, 100, 50));
			b.SetPixel(0, 0, Color.FromArgb(10, 20, 30));
			return b;
		}

		static void AssertPixel(Bitmap b, int x, int y, int r, int g, int bl)
		{
			Color c = b.GetPixel(x, y);
			// Alpha is dropped from the read colour, so only red, green and blue are compared.
			Assert.Equal(Color.FromArgb(r, g, bl).ToArgb(), Color.FromArgb(c.R, c.G, c.B).ToArgb());
		}

		static void AssertUnchanged(Action<Bitmap> filter)
		{
			// A second fresh Sample is the reference, so any change the filter makes to any pixel
			// shows.
			using (Bitmap b = Sample())
			using (Bitmap original = Sample())
			{
				filter(b);
				for (int y = 0; y < 3; y++)
					for (int x = 0; x < 3; x++)
						Assert.Equal(original.GetPixel(x, y).ToArgb(), b.GetPixel(x, y).ToArgb());
			}
		}

		/// <summary>
		/// The caller owns and disposes the returned bitmap, as the using statements in the tests
		/// do.
		/// </summary>
		static Bitmap Filtered(Action<Bitmap> filter)
		{
			Bitmap b = Sample();
			filter(b);
			return b;
		}

		[Fact]
		public void ChannelMapFiltersShiftTheChannelsAndLeaveThemAtNeutral()
		{
			// Pixel (2,2) has the base colour 100,150,200. Brightness 50 gives 150,200,250.
			// Contrast -100 flattens it to 128. Color adds 10, -20 and 60, so blue 260 is clamped
			// to 255.
			using (Bitmap b = Filtered(x => BitmapFilter.Brightness(x, 50))) AssertPixel(b, 2, 2, 150, 200, 250);
			using (Bitmap b = Filtered(x => BitmapFilter.Contrast(x, -100))) AssertPixel(b, 2, 2, 128, 128, 128);
			// The expected values equal 255*(v/255)^(1/g), rounded: red 100 with g 2 gives 159.7,
			// so 160; blue 200 with g 0.5 gives 156.9, so 157; green with g 1 stays 150.
			using (Bitmap b = Filtered(x => BitmapFilter.Gamma(x, 2, 1, 0.5))) AssertPixel(b, 2, 2, 160, 150, 157);
			using (Bitmap b = Filtered(x => BitmapFilter.Color(x, 10, -20, 60))) AssertPixel(b, 2, 2, 110, 130, 255);
			// Zero shifts and gammas of 1 are asserted to leave every pixel as it was.
			AssertUnchanged(x => BitmapFilter.Brightness(x, 0));
			AssertUnchanged(x => BitmapFilter.Contrast(x, 0));
			AssertUnchanged(x => BitmapFilter.Gamma(x, 1, 1, 1));
			AssertUnchanged(x => BitmapFilter.Color(x, 0, 0, 0));
		}

		[Fact]
		public void ConvolutionFiltersWeighTheNeighboursAndLeaveThemAtNeutral()
		{
			// Pixel (1,1) is the centre, the only point whose 3x3 neighbourhood holds the centre
			// colour, the corner colour and the base colour.
			using (Bitmap b = Filtered(x => BitmapFilter.Sharpen(x, 20))) AssertPixel(b, 1, 1, 255, 0, 0);
			using (Bitmap b = Filtered(x => BitmapFilter.Smooth(x, 20))) AssertPixel(b, 1, 1, 101, 130, 164);
			using (Bitmap b = Filtered(x => BitmapFilter.GaussianBlur(x, 20))) AssertPixel(b, 1, 1, 119, 129, 152);
			// These weights are asserted to leave every pixel of the sample unchanged.
			AssertUnchanged(x => BitmapFilter.Sharpen(x, 11));
			AssertUnchanged(x => BitmapFilter.Smooth(x, 1));
			AssertUnchanged(x => BitmapFilter.GaussianBlur(x, 4));
		}

		[Fact]
		public void PixelFiltersMirrorGreyAndTone()
		{
			// A horizontal flip moves the corner pixel at (0,0) to (2,0).
			using (Bitmap b = Filtered(x => BitmapFilter.Flip(x, true, false))) AssertPixel(b, 2, 0, 10, 20, 30);
			// 141 agrees with 0.299*100 + 0.587*150 + 0.114*200 = 140.75, rounded.
			using (Bitmap b = Filtered(x => BitmapFilter.GrayScale(x))) AssertPixel(b, 2, 2, 141, 141, 141);
			// 192, 171 and 134 agree with the usual sepia sums, rounded. For red, 0.393*100 +
			// 0.769*150 + 0.189*200 = 192.45.
			using (Bitmap b = Filtered(x => BitmapFilter.Sepia(x))) AssertPixel(b, 2, 2, 192, 171, 134);
		}

		[Fact]
		public void RedEyeRemovalDarkensRedPupilsOnly()
		{
			using (Bitmap b = new Bitmap(2, 1, PixelFormat.Format24bppRgb))
			{
				b.SetPixel(0, 0, Color.FromArgb(200, 40, 40));
				b.SetPixel(1, 0, Color.FromArgb(220, 170, 140));
				BitmapFilter.RedEyeRemove(b);
				// The strongly red pixel has red brought down close to its green and blue. The
				// skin-toned pixel, whose red does not stand out as much, is left as it was.
				AssertPixel(b, 0, 0, 43, 40, 40);
				AssertPixel(b, 1, 0, 220, 170, 140);
			}
		}
	}
}
