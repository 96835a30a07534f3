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
				int pages = int.Parse(Program.DocumentEntry(fm).Attributes["pagecount"].Value);
				Assert.Equal(pages, fm.Doc.Pages.Count);
			});
		}
	}
}
