/*
 * Checks that an album written by Save or Save As, or picked through File > Open, comes back with
 * the same content. Each test builds a new medium album through Program.NewDocument, edits it,
 * saves it, then reopens it with Open, which goes through the same startup-argument route the
 * program uses. Describe reduces each frame to one string, so a single equality check covers every
 * kept property. WhenFileDialog and TypeFileName answer the file dialog before the menu handler
 * opens it. Open, WhenFileDialog and TypeFileName are internal because PagesTests reuses Open.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>Save, Save As and Open of an album (.abm): what is saved comes back when opened.</summary>
	public class AlbumTests
	{
		/// <summary>
		/// Gives each test its own new folder under the temp path, so files from other tests or
		/// runs can never collide with its album.abm or photo.jpg.
		/// </summary>
		static string TempFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "mimevia-album-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Writes a small 120x80 JPEG with an ellipse on a plain ground, so frames have a real
		/// photo file to point at and save.
		/// </summary>
		static string WritePhoto(string folder)
		{
			string path = Path.Combine(folder, "photo.jpg");
			using (Bitmap bmp = new Bitmap(120, 80))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.SteelBlue);
					g.FillEllipse(Brushes.Orange, 20, 10, 60, 50);
				}
				bmp.Save(path, ImageFormat.Jpeg);
			}
			return path;
		}

		/// <summary>Opens the .abm as the program does with it as its first argument (LoadFromAssociation).</summary>
		internal static void Open(frmMain fm, string path)
		{
			// NeedsSaving is cleared before the load replaces fm.Doc. StartupAlbum is a non-public
			// instance property, so it is set through reflection before LoadFromAssociation reads
			// it.
			fm.Doc.NeedsSaving = false;
			typeof(frmMain).GetProperty("StartupAlbum", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fm, path, null);
			Ui.Call(fm, "LoadFromAssociation");
			Ui.Pump(300);
		}

		/// <summary>What the album keeps of a frame: its kind, geometry and look, then its photo or its text.</summary>
		static string Describe(Frame f)
		{
			// Fields are joined with "|" in a fixed order. Two frames match only when every listed
			// value prints the same, colours compared by Name. The flags IsPicture and FrameRect
			// come first, then the kind-specific part.
			string common = string.Join("|", new object[] { f.IsPicture, f.FrameRect, f.BuiltInCrop, f.Fill, f.FillColor.Name, f.Stroke, f.StrokeWidth, f.StrokeColor.Name, f.Editable, f.Moveable });
			// A text frame adds only its text and font settings. The photo fields below would add
			// nothing for it.
			if (f.IsText)
				return common + "|" + string.Join("|", new object[] { f.SourceText, f.HAlign, f.TextFont, f.TextSize, f.TextLead, f.TextColor.Name, f.TextBold, f.TextItalic, f.TextEncoding });
			return common + "|" + string.Join("|", new object[] {
				f.MasterFileLocation, f.FileLocation, f.CropRect, f.Rotation, f.FitFrame, f.HAlign, f.VAlign,
				f.ShowPictureBorder, f.ShowPictureEdge, f.PictureBorderWidth, f.PictureBorderColor.Name,
				f.ImageResolution, f.SubsampleRate, f.JPEGQuality, f.RenderingIntent, f.EnhanceImage });
		}

		[Fact]
		public void SavedAlbumOpensTheSame()
		{
			// Every step below runs inside Ui.Run, as do all tests in this class.
			Ui.Run(() =>
			{
				string folder = TempFolder();
				string photo = WritePhoto(folder);
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				frmSpread doc = fm.Doc;
				Page page = doc.Pages[1] as Page;
				// a layout with a photo and a text frame on the first page, a cover dropped from the Covers view
				Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
				Assert.True(page.PlaceALayout(104));
				Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
				Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
				Ui.Call(fm.BrowseView.CoverPage, "Page_Drop", fm.BrowseView.CoverPage, new DragEventArgs(new DataObject(new CoverItem("Leather Black", "covers/LeatherBlack.jpg", "Case", "Leather Black")), 0, -9999, -9999, DragDropEffects.Move, DragDropEffects.Move));
				Ui.Pump(300);
				// The test treats the layout's first frame as the photo frame and its last as the
				// text frame. The properties set on each are read back through Describe after
				// reopening.
				Frame picture = page.Frames[0] as Frame;
				Frame text = page.Frames[page.Frames.Count - 1] as Frame;
				picture.MasterFileLocation = photo;
				picture.FileLocation = photo;
				picture.CropRect = new Rectangle(10, 5, 90, 60);
				picture.Rotation = 90;
				picture.ShowPictureBorder = true;
				picture.PictureBorderWidth = 2.0;
				picture.PictureBorderColor = Color.Navy;
				picture.HAlign = Frame.HorizontalAlignmentIndex.Left;
				picture.VAlign = Frame.VerticalAlignmentIndex.Bottom;
				picture.BuiltInCrop = BuiltInCropIndex.RoundedCorners;
				picture.ImageResolution = Frame.ImageResolutionIndex.Professional;
				picture.JPEGQuality = 70;
				picture.RenderingIntent = Frame.RenderingIntentIndex.Saturation;
				picture.EnhanceImage = Frame.ImageEnhanceIndex.NotEnhanced;
				text.SourceText = "Summer\r\nat the sea";
				text.TextFont = "Times New Roman";
				text.TextSize = 18.5f;
				text.TextColor = Color.Navy;
				text.TextBold = true;
				text.TextEncoding = 238;
				text.HAlign = Frame.HorizontalAlignmentIndex.Right;
				page.BackgroundColor = Color.Khaki.ToArgb();
				doc.CoverFoil = CoverFoilIndex.Silver;
				doc.CoverCorners = CoverCornersIndex.RoundGold;
				doc.CoverLine1 = "Holidays";
				doc.CoverLine1Encoding = 238;
				doc.CoverLine2 = "2026";
				doc.SpineLine = "Sea";
				// The snapshot of every frame is taken before saving, so it records the values set
				// above and not whatever the load yields.
				string[] before = new string[page.Frames.Count];
				for (int i = 0; i < before.Length; i++)
					before[i] = Describe(page.Frames[i] as Frame);
				// Cover fields, page background, layout and page count are held as one string,
				// compared in one assertion after reopening.
				string cover = string.Join("|", new object[] { doc.CoverBinding, doc.CoverFoil, doc.CoverCorners, doc.CoverLine1, doc.CoverLine1Encoding, doc.CoverLine2, doc.SpineLine, page.BackgroundColor, page.LayoutID, doc.Pages.Count });

				// File > Save to a name already chosen, then the .abm opened as the program's first argument
				doc.FilePath = Path.Combine(folder, "album.abm");
				// FilePath is already set, so mnuSave_Click writes straight to that path.
				Ui.Call(fm, "mnuSave_Click", fm, EventArgs.Empty);
				Open(fm, Path.Combine(folder, "album.abm"));

				// fm.Doc and its pages are read again because opening an album puts a new document
				// in fm.Doc, so the old references would still show the saved state.
				doc = fm.Doc;
				page = doc.Pages[1] as Page;
				Assert.Equal(cover, string.Join("|", new object[] { doc.CoverBinding, doc.CoverFoil, doc.CoverCorners, doc.CoverLine1, doc.CoverLine1Encoding, doc.CoverLine2, doc.SpineLine, page.BackgroundColor, page.LayoutID, doc.Pages.Count }));
				// Frame count is checked first, so the loop below can index the reopened frames in
				// the order of the snapshot.
				Assert.Equal(before.Length, page.Frames.Count);
				for (int i = 0; i < before.Length; i++)
					Assert.Equal(before[i], Describe(page.Frames[i] as Frame));
			});
		}

		/// <summary>Answers Mono's file dialog (the form a SaveFileDialog or OpenFileDialog shows) once.</summary>
		internal static void WhenFileDialog(Action<Form> act)
		{
			// DialogForm is a non-public nested type of CommonDialog. WhenForm<T> needs it as a
			// compile-time type argument, so the generic method is built with MakeGenericMethod
			// and invoked.
			Type dialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
			typeof(AlbumTests).GetMethod("WhenForm", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(dialogForm).Invoke(null, new object[] { act });
		}

		/// <summary>Types a file name in Mono's file dialog and presses its Open/Save button.</summary>
		internal static void TypeFileName(Control dialog, string fileName)
		{
			// Walks the whole control tree depth first. Every editable drop-down combo box found
			// at any depth gets the file name.
			foreach (Control control in dialog.Controls)
			{
				if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
					control.Text = fileName;
				TypeFileName(control, fileName);
			}
			// Only the top call, made with the dialog form, presses AcceptButton. The recursive
			// calls on child controls are not forms, so the button is pressed once.
			if (dialog is Form)
				((Form)dialog).AcceptButton.PerformClick();
		}

		static void WhenForm<T>(Action<Form> act) where T : Form
		{
			Ui.When<T>(f => act(f));
		}

		[Fact]
		public void SaveWithTheFileDialogCancelledAnswersFalse()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				// With no path set, Save has to ask for a name through the dialog. Cancelling it
				// must return false and leave FilePath null.
				fm.Doc.FilePath = null;
				WhenFileDialog(f => f.CancelButton.PerformClick());
				Assert.False(fm.Doc.Save());
				Assert.Null(fm.Doc.FilePath);
			});
		}

		[Fact]
		public void FileOpenLoadsTheAlbumChosenInTheFileDialogAndRefusesAFileThatIsNoAlbum()
		{
			Ui.Run(() =>
			{
				string path = Path.Combine(TempFolder(), "open.abm");
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				frmSpread saved = fm.Doc;
				saved.FilePath = path;
				Assert.True(saved.Save());

				// not XML: the bad-version message, then the start dialog, cancelled, leave the album open
				string broken = Path.Combine(Path.GetDirectoryName(path), "broken.abm");
				// A file with the .abm extension but no XML content, so opening it takes the
				// refusal path.
				File.WriteAllText(broken, "no album");
				WhenFileDialog(f => TypeFileName(f, broken));
				Ui.When<frmDialog>(dialog => Ui.Click(dialog, "cmdExit"));
				// The timer answers the message box with OK until it is stopped right after the
				// menu handler returns.
				System.Windows.Forms.Timer answers = PagesTests.Answer("OK");
				Ui.Call(fm, "mnuOpen_Click", fm, EventArgs.Empty);
				answers.Stop();
				// The refused file must leave the same document object in place.
				Assert.Same(saved, fm.Doc);

				WhenFileDialog(f => TypeFileName(f, path));
				Ui.Call(fm, "mnuOpen_Click", fm, EventArgs.Empty);
				// A real album replaces the document, and the new one carries the chosen path.
				Assert.NotSame(saved, fm.Doc);
				Assert.Equal(path, fm.Doc.FilePath);
			});
		}

		[Fact]
		public void SaveAsWritesTheAlbumUnderTheNameGivenWithTheAbmExtension()
		{
			Ui.Run(() =>
			{
				string folder = TempFolder();
				string first = Path.Combine(folder, "first.abm");
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				fm.Doc.FilePath = first;
				Assert.True(fm.Doc.Save());
				// The name is typed without an extension, for example folder/copy, so the
				// assertion shows Save As appends .abm to give folder/copy.abm.
				WhenFileDialog(f => TypeFileName(f, Path.Combine(folder, "copy")));
				Ui.Call(fm, "mnuSaveAs_Click", fm, EventArgs.Empty);
				Assert.Equal(Path.Combine(folder, "copy.abm"), fm.Doc.FilePath);
				// Save As must leave the earlier file on disk.
				Assert.True(File.Exists(first));
				Open(fm, Path.Combine(folder, "copy.abm"));
				Assert.Equal(Path.Combine(folder, "copy.abm"), fm.Doc.FilePath);
			});
		}

		[Fact]
		public void APhotoDroppedOnAnOpenedAlbumEnablesSaveWhichWritesIt()
		{
			Ui.Run(() =>
			{
				string folder = TempFolder();
				string path = Path.Combine(folder, "opened.abm");
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				fm.Doc.FilePath = path;
				Assert.True(fm.Doc.Save());
				// The album is reopened first, so the photo lands on a loaded document rather than
				// a new one.
				Open(fm, path);
				Page page = PhotoTests.ShowPage(fm, 1);
				Frame frame = (Frame)page.Frames[0];
				string photo = PhotoTests.MakePhoto(folder, "a.jpg", 800, (int)(800 * frame.FrameAspect));
				PhotoTests.AnswerPopups();
				PhotoTests.Drop(page, frame, new DataObject(DataFormats.FileDrop, new string[] { photo }));
				fm.UpdateMenus();
				// Dropping a photo must mark the document as changed, which UpdateMenus turns into
				// an enabled Save item.
				Assert.True(Ui.Field<MenuItem>(fm, "mnuSave").Enabled);
				EditTests.Menu(fm, "mnuSave");
				// The saved XML must contain the dropped photo's path, and saving clears
				// NeedsSaving.
				Assert.Contains(photo, File.ReadAllText(path));
				Assert.False(fm.Doc.NeedsSaving);
			});
		}

		[Fact]
		public void OpeningAnAlbumWhosePhotoWasRenamedNamesItInTheMissingFileMessage()
		{
			Ui.Run(() =>
			{
				string folder = TempFolder();
				string photo = WritePhoto(folder);
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Frame frame = (fm.Doc.Pages[1] as Page).Frames[0] as Frame;
				frame.MasterFileLocation = photo;
				frame.FileLocation = photo;
				fm.Doc.FilePath = Path.Combine(folder, "album.abm");
				Assert.True(fm.Doc.Save());
				// The photo is renamed after saving, so the album refers to a path that no longer
				// exists when it is reopened.
				File.Move(photo, Path.Combine(folder, "renamed.jpg"));

				string message = null;
				// The message box text is read from its msgbox_text field before closing it, and
				// must name the old photo path.
				DesignTests.Answer<Form>(f => f.GetType().Name.Contains("MessageBox"), f => { message = Ui.Field<string>(f, "msgbox_text"); f.Close(); });
				Open(fm, Path.Combine(folder, "album.abm"));
				Assert.Contains(photo, message);
				// Cleared so the document is not left with unsaved changes at the end of the test.
				fm.Doc.NeedsSaving = false;
			});
		}

		[Fact]
		public void AnEditedPhotoIsKeptUnderTheAlbumsNameAndOpensAgain()
		{
			Ui.Run(() =>
			{
				string folder = TempFolder();
				string photo = WritePhoto(folder);
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				// the image editor leaves its result in the shoebox as _E_<ticks>.bmp, deleted at the next start unless saved
				string edited = Path.Combine(fm.ShoeBoxPath, "_E_1A2B.bmp");
				using (Image image = Image.FromFile(photo))
					image.Save(edited, ImageFormat.Bmp);
				Frame frame = (fm.Doc.Pages[1] as Page).Frames[0] as Frame;
				frame.MasterFileLocation = photo;
				frame.FileLocation = edited;

				// The album is named after its folder, so the kept copy's name can be predicted.
				string name = Path.GetFileName(folder);
				fm.Doc.FilePath = Path.Combine(folder, name + ".abm");
				Assert.True(fm.Doc.Save());
				// Saving replaces the _E_ prefix with the album name and upper-cases the
				// extension. For example _E_1A2B.bmp in an album named mimevia-album-x becomes
				// mimevia-album-x_1A2B.BMP, and the _E_ file is gone.
				string kept = Path.Combine(fm.ShoeBoxPath, name + "_1A2B.BMP");
				Assert.False(File.Exists(edited));
				Assert.True(File.Exists(kept));

				Open(fm, Path.Combine(folder, name + ".abm"));
				frame = (fm.Doc.Pages[1] as Page).Frames[0] as Frame;
				// After reopening, the frame shows the kept copy while MasterFileLocation still
				// points at the original photo.
				Assert.Equal(kept, frame.FileLocation);
				Assert.Equal(photo, frame.MasterFileLocation);
				fm.Doc.NeedsSaving = false;
				// The kept copy sits in the shoebox and not in the temp folder, so it is removed
				// here.
				File.Delete(kept);
			});
		}
	}
}
