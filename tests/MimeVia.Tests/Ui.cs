using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace MimeVia.Tests
{
	/// <summary>
	/// Runs the program's forms on one UI thread, and answers its modal dialogs as a user would:
	/// a handler registered with When&lt;T&gt; acts on the first open form of type T (once), from a timer
	/// that keeps running inside the modal loops.
	/// </summary>
	internal static class Ui
	{
		/// <summary>
		/// One action at a time: Run holds the lock until its action ends or times out.
		/// </summary>
		static readonly object Sync = new object();
		static Thread sThread;
		static Action sWork;
		static Exception sError;
		static readonly AutoResetEvent WorkReady = new AutoResetEvent(false);
		static readonly AutoResetEvent WorkDone = new AutoResetEvent(false);
		static readonly List<KeyValuePair<Type, Action<Form>>> Handlers = new List<KeyValuePair<Type, Action<Form>>>();
		static System.Windows.Forms.Timer sTimer;
		static Control sInvoker;

		/// <summary>Runs the action on the UI thread and rethrows what it throws.</summary>
		internal static void Run(Action action)
		{
			lock (Sync)
			{
				if (sThread == null)
				{
					sThread = new Thread(Loop);
					// STA is needed by Windows Forms for dialogs, drag-and-drop and the clipboard;
					// a background thread lets the test process exit while Loop still waits.
					sThread.SetApartmentState(ApartmentState.STA);
					sThread.IsBackground = true;
					sThread.Start();
				}
				sWork = action;
				sError = null;
				WorkReady.Set();
				if (!WorkDone.WaitOne(TimeSpan.FromMinutes(1)))
				{
					// a dialog no handler answered: close the open dialogs, the last first, so that the next tests can run
					string open = null;
					// At most five dialogs closed, checking after each whether the action
					// finished.
					for (int i = 0; i < 5; i++)
					{
						IAsyncResult closing = sInvoker.BeginInvoke(new Func<string>(CloseDialog));
						// A stuck UI thread never runs the invoke; after 10 seconds stop trying.
						if (!closing.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)))
							break;
						// Keeps the first list, taken before anything was closed.
						open = open ?? (string)sInvoker.EndInvoke(closing);
						if (WorkDone.WaitOne(TimeSpan.FromSeconds(3)))
							break;
					}
					throw new TimeoutException("the UI did not finish; open: " + (open ?? "(the UI thread is stuck)"));
				}
				if (sError != null)
					throw new Exception("on the UI thread: " + sError.Message, sError);
			}
		}

		static void Loop()
		{
			// Made on the UI thread, with its handle, so that BeginInvoke runs on this thread.
			sInvoker = new Control();
			sInvoker.CreateControl();
			sTimer = new System.Windows.Forms.Timer();
			sTimer.Interval = 100;
			// A Forms timer also ticks inside modal dialog loops on this thread, so handlers
			// answer while a dialog blocks the action.
			sTimer.Tick += delegate { Answer(); };
			sTimer.Start();
			while (true)
			{
				WorkReady.WaitOne();
				try
				{
					sWork();
				}
				catch (Exception ex)
				{
					sError = ex;
				}
				// Handlers left unused by an action must not act in the next test.
				Handlers.Clear();
				WorkDone.Set();
			}
		}

		/// <summary>Acts once on the next open form of type T (a modal dialog the program shows).</summary>
		internal static void When<T>(Action<T> act) where T : Form
		{
			// Handlers is used only on the UI thread (by actions and the timer), so it has no
			// lock.
			Handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => act((T)f)));
		}

		static string CloseDialog()
		{
			string open = "";
			Form last = null;
			foreach (Form form in Application.OpenForms)
			{
				FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				open += form.GetType().Name + " '" + form.Text + "' " + (message != null ? message.GetValue(form) + " " : "");
				// The last modal form in OpenForms is closed first.
				if (form.Modal)
					last = form;
			}
			if (last != null)
				last.Close();
			return open;
		}

		static void Answer()
		{
			foreach (Form form in Application.OpenForms)
			{
				for (int i = 0; i < Handlers.Count; i++)
				{
					// Visible, so a form still being built is not acted on.
					if (Handlers[i].Key.IsInstanceOfType(form) && form.Visible)
					{
						Action<Form> act = Handlers[i].Value;
						// Removed before acting: a handler that opens another dialog would
						// otherwise run again from the nested loop's ticks.
						Handlers.RemoveAt(i);
						act(form);
						// One handler a tick; act may have changed OpenForms, which can't be
						// enumerated further.
						return;
					}
				}
			}
		}

		/// <summary>Lets the forms handle their messages for a while.</summary>
		internal static void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>A private field of a form (a designer control), by name.</summary>
		internal static T Field<T>(object owner, string name)
		{
			FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (field == null)
				throw new MissingFieldException(owner.GetType().Name, name);
			return (T)field.GetValue(owner);
		}

		/// <summary>Clicks a button or checks a radio button of a form, by its field name.</summary>
		internal static void Click(object owner, string name)
		{
			Control control = Field<Control>(owner, name);
			if (control is RadioButton)
				((RadioButton)control).Checked = true;
			else if (control is CheckBox)
				((CheckBox)control).Checked = !((CheckBox)control).Checked;
			else
				typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>Calls a private method (an event handler) by name.</summary>
		internal static object Call(object owner, string name, params object[] args)
		{
			MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
			if (method == null)
				throw new MissingMethodException(owner.GetType().Name, name);
			return method.Invoke(owner, args);
		}
	}
}
