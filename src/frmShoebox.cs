using System.Windows.Forms;
namespace MimeVia
{
	internal class frmShoebox : Form
	{
		internal frmShoebox(frmMain fm) { }
	}
}
