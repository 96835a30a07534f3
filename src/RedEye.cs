/*
 * Reduces red in pixels that are both strongly red and saturated. Apply measures how far red
 * exceeds the stronger of green and blue. When that margin passes the tolerance and saturation is
 * above 100 of 255, red is replaced by the pixel's luminance scaled by a percentage.
 */
using System;
using System.Drawing;

namespace MimeVia
{
    class RedEye
    {
        private int tolerence;
        private double setSaturation;
        internal RedEye(int tol, int sat)
        {
            tolerence = tol;
            // The percentage becomes a factor, so 50 gives 0.5.
            setSaturation = (double)sat / 100.0;
        }

        internal Color Apply(Color color)
        {
            int Sat = GetSaturation(color);
            // For R=200, G=50 and B=40, Bal is 200-50=150.
            int Bal = color.R - Math.Max(color.B, color.G);
            if ((Bal > tolerence) && (Sat > 100))
            {
                double oLum = 255 * GetIntensity(color);
                // For that pixel, the luminance is 93.71, and at 0.5 the cast to byte truncates
                // 46.855 to 46.
                byte Lum = (byte)(oLum * setSaturation);

                return Color.FromArgb(color.A, Lum, color.G, color.B);
            }
            else
                return (color);
        }

        internal double GetIntensity(Color color)
        {
            return ((((0.114 * color.B) + (0.587 * color.G) + (0.299 * color.R)) / 255));
        }

        private int GetSaturation(Color color)
        {
            double r = (double)color.R / 255;
            double g = (double)color.G / 255;
            double b = (double)color.B / 255;

            double min = Math.Min(Math.Min(r, g), b);
            double max = Math.Max(Math.Max(r, g), b);
            double delta = max - min;

            double saturation;

            if (max == 0 || delta == 0)
                saturation = 0;
            else
                saturation = delta / max;

            // Saturation is scaled from 0..1 to 0..255, and the cast truncates it. Grey and black
            // pixels score zero.
            return (int)(saturation * 255);
        }

    }
}
