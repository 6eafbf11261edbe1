/*
 * Attaches a zero-sized SIPPREF child window to a control through the Windows CE shell. The first
 * Enable call initialises the shell's extra controls, and every call creates a new window and
 * keeps its handle in hWnd.
 */
using System;
using System.Runtime.InteropServices;

namespace BribeRia.SenseSDK
{
    #region SIP Class

    public static class SIP
    {
        #region Sip Constants

        private static readonly string WC_SIPPREF = "SIPPREF";
        private static readonly uint WS_CHILD = 0x40000000;

        #endregion

        #region Sip Imports

        [DllImport("aygshell.dll")]
        private static extern int SHInitExtraControls();

        [DllImport("coredll.dll")]
        private static extern IntPtr CreateWindowEx(
            uint dwExStyle,
            string lpClassName,
            string lpWindowName,
            uint dwStyle,
            int x,
            int y,
            int nWidth,
            int nHeight,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr lpParam);

        [DllImport("coredll.dll")]
        private static extern bool DestroyWindow(IntPtr hwnd);

        #endregion

        #region Sip Members

        /// <summary>
        /// Set after the first Enable so that SHInitExtraControls runs only once per process;
        /// nothing resets it.
        /// </summary>
        static bool init = false;
        static IntPtr hWnd = IntPtr.Zero;

        #endregion

        #region Sip Functions

        public static void Enable(IntPtr ctrlHandle)
        {
            if (!init)
            {
                SHInitExtraControls();
            }
            // WS_CHILD with zero position and size gives a window with no visible area, parented
            // to ctrlHandle so it belongs to that control; each call replaces the stored handle.
            hWnd = CreateWindowEx(
                0,
                WC_SIPPREF,
                "",
                WS_CHILD,
                0,
                0,
                0,
                0,
                ctrlHandle,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero);
			init = true;
        }

        #endregion
    }

    #endregion SIP Class
}
