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
				frmMain fm = Program.StartNew(Program.MediumAlbum);
				try
				{
					Assert.Equal(DocIDIndex.M30, fm.Doc.DocID);
					int pages = int.Parse(Program.DocumentEntry(fm).Attributes["pagecount"].Value);
					Assert.Equal(pages, fm.Doc.Pages.Count);
				}
				finally
				{
					Program.Close(fm);
				}
			});
		}
	}
}
