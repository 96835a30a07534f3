using System;
using System.Collections;
using System.Text;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;

namespace MimeVia
{
#if ASSISTANT_MODES_V1
	public enum AssistantModeIndex {Start, Blank, HelpCommand, HelpMenu, AboutProduct, AboutLicense, AboutInformation,
									AboutCreations, AboutCards, AboutAlbums, AboutCalendars, AboutBackgrounds,
									Tips, TipsImport, TipsCollect, TipsAdd, TipsPlace,
									AboutCovers, WritePages, TipsCoverAdd, TipsCoverPlace, BurnIDE,
									InstallIDE, BurnWarning,
									TipsAlbumPages, TipsAlbumPage, TipsAlbumCover, TipsAlbumPicture,
									TipsCardFront, TipsCardSpread, TipsCardBack, TipsCardImage,
									TipsModifyImage, TipsDocument,
									AboutLayouts, OrderPrints
	};
#endif

	internal class Assistant
	{
		private frmMain mFormMain;
		private Thread mAssistantThread;
		private SortedList mAssistantTopics = new SortedList();
		private DateTime mLastFileDate;
		private AssistantModeIndex mAssistantMode = AssistantModeIndex.Start;
		private bool mDisplayRandom = false;
		private int mLastIndexLoaded = 0;
		private int mUpdateCounter = 0;
		private frmSplash mFormSplash;
		private string mExplorerSound = "";
		private string mTempFileName = "";
		private string mBodyTag="<body bgcolor=\"#ffffff\"";

		internal Assistant(Form main)
		{
			mFormMain = main as frmMain;
			mLastIndexLoaded = -1;
			mAssistantMode = AssistantModeIndex.Start ;
			mFormSplash=new frmSplash(mFormMain);

			//======================================================
			// remove all temporary helper files
			//======================================================
			string TempFilePath = string.Format("{0}{1}aide{1}", Application.StartupPath, Path.DirectorySeparatorChar);
			string[] Files=Directory.GetFiles(TempFilePath, "tmp*.html");
			
			foreach(string file in Files)
			{
				Application.DoEvents();
				if (!File.Exists(file))
					continue;	// deleted meanwhile by the previous document's page load
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}
		}


		internal void Dispose()
		{
			mFormSplash.Dispose();
			// do we need to stop the helper thread?
			if(mAssistantThread != null && mAssistantThread.IsAlive)
			{
				mAssistantThread.Abort();				
			}

		}

		internal DateTime LastFileDate
		{
			get
			{
				return mLastFileDate;
			}
			set
			{ lock(this) 
			  {
				mLastFileDate = value;
			  }
			}
		}

		internal int UpdateCounter
		{
			get
			{
				return mUpdateCounter;
			}
			set
			{ 
				lock(this) 
				{
					mUpdateCounter = value;
				}
			}
		}

		internal int LastIndexLoaded
		{
			get
			{
				return mLastIndexLoaded;
			}
			set
			{ lock(this) 
			  {
				mLastIndexLoaded = value;
			  }
			}
		}

		internal bool DisplayRandom
		{
			get
			{
				return mDisplayRandom;
			}
			set
			{
				lock(this)
				{
					mDisplayRandom= value;
				}
			}
		}

		internal bool IsAssistantVisible
		{
			get
			{
				if((null != FM) && (null != FM.Doc) &&
					(null != FM.Doc.WebAssistant) && 
					(FM.Doc.WebAssistant.Visible)) 
					return true;
				else 
					return false;
			}
		}

	
        private frmMain FM
		{
			get
			{
				return mFormMain;
			}
		}

		/// <summary>
		/// this is the name of the assistant resource.  It should never change!!
		/// </summary>
		ResourceManager RM
		{
			get
			{
				return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); 
			}
		}

		/// <summary>
		/// the path and name of the picture image file to be copied to the
		/// same folder as the Temp helper topic
		/// </summary>
		private string CharacterFile
		{
			get
			{
				return "./images/assistant.gif";
			}
		}

		private string CharacterFileName
		{
			get
			{
				return string.Format("{0}{1}aide{1}images{1}assistant.gif", Application.StartupPath, Path.DirectorySeparatorChar);
			}
		}

		private string AssistantPath
		{
			get
			{
				return string.Format("{0}{1}aide{1}assistant.html", Application.StartupPath, Path.DirectorySeparatorChar);
			}
		}

		/// <summary>
		/// for use with the Internet Explorer control
		/// </summary>
		private string TempFileURL
		{
			get
			{
				return string.Format("file:///{0}", TempFileName);
			}
		}

		internal string TempFileName
		{
			get
			{
				if (mTempFileName == "")
					return string.Format("{0}{1}aide{1}helper.html", Application.StartupPath, Path.DirectorySeparatorChar);
				else
					return mTempFileName;

			}
			set
			{
				lock(this)
				{
					mTempFileName = value;
				}
			}
		}

		internal SortedList AssistantTopics
		{
			get
			{
				return mAssistantTopics;
			}
		}

		internal AssistantModeIndex AssistantMode
		{
			get
			{
				 return mAssistantMode;
			}
			set
			{lock(this)
			 {
				 if((AssistantModeIndex.Blank == value) || (AssistantModeIndex.Start == value))
				 { 
					 if(IsAssistantVisible && frmMain.IsConnected()) 
					 {
						 CheckForNewAssistant();
						 CheckForUpdatedFile();
					 }
				 }
				 
				 if(AssistantModeIndex.Blank == value)
				 {
					 ParseAssistantHTML();
					 mAssistantMode = value;
					 LastIndexLoaded = (int)value;
					 FM.Doc.WebAssistant.Navigate("about:blank");

				 }
				 else
				 {
					 mAssistantMode = value;
					 // restart our timing count
					 mUpdateCounter = 0;

					 if((int)mAssistantMode != LastIndexLoaded) 
						 if(FM.Doc != null)
							DisplayHtmlCode();
				 }
			 } // Lock End
			}
		}


		/// <summary>
		/// determines how long we wait before nagging the user
		/// </summary>
		internal int SecondsBeforeNag
		{
			get
			{
				return 20;
			}
		}

		internal void ResetTimer()
		{
			mUpdateCounter = 0;
		}

		private void NagTheUsers()
		{
			int minMessage=3;		// when you have no product
			int maxMessage=7;		// last topic

			string TempHTML="<html><head><title></title>" + 
								"<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"></head>" + 
								mBodyTag + "><p><i>Did you know....</i></p>";
			if(File.Exists(CharacterFileName))
			{
				TempHTML += "<img align=\"right\" src=\"" + 
					CharacterFile + "\">{0}</body></html>";
			}
			else
			{
				TempHTML += "{0}</body></html>";
			}

			int nagThreshold=SecondsBeforeNag;
			Random rnd = new Random();
			
			while(true)
			{
				Thread.Sleep(1000);
				mUpdateCounter ++;
				if(mUpdateCounter == nagThreshold)
				{
					mUpdateCounter=0;
					FM.Invoke((MethodInvoker)delegate {
					if(FM.Doc != null)
					{
						if (FM.Doc.IsAlbum == true)
						{
							if (FM.Doc.HasCover == false)
							{
								if(LastIndexLoaded != (int)AssistantMode)
									DisplayHtmlCode((int)AssistantMode); 
								else if(AssistantMode != AssistantModeIndex.AboutCovers)
									DisplayHtmlCode(1); 
							}
							else if(DisplayRandom==true)
							{
								if(LastIndexLoaded != (int)AssistantMode)
									DisplayHtmlCode((int)AssistantMode); 
								// give some random helpful hints 
								else if (FM.Doc.TotalPictureAdded > 0)
								{
									minMessage = 3;
									if (FM.Doc.HasCover == true)
										minMessage += 1;

									int nextMessage = rnd.Next(minMessage, maxMessage + 1);

									// a little reality check
									CheckForUpdatedFile();
									DisplayHtmlCode(nextMessage, TempHTML);
								}
							}
							else
								if(LastIndexLoaded != (int)AssistantMode)
									DisplayHtmlCode((int)AssistantMode);
						} // IsAlbum
						else
						{
							if(DisplayRandom==true)
							{
								if(LastIndexLoaded != (int)AssistantMode)
									DisplayHtmlCode((int)AssistantMode); 
								// give some random helpful hints 
								else if (FM.Doc.TotalPictureAdded > 0)
								{
									minMessage = 4;

									int nextMessage = rnd.Next(minMessage, maxMessage + 1);

									// a little reality check
									CheckForUpdatedFile();
									DisplayHtmlCode(nextMessage, TempHTML);
								}
							}
							else
								if(LastIndexLoaded != (int)AssistantMode)
									DisplayHtmlCode((int)AssistantMode);
								else if(FM.Doc.IsCalendar == true)
								{
									if(AssistantMode != AssistantModeIndex.AboutBackgrounds)
										DisplayHtmlCode(4);
								}
								else if(FM.Doc.IsCard == true)
								{
									if(AssistantMode != AssistantModeIndex.AboutLayouts)
										DisplayHtmlCode(5);
								}
						
						} // not an album 
					} // FM.Doc !null
					});
				} // reached our nag time
			} // while
		} // NagTheUsers


		internal void CheckForNewAssistant()
		{
			mFormSplash.CheckForAssistantUpdate();
		}



		internal void DisplayHtmlCode()
		{
			DisplayHtmlCode((int)AssistantMode);
		}


		internal void DisplayHtmlCode(int index)
		{
			string TempHTML="<html><head><title></title>" + 
							"<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"></head>" +
							mBodyTag + ">";
			if(File.Exists(CharacterFileName))
			{
				TempHTML += "<img align=\"right\" src=\"" + 
							CharacterFile + "\">{0}</body></html>";
			}
			else
			{
				TempHTML += "{0}</body></html>";
			}
			
			DisplayHtmlCode(index, TempHTML);
		}

	
		internal void DisplayHtmlCode(int index, string format)
		{
			if(AssistantTopics.Count > index)
			{
				string TempHTML = (AssistantTopics.GetByIndex(index) as string);
				if((null != TempHTML) && IsAssistantVisible)
				{
					mUpdateCounter = 0;
					mExplorerSound = GetSoundValue();
					SetSoundValue("");
					try 
					{   
					// open the html helper file
						string TempSysFile = Path.GetTempFileName();
						File.Delete(TempSysFile);
						TempFileName = string.Format("{0}{2}aide{2}{1}.html", Application.StartupPath,										
															Path.GetFileNameWithoutExtension(TempSysFile), Path.DirectorySeparatorChar);

						StreamWriter objStreamWriter = new StreamWriter(File.Create(TempFileName), System.Text.Encoding.BigEndianUnicode);
						objStreamWriter.AutoFlush = true;
						TempHTML = string.Format(format, TempHTML);
						objStreamWriter.Write(TempHTML);
						objStreamWriter.Close();
					
						if(File.Exists(TempFileName))
						{
							FM.Doc.WebAssistant.Navigate(TempFileURL);
							LastIndexLoaded = index;
						}
					}
					catch 
					{
					}

					SetSoundValue(mExplorerSound);
					mUpdateCounter=0; 
				} 
			} // if count
		}
		

		private void CheckForUpdatedFile()
		{
			if(File.Exists(AssistantPath))
			{
				if(LastFileDate != File.GetLastWriteTime(AssistantPath))
				{
					LastFileDate=File.GetLastWriteTime(AssistantPath);
					ParseAssistantHTML();
				}
			}
		}


		private void ParseBodyTag(string ucHTML)
		{
			int nStart=ucHTML.IndexOf ("<BODY", 0);
			if(-1 == nStart)
			{
				nStart=ucHTML.IndexOf ("< BODY", 0);
				if(-1 == nStart)
					return;
			}
			int nEnd=ucHTML.IndexOf (">", nStart);
			mBodyTag =ucHTML.Substring(nStart, nEnd-nStart);
		}

		internal void ParseAssistantHTML()
		{
			//===================================================
			// open the composite assistant file, parse the containing topics
			// store each topic into the sorted list with the assigned value.
			// We will use this value to reference the content later
			//===================================================
			if(File.Exists(AssistantPath))
			{
				AssistantTopics.Clear();
				StreamReader sr=new StreamReader(File.OpenRead(AssistantPath), System.Text.Encoding.UTF7);

				string fileContent="";
				fileContent = sr.ReadToEnd();
				sr.Close();

				string ucHTML=fileContent.ToUpper();

				ParseBodyTag(ucHTML);

				string NameTag="<A NAME=";

				int start = ucHTML.IndexOf(NameTag, 0)+NameTag.Length;
				int end=0;

				while(0<(end=ucHTML.IndexOf(NameTag, start)))
				{
					string sample = fileContent.Substring(start-NameTag.Length, end-start+NameTag.Length);
					int key=ExtractNameId(NameTag, sample);
					if(key >= 0)
						AssistantTopics.Add(key, sample);

					start = end + NameTag.Length;
				}
				//==============================================================
				// use </BODY> as the terminator instead of </HTML>, just in case
				// the file contains other HTML contructs.
				//===============================================================
				end=ucHTML.IndexOf("</BODY>", start);

				if (0<end)
				{
					string sample = fileContent.Substring(start-NameTag.Length, end-start+NameTag.Length);
					int key=ExtractNameId(NameTag, sample);
					if(key >= 0)
						AssistantTopics.Add(key, sample);

					start = end + NameTag.Length;
				}

			}

			if(mAssistantThread == null)
			{
				mAssistantThread = new Thread(new ThreadStart(NagTheUsers));
				mAssistantThread.Priority = ThreadPriority.Lowest;
				mAssistantThread.Start();
			}
		}

		private int ExtractNameId(string tag, string sample)
		{
			string language=Application.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
			sample=sample.ToUpper();
			
			int end=sample.IndexOf(">");			
			string key = sample.Substring(tag.Length, end-tag.Length);
			if(0 == key.IndexOf("\""))
			{
				key = key.Substring(1);
				end=key.IndexOf("\"");
				if(0 < end)
					key = key.Substring(0, end);
			}
			
			if(0 > key.IndexOf("_"))
				return int.Parse(key);
			else
			{
					// make sure it is for our culture
				if(key.Substring(0,2) != language)
					return -1;
				// got to the meat
				key= key.Substring(3);
				return int.Parse(key);
			}
				
		}

		internal string GetSoundValue()
		{
			string SoundValue=null;

			string ExpKey = @"AppEvents\Schemes\Apps\Explorer\Navigating\.Current";
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(ExpKey);
			
			if(null != regKey)
			{
				SoundValue = regKey.GetValue(null) as string;
				regKey.Close();
			}
			return SoundValue;
		}

		internal void SetSoundValue(string keyvalue)
		{
			string ExpKey = @"AppEvents\Schemes\Apps\Explorer\Navigating\.Current";

			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(ExpKey, true);
			
			if(null != regKey && null != keyvalue)
			{
				regKey.SetValue(null, keyvalue);
				regKey.Close();
			}
	
		}
	} // class
} // namespace
