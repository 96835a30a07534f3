using System;
using System.Xml;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// Starts the program as a user does, through frmMain's Load, the start dialog and the new-document wizard.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// One frmMain for the whole test run; later tests reuse it.
		/// </summary>
		static frmMain sMain;

		/// <summary>
		/// A new document made with the wizard choices of choose: the first time through frmMain's start
		/// dialog, afterwards through File > New, as a user does (one program a test run).
		/// </summary>
		internal static frmMain NewDocument(Action<frmSelect> choose)
		{
			// Registered first: the wizard is modal and opens inside Show or mnuNew_Click.
			Ui.When<frmSelect>(choose);
			if (sMain == null)
			{
				sMain = new frmMain(new string[0]);
				// The start dialog shows only on the first Show.
				Ui.When<frmDialog>(dialog => { Ui.Click(dialog, "optNew"); Ui.Click(dialog, "cmdOk"); });
				sMain.Show();
			}
			else
			{
				// Without this, File > New would ask to save the previous document, a prompt no
				// handler answers.
				sMain.Doc.NeedsSaving = false;
				Ui.Call(sMain, "mnuNew_Click", sMain, EventArgs.Empty);
			}
			Ui.Pump(300);
			Assert.NotNull(sMain.Doc);
			return sMain;
		}

		/// <summary>The wizard's choices for a medium album of 30 pages.</summary>
		internal static void MediumAlbum(frmSelect select)
		{
			Ui.Click(select, "optMedium");
			Ui.Click(select, "cmdNext");
			Ui.Click(select, "opt30");
			Ui.Click(select, "cmdNext");
			Ui.Click(select, "cmdOk");
		}

		/// <summary>The documents.xml entry of a document.</summary>
		internal static XmlNode DocumentEntry(frmMain fm)
		{
			return fm.DocumentsXML.SelectSingleNode(string.Format("//document[@name='{0}']", fm.Doc.DocID));
		}
	}
}
