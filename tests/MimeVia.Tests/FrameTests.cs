/*
 * Tests how a frame in a new medium album draws its content and which property changes it accepts.
 * Each test runs inside Ui.Run. Two helpers find an editable picture frame or text frame in the
 * document's pages. The drawing tests set the frame's source (a generated photo or a text), call
 * DrawFrame and inspect the pbImage bitmap. The last test checks how Rotation wraps and what a
 * frame with Editable false does with changes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// The frames of a new album's page: how a photo and a text are drawn, and the rules of their properties.
	/// </summary>
	public class FrameTests
	{
		/// <summary>The first editable frame of the given kind on album page 1.</summary>
		static Frame FirstFrame(frmMain fm, bool picture)
		{
			// Only the page whose PageNo is 2 is searched, and the first editable frame of the
			// requested kind there wins. Null comes back when that page has none or no page has
			// that number.
			foreach (Page page in fm.Doc.Pages)
			{
				if (page.PageNo != 2)
					continue;
				foreach (Frame frame in page.Frames)
				{
					if (frame.Editable && (picture ? frame.IsPicture : frame.IsText))
						return frame;
				}
			}
			return null;
		}

		/// <summary>The album's first text frame, on whichever page holds one.</summary>
		static Frame FirstTextFrame(frmMain fm)
		{
			// Unlike FirstFrame, there is no PageNo filter, so the first match in document order
			// may be on any page.
			foreach (Page page in fm.Doc.Pages)
			{
				foreach (Frame frame in page.Frames)
				{
					if (frame.Editable && frame.IsText)
						return frame;
				}
			}
			return null;
		}

		[Fact]
		public void APhotoIsDrawnCroppedToTheFrame()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Frame frame = FirstFrame(fm, true);
				Assert.NotNull(frame);

				// a photo red on its left half and blue on its right half; the crop keeps the blue half
				string photo = Path.Combine(Path.GetTempPath(), "mimevia-frame-halves.jpg");
				using (Bitmap bmp = new Bitmap(400, 200))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.Clear(Color.Red);
						g.FillRectangle(Brushes.Blue, 200, 0, 200, 200);
					}
					bmp.Save(photo, ImageFormat.Jpeg);
				}
				frame.FileLocation = photo;
				frame.MasterFileLocation = photo;
				frame.FitFrame = true;
				// The crop spans x 220 to 380 and y 20 to 180. That lies wholly inside the blue
				// half (x 200 to 400) and 20 pixels clear of the red seam at x 200, so JPEG blur
				// at the seam cannot tint the middle pixel.
				frame.CropRect = new Rectangle(220, 20, 160, 160);
				frame.UpdateImage();
				frame.DrawFrame();

				// pbImage is copied into a Bitmap so GetPixel can be used, and its size must match
				// pbWidth by pbHeight.
				Bitmap drawn = new Bitmap(frame.pbImage);
				Assert.Equal(new Size(frame.pbWidth, frame.pbHeight), drawn.Size);
				Color middle = drawn.GetPixel(drawn.Width / 2, drawn.Height / 2);
				// Loose bounds instead of an exact Color.Blue allow for JPEG colour shifts.
				Assert.True(middle.B > 150 && middle.R < 100, "the cropped blue half fills the frame, not " + middle);
				Assert.NotEqual(Frame.PictureQualityIndex.NoPicture, frame.GetPictureQuality(fm.Doc));
			});
		}

		[Fact]
		public void ATextFrameDrawsItsText()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Frame frame = FirstTextFrame(fm);
				Assert.NotNull(frame);
				frame.SourceText = "";
				frame.DrawFrame();
				// The empty-text count is a baseline, because borders or a background may already
				// contain dark pixels. The text must add to it rather than start from zero.
				int emptyDark = DarkPixels(frame.pbImage);

				frame.SourceText = "MMMM WWWW";
				frame.TextColor = Color.Black;
				frame.TextBold = true;
				frame.DrawFrame();
				Assert.True(DarkPixels(frame.pbImage) > emptyDark, "the text is drawn in black");
			});
		}

		/// <summary>
		/// Counts pixels more than half opaque (alpha above 128) with brightness under 0.6, so
		/// transparent or light areas are ignored. The scan runs on a disposable copy of the image.
		/// </summary>
		static int DarkPixels(Image image)
		{
			int count = 0;
			using (Bitmap bmp = new Bitmap(image))
			{
				for (int y = 0; y < bmp.Height; y++)
					for (int x = 0; x < bmp.Width; x++)
						if (bmp.GetPixel(x, y).A > 128 && bmp.GetPixel(x, y).GetBrightness() < 0.6f)
							count++;
			}
			return count;
		}

		[Fact]
		public void RotationWrapsAndANonEditableFrameIgnoresChanges()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Frame frame = FirstFrame(fm, true);
				frame.Rotation = 0;
				// 0 minus 90 must wrap to 270 rather than go negative, and 270 plus 90 must wrap
				// back to 0.
				frame.Rotation -= 90;
				Assert.Equal(270, frame.Rotation);
				frame.Rotation += 90;
				Assert.Equal(0, frame.Rotation);

				frame.Editable = false;
				// The finally sets Editable back even if an assertion fails, so the steps below
				// can change the frame again.
				try
				{
					frame.Rotation = 90;
					frame.FitFrame = !frame.FitFrame;
					Assert.Equal(0, frame.Rotation);
				}
				finally
				{
					frame.Editable = true;
				}
				frame.FitFrame = true;
				frame.Rotation = 90;
				Assert.Equal(90, frame.Rotation);
				frame.Rotation = 0;
			});
		}
	}
}
