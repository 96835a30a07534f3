// Stand-in for AxSHDocVw.AxWebBrowser (the Internet Explorer control), written from how src/ calls it.
// It renders no HTML: Navigate shows the text of the local page it is given, without the tags.
using System;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace AxSHDocVw
{
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object uRL;

		public DWebBrowserEvents2_DocumentCompleteEvent(object uRL)
		{
			this.uRL = uRL;
		}
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	// a Panel: Mono lays out a docked multi-line text box in it, not in a plain Control
	public class AxWebBrowser : Panel, ISupportInitialize
	{
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		private TextBox mText;
		private AxHost.State mOcxState;

		public AxWebBrowser()
		{
			mText = new TextBox();
			mText.Multiline = true;
			mText.ReadOnly = true;
			mText.BorderStyle = BorderStyle.None;
			mText.BackColor = System.Drawing.Color.White;
			mText.ScrollBars = ScrollBars.Vertical;
			mText.Dock = DockStyle.Fill;
			Controls.Add(mText);
		}

		// the state of the ActiveX control: not used here
		public AxHost.State OcxState
		{
			get { return mOcxState; }
			set { mOcxState = value; }
		}

		// the hosting form of the ActiveX control: not used here
		public ContainerControl ContainingControl
		{
			set { }
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		// loads a local HTML file (path or file:// URL; about:blank clears) and shows its text
		public void Navigate(string url)
		{
			string text = "";
			if (url != "about:blank")
			{
				string path = url;
				if (path.StartsWith("file:"))
				{
					path = Uri.UnescapeDataString(path.Substring(5).TrimStart('/'));
					if (!Path.IsPathRooted(path))
					{
						path = Path.DirectorySeparatorChar + path;
					}
				}
				text = TextOf(File.ReadAllText(path));
			}
			mText.Text = text;
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(delegate { OnDocumentComplete(url); }));
			}
			else
			{
				OnDocumentComplete(url);
			}
		}

		private void OnDocumentComplete(string url)
		{
			if (DocumentComplete != null)
			{
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(url));
			}
		}

		// the page's text: no head, scripts or tags; line breaks where blocks end
		private static string TextOf(string html)
		{
			string s = Regex.Replace(html, @"<(head|script|style)[^>]*>.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			s = Regex.Replace(s, @"\s+", " ");
			s = Regex.Replace(s, @"<(br|p|/p|div|/div|tr|/tr|h\d|/h\d)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, @"<li[^>]*>", "\n- ", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, @"<[^>]*>", "");
			s = System.Net.WebUtility.HtmlDecode(s);
			s = Regex.Replace(s, @" *\n *", "\n");
			s = Regex.Replace(s, @"\n{3,}", "\n\n");
			return s.Trim().Replace("\n", "\r\n");
		}
	}
}
