using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MimeVia.Tests
{
	/// <summary>
	/// The main menu the user sees once a document is open: its items follow EnableMenus/UpdateMenus,
	/// so their shortcuts work (under Mono a maximized document window showed a copy made while disabled).
	/// </summary>
	public class MenuTests
	{
		/// <summary>A key pressed in the main window, as its ProcessCmdKey gets it; true if a menu item took it.</summary>
		static bool Press(frmMain fm, Keys keys)
		{
			// 0x100 is WM_KEYDOWN. The wParam carries only the key code, and the modifiers travel
			// in the keys argument.
			Message msg = Message.Create(fm.Handle, 0x100, (IntPtr)(int)(keys & Keys.KeyCode), IntPtr.Zero);
			object[] args = { msg, keys };
			// ProcessCmdKey is protected on Form, so it is called through reflection with the
			// message and keys.
			bool taken = (bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fm, args);
			// Pumping lets the menu handler's effects settle before the state is read.
			Ui.Pump(200);
			return taken;
		}

		[Fact]
		public void ShortcutsOfTheMenusWorkOnceTheDocumentIsMadeFromTheStartDialog()
		{
			Ui.Run(() =>
			{
				frmMain fm = Program.NewDocument(Program.MediumAlbum);
				Assert.True(Ui.Field<MenuItem>(fm, "mnuShowHideAssistant").Enabled);
				bool shown = fm.AssistantMenuState;

				// Shift+F1: Windows > Show/Hide assistant, pressed twice to leave the pane as it was
				Assert.True(Press(fm, Keys.Shift | Keys.F1));
				Assert.Equal(!shown, fm.AssistantMenuState);
				Assert.True(Press(fm, Keys.Shift | Keys.F1));
				Assert.Equal(shown, fm.AssistantMenuState);
			});
		}
	}
}
