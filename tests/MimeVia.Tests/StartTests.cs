using System.Windows.Forms;
using Xunit;

namespace MimeVia.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheProgramNamesItself()
		{
			Assert.Equal("MimeVia", Application.ProductName);
		}
	}
}
