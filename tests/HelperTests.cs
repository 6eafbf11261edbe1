/*
 * Checks the drawing helpers in PlatformAPIs and GradientFill on solid bitmaps made by Filled, and
 * the screen helpers FormState and SIP on real forms and controls. Expected values are exact where
 * the helper's arithmetic is fixed, and ranges where rounding or blending can vary.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using Microsoft.Drawing;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The drawing helpers and the screen helpers, through the library's own
	/// calls on bitmaps and forms.
	/// </summary>
	public class HelperTests
	{
		static Bitmap Filled(Color c, int w = 20, int h = 10)
		{
			var b = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
			return b;
		}

		[Fact]
		public void BrightnessTableScalesClampsAndLiftsZero()
		{
			using (Bitmap b = Filled(Color.FromArgb(200, 100, 0)))
			using (Bitmap brighter = PlatformAPIs.Brighten(b, 50))
			using (Bitmap darker = PlatformAPIs.Darken(b, 50)) {
				// Brighten by 50 raises each channel by half: 200 becomes 300 and clamps to 255,
				// and 100 becomes 150, while 0 comes out as 10. Darken by 50 halves 200 and 100,
				// and 0 again reads 10.
				Assert.Equal(Color.FromArgb(255, 150, 10), brighter.GetPixel(3, 3));
				Assert.Equal(Color.FromArgb(100, 50, 10), darker.GetPixel(3, 3));
				// Level 100 leaves channels unchanged except that 0 still rises to 10; the
				// bottom-right pixel shows that the whole 20x10 bitmap is processed.
				Assert.Equal(Color.FromArgb(200, 100, 10), PlatformAPIs.AdjustBrightness(b, 100).GetPixel(19, 9));
			}
		}

		[Fact]
		public void DrawAlphaBlendsWithTheConstantAlpha()
		{
			using (Bitmap dest = Filled(Color.Black, 40, 40))
			using (Bitmap src = Filled(Color.White)) {
				using (Graphics g = Graphics.FromImage(dest)) PlatformAPIs.DrawAlpha(g, src, 128, 5, 5);
				// White at alpha 128 over black gives about 128; the range 120 to 135 allows for
				// rounding.
				Assert.InRange(dest.GetPixel(10, 10).R, 120, 135);
				// 30,30 lies outside the 20x10 source drawn at 5,5, so it stays black.
				Assert.Equal(0, dest.GetPixel(30, 30).R);
			}
		}

		[Fact]
		public void SnapshotOfAFormAndAControl()
		{
			using (var f = new Form { ClientSize = new Size(100, 80), BackColor = Color.Red })
			using (var c = new Panel { Bounds = new Rectangle(10, 10, 30, 20), BackColor = Color.Blue }) {
				f.Controls.Add(c);
				Ui.Show(f);
				f.Refresh();
				// 60,50 is on the form, outside the panel, which spans x 10 to 40 and y 10 to 30.
				using (Bitmap s = PlatformAPIs.GetSnapshot(f)) Assert.Equal(Color.Red.ToArgb(), s.GetPixel(60, 50).ToArgb());
				using (Bitmap s = PlatformAPIs.GetSnapshot(c)) {
					// The panel's snapshot must be one pixel shorter than its 30x20 bounds.
					Assert.Equal(new Size(30, 19), s.Size);
					Assert.Equal(Color.Blue.ToArgb(), s.GetPixel(15, 10).ToArgb());
				}
			}
		}

		[Fact]
		public void GradientFillRunsFromStartToEndColour()
		{
			using (Bitmap b = Filled(Color.White, 100, 100)) {
				using (Graphics g = Graphics.FromImage(b)) {
					Assert.True(GradientFill.Fill(g, new Rectangle(0, 0, 100, 50), Color.Black, Color.Blue, FillDirection.LeftToRight));
					Assert.True(GradientFill.Fill(g, new Rectangle(0, 50, 100, 50), Color.Black, Color.Red, FillDirection.TopToBottom));
				}
				// Across the horizontal band, blue must rise from under 30 near the left to over
				// 220 near the right; the vertical band does the same for red between y 52 and y
				// 97.
				Assert.True(b.GetPixel(2, 25).B < 30 && b.GetPixel(97, 25).B > 220);
				Assert.True(b.GetPixel(50, 52).R < 30 && b.GetPixel(50, 97).R > 220);
			}
		}

		/// <summary>A phone form without a border, and one that Maximize takes, each shown at 150x100 first.</summary>
		[Fact]
		public void NoTaskbarAndShownFormsFillTheScreen()
		{
			Assert.Equal(0, FormState.GetTaskbarHeight());
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			using (var f = new Form { FormBorderStyle = FormBorderStyle.None, Size = new Size(150, 100) })
			using (var g = new Form { Size = new Size(150, 100) }) {
				Ui.Show(f);
				Ui.Show(g);
				FormState.SetWinFullScreen(f.Handle);
				FormState.Maximize(g);
				// Waits up to about a second, processing messages, until both forms match the
				// screen bounds.
				for (int i = 0; i < 50 && (f.Bounds != screen || g.Bounds != screen); i++) {
					Application.DoEvents();
					System.Threading.Thread.Sleep(20);
				}
				Assert.Equal(screen, f.Bounds);
				Assert.Equal(screen, g.Bounds);
			}
		}

		[Fact]
		public void SipIsEnabledForAControl()
		{
			const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
			using (var t = new TextBox()) {
				SIP.Enable(t.Handle);
				// Enable must set SIP's private static init flag and a non-zero window handle,
				// both read by reflection.
				Assert.True((bool)typeof(SIP).GetField("init", Static).GetValue(null));
				Assert.NotEqual(IntPtr.Zero, (IntPtr)typeof(SIP).GetField("hWnd", Static).GetValue(null));
			}
		}
	}
}
