using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MimeVia.Tests
{
	public class StartTests
	{
		[Fact]
		public void Probe()
		{
			Assert.Equal("127.0.0.1:8642", ConfigurationSettings.AppSettings["orderhost"]);
			Assert.True(File.Exists(Path.Combine(Application.StartupPath, "documents.xml")), Application.StartupPath);
		}
	}
}
