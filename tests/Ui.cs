using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;

namespace Tests
{
	/// <summary>
	/// Drives the program's controls as Windows Forms does: private fields and protected event
	/// methods are reached through reflection, and modal dialogs are answered from a timer that
	/// runs inside their message loop.
	/// </summary>
	static class Ui
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>(object o, string field)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(field, Any);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(field);
		}

		public static object Call(object o, string method, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethods(Any).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m != null) {
					try { return m.Invoke(o, args); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			}
			throw new MissingMethodException(method);
		}

		/// <summary>Sends the control the button messages of a left tap, as the message loop does.</summary>
		public static void Down(Control c, int x, int y) { Send(c, 0x201, 1, x, y); }
		public static void Up(Control c, int x, int y) { Send(c, 0x202, 0, x, y); }
		public static void Move(Control c, int x, int y) { Send(c, 0x200, 1, x, y); }

		static void Send(Control c, int msg, int buttons, int x, int y)
		{
			Message m = Message.Create(c.Handle, msg, (IntPtr)buttons, (IntPtr)((y << 16) | (x & 0xffff)));
			Call(c, "WndProc", m);
		}

		public static void Tap(Control c, int x, int y) { Down(c, x, y); Up(c, x, y); }

		/// <summary>
		/// Scrolls the item into view and taps it where the list drew it: dx from its left, and
		/// halfway down or dy from its top.
		/// </summary>
		public static void TapItem(SenseListControl list, SenseListControl.ISenseListItem item, int dx = 10, int dy = -1)
		{
			list.ScrollIntoView(item);
			list.Refresh();
			var r = item.ClientRectangle;
			Tap(list, r.X + dx, r.Y + (dy < 0 ? r.Height / 2 : dy));
		}

		/// <summary>Shows the form and lets it lay out and paint.</summary>
		public static void Show(Form f)
		{
			f.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// Runs answer on the next translucent dialog that opens, from inside its message loop,
		/// then closes anything left open. Returns a function that gives the dialog it answered,
		/// or null while none has opened.
		/// </summary>
		public static Func<ITranslucentForm> OnDialog(Action<ITranslucentForm> answer)
		{
			ITranslucentForm seen = null;
			var t = new Timer { Interval = 100 };
			t.Tick += (s, e) => {
				var d = Application.OpenForms.OfType<ITranslucentForm>().FirstOrDefault(x => x.Visible);
				if (d == null) return;
				t.Stop();
				seen = d;
				Application.DoEvents();
				answer(d);
				if (!d.IsDisposed && d.Visible) d.Close();
			};
			t.Start();
			return () => seen;
		}

		/// <summary>
		/// From now on closes each form that opens over those open now, from inside its message
		/// loop, and adds what it said: a message box its text, another form its type name.
		/// Disposing the timer stops it.
		/// </summary>
		public static Timer CloseEach(List<string> said)
		{
			List<Form> open = Application.OpenForms.Cast<Form>().ToList();
			var t = new Timer { Interval = 100 };
			t.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms.Cast<Form>().Except(open).ToList()) {
					said.Add(f.GetType().Name == "MessageBoxForm" ? Get<string>(f, "msgbox_text") : f.GetType().Name);
					f.Close();
				}
			};
			t.Start();
			return t;
		}

		public static bool Differs(Bitmap a, Bitmap b)
		{
			for (int y = 0; y < a.Height; y++)
				for (int x = 0; x < a.Width; x++)
					if (a.GetPixel(x, y) != b.GetPixel(x, y)) return true;
			return false;
		}

		public static Control Button(Form dialog, string text)
		{
			return dialog.Controls.Cast<Control>().First(c => c.GetType().Name == "_msgBoxButtonControl" && c.Text == text);
		}

		public static void Click(Control c) { Call(c, "OnClick", EventArgs.Empty); }
	}
}
