/*
 * Checks each standalone control hosted on a shared 480x600 form. Painting tests render a control
 * onto white, then count or compare the changed pixels. Input tests drive the control through Ui
 * calls and assert on the events it raised and the properties it ends with. Host adds the control
 * to the form and sets its location and size before Ui.Show. xUnit creates a new instance for
 * every test, so each test gets a fresh form, which is disposed afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The library's standalone controls, each on a caller's form, tapped through
	/// the form's message handling.
	/// </summary>
	public class ControlTests : IDisposable
	{
		readonly Form _form = new Form { ClientSize = new Size(480, 600) };

		/// <summary>
		/// Disposing the form also disposes every control added to it.
		/// </summary>
		public void Dispose() { _form.Dispose(); }

		/// <summary>
		/// Returns the control with its own type, so a test can create, host and keep it in one
		/// statement.
		/// </summary>
		T Host<T>(T c, int w, int h) where T : Control
		{
			_form.Controls.Add(c);
			c.Location = new Point(10, 10);
			c.Size = new Size(w, h);
			Ui.Show(_form);
			return c;
		}

		/// <summary>What the control paints, into a white bitmap as Windows Forms hands it a Graphics.</summary>
		static Bitmap Painted(Control c)
		{
			var b = new Bitmap(c.Width, c.Height);
			using (Graphics g = Graphics.FromImage(b)) {
				g.Clear(Color.White);
				// One PaintEventArgs serves both calls, in Windows Forms' order: background first,
				// then foreground.
				var e = new PaintEventArgs(g, c.ClientRectangle);
				Ui.Call(c, "OnPaintBackground", e);
				Ui.Call(c, "OnPaint", e);
			}
			return b;
		}

		/// <summary>
		/// Counts pixels whose ARGB differs from opaque white, so any white the control paints
		/// counts as no ink.
		/// </summary>
		static int Inked(Bitmap b)
		{
			int n = 0;
			for (int y = 0; y < b.Height; y++)
				for (int x = 0; x < b.Width; x++)
					if (b.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) n++;
			return n;
		}

		[Fact]
		public void HeaderPaintsItsBackgroundAndText()
		{
			var h = Host(new SenseHeaderControl(), 480, 50);
			using (Bitmap blank = Painted(h)) {
				// A header with no text still paints a background, so there must be some ink
				// before Text is set.
				Assert.True(Inked(blank) > 0);
				h.Text = "Title";
				using (Bitmap b = Painted(h)) Assert.True(Ui.Differs(blank, b));
			}
		}

		[Fact]
		public void ButtonRaisesClick()
		{
			var b = Host(new SenseButtonControl { Text = "Go" }, 200, 57);
			int clicks = 0;
			b.Click += (s, e) => clicks++;
			Ui.Tap(b, 20, 20);
			// A single tap must raise exactly one Click.
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void CheckboxTogglesAndReportsItsStatus()
		{
			var c = Host(new SenseCheckboxControl { Text = "Check" }, 300, 40);
			ItemStatus seen = ItemStatus.Off;
			c.OnStatusChanged += (s, st) => seen = st;
			Ui.Tap(c, 10, 10);
			// The first toggle is checked through the event and the second through Status, so both
			// ways of reading the state are covered.
			Assert.Equal(ItemStatus.On, seen);
			Ui.Tap(c, 10, 10);
			Assert.Equal(ItemStatus.Off, c.Status);
		}

		[Fact]
		public void ReleaseOutsideDoesNotToggle()
		{
			var c = Host(new SenseCheckboxControl(), 300, 40);
			Ui.Down(c, 10, 10);
			// The release at x 400 lies past the 300-wide control, so the press must not toggle
			// it.
			Ui.Up(c, 400, 10);
			Assert.Equal(ItemStatus.Off, c.Status);
		}

		[Fact]
		public void ComboDropsDownAndSelectsTheTappedItem()
		{
			var c = new SenseComboControl { Location = new Point(10, 10), Size = new Size(300, 57) };
			c.Items.Add(new SenseComboControl.Item("one", 1));
			c.Items.Add(new SenseComboControl.Item("two", 2));
			_form.Controls.Add(c);
			Ui.Show(_form);
			object value = null; int index = -1;
			c.OnSelectedValueChanged += (s, v) => value = v;
			c.OnSelectedIndexChanged += (s, i) => index = i;
			Ui.Tap(c, 20, 20);
			// The dropdown is the only other control on the form, so it is whichever child is not
			// the combo.
			Control dropdown = _form.Controls[0] == c ? _form.Controls[1] : _form.Controls[0];
			// The dropdown must sit directly under the combo, with the same left edge and width
			// and its own height.
			Assert.Equal(new Rectangle(c.Left, c.Bottom, c.Width, dropdown.Height), dropdown.Bounds);
			var list = (SenseListControl)dropdown.Controls[0];
			Assert.True(list.Focus());
			Assert.True(dropdown.Visible);
			list.Refresh();
			Ui.TapItem(list, list[1]);
			Assert.Equal(2, value);
			Assert.Equal(1, index);
			Assert.Equal("two", c.SelectedText);
			// Choosing an item must remove the dropdown from the form.
			Assert.DoesNotContain(dropdown, _form.Controls.Cast<Control>());
			c.Items.Insert(0, new SenseComboControl.Item("zero", 0));
			Ui.Tap(c, 20, 20);
			list.Refresh();
			// The same list object is tapped again after the insert, so index 0 must now hold
			// "zero".
			Ui.TapItem(list, list[0]);
			Assert.Equal(0, value);
		}

		[Fact]
		public void LabelPaintsItsText()
		{
			var l = Host(new SenseLabelControl(), 200, 30);
			using (Bitmap b = Painted(l)) Assert.Equal(0, Inked(b));
			l.Text = "Label";
			using (Bitmap b = Painted(l)) Assert.True(Inked(b) > 0);
		}

		[Fact]
		public void NumericStepsWithinItsBoundsAndWraps()
		{
			var n = Host(new SenseNumericControl { Minimum = 1, Maximum = 3, Value = 3 }, 94, 68);
			int seen = 0;
			n.OnValueChanged += (s, v) => seen = v;
			// Value starts at Maximum 3. A tap near the top steps up and wraps to Minimum 1.
			Ui.Tap(n, 50, 5);
			Assert.Equal(1, seen);
			// y 60 in a 68-high control steps down from 1 and wraps back to 3.
			Ui.Tap(n, 50, 60);
			Assert.Equal(3, n.Value);
			// Setting 200 with Maximum 3 leaves the value at 3.
			n.Value = 200;
			Assert.Equal(3, n.Value);
		}

		/// <summary>Holds the lower half past the first repeat, then releases outside the control.</summary>
		static void HoldDownAndReleaseOutside(Control c)
		{
			Ui.Down(c, 50, c.Height - 5);
			// Calls the tick handler once, as happens when a press is held past the first repeat
			// interval.
			Ui.Call(c, "OnTimerTick", null, EventArgs.Empty);
			Ui.Up(c, 50, c.Height + 50);
		}

		[Fact]
		public void DisablingShowsAndAHoldReleasedOutsideStopsAndIsReported()
		{
			var numeric = Host(new SenseNumericControl { Minimum = 1, Maximum = 9, Value = 5 }, 94, 68);
			var fs = Host(new SenseNumericFSControl { Minimum = 1, Maximum = 9, Value = 5 }, 186, 168);
			var seen = new List<int>();
			numeric.OnValueChanged += (s, v) => seen.Add(v);
			fs.OnValueChanged += (s, v) => seen.Add(v);
			var disable = new Dictionary<Control, Action> { { numeric, () => numeric.Enabled = false }, { fs, () => fs.Enabled = false } };
			foreach (Control c in disable.Keys) {
				HoldDownAndReleaseOutside(c);
				// After the release outside, the repeat timer must be stopped.
				Assert.False(Ui.Get<Timer>(c, "_timer").Enabled);
				using (Bitmap on = Painted(c)) {
					disable[c]();
					using (Bitmap off = Painted(c)) Assert.True(Ui.Differs(on, off));
				}
			}
			// Each control reports exactly one change, from 5 down to 4, across the press, the
			// tick and the outside release.
			Assert.Equal(new[] { 4, 4 }, seen);
		}

		[Fact]
		public void NumericFSControlStepsAndWraps()
		{
			var n = Host(new SenseNumericFSControl { Minimum = 0, Maximum = 5, Value = 0 }, 186, 168);
			int seen = -1;
			n.OnValueChanged += (s, v) => seen = v;
			// y 160 near the bottom of the 168-high control steps down from Minimum 0 and wraps to
			// 5; y 5 then steps up from 5 and wraps to 0.
			Ui.Tap(n, 50, 160);
			Assert.Equal(5, seen);
			Ui.Tap(n, 50, 5);
			Assert.Equal(0, n.Value);
		}

		[Fact]
		public void OnOffToggles()
		{
			var o = Host(new SenseOnOffControl(), 96, 68);
			ItemStatus seen = ItemStatus.Off;
			o.OnStatusChanged += (s, st) => seen = st;
			Ui.Tap(o, 10, 10);
			Assert.Equal(ItemStatus.On, seen);
		}

		[Fact]
		public void RadioControlRefusesWithoutALicence()
		{
			// Constructing the control is enough to throw.
			Assert.Throws<LicenseException>(() => new SenseRadioControl());
		}

		[Fact]
		public void TextboxReportsTextChanged()
		{
			var t = Host(new SenseTextboxControl(), 300, 50);
			string seen = null;
			t.TextChanged += (s, e) => seen = t.Text;
			t.Text = "hello";
			Assert.Equal("hello", seen);
		}

		[Fact]
		public void TimeControlRefusesWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => new SenseTimeFSControl());
		}

		[Fact]
		public void TrackbarTakesTheTappedPosition()
		{
			var t = Host(new SenseTrackbarControl(), 200, 32);
			int seen = -1;
			t.OnValueChanged += (s, v) => seen = v;
			Ui.Tap(t, 150, 10);
			Assert.Equal(seen, t.Value);
			// The event value must equal Value, and a tap at x 150 of a 200-wide track must give a
			// value from 60 to 90.
			Assert.InRange(t.Value, 60, 90);
		}
	}
}
