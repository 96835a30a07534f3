/*
 * Tests pricing, online ordering, offline order folders and their upload against OrderHost.
 * OrderHost is an HttpListener on the host named by the orderhost app setting. Each test builds an
 * album with AlbumWithPhotos, queues callbacks with Ui.When to answer the dialogs the program will
 * open, then calls a private main-window method by name. OrderHost records uploaded files, log
 * messages and message-box texts, and its PriceAnswer and CheckAnswer fields replace its usual
 * replies. Browser routes opened pages to a script that appends each URL to a log file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// Get price, order with its upload, offline order and upload of the order folder (J15-J18),
	/// against an order host the test runs where the program's .config points (orderhost).
	/// </summary>
	public class OrderTests
	{
		[Fact]
		public void GetPriceShowsThePriceAndPartsTheOrderHostComputesAndKeepsTheCulture()
		{
			// The host is created before Ui.Run and disposed after it, so its listener and box
			// timer stay up for the whole test.
			using (OrderHost host = new OrderHost())
			Ui.Run(() =>
			{
				frmMain fm = AlbumWithPhotos(host);
				CultureInfo culture = Application.CurrentCulture;
				// Under fr-FR the decimal separator is a comma. The labels must still show "26.45"
				// exactly as the host sent it, and the order path must leave the culture as it
				// was.
				Application.CurrentCulture = new CultureInfo("fr-FR");
				try
				{
					string price = null, album = null;
					// The callback runs while frmOrder is open: it reads both price labels and
					// then presses OK.
					Ui.When<frmOrder>(f => { price = Ui.Field<Label>(f, "lblPrice").Text; album = Ui.Field<Label>(f, "lblProductPrice").Text; Ui.Click(f, "cmdOk"); });
					Ui.Call(fm, "GetPriceOnly");
					Assert.Equal("EUR 26.45", price);
					Assert.Equal("26.45", album);
					Assert.Equal("fr-FR", Application.CurrentCulture.Name);
				}
				finally
				{
					Application.CurrentCulture = culture;
				}
			});
		}

		[Fact]
		public void OrderUploadsTheAlbumXmlAndBothPhotosThenOpensTheOrderPage()
		{
			using (OrderHost host = new OrderHost())
			Ui.Run(() =>
			{
				frmMain fm = OrderOnline(host);
				Assert.True(fm.Enabled);

				// Single throws unless exactly one uploaded file ends in -album.xml, and that file
				// must be named after the host's JobID.
				string xml = host.Files.Keys.Single(k => k.EndsWith("-album.xml"));
				Assert.Equal(host.JobID + "-album.xml", xml);
				XmlDocument album = new XmlDocument();
				album.LoadXml(Encoding.UTF8.GetString(host.Files[xml]));
				List<string> sources = album.SelectNodes("//image/@src").Cast<XmlNode>().Select(n => n.Value).ToList();
				Assert.Equal(2, sources.Count);
				// Each image src in the album xml must be a key of Files, that is, a file name
				// that image.php took from an upload.
				foreach (string src in sources)
					Assert.Equal(0xFF, host.Files[src][0]);	// a JPEG
				// No recorded message box may contain "fS-" or "error".
				Assert.DoesNotContain(host.Boxes, t => t.Contains("fS-") || t.Contains("error"));
				Assert.Contains("APPORDERBEGIN", host.Log);
				// The last URL the program opened must be order step 2 for this job and address.
				// It must end with the ConnectID, which check_job.php returns once the album xml
				// has arrived.
				Assert.Contains(string.Format("order.php?step=2&oid={0}&email=user@example.org", host.JobID), Browser.Last());
				Assert.EndsWith("&pw=" + OrderHost.ConnectID, Browser.Last());
			});
		}

		[Fact]
		public void AfterAnOnlineOrderTheViewsAndTheirToolbarButtonsWork()
		{
			using (OrderHost host = new OrderHost())
			Ui.Run(() =>
			{
				frmMain fm = OrderOnline(host);
				Assert.Contains(host.JobID + "-album.xml", host.Files.Keys);
				foreach (string button in new[] { "tlbCover", "tlbLayout", "tlbLayoutText", "tlbCoverText" })
					Assert.True(Ui.Field<ToolBarButton>(fm, button).Visible, button);
				Assert.True(Ui.Field<ToolBarButton>(fm, "tlbBackground").Enabled && Ui.Field<ToolBarButton>(fm, "tlbExplorer").Enabled);
			});
		}

		[Fact]
		public void AnErrorAnswerOfTheOrderHostStopsTheOrder()
		{
			using (OrderHost host = new OrderHost())
			Ui.Run(() =>
			{
				frmMain fm = AlbumWithPhotos(host);
				// A PriceAnswer of "-1" replaces the get_price reply. The order dialog then comes
				// up with OK disabled and is cancelled, and a box containing fO-GP1001 is
				// recorded.
				host.PriceAnswer = "-1";
				bool okEnabled = true;
				Ui.When<frmOrder>(f => { okEnabled = Ui.Field<Button>(f, "cmdOk").Enabled; Ui.Click(f, "cmdCancel"); });
				Ui.Call(fm, "GetOrder");
				Assert.False(okEnabled);
				Assert.Contains(host.Boxes, t => t.Contains("fO-GP1001"));

				// a job whose album xml the host did not take: no order page
				host.PriceAnswer = null;
				// A fixed CheckAnswer overrides the lookup in check_job.php, so the uploaded job
				// is reported as not received. The browser log must then gain no line.
				host.CheckAnswer = "*not received";
				int opened = Browser.Count();
				Ui.When<frmOrder>(f => Ui.Click(f, "cmdOk"));
				Ui.When<frmUploadProgress>(f => { Ui.Field<TextBox>(f, "tbxEmail").Text = "user@example.org"; Ui.Click(f, "cmdUpload"); });
				Ui.Call(fm, "GetOrder");
				Assert.Contains(host.Boxes, t => t.Contains("fS-U1001"));
				Assert.Equal(opened, Browser.Count());
			});
		}

		[Fact]
		public void OfflineOrderFolderIsReadBackVerifiedAndUploaded()
		{
			using (OrderHost host = new OrderHost())
			Ui.Run(() =>
			{
				frmMain fm = AlbumWithPhotos(host);
				DocIDIndex docID = fm.Doc.DocID;
				string desktop = Path.Combine(Path.GetTempPath(), "order-tests-desktop");
				if (Directory.Exists(desktop))
					Directory.Delete(desktop, true);	// a desktop folder not made yet
				// XDG_DESKTOP_DIR points the desktop at the emptied temp folder. The order folder,
				// named after the album file, is written inside it.
				Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
				// These callbacks answer the dialogs in the order they appear: the order dialog
				// (Burn CD), instructions, the address form, then instructions again.
				Ui.When<frmOrder>(f => Ui.Click(f, "cmdBurnCD"));
				Ui.When<frmOfflineInstructions>(f => Ui.Click(f, "cmdOk"));
				Ui.When<frmOfflineOrder>(f =>
				{
					foreach (string box in new[] { "tbxFirstName", "tbxLastName", "tbxAddress1", "tbxPostal", "tbxCity", "tbxCountry" })
						Ui.Field<TextBox>(f, box).Text = box.Substring(3);
					Ui.Field<TextBox>(f, "tbxEmail").Text = "user@example.org";
					Ui.Click(f, "cmdOk");
				});
				Ui.When<frmOfflineInstructions>(f => Ui.Click(f, "cmdOk"));
				Ui.Call(fm, "GetOrder");

				string folder = Path.Combine(desktop, Path.GetFileNameWithoutExtension(fm.Doc.FilePath));
				Assert.True(File.Exists(Path.Combine(folder, "document.xml")));
				Assert.Equal(2, Directory.GetFiles(folder, "*.jpg").Length);

				OfflineUpload upload = new OfflineUpload(fm, Path.Combine(folder, "order.xml"));
				Assert.True(upload.LoadOrderXml());
				Assert.True(upload.VerifyDocument());
				Assert.Equal(2, upload.ImagesToUpload);
				Assert.Equal(1, upload.TotalQuantity);
				Assert.StartsWith("FirstName\t", upload.PrimaryAddress);
				// Reading the folder back must not change the open document's DocID.
				Assert.Equal(docID, fm.Doc.DocID);

				// The order file is sent base64 encoded with Encoding.Default, which matches how
				// get_offline_price.php decodes it into PricedOrder.
				upload.GetPriceXML(Convert.ToBase64String(Encoding.Default.GetBytes(File.ReadAllText(upload.OrderFileName))), true);
				Assert.Equal(host.JobID, upload.JobID);
				Assert.Equal("FirstName", host.PricedOrder.DocumentElement.SelectSingleNode("primary/@firstname").Value);
				// The job the host assigned is copied to the main window before the upload starts.
				fm.JobID = upload.JobID;
				bool uploadEnabled = false;
				Ui.When<frmUploadProgress>(f => { uploadEnabled = Ui.Field<Button>(f, "cmdUpload").Enabled; Ui.Click(f, "cmdUpload"); });
				Assert.True(upload.UploadDocument());
				Assert.True(uploadEnabled);
				Assert.Contains(host.JobID + "-document.xml", host.Files.Keys);
				Assert.Equal(2, host.Files.Keys.Count(k => k.EndsWith(".jpg")));
			});
		}

		[Fact]
		public void AnOrderFolderWithoutItsDocumentIsRefusedAndTheProgramStaysOpen()
		{
			using (OrderHost host = new OrderHost())
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				string order = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "order-tests-nodocument")).FullName, "order.xml");
				// The folder holds only this order.xml and no document.xml, so the upload must
				// refuse it and the main window must stay undisposed.
				File.WriteAllText(order, "<order build=\"2600\" type=\"201\"/>");
				AlbumTests.WhenFileDialog(f => AlbumTests.TypeFileName(f, order));
				Ui.When<frmOfflineUpload>(f => Ui.Click(f, "cmdCancel"));
				// The start dialog is created only to call its upload handler, and the using
				// disposes it afterwards.
				using (frmDialog start = new frmDialog(fm))
					Ui.Call(start, "btnUploadOrderCD_Click", start, EventArgs.Empty);
				Assert.Contains(host.Boxes, t => t.EndsWith(": This product cannot be ordered at the moment."));
				Assert.False(fm.IsDisposed);
			});
		}

		//
		// An album of the wizard with a cover dropped on its cover page and two photos in the frames of its
		// first page, the way auto-fill places them; saved under the temp folder (no save dialog).
		//
		static frmMain AlbumWithPhotos(OrderHost host)
		{
			frmMain fm = Program.NewDocument(Program.MediumAlbum);
			// the first leather cover of the album's group in the covers view (frmCover.UpdateCoversList)
			string group = fm.Doc.DocID.ToString();
			// The children of the covers XML are groups named by the DocID or by its first letter
			// plus "XX", e.g. "M30" or "MXX". Their covers are flattened, and the first whose
			// manifestname starts with "Leather" is taken; First throws if none does.
			XmlElement node = fm.CoversView.CoversXML.DocumentElement.ChildNodes.OfType<XmlElement>()
				.Where(n => n.GetAttribute("name") == group || n.GetAttribute("name") == group.Substring(0, 1) + "XX")
				.SelectMany(n => n.ChildNodes.OfType<XmlElement>()).First(c => c.GetAttribute("manifestname").StartsWith("Leather"));
			CoverItem cover = new CoverItem(node.GetAttribute("name"), node.GetAttribute("proxy"), node.GetAttribute("binding"), node.GetAttribute("manifestname"));
			// Two frmNoBorder prompts are expected during the drop, and both are answered No.
			Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
			Ui.When<frmNoBorder>(f => Ui.Click(f, "cmdNo"));
			Ui.Call(fm.BrowseView.CoverPage, "Page_Drop", fm.BrowseView.CoverPage,
				new DragEventArgs(new DataObject(cover), 0, -10000, -10000, DragDropEffects.Copy, DragDropEffects.Copy));
			Ui.Pump(300);
			Assert.True(fm.Doc.HasCover);

			// The first two editable picture frames outside the cover page, in page order, each
			// get a photo. count stops at 2 and must reach exactly 2.
			int count = 0;
			foreach (Page page in fm.Doc.Pages)
				if (page != fm.BrowseView.CoverPage)
					foreach (Frame frame in page.Frames)
						if (count < 2 && frame.IsPicture && frame.Editable)
						{
							frame.MasterFileLocation = Photo(count++);
							frame.FileLocation = frame.MasterFileLocation;
							frame.FitFrame = false;
						}
			Assert.Equal(2, count);
			fm.Doc.FilePath = Path.Combine(Path.GetTempPath(), "order-tests-album.abm");
			// ComposeSpread runs after the photos and the file path are set.
			fm.Doc.ComposeSpread();
			return fm;
		}

		// the album ordered online with an e-mail address, through the order and upload dialogs
		static frmMain OrderOnline(OrderHost host)
		{
			frmMain fm = AlbumWithPhotos(host);
			Ui.When<frmOrder>(f => Ui.Click(f, "cmdOk"));
			Ui.When<frmUploadProgress>(f => { Ui.Field<TextBox>(f, "tbxEmail").Text = "user@example.org"; Ui.Click(f, "cmdUpload"); });
			Ui.Call(fm, "GetOrder");
			return fm;
		}

		static string Photo(int i)
		{
			// Each photo is generated once as a 1600 by 1200 single-colour JPEG and reused by
			// later tests while the file exists.
			string path = Path.Combine(Path.GetTempPath(), string.Format("order-tests-photo{0}.jpg", i));
			if (!File.Exists(path))
				using (Bitmap bm = new Bitmap(1600, 1200))
				{
					using (Graphics g = Graphics.FromImage(bm))
						g.Clear(i == 0 ? Color.SteelBlue : Color.OliveDrab);
					bm.Save(path, ImageFormat.Jpeg);
				}
			return path;
		}

		//
		// The browser the program opens pages in: stubs/browser/browser.sh through xdg-open, recording in a file
		//
		static class Browser
		{
			static readonly string LogFile = Path.Combine(Path.GetTempPath(), "order-tests-browser.log");

			internal static void Use()
			{
				// The stubs folder is looked for five directory levels above the program's start
				// folder.
				string stubs = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "..", "..", "..", "..", "stubs"));
				Environment.SetEnvironmentVariable("BROWSER", Path.Combine(stubs, "browser", "browser.sh"));
				Environment.SetEnvironmentVariable("MIMEVIA_BROWSER_LOG", LogFile);
			}

			internal static int Count()
			{
				return File.Exists(LogFile) ? File.ReadAllLines(LogFile).Length : 0;
			}

			internal static string Last()
			{
				// The script writes the log on its own, so Last waits up to 50 times 100 ms for a
				// first line. It then returns the last line, or null if no log was written.
				for (int i = 0; i < 50 && Count() == 0; i++)
					Thread.Sleep(100);
				return File.Exists(LogFile) ? File.ReadAllLines(LogFile).LastOrDefault() : null;
			}
		}

		//
		// The order host where the program's .config points it: answers as the vendor's host does
		// (get_price, get_offline_price, image.php multipart uploads, check_job, log.php); it also
		// answers the program's message boxes (first button), recording their caption and text.
		//
		sealed class OrderHost : IDisposable
		{
			internal const string ConnectID = "654321";
			readonly HttpListener mListener = new HttpListener();
			/// <summary>
			/// A Windows Forms timer ticks on the thread that started it, so it is started through
			/// Ui.Run to see the program's forms.
			/// </summary>
			readonly System.Windows.Forms.Timer mBoxes = new System.Windows.Forms.Timer();
			internal readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
			internal readonly List<string> Boxes = new List<string>();
			internal readonly List<string> Log = new List<string>();
			internal string JobID = "100200";
			internal string PriceAnswer;
			internal string CheckAnswer;
			internal XmlDocument PricedOrder;

			internal OrderHost()
			{
				Browser.Use();
				mListener.Prefixes.Add(string.Format("http://{0}/", ConfigurationSettings.AppSettings["orderhost"]));
				mListener.Start();
				// BeginGetContext starts the accept loop. Serve re-arms it for each request.
				mListener.BeginGetContext(Serve, null);
				mBoxes.Interval = 100;
				mBoxes.Tick += delegate { AnswerBoxes(); };
				Ui.Run(() => mBoxes.Start());
			}

			void AnswerBoxes()
			{
				// OpenForms is copied to a list, because clicking a box closes it and changes the
				// collection being walked.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (form.GetType().Name != "MessageBoxForm" || !form.Visible)
						continue;
					// The box text is read through reflection from the private field msgbox_text.
					// If that field is not there, an empty text is recorded.
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					lock (Boxes)
						Boxes.Add(form.Text + ": " + (text != null ? text.GetValue(form) : ""));
					// The leftmost button counts as the first one and is clicked.
					Button first = form.Controls.OfType<Button>().OrderBy(b => b.Left).First();
					first.PerformClick();
				}
			}

			void Serve(IAsyncResult result)
			{
				HttpListenerContext context;
				try
				{
					context = mListener.EndGetContext(result);
					// The next accept is armed before this request is handled, so requests can be
					// served at the same time. After Stop, EndGetContext throws and the loop ends.
					mListener.BeginGetContext(Serve, null);
				}
				catch (Exception)
				{
					return;		// stopped
				}
				string answer;
				try
				{
					answer = Answer(context.Request);
				}
				catch (Exception ex)
				{
					// Any exception, including a failed Assert inside Answer, is sent back as "*"
					// plus its message instead of ending the listener callback.
					answer = "*" + ex.Message;
				}
				// A null answer gets a 404 status with an empty body.
				if (answer == null)
					context.Response.StatusCode = 404;	// like the stand-in: no such page (e.g. assistant updates)
				byte[] data = Encoding.ASCII.GetBytes(answer ?? "");
				context.Response.ContentLength64 = data.Length;
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}

			string Answer(HttpListenerRequest request)
			{
				byte[] body;
				using (MemoryStream ms = new MemoryStream())
				{
					request.InputStream.CopyTo(ms);
					body = ms.ToArray();
				}
				var query = Fields(request.Url.Query.TrimStart('?'));
				switch (request.Url.AbsolutePath.TrimStart('/'))
				{
					case "get_price.php":
						Assert.Equal("2600", query["build"]);	// the build of the program's product version
						// The reply is "job|price", e.g. "100200|EUR 26.45". When display is "1",
						// the job is "0".
						return PriceAnswer ?? string.Format("{0}|EUR 26.45", query["display"] == "1" ? "0" : JobID);
					case "get_offline_price.php":
						var form = Fields(Encoding.ASCII.GetString(body));
						if (PriceAnswer != null)
							return PriceAnswer;
						PricedOrder = new XmlDocument();
						// The order xml is decoded, and album and corners attributes are added. It
						// is then sent back base64 encoded as the third part of the reply.
						PricedOrder.LoadXml(Encoding.Default.GetString(Convert.FromBase64String(form["xml"])));
						PricedOrder.DocumentElement.SetAttribute("album", "26.45");
						PricedOrder.DocumentElement.SetAttribute("corners", "0.00");
						string job = form["display"] == "1" ? "0" : JobID;
						return string.Format("{0}|EUR 26.45|{1}", job, Convert.ToBase64String(Encoding.Default.GetBytes(PricedOrder.OuterXml)));
					case "image.php":
						string type = request.ContentType;
						// The boundary comes from the Content-Type header, prefixed by "--" as it
						// appears in the body.
						string boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9);
						// ISO-8859-1 maps each byte to one character, so string indexes equal byte
						// offsets into body for the copy below.
						string text = Encoding.GetEncoding("iso-8859-1").GetString(body);
						Assert.EndsWith("\r\n" + boundary + "--\r\n", text);
						int name = text.IndexOf("filename=\"") + 10;
						// Backslashes become slashes, so GetFileName strips a Windows-style path
						// from the sent file name.
						string file = Path.GetFileName(text.Substring(name, text.IndexOf('"', name) - name).Replace('\\', '/'));
						// The content runs from after the first blank line to before the final
						// boundary.
						int start = text.IndexOf("\r\n\r\n") + 4;
						int end = text.LastIndexOf("\r\n" + boundary);
						byte[] content = new byte[end - start];
						Array.Copy(body, start, content, 0, content.Length);
						lock (Files)
							Files[file] = content;
						return content.Length.ToString();
					case "check_job.php":
					case "check_offline_job.php":
						// Without a CheckAnswer, the ConnectID is returned when the job's album
						// xml or document xml has been uploaded.
						return CheckAnswer ?? (Files.ContainsKey(query["jobid"] + "-album.xml") || Files.ContainsKey(query["jobid"] + "-document.xml") ? ConnectID : "*not received");
					case "log.php":
						lock (Log)
							Log.Add(Fields(Encoding.ASCII.GetString(body))["msg"]);
						return "1";
					default:
						return null;
				}
			}

			// a form-urlencoded body or query: '+' is a space
			static System.Collections.Specialized.NameValueCollection Fields(string text)
			{
				var fields = new System.Collections.Specialized.NameValueCollection();
				foreach (string pair in text.Split('&'))
				{
					int eq = pair.IndexOf('=');
					// Pairs with no '=' or an empty name (eq not above 0) are skipped.
					if (eq > 0)
						fields[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				}
				return fields;
			}

			public void Dispose()
			{
				// The timer is stopped on the UI thread. Stopping the listener then ends the
				// accept loop in Serve.
				Ui.Run(() => mBoxes.Stop());
				mListener.Stop();
				mListener.Close();
			}
		}
	}
}
