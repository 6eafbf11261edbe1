using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BribeRia.SenseSDK.DrawingCE
{
    /// <summary>
    /// A set of formstate functions which help
    /// optimize formsstate for pocketPC sizes and such
    /// </summary>
    public sealed class FormState
    {
        private const Int32 SM_CXSCREEN = 0;        // (WIDTH)
        private const Int32 SM_CYSCREEN = 1;        // (HEIGHT)
        private const Int32 SWP_SHOWWINDOW = 0x0040;    // Show window
        /// <summary>
        /// The zero handle places the window at the top of the Z order; it is cast to int for
        /// SetWindowPos.
        /// </summary>
        private static IntPtr HWND_TOP = IntPtr.Zero;

        /// <summary>Function for getting Screen Metrics</summary>
        /// <param name="smIndex">index - SM_CXSCREEN (Screen Width) / SM_CYSCREEN (screen height)</param>
        [DllImport("coredll.dll")]
        public static extern int GetSystemMetrics(int smIndex);

        /// <summary>Finds the handle of a window (form) based upon class name and Window name (pass null) </summary>
        /// <param name="_ClassName">class name</param>
        /// <param name="_WindowName">window name</param>
        /// <returns>the handle</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string _ClassName, string _WindowName);

        /// <summary>Gets the window (form) rectangle (bounds)</summary>
        /// <param name="hwnd">The HWND of the window (form)</param>
        /// <param name="rc">RECT structure output</param>
        [DllImport("coredll.dll")]
        public static extern int GetWindowRect(IntPtr hwnd, ref RECT rc);

        /// <summary>Set window position</summary>
        /// <param name="hWnd">window (form) HWND</param>
        /// <param name="hWndInsertAfter">position</param>
        /// <param name="X">x-position (left)</param>
        /// <param name="Y">y-position (top)</param>
        /// <param name="cx">width</param>
        /// <param name="cy">height</param>
        /// <param name="uFlags">any flags (combined using OR)</param>
        /// <returns>success true, failed false</returns>
        [DllImport("coredll.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter,
            int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Private internal use, for other functions
        /// </summary>
        static int ScreenX
        {
            // Full physical screen size, taskbar included, unlike Resolution, which uses the
            // working area.
            get { return GetSystemMetrics(SM_CXSCREEN); }
        }

        /// <summary>
        /// Private internal use, for other functions
        /// </summary>
        static int ScreenY
        {
            get { return GetSystemMetrics(SM_CYSCREEN); }
        }

        /// <summary>
        /// Get's the current taskbar height on the device
        /// </summary>
        /// <returns>size of taskbar height on device</returns>
        public static int GetTaskbarHeight()
        {
            RECT rct = new RECT();
            // Looks up the shell taskbar window by its class name.
            IntPtr hwd = FindWindow("HHTaskBar", null);
            // The return value is not checked. If the window is not found, rct keeps its zeroed
            // fields and the height comes out as 0.
            GetWindowRect(hwd, ref rct);
            // Absolute difference, so edge order does not matter. Top 0 and Bottom 26 give 26.
            return (Math.Max(rct.Bottom, rct.Top) - Math.Min(rct.Bottom, rct.Top));
        }

        /// <summary>Set the window position based upon 0 - screen width, 0 - screen height</summary>
        /// <param name="hwnd">the window (form) HWND</param>
        public static void SetWinFullScreen(IntPtr hwnd)
        {
            // Covers the whole screen from 0,0, including the taskbar area.
            SetWindowPos(hwnd, 
                (int)HWND_TOP,
                0, 0, ScreenX, ScreenY, SWP_SHOWWINDOW);
        }

        /// <summary>Internal maximize function for forms</summary>
        /// <param name="f">
        /// The form to maximize to optimal screen resolution
        /// </param>
        public static void Maximize(Form f)
        {
            // Border and TopMost are set before resizing. Reading f.Handle creates the native
            // window if it does not exist yet.
            f.WindowState = FormWindowState.Maximized;
            f.FormBorderStyle = FormBorderStyle.None;
            f.TopMost = true;
            SetWinFullScreen(f.Handle);
        }

        /// <summary>
        /// Stucture which holds information in WIN32 for rectangle bounds
        /// </summary>
        public struct RECT
        {
            /// <summary>
            /// left
            /// </summary>
            public int Left;

            /// <summary>
            /// top
            /// </summary>
            public int Top;

            /// <summary>
            /// right
            /// </summary>
            public int Right;

            /// <summary>
            /// bottom
            /// </summary>
            public int Bottom;

            /// <summary>
            /// Constructor
            /// </summary>
            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
        }
    }
}
