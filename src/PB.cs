/*
 * Declares PB, a PictureBox subclass with only an empty constructor.
 */
using System.Windows.Forms;

namespace MimeVia
{
	public class PB : PictureBox
	{
		public PB()
		{}
	}
}
