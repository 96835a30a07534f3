/*
 * Checks that a browse-view prompt hidden with its check box is not shown a second time, with the
 * HidePopups registry value cleared first and restored afterwards.
 */
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>The prompts that can be hidden for the next times (Doc.HidePopupValue).</summary>
	public class PopupTests
	{
		[Fact]
		public void APromptHiddenWithDontShowAgainIsNotShownAgain()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				// The user's registry setting is kept here and written back in finally, even when
				// an assert fails.
				string saved = fm.GetRegValue("HidePopups");
				fm.SetRegValue("HidePopups", "0");
				try
				{
					bool shown = false;
					Ui.When<frmNoBorder>(f => { shown = true; Ui.Click(f, "chkHide"); Ui.Click(f, "cmdYes"); });
					fm.BrowseView.ShowBrowseViewPopup();
					Assert.True(shown);
					Assert.Equal(2, fm.Doc.HidePopupValue & 2);

					shown = false;
					Ui.When<frmNoBorder>(f => { shown = true; Ui.Click(f, "cmdYes"); });
					fm.BrowseView.ShowBrowseViewPopup();
					// Gives the handler's timer time to run, so that a shown prompt would set
					// shown before the assert.
					Ui.Pump(300);
					Assert.False(shown);
				}
				finally
				{
					fm.SetRegValue("HidePopups", saved ?? "0");
				}
			});
		}
	}
}
