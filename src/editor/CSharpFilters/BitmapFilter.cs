using System.Drawing;
namespace CSharpFilters
{
	public class BitmapFilter
	{
		public enum FilterIndex { None, Brightness, Contrast, Gamma, Sharpen, Smooth, Blur, Color, GrayScale, Sepia, Mirror, Flip, RedEye }
	}
}
