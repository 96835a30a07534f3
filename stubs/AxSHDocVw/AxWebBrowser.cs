// Stand-in for AxSHDocVw.AxWebBrowser (the Internet Explorer control), written from how src/ calls it.
using System.Windows.Forms;
namespace AxSHDocVw
{
	public class DWebBrowserEvents2_DocumentCompleteEvent { }
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public class AxWebBrowser : Control { }
}
