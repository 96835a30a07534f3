/*
 * Declares an internal Document class with only an empty constructor.
 */
using System.Windows.Forms;
using ExpTreeLib;

namespace MimeVia
{
	class Document
	{

		internal Document()
		{
		}


	}
}
