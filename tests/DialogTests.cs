/*
 * Checks the modal dialogs, each opened over a 240x320 caller form that the constructor shows. In
 * every test, the lambda given to Ui.OnDialog is written before the Show call it answers, and what
 * it records is checked after Show returns. Private fields of the calendar and of the dialog
 * classes are read by reflection to find where to tap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The dialogs, opened over a caller's form and answered from inside their own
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
		public void MessageBoxReturnsTheTappedButton(SenseMessageBoxButtons buttons, string tap, DialogResult expected)
		{
			int shown = 0;
			Func<ITranslucentForm> seen = Ui.OnDialog(d => {
				shown = d.Controls.Count;
				Ui.Click(Ui.Button(d, tap));
			});
			Assert.Equal(expected, SenseAPIs.SenseMessageBox.Show("Message", "Caption", buttons));
			Assert.Equal("SenseMessageBox", seen().Name);
			// With OK alone the dialog holds one control; every other button set holds two.
			Assert.Equal(buttons == SenseMessageBoxButtons.OK ? 1 : 2, shown);
		}

		[Fact]
		public void NumericBoxWrapsWithinItsBoundsAndReturnsTheValueOnOk()
		{
			int value = 7;
			Ui.OnDialog(d => {
				// A tap near the top of the numeric control steps 7 up past Maximum 7, and it
				// wraps to Minimum 5.
				Ui.Tap(d.Controls.OfType<SenseNumericFSControl>().Single(), 5, 5);
				Ui.Click(Ui.Button(d, "OK"));
			});
			Assert.Equal(DialogResult.OK, SenseAPIs.SenseNumericBox.Show("Pick", 5, 7, ref value));
			Assert.Equal(5, value);
		}

		/// <summary>
		/// Taps a day of the shown month in the box's calendar, where the calendar drew it, just
		/// below the top of its cell.
		/// </summary>
		static void TapDay(Control calendar, int day)
		{
			DateTime shown = Ui.Get<DateTime>(calendar, "_displayDate");
			var first = new DateTime(shown.Year, shown.Month, 1);
			// cell is day - 1 plus the column of the 1st, where the weekday is shifted so that
			// FirstDayOfWeek becomes column 0. For example, if the 1st falls in column 1, day 28
			// is cell 28: row 4, column 0.
			int cell = day - 1 + ((int)first.DayOfWeek - (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek + 7) % 7;
			int w = Ui.Get<int>(calendar, "_dayWidth"), h = Ui.Get<int>(calendar, "_dayHeight");
			// Row 0 starts at y 0 of the calendar control, and x is the middle of the day's
			// column.
			Ui.Tap(calendar, (cell % 7) * w + w / 2, (cell / 7) * h + 3);
		}

		[Fact]
		public void CalendarBoxTakesTheTappedDayKeepsTheTimeAndCancelKeepsTheDate()
		{
			var value = new DateTime(2021, 3, 4, 5, 6, 7);
			Ui.OnDialog(d => {
				TapDay(d.Controls.Cast<Control>().Single(c => c.GetType().Name == "_calendarControl"), 28);
				Ui.Click(Ui.Button(d, "Set"));
			});
			Assert.Equal(DialogResult.OK, SenseAPIs.SenseCalendarBox.Show(ref value));
			// Only the day changes; the time of day is kept.
			Assert.Equal(new DateTime(2021, 3, 28, 5, 6, 7), value);

			DateTime shown = DateTime.MinValue;
			object caption = null;
			Ui.OnDialog(d => {
				Control calendar = d.Controls.Cast<Control>().Single(c => c.GetType().Name == "_calendarControl");
				// The nested dialog type is found by its reflection name, in which + separates the
				// nested type from the type that contains it.
				Type box = calendar.GetType().Assembly.GetType("BribeRia.SenseSDK.DrawingCE.SenseDialogs+_senseCalendarBox");
				Rectangle arrows = (Rectangle)box.GetField("_captionRect", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				// Taps 10 pixels inside the right end of the caption rectangle, at its vertical
				// middle, which must move the calendar on one month.
				Ui.Tap(d, arrows.Right - 10, arrows.Y + arrows.Height / 2);
				shown = Ui.Get<DateTime>(calendar, "_displayDate");
				caption = box.GetField("_bitmap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				TapDay(calendar, 20);
				Ui.Click(Ui.Button(d, "Cancel"));
			});
			Assert.Equal(DialogResult.Cancel, SenseAPIs.SenseCalendarBox.Show(ref value));
			// Comparing at day 1 makes only the year and month count: the shown month must be the
			// one after the value's month.
			Assert.Equal(new DateTime(2021, 4, 1), new DateTime(shown.Year, shown.Month, 1));
			// The box's static _bitmap must already be set while the dialog is open.
			Assert.NotNull(caption);
			// Cancel after tapping day 20 keeps the value that the first Show set.
			Assert.Equal(new DateTime(2021, 3, 28, 5, 6, 7), value);
		}

		[Fact]
		public void TimeBoxRefusesWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => {
				Time t = new Time(8, 30);
				SenseAPIs.SenseTimeBox.Show(ref t);
			});
		}

		[Fact]
		public void AboutBoxClosesOnATap()
		{
			Func<ITranslucentForm> seen = Ui.OnDialog(d => Ui.Click(d));
			Assert.Equal(DialogResult.OK, SenseAPIs.SenseAboutBox.Show());
			Assert.Equal("SenseAboutBox", seen().Name);
		}

		[Fact]
		public void MenuReportsTheNameOfTheTappedItem()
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
				// Waits up to 50 rounds of 20 ms, about one second, processing messages until
				// OnClick reports a name.
				for (int i = 0; i < 50 && clicked == null; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
			}
			Assert.Equal("second", clicked);
		}

		static Point Centre(Type dialog, string field)
		{
			// Returns the centre of a private static Rectangle field; for example, 10,20 with size
			// 100x40 gives 60,40.
			Rectangle r = (Rectangle)dialog.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		[Fact]
		public void OlderApiDialogs()
		{
			Ui.OnDialog(d => Ui.Click(d));
			Assert.Equal(DialogResult.OK, Sense.SenseAboutBox.Show());

			// The older API's dialogs are tapped at their private button rectangles; _rectB2
			// answers No for YesNo.
			Ui.OnDialog(d => { Point p = Centre(typeof(Sense.SenseMessageBox), "_rectB2"); Ui.Tap(d, p.X, p.Y); });
			Assert.Equal(DialogResult.No, Sense.SenseMessageBox.Show("Message", "Caption", Sense.SenseMessageBox.SenseMessageBoxButtons.YesNo));

			int value = 9;
			Ui.OnDialog(d => {
				Ui.Tap(d.Controls.OfType<SenseNumericFSControl>().Single(), 5, 5);
				Point p = Centre(typeof(Sense.SenseNumericBox), "_rectB1");
				// After a tap near the top wraps 9 to Minimum 0, _rectB1 confirms with OK.
				Ui.Tap(d, p.X, p.Y);
			});
			Assert.Equal(DialogResult.OK, Sense.SenseNumericBox.Show("Pick", 0, 9, ref value));
			Assert.Equal(0, value);
		}
	}
}
