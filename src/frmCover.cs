using System.Windows.Forms;
namespace MimeVia
{
	internal class frmCover : Form
	{
		internal frmCover(frmMain fm) { }
	}
}
