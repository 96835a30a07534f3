using System;
namespace MimeVia
{
	internal class Frame : IDisposable
	{
		internal enum ColorSpaceIndex { RGB, sRGB, CMYK, K }
		internal enum HorizontalAlignmentIndex { Left, Center, Right }
		internal enum VerticalAlignmentIndex { Top, Center, Bottom }
		internal enum PictureQualityIndex { NoPicture, Bad, Moderate, Good }
		internal enum GroupTypeIndex { None = 0, CalendarSquare = 1 }
		internal enum ImageResolutionIndex { Normal, Professional }
		internal enum ImageEnhanceIndex { Enhance, NotEnhanced }
		internal enum RenderingIntentIndex { Perceptual, AbsoluteColorimetric, RelativeColorimetric, Saturation }
		internal enum ContainerTypeIndex { Picture, Text }
		internal class FrameEventArgs : EventArgs { }
		internal delegate void FrameEventHandler(object sender, FrameEventArgs args);
		internal Frame(Page parent, string fileLocation) { }
		public void Dispose() { }
	}
}
