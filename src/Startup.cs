/*
 * Runs the editor as a single instance. A mutex named after the product decides which process
 * proceeds. The owner runs frmMain with the command-line arguments, and any later launch shows an
 * already-running message instead.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace MimeVia
{
	/// <summary>
	/// Executable for photo editor.
	/// </summary>
	public class Startup
	{
		static Mutex s_Mutex;
		[STAThread]
		public static void Main (string[] args)
        {
            bool Stamp = false;
            // Stamp is true only when this call created the mutex and now owns it.
            s_Mutex = new Mutex(true, Application.ProductName, out Stamp);

            if (Stamp && s_Mutex.WaitOne(0, false))
            {
                Form Editor = new frmMain(args);

                if (Editor != null)
                {
                    Application.Run(Editor);
                    // Keeps the mutex reachable until Run returns, so it stays held while the
                    // editor is open.
                    GC.KeepAlive(s_Mutex);
                }
            }
            else
            {
                MessageBox.Show(string.Format("{0} is already running.", Application.ProductName),
                                Application.ProductName);
            }

		}
	}
}
