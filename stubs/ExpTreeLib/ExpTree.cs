// Stand-in for ExpTreeLib (the folder tree of the photo explorer), written from how src/ calls it.
using System.Windows.Forms;
namespace ExpTreeLib
{
	public class CShItem { }
	public class ExpTree : UserControl { public enum StartDir { Desktop } }
}
