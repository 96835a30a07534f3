using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// Putting photos on the pages: the My Photos view (thumbnails dragged or double-clicked onto a frame),
	/// files dropped from outside the program, and Edit > Auto-fill.
	/// </summary>
	public class PhotoTests
	{
		/// <summary>A new, empty folder for the photos of a test.</summary>
		static string NewFolder(string name)
		{
			// Fixed name per test, emptied first, so photos left by an earlier run never show
			// among the thumbnails.
			string folder = Path.Combine(Path.GetTempPath(), "mimevia-photos-" + name);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>A JPEG photo of the given size.</summary>
		internal static string MakePhoto(string folder, string name, int width, int height)
		{
			string path = Path.Combine(folder, name);
			using (Bitmap bmp = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.SteelBlue);
				bmp.Save(path, ImageFormat.Jpeg);
			}
			return path;
		}

		/// <summary>The page shown in the main view for album page n (browse page PageNo n + 1), selected as a click in the browse strip does.</summary>
		internal static Page ShowPage(frmMain fm, int n)
		{
			foreach (Page page in fm.Doc.Pages)
			{
				if (page.PageNo == n + 1)
				{
					page.UpdatePageGotFocus();
					Ui.Call(page, "ComposeSpread");
					Ui.Pump(300);
					return page.GetAsSpreadPage();
				}
			}
			throw new InvalidOperationException("no page " + n);
		}

		/// <summary>Closes the popups placing a photo may show (expert-mode tip, photo-quality warning).</summary>
		internal static void AnswerPopups()
		{
			Ui.When<frmNoBorder>(f => f.Close());
			Ui.When<frmPictureMessage>(f => Ui.Click(f, "cmdOk"));
		}

		/// <summary>Drags data over the middle of a frame of a page and drops it, as the mouse does; the drag's effect.</summary>
		internal static DragDropEffects Drop(Page page, Frame frame, IDataObject data)
		{
			// The frame's centre is in page coordinates; DragEventArgs carries screen coordinates,
			// as a real drag does.
			Point pt = page.PointToScreen(new Point(frame.pbLeft + frame.pbWidth / 2, frame.pbTop + frame.pbHeight / 2));
			DragEventArgs e = new DragEventArgs(data, 0, pt.X, pt.Y, DragDropEffects.All, DragDropEffects.None);
			Ui.Call(page, "Page_DragEnter", page, e);
			// As with the mouse, Page_Drop runs only when Page_DragEnter accepted the data;
			// refused data returns None.
			if (e.Effect != DragDropEffects.None)
				Ui.Call(page, "Page_Drop", page, e);
			Ui.Pump(200);
			return e.Effect;
		}

		/// <summary>Shows the folder's photos in My Photos, as choosing the folder in its tree does.</summary>
		static ListView ShowFolder(frmMain fm, string folder)
		{
			Ui.Call(fm.ExplorerView, "tvwExplorer_ExpTreeNodeSelected", folder, new ExpTreeLib.CShItem(folder));
			Ui.Pump(300);
			return Ui.Field<ListView>(fm.ExplorerView, "mThumbView");
		}

		/// <summary>Answers the next message box with its first button and tells whether one was shown.</summary>
		static Func<bool> AnswerMessageBox()
		{
			bool shown = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			// Runs inside the modal loop of the message box, which blocks the caller until it
			// closes.
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.GetType().Name == "MessageBoxForm" && form.Visible)
					{
						timer.Stop();
						shown = true;
						form.Close();
						return;
					}
				}
			};
			timer.Start();
			// Stopping here means a box that never appeared leaves no timer to close a later one.
			return () => { timer.Stop(); return shown; };
		}

		/// <summary>Answers the next folder dialog with OK (its folder preset in SelectedPath).</summary>
		static void AnswerFolderDialog()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					// Visible and AcceptButton set: a dialog still being built is not yet clicked.
					if (form.GetType().Name == "DialogForm" && form.Visible && form.AcceptButton != null)
					{
						timer.Stop();
						form.AcceptButton.PerformClick();
						return;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void DraggingAThumbnailOntoAFrameSetsItsFilesAndCentreCrop()
		{
			Ui.Run(() =>
			{
				Ui.Pump(300); // the assistant of the last test done with its page
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = ShowPage(fm, 1);
				Frame frame = (Frame)page.Frames[0];
				string folder = NewFolder("drag");
				// a little taller than the frame: centre-cropped top and bottom, no crop dialog
				string photo = MakePhoto(folder, "a.jpg", 1000, (int)(1000 * (frame.FrameAspect + 0.1)));
				// Not a photo, so My Photos must leave it out; Assert.Single checks that.
				File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a photo");

				ListView thumbs = ShowFolder(fm, folder);
				Assert.Single(thumbs.Items);
				// Registered before the drop, since the popups are modal and the drop returns only
				// once they close.
				AnswerPopups();
				Assert.Equal(DragDropEffects.Move, Drop(page, frame, new DataObject(thumbs.Items[0])));

				Frame placed = (Frame)page.GetAsBrowsePage().Frames[0];
				Assert.Equal(photo, placed.FileLocation);
				Assert.Equal(photo, placed.MasterFileLocation);
				Rectangle crop = placed.CropRect;
				Assert.Equal(1000, crop.Width);
				Assert.Equal((int)(1000 * placed.FrameAspect), crop.Height);
				Assert.Equal(0, crop.Left);
				int top = ((int)(1000 * (frame.FrameAspect + 0.1)) - crop.Height) / 2;
				// One pixel either way for rounding of the aspect.
				Assert.InRange(crop.Top, top - 1, top + 1);
				// The thumbnail of a placed photo turns red.
				Assert.Equal(Color.Red, thumbs.Items[0].ForeColor);
			});
		}

		[Fact]
		public void FittingAPhotoTurnedAQuarterCropsItToTheFrameTurned()
		{
			Ui.Run(() =>
			{
				Ui.Pump(300); // the assistant of the last test done with its page
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = ShowPage(fm, 1);
				Frame frame = (Frame)page.Frames[0];
				string folder = NewFolder("turned");
				// The photo matches the frame, so only the quarter turn makes it need a crop.
				MakePhoto(folder, "a.jpg", 900, (int)(900 * frame.FrameAspect));
				ListView thumbs = ShowFolder(fm, folder);
				AnswerPopups();
				Drop(page, frame, new DataObject(thumbs.Items[0]));

				Frame placed = (Frame)page.GetAsBrowsePage().Frames[0];
				page.mnuRotateRight_Click(page, EventArgs.Empty);
				page.mnuFitFrame_Click(page, EventArgs.Empty);
				// The crop is recomputed for the turned photo; the assert below expects FitFrame
				// set after both calls.
				page.mnuFitFrame_Click(page, EventArgs.Empty);
				Assert.Equal(90, placed.Rotation);
				Assert.True(placed.FitFrame);
				// the crop is of the photo as stored: the frame's aspect across it
				Assert.InRange((double)placed.CropRect.Width / placed.CropRect.Height, placed.FrameAspect - 0.01, placed.FrameAspect + 0.01);
			});
		}

		[Fact]
		public void DoubleClickingAThumbnailPlacesItInTheSelectedFrame()
		{
			Ui.Run(() =>
			{
				Ui.Pump(300); // the assistant of the last test done with its page
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = ShowPage(fm, 2);
				Frame frame = (Frame)page.Frames[1];
				string folder = NewFolder("doubleclick");
				// Written before a.jpg, yet listed after it: the list is in name order.
				MakePhoto(folder, "b.jpg", 600, (int)(600 * frame.FrameAspect));
				string photo = MakePhoto(folder, "a.jpg", 600, (int)(600 * frame.FrameAspect));

				ListView thumbs = ShowFolder(fm, folder);
				Assert.Equal("a.jpg", thumbs.Items[0].Text);
				// The double-click fills the selected frame, here the second; the first must stay
				// empty.
				page.GetAsBrowsePage().SelectedFrameIndex = 1;
				thumbs.Items[0].Selected = true;
				AnswerPopups();
				Ui.Call(fm.ExplorerView, "lvwImage_DoubleClick", thumbs, EventArgs.Empty);

				Frame placed = (Frame)page.GetAsBrowsePage().Frames[1];
				Assert.Equal(photo, placed.FileLocation);
				Assert.Equal(photo, placed.MasterFileLocation);
				Assert.True(placed.FitFrame);
				Assert.False(((Frame)page.GetAsBrowsePage().Frames[0]).HasFileLocation);
			});
		}

		[Fact]
		public void APhotoFileDroppedFromOutsideIsPlacedAndAnotherFileRefused()
		{
			Ui.Run(() =>
			{
				Ui.Pump(300); // the assistant of the last test done with its page
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = ShowPage(fm, 1);
				Frame frame = (Frame)page.Frames[0];
				string folder = NewFolder("filedrop");
				string text = Path.Combine(folder, "notes.txt");
				File.WriteAllText(text, "not a photo");
				// Upper-case, four-letter extension: still taken as a photo.
				string photo = MakePhoto(folder, "c.JPEG", 800, (int)(800 * frame.FrameAspect));

				DataObject textDrop = new DataObject(DataFormats.FileDrop, new string[] { text });
				// The text file is refused at DragEnter, so nothing is dropped.
				Assert.Equal(DragDropEffects.None, Drop(page, frame, textDrop));
				Assert.False(((Frame)page.GetAsBrowsePage().Frames[0]).HasFileLocation);

				AnswerPopups();
				DataObject photoDrop = new DataObject(DataFormats.FileDrop, new string[] { photo });
				Assert.Equal(DragDropEffects.Move, Drop(page, frame, photoDrop));
				Frame placed = (Frame)page.GetAsBrowsePage().Frames[0];
				Assert.Equal(photo, placed.FileLocation);
				Assert.Equal(photo, placed.MasterFileLocation);
			});
		}

		[Fact]
		public void APhotoFarFromTheFramesAspectOffersTheCropDialog()
		{
			Ui.Run(() =>
			{
				Ui.Pump(300); // the assistant of the last test done with its page
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Page page = ShowPage(fm, 1);
				Frame frame = (Frame)page.Frames[0];
				string folder = NewFolder("aspect");
				// Half the frame's aspect: with 0.75 the photo is 1200 x 450, far enough off to
				// offer the crop dialog.
				MakePhoto(folder, "wide.jpg", 1200, (int)(1200 * frame.FrameAspect / 2));

				ListView thumbs = ShowFolder(fm, folder);
				bool offered = false;
				// The crop dialog's OK still places the photo.
				Ui.When<frmEditImage>(f => { offered = true; Ui.Click(f, "cmdOk"); });
				AnswerPopups();
				Drop(page, frame, new DataObject(thumbs.Items[0]));
				Assert.True(offered);
				Assert.True(((Frame)page.GetAsBrowsePage().Frames[0]).HasFileLocation);
			});
		}

		[Fact]
		public void AutoFillOfAnAlbumOfMoreThanAHundredPagesOffersThemAll()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(select =>
				{
					Ui.Click(select, "optMedium");
					Ui.Click(select, "cmdNext");
					Ui.Click(select, "opt120");
					Ui.Click(select, "cmdNext");
					Ui.Click(select, "cmdOk");
				});
				decimal last = 0;
				Ui.When<frmPictureMessage>(f => Ui.Click(f, "cmdOk"));
				Ui.When<frmAutoFill>(f =>
				{
					// Read as the dialog opens: the To page it proposes by default.
					last = Ui.Field<NumericUpDown>(f, "ToUpDown").Value;
					Ui.Click(f, "cmdCancel");
				});
				Ui.Call(fm, "mnuAutoFill_Click", fm, EventArgs.Empty);
				Assert.True(last > 100);
				// To counts units, not pages: e.g. PageCount 240 with PagesPerUnit 2 gives 120.
				Assert.Equal(fm.Doc.PageCount / fm.Doc.PagesPerUnit, (int)last);
			});
		}

		[Fact]
		public void AutoFillOfTwoPagesFillsTheirFramesWithTheFoldersPhotosInOrder()
		{
			Ui.Run(() =>
			{
				Ui.Pump(300); // the assistant of the last test done with its page
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				string folder = NewFolder("autofill");
				// written out of name order: auto-fill takes them in name order
				string c = MakePhoto(folder, "c.jpg", 640, 480);
				string a = MakePhoto(folder, "a.jpg", 640, 480);
				string b = MakePhoto(folder, "b.jpg", 640, 480);

				int chosen = 0;
				Ui.When<frmPictureMessage>(f => Ui.Click(f, "cmdOk"));
				Ui.When<frmAutoFill>(f =>
				{
					// Album pages 1 and 2 are the pages with PageNo 2 and 3 below.
					Ui.Field<NumericUpDown>(f, "FromUpDown").Value = 1;
					Ui.Field<NumericUpDown>(f, "ToUpDown").Value = 2;
					Ui.Click(f, "cmdNext");
					// Preset before the dialog opens, so its OK picks this folder.
					Ui.Field<FolderBrowserDialog>(f, "folderBrowser").SelectedPath = folder;
					// Registered before cmdBrowse, whose click blocks in the folder dialog until
					// it is answered.
					AnswerFolderDialog();
					Ui.Click(f, "cmdBrowse");
					Ui.Click(f, "cmdAddAll");
					chosen = Ui.Field<ListView>(f, "lvwTo").Items.Count;
					Ui.Click(f, "cmdAutoFill");
				});
				// Started before the menu call: the message box is shown within it.
				Func<bool> checkCrops = AnswerMessageBox();
				Ui.Call(fm, "mnuAutoFill_Click", fm, EventArgs.Empty);
				Assert.Equal(3, chosen);
				Assert.True(checkCrops());

				// Relies on PageNo 2 and 3 holding exactly three picture frames between them; a
				// fourth would overflow the array.
				string[] filled = new string[3];
				int n = 0;
				foreach (Page page in fm.Doc.Pages)
				{
					if (page.PageNo == 2 || page.PageNo == 3)
					{
						foreach (Frame frame in page.Frames)
						{
							if (frame.IsPicture)
								filled[n++] = frame.FileLocation;
						}
					}
				}
				Assert.Equal(new string[] { a, b, c }, filled);
			});
		}
	}
}
