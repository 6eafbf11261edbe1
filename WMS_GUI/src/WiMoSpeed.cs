/*
 * A Windows Mobile tool that reads and changes the CPU clock through the native WiMoSpeed.dll.
 * Main first loads the library from the program's own folder. With two arguments it sets the speed
 * and exits without a window; otherwise it opens MainForm. MainForm shows the ROM versions, polls
 * the current speed and load, and lets the user pick a multiplier of 19.2 MHz to apply at once or
 * save as a shortcut. Each shortcut starts the program again with those two arguments, which leads
 * back into the windowless branch of Main. SenseAboutBox draws a full-screen translucent about
 * panel that closes on tap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;

namespace WMS_GUI
{
	public class MainForm : Form
	{
		private System.ComponentModel.IContainer components;

		#region Imports

		[DllImport("Coredll.dll")]
		public static extern bool VirtualCopy(
		    IntPtr lpvDest,
		    IntPtr lpvSrc,
		    uint cbSize,
		    uint fdwProtect);
		[DllImport("Coredll.dll", SetLastError = true)]
		public static extern IntPtr LoadKernelLibrary(string lpszFileName);
		[DllImport("kernel32")]
		public static extern int GetProcAddress(int hwnd, string procedureName);
		[DllImport("coredll.dll", EntryPoint = "LoadLibraryW", SetLastError = true)]
		internal static extern IntPtr LoadLibraryCE(string lpszLib);

		/// <summary>
		/// Speeds are set as a multiplier of 19.2 MHz plus a second value, div; the callers treat
		/// the value returned by WMS_GetCPUSpeed as kHz. The three version calls fill the given
		/// StringBuilder and return whether they succeeded.
		/// </summary>
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern bool WMS_Init();
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern void WMS_DeInit();
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern int WMS_GetCPUSpeed();
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern bool WMS_SetCPUSpeed(int wert, int div);
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern int WMS_GetCPULoad();
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern bool WMS_OEMXIPVersion(System.Text.StringBuilder text);
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern bool WMS_RadioVersion(System.Text.StringBuilder text);
		[DllImport("WiMoSpeed.dll", CharSet = CharSet.Unicode)]
		private static extern bool WMS_PLL(System.Text.StringBuilder text);

		#endregion

		public static void Main(string[] args)
		{
			// The library is loaded by full path from the executable's folder before any WMS_
			// call, so the later P/Invokes find the already loaded module.
			IntPtr h=LoadKernelLibrary(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)
			                           + "\\WiMoSpeed.dll");
			// A zero handle ends the program only when a nonzero Win32 error is reported; with
			// error 0 execution goes on.
			if (h==IntPtr.Zero) {
				int rc=Marshal.GetLastWin32Error();
				if (rc!=0) {
					MessageBox.Show("error "+Convert.ToString(rc)
					                +" loading library WiMoSpeed.dll from installation directory.");
					return;
				}
			}
			
			// Two arguments come from a shortcut written by LinkErzeugen, for example "30 0". The
			// speed is set and the library released with no form shown.
			if (args.Length == 2) {
				if (WMS_Init()) {
					WMS_SetCPUSpeed(Convert.ToInt16(args[0]), Convert.ToInt16(args[1]));
					WMS_DeInit();
				}
			}
			else {
				// A form that released itself in its constructor (see below) runs no message loop.
				MainForm form = new MainForm();
				if (!form.IsDisposed) Application.Run(form);
			}
		}

		/// <summary>
		/// The list items are created with the form, so the constructor only configures them and
		/// adds them in display order.
		/// </summary>
		SenseHeaderControl senseHeaderControl = new SenseHeaderControl();
		SenseListControl senseListControl = new SenseListControl();
		SensePanelNumericItem sensePanelNumericItem = new SensePanelNumericItem();
		SensePanelItem speedItem = new SensePanelItem();
		SensePanelItem romItem = new SensePanelItem();
		SensePanelButtonItem setSpeedButton = new SensePanelButtonItem();
		SensePanelButtonItem createLinkButton = new SensePanelButtonItem();
		SensePanelButtonItem standardSpeedButton = new SensePanelButtonItem();
		SensePanelButtonItem standardLinkButton = new SensePanelButtonItem();

		MainMenu mnuMain = new MainMenu();
		MenuItem mnuExit = new MenuItem();
		MenuItem mnuAbout = new MenuItem();

		/// <summary>
		/// Polls speed and load for the display; it is started only after WMS_Init has succeeded.
		/// </summary>
		Timer timer = new Timer();

		public MainForm()
		{
			InitializeComponent();

			#region Setup Controls

			speedItem.PrimaryText="";
			speedItem.SecondaryText="";
			romItem.PrimaryText="";
			romItem.SecondaryText="";
			
			
			sensePanelNumericItem.AutoShowDialog = true;
			sensePanelNumericItem.AutoShowDialogText = "Select value";
			sensePanelNumericItem.PrimaryText = "select value for new CPU-Speed";
			sensePanelNumericItem.SecondaryText = "(value is multiplied by 19,2 MHz)";
			sensePanelNumericItem.OnValueChanged += AenderungCPUWert;
			// A range of 1 to 63 gives 19.2 MHz to 1209.6 MHz, since 63 * 19.2 = 1209.6.
			sensePanelNumericItem.Maximum = 63;
			sensePanelNumericItem.Minimum = 1;
			
			setSpeedButton.Enabled = true;
			setSpeedButton.LabelText = "";
			setSpeedButton.Visible = true;
			setSpeedButton.OnClick += SetCPUSpeed;

			createLinkButton.Enabled = true;
			createLinkButton.Text = "create link with current OC-settings";
			createLinkButton.Visible = true;
			createLinkButton.OnClick += CreateLink;

			standardSpeedButton.Enabled = true;
			standardSpeedButton.Text = "set standard speed (528 Mhz)";
			standardSpeedButton.Visible = true;
			standardSpeedButton.OnClick += StandardCPUSpeed;
			
			standardLinkButton.Enabled = true;
			standardLinkButton.Text = "create link for standard speed (528 Mhz)";
			standardLinkButton.Visible = true;
			standardLinkButton.OnClick += CreateStandardLink;
			

			// Main Menu
			mnuExit.Text = "Exit";
			mnuExit.Click += new EventHandler(Beenden);
			mnuAbout.Text = "About";
			mnuAbout.Click += new EventHandler(About);

			this.mnuMain.MenuItems.Add(mnuExit);
			this.mnuMain.MenuItems.Add(mnuAbout);

			this.Menu = mnuMain;


			// senseListControl
			this.senseListControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.senseListControl.FocusedItem = null;
			this.senseListControl.IsSecondaryScrollType = false;
			this.senseListControl.Location = new System.Drawing.Point(0, 25);
			this.senseListControl.MinimumMovement = 15;
			this.senseListControl.Name = "senseListControl";
			this.senseListControl.ShowScrollIndicator = true;
			this.senseListControl.Springback = .35F;
			this.senseListControl.TabIndex = 0;
			this.senseListControl.Text = "senseListControl";
			this.senseListControl.ThreadSleep = 100;
			this.senseListControl.TopIndex = 0;
			this.senseListControl.Velocity = .9F;

			this.senseListControl.BeginUpdate();

			// Divider items are section headings; the order of AddItem calls is the order on
			// screen.
			this.senseListControl.AddItem(new SensePanelDividerItem("cpuAnzeige", "current CPU speed and load"));
			this.senseListControl.AddItem(speedItem);
			
			this.senseListControl.AddItem(new SensePanelDividerItem("ROMinfo", "identified ROMs"));
			this.senseListControl.AddItem(romItem);
			
			this.senseListControl.AddItem(new SensePanelDividerItem("cpuSettings", "set CPU speed"));
			
			this.senseListControl.AddItem(sensePanelNumericItem);
			this.senseListControl.AddItem(setSpeedButton);
			this.senseListControl.AddItem(standardSpeedButton);
			this.senseListControl.AddItem(new SensePanelDividerItem("CreateLink", "create link"));
			this.senseListControl.AddItem(createLinkButton);
			this.senseListControl.AddItem(standardLinkButton);
			this.senseListControl.EndUpdate();
			this.Controls.Add(this.senseListControl);

			//
			// senseHeaderControl
			//
			this.senseHeaderControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.senseHeaderControl.Location = new System.Drawing.Point(0, 0);
			this.senseHeaderControl.Name = "senseHeaderControl";
			this.senseHeaderControl.Size = new System.Drawing.Size(244, 25);
			this.senseHeaderControl.Text = "WiMoSpeed";
			this.Controls.Add(this.senseHeaderControl);

			#endregion
			
			// If the library cannot initialise, the about box is shown instead. Its text asks
			// users to report ROMs that could not be identified. The form then releases itself,
			// so Main ends without showing it.
			if (WMS_Init() == false) {
				SenseAboutBox.Show();
				Dispose();
				return;
			}
			
			//identify OS
			StringBuilder text=new System.Text.StringBuilder(100);
			// The same StringBuilder, with capacity 100, is reused for all three queries. The
			// label builds up as: OS 'xip / pll' - Radio 'radio'.
			if (WMS_OEMXIPVersion(text)) {
				romItem.PrimaryText = "OS '" + text.ToString();
			}
			
			//PLL-Version
			if (WMS_PLL(text)) {
				romItem.PrimaryText = romItem.PrimaryText + " / " + text.ToString();
			}
			
			//Radio-Version
			if (WMS_RadioVersion(text)) {
				romItem.PrimaryText = romItem.PrimaryText + "' - Radio '"+text.ToString()+"'";
			}

			// Converts kHz back to a multiplier, truncating: 528000 / 19200.0 = 27.5 becomes 27.
			sensePanelNumericItem.Value = (int)(WMS_GetCPUSpeed() / 19200.0);
			// Fills in the set-speed button label for the starting value; the handler ignores its
			// arguments, so null and 0 are enough.
			AenderungCPUWert(null, 0);

			timer.Interval = 500;
			timer.Tick += new EventHandler(TimerTick);
			timer.Enabled = true;
		}

		private void TimerTick(object sender, EventArgs e)
		{
			// Shows kHz as MHz with one decimal and the load as three digits, for example 528000
			// and 45 give "528.0 Mhz - 045%".
			speedItem.PrimaryText=String.Format("{0:0.0} Mhz - {1:000}%",WMS_GetCPUSpeed()/1000.0,WMS_GetCPULoad());
		}

		/// <summary>
		/// Reads the control's Value, not the value argument, so it can be called directly. For
		/// Value 30 it gives "set CPU speed to 576.0 MHz".
		/// </summary>
		private void AenderungCPUWert(object sender, int value)
		{
			setSpeedButton.Text = String.Format("set CPU speed to {0:0.0} MHz", sensePanelNumericItem.Value * 19.2);
		}

		private void Beenden(object sender, EventArgs e)
		{
			// Releases the native library before the message loop ends.
			WMS_DeInit();
			Application.Exit();
		}

		private void About(object sender, EventArgs e)
		{
			SenseAboutBox.Show();
		}

		private void SetCPUSpeed(object sender) {
			// Applies the chosen multiplier with div 0, which is the same speed the label shows.
			WMS_SetCPUSpeed(sensePanelNumericItem.Value, 0);
		}

		private void StandardCPUSpeed(object sender) {
			// 55 with div 1 is what the button text calls 528 MHz: 55 * 19.2 / 2 = 528.
			WMS_SetCPUSpeed(55, 1);
		}

		private void CreateLink(object sender) {
			LinkErzeugen(sensePanelNumericItem.Value, 0);
		}

		private void CreateStandardLink(object sender) {
			LinkErzeugen(55, 1);
		}

		/// <summary>
		/// The file name uses lwert * 19.2 / (div + 1), truncated to an int. For (30, 0) that is
		/// WiMoSpeed_576.lnk, and for (55, 1) it is WiMoSpeed_528.lnk. The target line is the
		/// quoted exe path followed by the two numbers. It is written as its character count, then
		/// '#', then the line itself. An existing file of the same name is overwritten.
		/// </summary>
		private void LinkErzeugen(int lwert, int div) {
			string path, linktext;
			
			string pfad = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			path = string.Format("{0}\\WiMoSpeed_{1:###}.lnk", pfad, (int)(lwert * 19.2 / (div + 1)));
			linktext = string.Format("\"{0}\\WiMoSpeed.exe\" {1:0} {2:0}", pfad, lwert, div);

				StreamWriter sw = File.CreateText(path);
				sw.WriteLine(string.Format("{0:0}#{1}", linktext.Length, linktext));
				sw.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here; the base class disposes the controls
			// added to the form.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets only the form's own size, style and title; the controls are set up in the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			#region Setup Form

			this.SuspendLayout();
			//
			// MainForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(238, 337);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.Text = "WiMoSpeed";
			this.ResumeLayout(false);

			#endregion
		}
	}

	// SenseAboutBox
	//
	//   Uses ITranslucentForm to generate a transparent, borderless
	//   About form that mimics the look of a Message Box.
	//

	internal sealed class SenseAboutBox
	{
		/// <summary>
		/// Shared across calls: it is set only by a tap, so a box closed any other way returns
		/// whatever value was stored before.
		/// </summary>
		private static DialogResult _dr;

		internal static DialogResult Show()
		{
			// ShowDialog blocks until OnSenseClick closes the form; the using block then releases
			// it before _dr is returned.
			using (ITranslucentForm aboutbox = new ITranslucentForm())
			{
				aboutbox.SuspendLayout();
				aboutbox.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
				aboutbox.ClientSize = new System.Drawing.Size(240, 320);
				aboutbox.ControlBox = false;
				aboutbox.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				aboutbox.Location = new System.Drawing.Point(0, 0);
				aboutbox.MinimizeBox = false;
				aboutbox.Name = "WiMoSpeedAboutBox";
				aboutbox.WindowState = System.Windows.Forms.FormWindowState.Maximized;
				aboutbox.ResumeLayout(false);
				aboutbox.OnRender += new ITranslucentForm.OnRenderEventHandler(OnRender);
				aboutbox.OnSenseClick += new ITranslucentForm.OnMouseClickEventHandler(OnSenseClick);
				aboutbox.ShowDialog();
			}

			return _dr;
		}

		/// <summary>
		/// Any tap on the panel counts as OK and closes the form that raised the event.
		/// </summary>
		private static void OnSenseClick(object sender)
		{
			_dr = DialogResult.OK;
			(sender as Form).Close();
		}

		/// <summary>
		/// Sections are stacked from the top. The title starts at y=60 and its measured height
		/// becomes TopOffset. The version text sits at 60+TopOffset, and the body at
		/// 40+2*TopOffset. All text is drawn centred between equal side margins.
		/// </summary>
		private static void OnRender(Graphics g)
		{
			int TopOffset;
			int BottomOffset, RectWidth;
			
			
			BottomOffset = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
			RectWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
			
			using (Font titleFont = new Font("Helvetica Neue OTS", 20.0f, FontStyle.Regular))
			{
				string txt = "WiMoSpeed";
				SizeF stringSize = g.MeasureString(txt, titleFont);
				TopOffset = (int)stringSize.Height;
				
				Rectangle rect = new Rectangle(Resolution.LRMargin,
				                               60,
				                               RectWidth - Resolution.LRMargin * 2, (int)stringSize.Height);
				using (Brush brush = new SolidBrush(Color.White))
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Center;
					sf.FormatFlags = StringFormatFlags.NoWrap;
					g.DrawString(txt, titleFont, brush, rect, sf);
				}
			}
			using (Font versionFont = new Font("Helvetica Neue OTS", 8.0f, FontStyle.Regular))
			{
				string txt = String.Format("V{0}\nby eldatia","1.09");
				
				SizeF stringSize = g.MeasureString(txt, versionFont);
				
				Rectangle rect = new Rectangle(Resolution.LRMargin,
				                               60+TopOffset,
				                               RectWidth - Resolution.LRMargin * 2, (int)stringSize.Height);
				using (Brush brush = new SolidBrush(Color.White))
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Center;
					sf.FormatFlags = StringFormatFlags.NoWrap;
					g.DrawString(txt, versionFont, brush, rect, sf);
				}
			}
			using (Font textFont = new Font("Helvetica Neue OTS", 9.0f, FontStyle.Regular))
			{
				// Text
				string txt = "\nWiMoSpeed lets you change the speed of your CPU. It doesn't change " +
					"clock registers only, but let WM use this settings also. So it works on battery and AC " +
					"without any scripting or active components.\n\n" +
					"If WiMoSpeed could not identify your ROM please post to the WiMoSpeed-thread at " +
					"xda-developers.com and include a download-link of your ROM.\n\n"+
					"\nWARNING: Overclocking may harm your device. Use at your own risk !!";
				SizeF stringSize = g.MeasureString(txt, textFont);
				// Estimates wrapped lines as the single-line width divided by the usable width,
				// rounded up.
				int visibleLines = (int)Math.Ceiling ((stringSize.Width +1) / (RectWidth - Resolution.LRMargin*2));
				// The body rectangle height, BottomOffset/2 - 2*TMargin, works out to about
				// visibleLines times the measured height. For a 320-pixel screen with
				// visibleLines*height = 100, TMargin is 30 and the height is 160 - 60 = 100.
				int TMargin=(int)((BottomOffset /2 - visibleLines*stringSize.Height) /2);
				Rectangle rect = new Rectangle(Resolution.LRMargin,
				                               40+2*TopOffset,
				                               RectWidth - Resolution.LRMargin * 2, BottomOffset/2 - 2*TMargin);
				using (Brush brush = new SolidBrush(Color.White))
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Center;
					
					g.DrawString(txt, textFont, brush, rect, sf);
				}
			}
		}
	}
}
