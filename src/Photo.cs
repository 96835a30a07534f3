/*
 * Declares the internal Photo class, which has only an empty constructor.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

namespace MimeVia
{
	internal class Photo
	{
		internal Photo()
		{}
	}
}
