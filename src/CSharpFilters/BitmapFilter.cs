using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CSharpFilters
{
	public class BitmapFilter
	{
		public enum FilterIndex { None, Brightness, Contrast, Gamma, Sharpen, Smooth, Blur, Color, GrayScale, Sepia, Mirror, Flip, RedEye }

		// Adds nBrightness (-255..255) to each channel; 0 leaves the bitmap unchanged.
		public static void Brightness(Bitmap b, int nBrightness)
		{
			byte[] map = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				// With nBrightness 40, 230 maps to 255 and 10 to 50; the clamp keeps every entry a
				// byte.
				map[i] = Clamp(i + nBrightness);
			}
			ApplyMaps(b, map, map, map);
		}

		// Stretches (nContrast > 0) or flattens (nContrast < 0, -100 is flat grey) the channels around mid-grey; 0 leaves the bitmap unchanged.
		public static void Contrast(Bitmap b, sbyte nContrast)
		{
			double contrast = (100.0 + nContrast) / 100.0;
			// Squared so the slope grows faster: 50 gives 2.25, so 160 becomes 201; -100 gives 0
			// and everything becomes 128.
			contrast *= contrast;
			byte[] map = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				map[i] = Clamp((int) Math.Round(((i / 255.0 - 0.5) * contrast + 0.5) * 255.0));
			}
			ApplyMaps(b, map, map, map);
		}

		// Gamma per channel (0.2..5.0, above 1 brightens); 1,1,1 leaves the bitmap unchanged.
		public static void Gamma(Bitmap b, double red, double green, double blue)
		{
			ApplyMaps(b, GammaMap(red), GammaMap(green), GammaMap(blue));
		}

		// Adds red, green and blue (-255..255) to the channels; 0,0,0 leaves the bitmap unchanged.
		public static void Color(Bitmap b, int red, int green, int blue)
		{
			byte[] mapR = new byte[256];
			byte[] mapG = new byte[256];
			byte[] mapB = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				mapR[i] = Clamp(i + red);
				mapG[i] = Clamp(i + green);
				mapB[i] = Clamp(i + blue);
			}
			ApplyMaps(b, mapR, mapG, mapB);
		}

		// nWeight 1..20: 11 leaves the bitmap unchanged, above sharpens (20 is the kernel 0,-1,0 / -1,5,-1 / 0,-1,0), below softens.
		public static void Sharpen(Bitmap b, int nWeight)
		{
			ConvMatrix m = new ConvMatrix();
			m.SetAll(0);
			m.Pixel = 45;
			// Factor is Pixel plus the four side weights, so flat areas keep their value; at 20 it
			// is 9, and 45/9 and -9/9 give the 5 and -1 of the kernel.
			m.TopMid = m.MidLeft = m.MidRight = m.BottomMid = 11 - nWeight;
			m.Factor = m.Pixel + 4 * (11 - nWeight);
			Conv3x3(b, m);
		}

		// nWeight 1..20: 1 leaves the bitmap unchanged, 20 is a plain 3x3 mean.
		public static void Smooth(Bitmap b, int nWeight)
		{
			ConvMatrix m = new ConvMatrix();
			m.SetAll(nWeight - 1);
			m.Pixel = 19;
			// Factor is 19 plus eight times nWeight - 1; at 20 that is 171.
			m.Factor = m.Pixel + 8 * (nWeight - 1);
			Conv3x3(b, m);
		}

		// nWeight 1..20: 4 leaves the bitmap unchanged, 20 is the Gaussian kernel 1,2,1 / 2,4,2 / 1,2,1, below 4 sharpens.
		public static void GaussianBlur(Bitmap b, int nWeight)
		{
			int k = nWeight - 4;
			ConvMatrix m = new ConvMatrix();
			m.TopLeft = m.TopRight = m.BottomLeft = m.BottomRight = k;
			m.TopMid = m.MidLeft = m.MidRight = m.BottomMid = 2 * k;
			m.Pixel = 64;
			// At 20, k is 16: weights 16, 32 and 64 over 256, the 1,2,1 kernel times 16. At 1,
			// Factor is still 28.
			m.Factor = m.Pixel + 12 * k;
			Conv3x3(b, m);
		}

		// Mirrors (horz) and/or flips (vert) the pixels; done on the pixel data, as RotateFlip's flips
		// have no effect under libgdiplus on a 32bpp bitmap that has been drawn on.
		public static void Flip(Bitmap b, bool horz, bool vert)
		{
			int bpp;
			BitmapData data;
			byte[] p = LockPixels(b, out data, out bpp);
			// Reads come from the copy, so a pixel already moved is never read again as a source.
			byte[] src = (byte[]) p.Clone();
			for (int y = 0; y < b.Height; y++)
			{
				int sy = vert ? b.Height - 1 - y : y;
				for (int x = 0; x < b.Width; x++)
				{
					int sx = horz ? b.Width - 1 - x : x;
					Array.Copy(src, sy * data.Stride + sx * bpp, p, y * data.Stride + x * bpp, bpp);
				}
			}
			UnlockPixels(b, data, p);
		}

		public static void GrayScale(Bitmap b)
		{
			int bpp;
			BitmapData data;
			byte[] p = LockPixels(b, out data, out bpp);
			for (int y = 0; y < b.Height; y++)
			{
				for (int i = y * data.Stride; i < y * data.Stride + b.Width * bpp; i += bpp)
				{
					// The B, G, R weights sum to 1000 and the 500 rounds to nearest; 255 stays
					// 255.
					p[i] = p[i + 1] = p[i + 2] = (byte) ((114 * p[i] + 587 * p[i + 1] + 299 * p[i + 2] + 500) / 1000);
				}
			}
			UnlockPixels(b, data, p);
		}

		public static void Sepia(Bitmap b)
		{
			int bpp;
			BitmapData data;
			byte[] p = LockPixels(b, out data, out bpp);
			for (int y = 0; y < b.Height; y++)
			{
				for (int i = y * data.Stride; i < y * data.Stride + b.Width * bpp; i += bpp)
				{
					// All three are read first because each new channel uses the old values of all
					// three.
					int blue = p[i], green = p[i + 1], red = p[i + 2];
					p[i + 2] = Clamp((int) Math.Round(0.393 * red + 0.769 * green + 0.189 * blue));
					p[i + 1] = Clamp((int) Math.Round(0.349 * red + 0.686 * green + 0.168 * blue));
					p[i] = Clamp((int) Math.Round(0.272 * red + 0.534 * green + 0.131 * blue));
				}
			}
			UnlockPixels(b, data, p);
		}

		// Darkens the strongly red, saturated pixels (pupils) of the bitmap through MimeVia.RedEye.
		public static void RedEyeRemove(Bitmap b)
		{
			MimeVia.RedEye redEye = new MimeVia.RedEye(50, 50);
			int bpp;
			BitmapData data;
			byte[] p = LockPixels(b, out data, out bpp);
			for (int y = 0; y < b.Height; y++)
			{
				for (int i = y * data.Stride; i < y * data.Stride + b.Width * bpp; i += bpp)
				{
					// Only the red channel is rewritten; green, blue and alpha stay.
					p[i + 2] = redEye.Apply(System.Drawing.Color.FromArgb(p[i + 2], p[i + 1], p[i])).R;
				}
			}
			UnlockPixels(b, data, p);
		}

		// 3x3 convolution; the pixels outside the bitmap repeat its edge.
		private static void Conv3x3(Bitmap b, ConvMatrix m)
		{
			int[] w = { m.TopLeft, m.TopMid, m.TopRight, m.MidLeft, m.Pixel, m.MidRight, m.BottomLeft, m.BottomMid, m.BottomRight };
			int bpp;
			BitmapData data;
			byte[] p = LockPixels(b, out data, out bpp);
			// Neighbours come from the copy, not from pixels already filtered.
			byte[] src = (byte[]) p.Clone();
			int[] rows = new int[3];
			int[] cols = new int[3];
			for (int y = 0; y < b.Height; y++)
			{
				for (int j = 0; j < 3; j++)
				{
					rows[j] = Math.Min(Math.Max(y + j - 1, 0), b.Height - 1) * data.Stride;
				}
				for (int x = 0; x < b.Width; x++)
				{
					for (int j = 0; j < 3; j++)
					{
						cols[j] = Math.Min(Math.Max(x + j - 1, 0), b.Width - 1) * bpp;
					}
					// Channels 0..2 only; the alpha of a 32bpp bitmap stays as it was.
					for (int c = 0; c < 3; c++)
					{
						int sum = 0;
						for (int j = 0; j < 9; j++)
						{
							sum += w[j] * src[rows[j / 3] + cols[j % 3] + c];
						}
						p[y * data.Stride + x * bpp + c] = Clamp((int) Math.Round((double) sum / m.Factor) + m.Offset);
					}
				}
			}
			UnlockPixels(b, data, p);
		}

		private static byte[] GammaMap(double gamma)
		{
			byte[] map = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				// Gamma 2 maps 64 to 128; 0 and 255 stay fixed for any gamma.
				map[i] = Clamp((int) Math.Round(255.0 * Math.Pow(i / 255.0, 1.0 / gamma)));
			}
			return map;
		}

		private static void ApplyMaps(Bitmap b, byte[] mapR, byte[] mapG, byte[] mapB)
		{
			int bpp;
			BitmapData data;
			byte[] p = LockPixels(b, out data, out bpp);
			for (int y = 0; y < b.Height; y++)
			{
				for (int i = y * data.Stride; i < y * data.Stride + b.Width * bpp; i += bpp)
				{
					p[i] = mapB[p[i]];
					p[i + 1] = mapG[p[i + 1]];
					p[i + 2] = mapR[p[i + 2]];
				}
			}
			UnlockPixels(b, data, p);
		}

		// Copies the pixels out in B,G,R(,A) order: 24bpp bitmaps as they are, any other as 32bpp ARGB.
		private static byte[] LockPixels(Bitmap b, out BitmapData data, out int bpp)
		{
			// LockBits hands other formats over as 32bpp ARGB and converts back on unlock, so bpp
			// is always 3 or 4.
			PixelFormat format = (b.PixelFormat == PixelFormat.Format24bppRgb) ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
			bpp = (format == PixelFormat.Format24bppRgb) ? 3 : 4;
			data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, format);
			// Stride can exceed Width * bpp because of row padding; the loops step rows by Stride
			// and leave the padding alone.
			byte[] p = new byte[data.Stride * b.Height];
			Marshal.Copy(data.Scan0, p, 0, p.Length);
			return p;
		}

		private static void UnlockPixels(Bitmap b, BitmapData data, byte[] p)
		{
			Marshal.Copy(p, 0, data.Scan0, p.Length);
			b.UnlockBits(data);
		}

		private static byte Clamp(int value)
		{
			return (byte) Math.Min(Math.Max(value, 0), 255);
		}
	}
}
