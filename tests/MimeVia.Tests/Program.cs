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
		/// <summary>Starts frmMain and creates a new document with the wizard choices made by choose.</summary>
		internal static frmMain StartNew(Action<frmSelect> choose)
		{
			frmMain fm = new frmMain(new string[0]);
			Ui.When<frmDialog>(dialog => { Ui.Click(dialog, "optNew"); Ui.Click(dialog, "cmdOk"); });
			Ui.When<frmSelect>(choose);
			fm.Show();
			Ui.Pump(300);
			Assert.NotNull(fm.Doc);
			return fm;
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

		/// <summary>Closes the program without the question to save.</summary>
		internal static void Close(frmMain fm)
		{
			if (fm.Doc != null)
				fm.Doc.NeedsSaving = false;
			fm.Close();
			fm.Dispose();
			Ui.Pump(100);
		}

		/// <summary>The documents.xml entry of a document.</summary>
		internal static XmlNode DocumentEntry(frmMain fm)
		{
			return fm.DocumentsXML.SelectSingleNode(string.Format("//document[@name='{0}']", fm.Doc.DocID));
		}
	}
}
