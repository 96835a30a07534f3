/*
 * Starts albums as a user does and checks three things: the page count matches the documents.xml
 * entry, Back on the wizard's first step reopens the start dialog, and cancelling the save
 * question on Exit keeps the program and document open.
 */
using System;
using System.IO;
using Xunit;

namespace MimeVia.Tests
{
	public class StartTests
	{
		[Fact]
		public void NewAlbumFromTheStartDialogHasThePagesOfItsDocument()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Assert.Equal(DocIDIndex.M30, fm.Doc.DocID);
				// The expected count comes from the documents.xml entry named by the DocID.
				int pages = int.Parse(Program.DocumentEntry(fm).Attributes["pagecount"].Value);
				Assert.Equal(pages, fm.Doc.Pages.Count);
			});
		}

		[Fact]
		public void BackOnTheWizardsFirstStepReturnsToTheStartDialog()
		{
			Ui.Run(() =>
			{
				bool started = false;
				frmMain fm = Program.NewDocument(select =>
				{
					// Registered from inside the wizard's handler, so these answer the start
					// dialog that Back reopens and the wizard shown after it.
					Ui.When<frmDialog>(dialog => { started = true; Ui.Click(dialog, "optNew"); Ui.Click(dialog, "cmdOk"); });
					Ui.When<frmSelect>(Program.MediumAlbum);
					Ui.Click(select, "cmdBack");
				});
				Assert.True(started);
				Assert.Equal(DocIDIndex.M30, fm.Doc.DocID);
			});
		}

		[Fact]
		public void ExitWithAChangedAlbumAsksToSaveItAndCancelKeepsTheProgramOpen()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				frmSpread doc = fm.Doc;
				// A unique temp path gives Save a file of its own for each run.
				doc.FilePath = Path.Combine(Path.GetTempPath(), "mimevia-exit-" + Guid.NewGuid().ToString("N") + ".abm");
				Assert.True(doc.Save());
				doc.IsDirty = true;	// a change after the save, as Edit > Pages makes one
				System.Windows.Forms.Timer answers = PagesTests.Answer("Cancel");
				Ui.Call(fm, "mnuExit_Click", fm, EventArgs.Empty);
				Ui.Pump(300);
				// Stops the timer so it cannot answer a later test's message box.
				answers.Stop();
				Assert.False(fm.IsDisposed);
				Assert.Same(doc, fm.Doc);
				Assert.True(doc.NeedsSaving);
				doc.ForceDirty(false);
			});
		}
	}
}
