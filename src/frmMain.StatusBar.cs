/*
 * Formats color values as text and keeps the main form's status bar in step with the open
 * document. UpdateStatusBar locks the document's page collection, then each page's frame list in
 * turn, and tallies the editable picture frames by quality. It stores the filled-frame count on
 * the document and writes localized labels for pages, frames and quality counts. CreateColorString
 * does not take part in that path.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
namespace MimeVia
{
	internal partial class frmMain : System.Windows.Forms.Form
	{
		#region Status Bar

		/// <summary>
		/// Returns the color's components scaled to 0–1 with the "F" format of the given formatter,
		/// separated by spaces; the number of components depends on the color space.
		/// </summary>
		public string CreateColorString(System.Globalization.NumberFormatInfo formatter, Frame.ColorSpaceIndex csi, int argb)
		{
			int r, g, b, c, m, y, k, minCMY;

			// Certain color spaces only require one value
			if (csi == Frame.ColorSpaceIndex.K)
			{
				// Only the lowest byte (the blue channel) is used; for example, 0x80 gives
				// 128/255, shown as "0.50".
				b = argb & 0xff;
				return string.Format(formatter, "{0:F}", b / 255.0);
			}
			// Most color spaces require 3 values.
			else if (csi == Frame.ColorSpaceIndex.RGB || csi == Frame.ColorSpaceIndex.sRGB)
			{
				r = Color.FromArgb(argb).R;
				g = Color.FromArgb(argb).G;
				b = Color.FromArgb(argb).B;
				return string.Format(formatter, "{0:F} {1:F} {2:F}", (double)r / 255.0, (double)g / 255.0, (double)b / 255.0);
			}
			else if (csi == Frame.ColorSpaceIndex.CMYK)
			{
				// Convert to CMY, then find the K value and redistribute the constant
				// amount among the three elements.
				c = 255 - Color.FromArgb(argb).R;
				m = 255 - Color.FromArgb(argb).G;
				y = 255 - Color.FromArgb(argb).B;

				// The shared minimum becomes K and is removed from each ink. For example, R=200,
				// G=100, B=50 gives C=55, M=155, Y=205, so the minimum is 55 and the result is
				// C=0, M=100, Y=150, K=55.
				minCMY = (c < m)? ((c < y)? c : y) : ((m < y)? m : y);
				c -= minCMY;
				m -= minCMY;
				y -= minCMY;
				k = minCMY;
				return string.Format(formatter, "{0:F} {1:F} {2:F} {3:F}", 
					(double)c / 255.0, (double)m / 255.0, (double)y / 255.0, (double)k / 255.0);
			}
			else
			{
				// Any other color space yields this fixed text, whatever argb holds.
				return "1.00";
			}
		}
		// Adjust contents of the status bar to reflect the state of the document
		// and current history type.
		internal void UpdateStatusBar()
		{
			// The thread's UI culture is set to the application culture before the label strings
			// are fetched.
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;

			// A document that is being disposed, or a hidden status bar, leaves the labels
			// untouched.
			if (Doc != null && !Doc.Disposing && stsBar.Visible)
			{
				int bad = 0, moderate = 0, good = 0, numfilled = 0;
				Control.ControlCollection cc;
				// The pages lock is held through counting and label updates, so every label comes
				// from the same pass.
				Monitor.Enter(cc = Doc.Pages);
				try
				{
					foreach (Page p in Doc.Pages)
					{
						ArrayList aList;
						Monitor.Enter(aList = p.Frames);
						try
						{
							foreach(Frame f in p.Frames)
							{
								// Frames with zero width or height are skipped entirely.
								if (f.FrameRect.Width > 0 && f.FrameRect.Height > 0)
								{
									if (f.Editable)
									{
										if (f.IsPicture)
										{
											Frame.PictureQualityIndex quality = f.GetPictureQuality(Doc);
											switch (quality)
											{
												case Frame.PictureQualityIndex.NoPicture:
													// A frame with a file location but no picture counts
													// as filled but adds to no quality tally, so
													// numfilled can exceed good + moderate + bad.
													if (f.HasFileLocation)
														numfilled++;
													break;
												case Frame.PictureQualityIndex.Bad:
													numfilled++;
													bad++;
													break;
												case Frame.PictureQualityIndex.Moderate:
													numfilled++;
													moderate++;
													break;
												case Frame.PictureQualityIndex.Good:
													numfilled++;
													good++;
													break;
												default:
													break;
											}

										}
									}
								}
							}
						}
						finally
						{
							Monitor.Exit(aList);
						}
					}
					int totalphotos = good + moderate + bad;
					// The value stored here is replaced by numfilled whenever the two differ.
					Doc.TotalPictureAdded = totalphotos;
					if (Doc.TotalPictureAdded != numfilled)
						Doc.TotalPictureAdded = numfilled;
					// Set the text.
					stsBarPageCount.Text= string.Format("{0}: {1:D}", RM.GetString("totalpages"), Doc.PageCount);
					stsBarFrameCount.Text= string.Format("{0}: {1:D}", RM.GetString("totalframes"), BrowseView.PictureSpaceInAlbum);
					stsBarEmptyFrames.Text= string.Format("{0}: {1:D}", RM.GetString("framesempty"), BrowseView.PictureSpaceInAlbum - Doc.TotalPictureAdded);
					stsBarFilledFrames.Text= string.Format("{0}: {1:D}", RM.GetString("framesfilled"), Doc.TotalPictureAdded);
					// A mismatch means some filled frames have no quality rating, so the quality
					// labels show "*" instead of counts that would not add up.
					if (totalphotos != Doc.TotalPictureAdded)
					{ 
						stsBarGoodPhotos.Text= string.Format("{0}: *", RM.GetString("goodqualityphotos"));
						stsBarModeratePhotos.Text= string.Format("{0}: *", RM.GetString("moderatequalityphotos"));
						stsBarBadPhotos.Text= string.Format("{0}: *", RM.GetString("poorqualityphotos"));
					}
					else
					{
						stsBarGoodPhotos.Text= string.Format("{0}: {1:D}", RM.GetString("goodqualityphotos"), good);
						stsBarModeratePhotos.Text= string.Format("{0}: {1:D}", RM.GetString("moderatequalityphotos"), moderate);
						stsBarBadPhotos.Text= string.Format("{0}: {1:D}", RM.GetString("poorqualityphotos"), bad);
					}
				}
				finally
				{
					Monitor.Exit(cc);
				}
			}
			else if (Doc == null && stsBar.Visible)
			{
				stsBarPageCount.Text= RM.GetString("totalpages");
				stsBarFrameCount.Text= RM.GetString("totalframes");
				stsBarEmptyFrames.Text= RM.GetString("framesempty");
				stsBarFilledFrames.Text= RM.GetString("framesfilled");
				stsBarGoodPhotos.Text= RM.GetString("goodqualityphotos");
				stsBarModeratePhotos.Text= RM.GetString("moderatequalityphotos");
				stsBarBadPhotos.Text= RM.GetString("poorqualityphotos");
			}
		}
		#endregion
	}
}
