using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The dialogs (L26, L27), opened over a caller's form and answered from inside their own
	/// message loop.
	/// </summary>
	public class DialogTests : IDisposable
	{
		readonly Form _caller = new Form { ClientSize = new Size(240, 320) };

		public DialogTests() { Ui.Show(_caller); }

		public void Dispose() { _caller.Dispose(); }

		[Theory]
		[InlineData(SenseMessageBoxButtons.OK, "OK", DialogResult.OK)]
		[InlineData(SenseMessageBoxButtons.OKCancel, "Cancel", DialogResult.Cancel)]
		[InlineData(SenseMessageBoxButtons.RetryCancel, "Retry", DialogResult.Retry)]
		[InlineData(SenseMessageBoxButtons.YesNo, "No", DialogResult.No)]
		public void L26_MessageBoxReturnsTheTappedButton(SenseMessageBoxButtons buttons, string tap, DialogResult expected)
		{
			int shown = 0;
			Func<ITranslucentForm> seen = Ui.OnDialog(d => {
				shown = d.Controls.Count;
				Ui.Click(Ui.Button(d, tap));
			});
			Assert.Equal(expected, SenseAPIs.SenseMessageBox.Show("Message", "Caption", buttons));
			Assert.Equal("SenseMessageBox", seen().Name);
			Assert.Equal(buttons == SenseMessageBoxButtons.OK ? 1 : 2, shown);
		}

		[Fact]
		public void L26_NumericBoxWrapsWithinItsBoundsAndReturnsTheValueOnOk()
		{
			int value = 7;
			Ui.OnDialog(d => {
				Ui.Tap(d.Controls.OfType<SenseNumericFSControl>().Single(), 5, 5);
				Ui.Click(Ui.Button(d, "OK"));
			});
			Assert.Equal(DialogResult.OK, SenseAPIs.SenseNumericBox.Show("Pick", 5, 7, ref value));
			Assert.Equal(5, value);
		}

		[Fact]
		public void L26_CalendarBoxKeepsTheTimeAndCancelKeepsTheDate()
		{
			var value = new DateTime(2021, 3, 4, 5, 6, 7);
			Ui.OnDialog(d => Ui.Click(Ui.Button(d, "Set")));
			Assert.Equal(DialogResult.OK, SenseAPIs.SenseCalendarBox.Show(ref value));
			Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), value);
			Ui.OnDialog(d => Ui.Click(Ui.Button(d, "Cancel")));
			Assert.Equal(DialogResult.Cancel, SenseAPIs.SenseCalendarBox.Show(ref value));
		}

		[Fact]
		public void L26_TimeBoxRefusesWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => {
				Time t = new Time(8, 30);
				SenseAPIs.SenseTimeBox.Show(ref t);
			});
		}

		/// <summary>The time box's wheel, which the licence check keeps from showing.</summary>
		[Fact]
		public void L26_TimeBoxWheelScrollsAndSettlesOnARow()
		{
			Type wheelType = typeof(SenseListControl).Assembly.GetType("BribeRia.SenseSDK._scrollControl");
			Type rowType = typeof(SenseListControl).Assembly.GetType("BribeRia.SenseSDK._scrollPanelItem");
			var wheel = (SenseListControl)Activator.CreateInstance(wheelType, true);
			for (int i = 0; i < 14; i++) {
				object row = Activator.CreateInstance(rowType, true);
				rowType.GetProperty("Text").SetValue(row, i.ToString("00"));
				Ui.Call(wheel, "AddItem", row);
			}
			wheel.Bounds = new Rectangle(0, 0, 132, 215);
			_caller.Controls.Add(wheel);
			wheel.Refresh();
			int seen = -1;
			wheel.MouseUp += (s, e) => seen = wheel.TopIndex;
			Ui.Down(wheel, 50, 200);
			for (int y = 190; y >= 90; y -= 10) Ui.Move(wheel, 50, y);
			Ui.Up(wheel, 50, 90);
			Assert.True(seen > 0);
			Assert.Equal(seen, wheel.TopIndex);
			Assert.Equal(0, Ui.Get<int>(wheel, "_top"));
		}

		[Fact]
		public void L26_AboutBoxClosesOnATap()
		{
			Func<ITranslucentForm> seen = Ui.OnDialog(d => Ui.Click(d));
			Assert.Equal(DialogResult.OK, SenseAPIs.SenseAboutBox.Show());
			Assert.Equal("SenseAboutBox", seen().Name);
		}

		[Fact]
		public void L26_MenuReportsTheNameOfTheTappedItem()
		{
			string clicked = null;
			using (var menu = new SenseAPIs.SenseMenu()) {
				menu.OnClick += name => clicked = name;
				Ui.OnDialog(d => {
					var list = d.Controls.OfType<SenseListControl>().Single();
					list.Refresh();
					Ui.TapItem(list, list[1]);
				});
				menu.Show(new[] {
					new SenseAPIs.SenseMenu.MenuItem("first", "First", true, true),
					new SenseAPIs.SenseMenu.MenuItem("second", "Second", true, false) });
				for (int i = 0; i < 50 && clicked == null; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
			}
			Assert.Equal("second", clicked);
		}

		static Point Centre(Type dialog, string field)
		{
			Rectangle r = (Rectangle)dialog.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		[Fact]
		public void L27_OlderApiDialogs()
		{
			Ui.OnDialog(d => Ui.Click(d));
			Assert.Equal(DialogResult.OK, Sense.SenseAboutBox.Show());

			Ui.OnDialog(d => { Point p = Centre(typeof(Sense.SenseMessageBox), "_rectB2"); Ui.Tap(d, p.X, p.Y); });
			Assert.Equal(DialogResult.No, Sense.SenseMessageBox.Show("Message", "Caption", Sense.SenseMessageBox.SenseMessageBoxButtons.YesNo));

			int value = 9;
			Ui.OnDialog(d => {
				Ui.Tap(d.Controls.OfType<SenseNumericFSControl>().Single(), 5, 5);
				Point p = Centre(typeof(Sense.SenseNumericBox), "_rectB1");
				Ui.Tap(d, p.X, p.Y);
			});
			Assert.Equal(DialogResult.OK, Sense.SenseNumericBox.Show("Pick", 0, 9, ref value));
			Assert.Equal(0, value);
		}
	}
}
