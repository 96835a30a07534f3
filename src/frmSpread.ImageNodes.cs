/*
 * Renders picture frames into output for an XML order document and into JPEG files.
 * AddEllipsePathNode writes an elliptical outline for ellipse or circle crops as one moveto, four
 * cubic curveto elements and a closepath. AddImageNode embeds a whole file as base64 CDATA, using
 * ReadBinaryFile to load it. SendImage renders a frame at print resolution, rotates it, saves it
 * as JPEG through GetEncoder, and when Uploading is set posts it over HTTP with retries and then
 * deletes the file.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Configuration;
#pragma warning disable 101
#pragma warning disable 105

namespace MimeVia
{
	internal partial class frmSpread : System.Windows.Forms.Form
	{
		private void AddEllipsePathNode(System.Globalization.NumberFormatInfo formatter, System.Xml.XmlTextWriter xwrite, Frame frame, double bordersize)
		{
			// Scales each half-axis into the distance of the Bézier control points from the axis
			// ends; with width 100 and bordersize 0, crx = 100 × k ≈ 27.61.
			const double k = 0.2761423749154D;

			//const k is defined in constant initializers in the block
			if (frame.BuiltInCrop == BuiltInCropIndex.Ellipse || frame.BuiltInCrop == BuiltInCropIndex.Circle) {
				double left, top, bottom, right, width, height, crx, cry, cx, cy;
				double[] x, y;
				int i;

				// When the frame has a file but a zero-sized ImageRect, DrawFrame is called first,
				// so the coordinates below are read from the rect after that call.
				if (frame.HasFileLocation && (frame.ImageRect.Width == 0 || frame.ImageRect.Height == 0))
				{
					frame.DrawFrame();
				}

				left = frame.ImageRect.Left;
				top = frame.ImageRect.Top;
				right = frame.ImageRect.Right;
				bottom = frame.ImageRect.Bottom;
				width = frame.ImageRect.Width;
				height = frame.ImageRect.Height;
				// Both control offsets and the centre are taken from the rect shrunk by bordersize
				// on every side, so the outline sits inside the border.
				crx = (width - bordersize * 2) * k;
				cry = (height - bordersize * 2) * k;
				cx = (left + bordersize + (right - bordersize)) / 2;
				cy = (top + bordersize + (bottom - bordersize)) / 2;
				x = new double[13];
				y = new double[13];

				for (i = 0; i <= 12; i++) {
					x[i] = 0;
					y[i] = 0;
				}
				// Points 0, 3, 6, 9 and 12 are the left, top, right, bottom and left again points
				// on the ellipse; the others are control points. For a 100×50 rect at the origin
				// with no border, cx=50, cy=25, crx≈27.61, cry≈13.81, and the path starts at
				// (0,25), curves through controls (0,11.19) and (22.39,0) to (50,0), then on to
				// (100,25), (50,50) and back to (0,25).
				x[0] = x[1] = x[11] = x[12] = left + bordersize;
				x[5] = x[6] = x[7] = right - bordersize;
				x[2] = x[10] = cx - crx;
				x[4] = x[8] = cx + crx;
				x[3] = x[9] = cx;

				y[2] = y[3] = y[4] = top + bordersize;
				y[8] = y[9] = y[10] = bottom - bordersize;
				y[7] = y[11] = cy + cry;
				y[1] = y[5] = cy - cry;
				y[0] = y[12] = y[6] = cy;

				// Element order matters: one moveto, then four curveto elements each continuing
				// from the previous end point, then closepath.
				xwrite.WriteStartElement("moveto", "");
				xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[0]));
				xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[0]));
				xwrite.WriteEndElement();

				//1st curvto
				xwrite.WriteStartElement("curveto", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[1]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[1]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[2]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[2]));
				xwrite.WriteAttributeString("x3", string.Format(formatter, "{0:F}", x[3]));
				xwrite.WriteAttributeString("y3", string.Format(formatter, "{0:F}", y[3]));
				xwrite.WriteEndElement();

				//2nd curveto
				xwrite.WriteStartElement("curveto", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[4]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[4]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[5]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[5]));
				xwrite.WriteAttributeString("x3", string.Format(formatter, "{0:F}", x[6]));
				xwrite.WriteAttributeString("y3", string.Format(formatter, "{0:F}", y[6]));
				xwrite.WriteEndElement();

				//3rd curveto
				xwrite.WriteStartElement("curveto", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[7]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[7]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[8]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[8]));
				xwrite.WriteAttributeString("x3", string.Format(formatter, "{0:F}", x[9]));
				xwrite.WriteAttributeString("y3", string.Format(formatter, "{0:F}", y[9]));
				xwrite.WriteEndElement();

				//4th curveto
				xwrite.WriteStartElement("curveto", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[10]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[10]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[11]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[11]));
				xwrite.WriteAttributeString("x3", string.Format(formatter, "{0:F}", x[12]));
				xwrite.WriteAttributeString("y3", string.Format(formatter, "{0:F}", y[12]));
				xwrite.WriteEndElement();

				xwrite.WriteStartElement("closepath", "");
				xwrite.WriteEndElement();
			}
		}

		/// <summary>
		/// Returns false for an empty file name (nothing written), a failed read, or a write error;
		/// true only after the CDATA is written.
		/// </summary>
		public bool AddImageNode(XmlTextWriter xwrite, string ImageFileName)
		{
			bool ret = false;
			if (ImageFileName.Length > 0) {
				ret = true;
				byte[] buff;

				// A failed read has already shown its own message, so this returns without one.
				if ((!ReadBinaryFile(ImageFileName, out buff))) {
					return false;
				}
				try {
					xwrite.WriteCData(System.Convert.ToBase64String(buff, 0, buff.Length));
				} catch (Exception ex) {
					MessageBox.Show(ex.ToString(), RM.GetString("error") + " fS-AIN1001");
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// Reads the file byte by byte into a buffer sized to the stream length; on any error it
		/// shows a message with a distinct code and returns false, and a per-byte error leaves buff
		/// partly filled.
		/// </summary>
		private bool ReadBinaryFile(string Filename, out byte[] buff)
		{
			bool mReadInFile = true;
			buff = null;
			try {
				FileStream f = new FileStream(Filename, FileMode.Open, FileAccess.Read);
				BinaryReader r = new BinaryReader(f);
				int i = 0;
				int flen = (int)f.Length;
				buff = new byte[flen];
				for (i = 0; i < flen; i++) {
					try {
						buff[i] = r.ReadByte();
					} catch (Exception ex) {
						MessageBox.Show(ex.ToString(), RM.GetString("error") + " fS-RBF1001");
						mReadInFile = false;
						break; //get out
					}
				}
				f.Close();
			} catch (Exception ex) {
				MessageBox.Show(ex.ToString(), RM.GetString("error") + " fS-RBF1002");
				mReadInFile = false;
			}
			return mReadInFile;
		}

		/// <summary>
		/// Scans every property item and returns the last one whose Id matches, or null when none
		/// does.
		/// </summary>
		private PropertyItem GetPropertyItem(System.Drawing.Image image, int id)
		{
			PropertyItem ret = null;

			lock (image.PropertyItems) {
				foreach (PropertyItem p in image.PropertyItems) {
					if (p.Id == id) {
						ret = p;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns the last installed encoder whose MimeType equals the string exactly, or null
		/// when none matches.
		/// </summary>
		private ImageCodecInfo GetEncoder(string mimetype)
		{
			ImageCodecInfo ret = null;

			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			if (encoders != null) {
				lock (encoders) {
					foreach (ImageCodecInfo encoder in encoders) {
						if (encoder.MimeType == mimetype) {
							ret = encoder;
						}
					}
				}
			}
			return ret;
		}

		private bool SendImage(Frame frame, string path)
		{
			bool ret = true;

			// Pixel size is the frame rect times PFLToInchMultiplier times resolution times
			// subsample rate; if that product is 300 and the frame is 4 wide, the image is 1200
			// pixels wide.
			double dimensionConversionmultiplier = PFLToInchMultiplier * ((int)frame.ImageResolution * frame.SubsampleRate);
			int imageWidth = (int)Math.Round(frame.FrameRect.Width * dimensionConversionmultiplier, 0);
			int imageHeight = (int)Math.Round(frame.FrameRect.Height * dimensionConversionmultiplier, 0);
			// For 90 and 270 the dimensions are swapped so that, after the RotateFlip below, the
			// saved image again has the frame rect's width and height.
			if (frame.Rotation == 90 || frame.Rotation == 270) {
				int swap = imageWidth; imageWidth = imageHeight; imageHeight = swap;
			}
			Image img = frame.CreatePrintableImage(imageWidth, imageHeight);

			// If no printable image is produced, nothing is saved or sent and the method still
			// returns true.
			if (img != null) {
				Image tempimage;
				// Works on a Bitmap copy so the original render can be disposed right after the
				// border step.
				tempimage = new Bitmap(img);

				//BUG FIX BUG 41654 added next line to add border to the image
				if (frame.ShowPictureBorder || frame.ShowPictureEdge) {
					tempimage = frame.DrawABorderOnTheImage(tempimage, imageWidth, imageHeight, true);
				}

				img.Dispose();
				img = null;
				switch (frame.Rotation) {
					case 90:
						tempimage.RotateFlip(RotateFlipType.Rotate90FlipNone);
						break;
					case 180:
						tempimage.RotateFlip(RotateFlipType.Rotate180FlipNone);
						break;
					case 270:
						tempimage.RotateFlip(RotateFlipType.Rotate270FlipNone);
						break;
					default:
						tempimage.RotateFlip(RotateFlipType.RotateNoneFlipNone);
						break;
				}

				// Copies the rotated image into a fresh Bitmap before saving, then frees the
				// rotated one.
				img = new Bitmap(tempimage);
				tempimage.Dispose();
				tempimage = null;
				System.Drawing.Imaging.ImageCodecInfo encoder;
				encoder = GetEncoder("image/jpeg");
				const int num_of_encoder_parms = 2;
				System.Drawing.Imaging.EncoderParameters myEncoderparms;
				myEncoderparms = new EncoderParameters(num_of_encoder_parms);
				// Saves as 24-bit colour with the frame's own JPEG quality setting.
				myEncoderparms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.ColorDepth, 24L);
				myEncoderparms.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)frame.JPEGQuality);
				img.Save(path, encoder, myEncoderparms);
				if (Uploading) {
					StringBuilder uploadURI = new StringBuilder();  //bug 44243
					string http = "http";
					if (useHTTPs)
						http = "https";
					string host = ConfigurationSettings.AppSettings["orderhost"] != null ? ConfigurationSettings.AppSettings["orderhost"] : "secure.orders.example";
					string uploadPage = this.HTTPUploadPage;
					uploadURI.Append(http); //BUG 44243
					uploadURI.Append("://");
					uploadURI.Append(host);
					uploadURI.Append("/"); //BUG 44243
					uploadURI.Append(uploadPage);

					// The loop repeats only while HTTPErrorCount is between 1 and 4; a successful
					// send resets it to 0 and ends the loop, and a count above 4 aborts the
					// progress, clears Uploading and makes the method return false.
					HTTPErrorCount = 0;
					do {
						try {
							if (SendFileHTTP(uploadURI.ToString(), path)) {
								this.HTTPErrorCount = 0;
							} else {
								if (this.HTTPErrorCount > 4) {
									mActiveProgress.Abort = true;
									this.Uploading = false;
									ret = false;
								}
							}
						} catch (Exception ex) {
							if (this.HTTPErrorCount > 4) {
								mActiveProgress.Abort = true;
								bool tempcancel = mActiveProgress.CancelInProgress;
								MessageBox.Show(this, ex.Message, RM.GetString("error") + " fS-SI1001");
								this.Uploading = false;
								ret = false;
							}
						}
					} while (!(this.HTTPErrorCount < 1 || this.HTTPErrorCount > 4));
				}
				img.Dispose();
				img = null;
				// The file is deleted only if uploading is still on, so after an abandoned upload
				// the saved JPEG stays on disk.
				if (Uploading) {
					Application.DoEvents();
					// Attributes are reset to Normal so a read-only flag does not stop the delete.
					File.SetAttributes(path, FileAttributes.Normal);
					File.Delete(path);
				}
			}
			return ret;
		}
	}
}
