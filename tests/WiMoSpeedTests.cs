/*
 * Drives WiMoSpeed's MainForm and its static Main through xUnit facts, checking the window's rows,
 * the multiplier dialog and arrows, speed setting, link files, shortcut launch and the failure
 * paths. Each test gets a fresh state file through WIMOSPEED_STATE. A test may write a starting
 * kHz value there before building the form, and Khz reads back the value the program leaves. The
 * constructor and Dispose reset the shared process state (environment variables, leftover link
 * files, open forms) so the facts do not depend on their order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using WMS_GUI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// What WiMoSpeed does, through MainForm as Main builds it, on the clock-driver stand-in whose
	/// state file each test makes anew.
	/// </summary>
	public class WiMoSpeedTests : IDisposable
	{
		/// <summary>
		/// GetTempFileName creates an empty file; the constructor deletes it, so the state file is
		/// absent unless a test writes one.
		/// </summary>
		readonly string _state = Path.GetTempFileName();
		readonly string _folder = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);

		public WiMoSpeedTests()
		{
			File.Delete(_state);
			Environment.SetEnvironmentVariable("WIMOSPEED_STATE", _state);
			// Environment variables are process-wide, so the flag set by the unidentified-device
			// test would otherwise reach every later test.
			Environment.SetEnvironmentVariable("WIMOSPEED_UNIDENTIFIED", null);
			// Link files left in the program folder by earlier runs are removed, so the link tests
			// read only what they caused.
			foreach (string f in Directory.GetFiles(_folder, "WiMoSpeed_*.lnk")) File.Delete(f);
		}

		public void Dispose()
		{
			File.Delete(_state);
			// OpenForms is copied to a list first, because disposing a form changes that
			// collection while it is being enumerated.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
		}

		/// <summary>
		/// Throws if the state file was never written, so asserting Khz also asserts that the
		/// program wrote a value.
		/// </summary>
		int Khz { get { return int.Parse(File.ReadAllText(_state).Trim()); } }

		static MainForm Start()
		{
			var f = new MainForm();
			Ui.Show(f);
			return f;
		}

		static string SpeedRow(MainForm f)
		{
			Ui.Call(f, "TimerTick", null, EventArgs.Empty);
			return Ui.Get<SensePanelItem>(f, "speedItem").PrimaryText;
		}

		static void TapButton(MainForm f, string field)
		{
			Ui.TapItem(Ui.Get<SenseListControl>(f, "senseListControl"), Ui.Get<SensePanelButtonItem>(f, field), 100);
		}

		[Fact]
		public void MainWindowShowsSpeedLoadRomAndTheValueFromTheDevice()
		{
			// 528000 kHz shows as "528.0 Mhz"; the [.,] in the patterns accepts either decimal
			// separator the culture may use.
			File.WriteAllText(_state, "528000");
			using (MainForm f = Start()) {
				Assert.Equal("WiMoSpeed", Ui.Get<SenseHeaderControl>(f, "senseHeaderControl").Text);
				Assert.Equal(11, Ui.Get<SenseListControl>(f, "senseListControl").Count);
				Assert.Matches(@"^528[.,]0 Mhz - \d{3}%$", SpeedRow(f));
				Assert.Equal("OS 'stand-in OS 1.0 / stand-in PLL' - Radio 'stand-in radio 1.0'", Ui.Get<SensePanelItem>(f, "romItem").PrimaryText);
				Assert.Equal(27, Ui.Get<SensePanelNumericItem>(f, "sensePanelNumericItem").Value);
				// The multiplier starts at 27, and 27 × 19.2 = 518.4 MHz.
				Assert.Matches(@"^set CPU speed to 518[.,]4 MHz$", Ui.Get<SensePanelButtonItem>(f, "setSpeedButton").Text);
				Assert.True(Ui.Get<Timer>(f, "timer").Enabled);
				Assert.Equal(500, Ui.Get<Timer>(f, "timer").Interval);
			}
		}

		[Fact]
		public void NumberDialogTakesTheValueOnOkAndTheLabelFollows()
		{
			using (MainForm f = Start()) {
				var list = Ui.Get<SenseListControl>(f, "senseListControl");
				var item = Ui.Get<SensePanelNumericItem>(f, "sensePanelNumericItem");
				Func<ITranslucentForm> seen = Ui.OnDialog(d => {
					var num = d.Controls.OfType<SenseNumericFSControl>().Single();
					Ui.Tap(num, 5, 5);
					Ui.Click(Ui.Button(d, "OK"));
				});
				Ui.TapItem(list, item);
				Assert.NotNull(seen());
				// One tap raises the value from 27 to 28, and the button text follows: 28 × 19.2 =
				// 537.6 MHz.
				Assert.Equal(28, item.Value);
				Assert.Matches(@"^set CPU speed to 537[.,]6 MHz$", Ui.Get<SensePanelButtonItem>(f, "setSpeedButton").Text);
			}
		}

		[Fact]
		public void CancelKeepsTheValue()
		{
			using (MainForm f = Start()) {
				var item = Ui.Get<SensePanelNumericItem>(f, "sensePanelNumericItem");
				Func<ITranslucentForm> seen = Ui.OnDialog(d => {
					Ui.Tap(d.Controls.OfType<SenseNumericFSControl>().Single(), 5, 5);
					Ui.Click(Ui.Button(d, "Cancel"));
				});
				Ui.TapItem(Ui.Get<SenseListControl>(f, "senseListControl"), item);
				Assert.NotNull(seen());
				Assert.Equal(27, item.Value);
			}
		}

		[Fact]
		public void ArrowsStepAndWrapAround()
		{
			using (MainForm f = Start()) {
				var list = Ui.Get<SenseListControl>(f, "senseListControl");
				var item = Ui.Get<SensePanelNumericItem>(f, "sensePanelNumericItem");
				// 63 is the top of the range, so the up arrow wraps to 1 and the down arrow wraps
				// back to 63 (63 × 19.2 = 1209.6).
				item.Value = 63;
				// Scrolling and refreshing come before reading ClientRectangle, which the tap
				// coordinates are taken from.
				list.ScrollIntoView(item);
				list.Refresh();
				var r = item.ClientRectangle;
				// Both arrows sit 20 px in from the item's right edge, one near the top edge and
				// one near the bottom edge.
				int arrows = r.Right - 20;
				Ui.Tap(list, arrows, r.Y + 2);
				Assert.Equal(1, item.Value);
				Ui.Tap(list, arrows, r.Bottom - 2);
				Assert.Equal(63, item.Value);
				Assert.Matches(@"^set CPU speed to 1209[.,]6 MHz$", Ui.Get<SensePanelButtonItem>(f, "setSpeedButton").Text);
			}
		}

		[Fact]
		public void SetSpeedAppliesValueTimes19_2MhzAndTheSpeedRowShowsIt()
		{
			using (MainForm f = Start()) {
				Ui.Get<SensePanelNumericItem>(f, "sensePanelNumericItem").Value = 30;
				TapButton(f, "setSpeedButton");
				// 30 × 19.2 MHz = 576 MHz, which is written as 576000 kHz.
				Assert.Equal(576000, Khz);
				Assert.StartsWith("576", SpeedRow(f));
			}
		}

		[Fact]
		public void StandardSpeedIs55WithDivisor1()
		{
			// Starting from 1000000 shows that the button changed the stored value, not that it
			// was already 528000.
			File.WriteAllText(_state, "1000000");
			using (MainForm f = Start()) {
				TapButton(f, "standardSpeedButton");
				Assert.Equal(528000, Khz);
			}
		}

		[Fact]
		public void LinkWithCurrentSettingsIsWrittenInTheProgramsFolder()
		{
			using (MainForm f = Start()) {
				Ui.Get<SensePanelNumericItem>(f, "sensePanelNumericItem").Value = 30;
				TapButton(f, "createLinkButton");
				string command = "\"" + _folder + "\\WiMoSpeed.exe\" 30 0";
				// The file holds the command length, '#', the quoted program path with the
				// arguments "30 0", and a newline. It is named after the resulting 576 MHz.
				Assert.Equal(command.Length + "#" + command + Environment.NewLine, File.ReadAllText(Path.Combine(_folder, "WiMoSpeed_576.lnk")));
			}
		}

		[Fact]
		public void LinkForStandardSpeed()
		{
			using (MainForm f = Start()) {
				TapButton(f, "standardLinkButton");
				Assert.EndsWith("\\WiMoSpeed.exe\" 55 1" + Environment.NewLine, File.ReadAllText(Path.Combine(_folder, "WiMoSpeed_528.lnk")));
			}
		}

		[Fact]
		public void ShortcutLaunchAppliesTheSpeedAndShowsNoWindow()
		{
			// The same two arguments a link carries, so the speed is set and no window is left
			// open.
			MainForm.Main(new[] { "30", "0" });
			Assert.Equal(576000, Khz);
			Assert.Empty(Application.OpenForms.Cast<Form>());
		}

		[Fact]
		public void NonNumericArgumentsThrow()
		{
			Assert.Throws<FormatException>(() => MainForm.Main(new[] { "fast", "0" }));
			// "fast" fails to parse before anything is written, so the state file is still absent.
			Assert.False(File.Exists(_state));
		}

		[Fact]
		public void AboutBoxClosesOnAnyTap()
		{
			using (MainForm f = Start()) {
				Func<ITranslucentForm> seen = Ui.OnDialog(d => Ui.Click(d));
				Ui.Get<MenuItem>(f, "mnuAbout").PerformClick();
				Assert.Equal("WiMoSpeedAboutBox", seen().Name);
				Assert.True(seen().IsDisposed);
			}
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			var f = new MainForm();
			// The timer fires once, 200 ms into the message loop, and clicks Exit. It is stopped
			// first so it cannot fire again, and Application.Run returns only when the form
			// closes.
			var t = new Timer { Interval = 200 };
			t.Tick += (s, e) => { t.Stop(); Ui.Get<MenuItem>(f, "mnuExit").PerformClick(); };
			t.Start();
			Application.Run(f);
			Assert.False(f.Visible);
		}

		[Fact]
		public void UnidentifiedDeviceShowsTheAboutBoxAndStops()
		{
			Environment.SetEnvironmentVariable("WIMOSPEED_UNIDENTIFIED", "1");
			Func<ITranslucentForm> seen = Ui.OnDialog(d => Ui.Click(d));
			// With the flag set, the constructor alone is expected to show the about box, leave
			// the timer off and the ROM row empty, and dispose the form.
			using (var f = new MainForm()) {
				Assert.Equal("WiMoSpeedAboutBox", seen().Name);
				Assert.False(Ui.Get<Timer>(f, "timer").Enabled);
				Assert.Equal("", Ui.Get<SensePanelItem>(f, "romItem").PrimaryText);
				Assert.True(f.IsDisposed);
			}
			var said = new List<string>();
			using (Ui.CloseEach(said)) MainForm.Main(new string[0]);
			// Through Main, exactly one window appears, an ITranslucentForm, and no main window
			// follows.
			Assert.Equal(new[] { "ITranslucentForm" }, said);
		}

		/// <summary>Main of a copy of the program in a folder without the driver library.</summary>
		[Fact]
		public void AMissingDriverIsReportedAndNoFormShown()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			try {
				// Only the executable and its config are copied, so WiMoSpeed.dll is missing next
				// to the copy.
				foreach (string f in new[] { "WiMoSpeed.exe", "WiMoSpeed.exe.config" })
					File.Copy(Path.Combine(_folder, f), Path.Combine(folder, f));
				// Loading the copy by path and invoking its Main by reflection runs it from the
				// folder that lacks the library.
				MethodInfo main = Assembly.LoadFile(Path.Combine(folder, "WiMoSpeed.exe")).GetType("WMS_GUI.MainForm").GetMethod("Main");
				var said = new List<string>();
				using (Ui.CloseEach(said)) main.Invoke(null, new object[] { new string[0] });
				Assert.Equal(new[] { "error 2 loading library WiMoSpeed.dll from installation directory." }, said);
				Assert.Empty(Application.OpenForms.Cast<Form>());
			}
			finally {
				// The recursive delete sits in finally, so the temporary folder is removed even
				// when an assertion fails.
				Directory.Delete(folder, true);
			}
		}
	}
}
