/*
 * Tests the language menu handlers and the assistant pane on a new medium album. Handlers are
 * invoked by name through Ui.Call, and menu items are read through Ui.Field. Those handlers change
 * the thread's UI culture, the menu texts and registry values under the program's key. So
 * SavedRegValue and WithoutAssistant record these before a test and put them back afterwards,
 * leaving later tests in the state they started from.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// Tools > Language (ReLanguageApplication) and the assistant pane (Show/Hide assistant, topics per mode).
	/// </summary>
	public class LanguageTests
	{
		/// <summary>Keeps a registry value of the program's key, and puts it back as it was.</summary>
		sealed class SavedRegValue : IDisposable
		{
			readonly string mKey, mName;
			readonly object mValue;

			internal SavedRegValue(frmMain fm, string name)
			{
				// The key is HKEY_LOCAL_MACHINE\Software\ followed by the vendor name. A missing
				// key or a missing value is both recorded as null.
				mKey = @"Software\" + fm.VendorName;
				mName = name;
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(mKey))
					mValue = key == null ? null : key.GetValue(name);
			}

			public void Dispose()
			{
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(mKey))
				{
					// Null means the value did not exist before, so it is deleted again; false
					// keeps DeleteValue from throwing when it is already absent. CreateSubKey
					// makes sure the key exists for either branch.
					if (mValue == null)
						key.DeleteValue(mName, false);
					else
						key.SetValue(mName, mValue);
				}
			}
		}

		/// <summary>
		/// Runs a language switch with the assistant pane hidden: with it shown, the switch's Blank mode asks the
		/// order host for a newer assistant.html, and an unreachable host answers with a modal error.
		/// </summary>
		static void WithoutAssistant(frmMain fm, Action act)
		{
			CultureInfo culture = Application.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
			// The using blocks dispose after the finally below, so the registry values are
			// restored last, Assistant first and then Language.
			using (new SavedRegValue(fm, "Language"))
			using (new SavedRegValue(fm, "Assistant"))
			{
				bool shown = fm.Doc.Assistant.IsAssistantVisible;
				// The show/hide handler toggles the pane, so it is clicked only when the pane is
				// shown, and clicked once more in finally to show it again.
				if (shown)
					Ui.Call(fm, "mnuShowHideAssistant_Click", fm, EventArgs.Empty);
				try
				{
					act();
				}
				finally
				{
					// Both cultures are restored before UpdateMenus, so the menus are refreshed
					// under the cultures the test began with.
					Application.CurrentCulture = culture;
					Thread.CurrentThread.CurrentUICulture = uiCulture;
					Ui.Call(fm, "UpdateMenus");
					if (shown)
						Ui.Call(fm, "mnuShowHideAssistant_Click", fm, EventArgs.Empty);
				}
			}
		}

		static string AssistantText(frmMain fm)
		{
			// The text is that of the web assistant's first child control. This throws if the
			// assistant has no child controls.
			return fm.Doc.WebAssistant.Controls[0].Text;
		}

		[Fact]
		public void FrenchFromTheMenuGivesFrenchMenusAndIsWrittenForTheNextStart()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				WithoutAssistant(fm, () =>
				{
					Ui.Call(fm, "mnuLangFrench_Click", fm, EventArgs.Empty);
					Assert.Equal("Fichier", Ui.Field<MenuItem>(fm, "mnuFile").Text);
					Assert.Equal("Outils", Ui.Field<MenuItem>(fm, "mnuTools").Text);
					Assert.True(Ui.Field<MenuItem>(fm, "mnuLangFrench").Checked);
					// The handler also stores the culture name as the Language value, which
					// SavedRegValue puts back at the end.
					Assert.Equal("fr-FR", fm.GetRegValue("Language"));

					Ui.Call(fm, "mnuLangEnglish_Click", fm, EventArgs.Empty);
					Assert.Equal("File", Ui.Field<MenuItem>(fm, "mnuFile").Text);
					Assert.False(Ui.Field<MenuItem>(fm, "mnuLangFrench").Checked);
					Assert.Equal("en-US", fm.GetRegValue("Language"));
				});
			});
		}

		[Fact]
		public void EachLanguageHandlerSetsACultureThatExistsAndTicksItsItem()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				WithoutAssistant(fm, () =>
				{
					// Each name must equal the first word of the culture's EnglishName, e.g. fr-FR
					// gives "French (France)", whose first word is "French".
					foreach (string language in new[] { "Danish", "Dutch", "English", "French", "German", "Italian", "Norwegian", "Polish", "Portuguese", "Spanish" })
					{
						Ui.Call(fm, "mnuLang" + language + "_Click", fm, EventArgs.Empty);
						CultureInfo set = Thread.CurrentThread.CurrentUICulture;
						Assert.Equal(set.Name, fm.GetRegValue("Language"));
						// The culture set must be a specific culture listed by the system, not a
						// neutral one.
						Assert.Contains(set, CultureInfo.GetCultures(CultureTypes.SpecificCultures));
						Assert.Equal(language, set.EnglishName.Split(' ')[0]);
						Assert.True(Ui.Field<MenuItem>(fm, "mnuLang" + language).Checked, language + " is not ticked");
					}
				});
			});
		}

		[Fact]
		public void AssistantShowsTheTopicOfTheModeAndHidingIsRemembered()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				// Only Assistant is saved here, because this test never switches the language.
				using (new SavedRegValue(fm, "Assistant"))
				{
					if (!fm.Doc.Assistant.IsAssistantVisible)
						Ui.Call(fm, "mnuShowHideAssistant_Click", fm, EventArgs.Empty);

					// Windows > Backgrounds brings the view up: its topic (4) is shown
					Ui.Call(fm, "mnuWindowsBackgrounds_Click", fm, EventArgs.Empty);
					Ui.Pump(200);
					Assert.Equal(AssistantModeIndex.AboutBackgrounds, fm.Doc.Assistant.AssistantMode);
					Assert.StartsWith("Backgrounds", AssistantText(fm));

					Ui.Call(fm, "mnuShowHideAssistant_Click", fm, EventArgs.Empty);
					Assert.False(fm.Doc.Assistant.IsAssistantVisible);
					Assert.Equal("off", fm.GetRegValue("Assistant"));

					// the next document comes up with the assistant hidden
					fm = Program.NewDocument(Program.MediumAlbum);
					// The new document reads the stored "off" value, so its pane starts hidden
					// without any click.
					Assert.False(fm.Doc.Assistant.IsAssistantVisible);

					Ui.Call(fm, "mnuShowHideAssistant_Click", fm, EventArgs.Empty);
					Assert.True(fm.Doc.Assistant.IsAssistantVisible);
					Assert.Equal("on", fm.GetRegValue("Assistant"));
				}
			});
		}
	}
}
