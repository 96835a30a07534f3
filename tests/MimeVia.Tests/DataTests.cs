using System;
using System.Xml;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>The data files shipped beside the program, read the way its readers read them.</summary>
	public class DataTests
	{
		/// <summary>
		/// Each document's pages and their layouts are checked here, so a data file that points at
		/// a missing layout fails before a user opens such an album.
		/// </summary>
		[Fact]
		public void EveryDocumentTheWizardMakesHasItsPagesAndLayouts()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				foreach (DocIDIndex id in Enum.GetValues(typeof(DocIDIndex)))
				{
					// the old case-bound albums (1-12) are made by no wizard step
					if (id == DocIDIndex.Unknown || (int)id <= 12)
						continue;
					// frmSpread.LoadDocument's query, and its page count against the program's own table
					XmlNode document = fm.DocumentsXML.DocumentElement.SelectSingleNode(string.Format("//document[@name='{0}']", id));
					Assert.True(document != null, id + " has no document");
					Assert.Equal(fm.Doc.PagesPerDocID(id), XmlConvert.ToInt32(document.Attributes["pagecount"].Value));
					foreach (XmlNode page in document.SelectNodes("page"))
					{
						// Page.Reset.cs's query for the layout of a page
						string layout = page.Attributes["layout"].Value;
						// A layout attribute may be negative. It names the same layout as its
						// absolute value, formatted as a plain integer, e.g. "-102" finds layout
						// 102.
						XmlNode xmlLayout = fm.LayoutsXML.DocumentElement.SelectSingleNode(string.Format("/layouts/layout[@name='{0:D}']", Math.Abs(int.Parse(layout))));
						Assert.True(xmlLayout != null, id + ": no layout " + layout);
					}
				}
			});
		}
	}
}
