using System;
using System.Windows.Forms;

namespace BribeRia.SenseSDK.DrawingCE
{
    /// <summary>
    /// Class for getting basic information on the device screen resolution
    /// </summary>
    public sealed class Resolution
    {
        /// <summary>
        /// -1 means "not read yet". Each value is read once and then cached for the life of the
        /// process.
        /// </summary>
        private static int _height = -1;
        private static int _width = -1;
        private static int _isVGA = -1;

        /// <summary>
        /// Returns screen height
        /// </summary>
        public static int ScreenHeight
        {
            get
            {
                if (_height.Equals(-1))
                {
                    // Working area, so the taskbar is excluded.
                    _height = Screen.PrimaryScreen.WorkingArea.Height;
                }

                return _height;
            }
        }

        /// <summary>
        /// Returns screen width
        /// </summary>
        public static int ScreenWidth
        {
            get
            {
                if (_width.Equals(-1))
                {
                    _width = Screen.PrimaryScreen.WorkingArea.Width;
                }

                return _width;
            }
        }

        /// <summary>
        /// Returns weather the screen is VGA (true) or QVGA (false)
        /// </summary>
        public static bool ScreenIsVGA
        {
            get
            {
                if (_isVGA.Equals(-1))
                {
                    // VGA only when both dimensions exceed 400. For example, 480x640 gives VGA and
                    // 240x320 gives QVGA.
                    _isVGA = ((ScreenWidth > 400) && (ScreenHeight > 400) ? 1 : 0);
                }

                return _isVGA.Equals(1);
            }
        }

        /// <summary>
        /// Default LeftSide / RightSide margin (width)
        /// based upon VGA or QVGA resolution
        /// </summary>
        public static int LRMargin
        {
            get
            {
                // 5 px on QVGA and 10 px on VGA, the same as TBMargin.
                return (!ScreenIsVGA ? (int)SenseMargins.LeftRight_QVGA : (int)SenseMargins.LeftRight_VGA);
            }
        }

        /// <summary>
        /// Default Top / Bottom margin (height)
        /// based upon VGA or QVGA resolution
        /// </summary>
        public static int TBMargin
        {
            get
            {
                return (!ScreenIsVGA ? (int)SenseMargins.TopBottom_QVGA : (int)SenseMargins.TopBottom_VGA);
            }
        }
    }
}
