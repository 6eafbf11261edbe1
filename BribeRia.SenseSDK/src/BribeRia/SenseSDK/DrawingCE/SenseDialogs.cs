/*
 * Draws and runs modal full-screen dialogs on a maximized, borderless translucent form: a message
 * box, a numeric picker, a calendar date picker, a time picker and an about screen. The outer
 * static helpers build a centered frame from stacked resource images, paint it, and return the
 * caption, content and button positions through ref parameters. The message, numeric, calendar and
 * time dialogs call these helpers from their OnRender handlers, then move their hidden child
 * controls and buttons into the returned positions and make them visible. Each dialog keeps its
 * state in static fields. Show resets the result, builds the form and controls, blocks in
 * ShowDialog, copies the result back on OK, and then disposes and nulls the controls. The calendar
 * and time dialogs also cache their caption strip in an off-screen bitmap and repaint only that
 * strip when the selection or the month changes.
 */
using System;
using System.Text;
using Microsoft.Drawing;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace BribeRia.SenseSDK.DrawingCE {
    /// <summary>
    /// Groups the frame-layout helpers shared by the dialogs with the nested dialog classes;
    /// everything here is static.
    /// </summary>
    sealed internal class SenseDialogs {
        /// <summary>
        /// Paints a message-box frame centered on the primary screen from a top image, a middle
        /// image stretched to contentHeight, and a bottom image, then returns the layout through
        /// the ref parameters. The whole stack (top, content and bottom) is centered vertically.
        /// The value of button2Point on entry selects the button layout: Point.Empty asks for two
        /// side-by-side buttons, and any other value asks for one centered button and leaves
        /// button2Point as it was. All three images are released before returning.
        /// </summary>
        internal static void _drawMessageBox(Graphics g, 
            int contentHeight,
            ref Rectangle captionRect,
            ref Rectangle contentRect,
            ref Point button1Point,
            ref Point button2Point) {
            IImage img_msgbox_top = SenseAPIs.SenseImage.GetIImageFromResource("msgbox_top");
            Size size_msgbox_top = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_top);

            IImage img_msgbox_mid = SenseAPIs.SenseImage.GetIImageFromResource("msgbox_mid");
            Size size_msgbox_mid = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_mid);

            IImage img_msgbox_bottom = SenseAPIs.SenseImage.GetIImageFromResource("msgbox_bottom");
            Size size_msgbox_bottom = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_bottom);

            // _bufferDim is the shadow band inside the image edges. The usable area starts that
            // far in, which is why it is added to _x and to the caption top.
            int _bufferDim = Resolution.ScreenIsVGA ? (int)SenseMessageBox.Shadow_VGA : (int)SenseMessageBox.Shadow_QVGA; //negative offset for shadows...

            // Example: a 480x640 screen, a bottom image 440 wide, a top image 60 high, a bottom
            // image 80 high and a contentHeight of 200 give _imgX = 240 - 220 = 20 and _imgY = 320
            // - 340/2 = 150. The content band then starts at _y = 210 and the bottom image at 410.
            // _x adds the shadow and the side margin to _imgX. _w subtracts 2 * _x from the screen
            // width, which mirrors that inset on the right only because the frame is horizontally
            // centered.
            int _screenH = Screen.PrimaryScreen.Bounds.Height, 
                _screenW = Screen.PrimaryScreen.Bounds.Width, 
                _imgX = _screenW / 2 - size_msgbox_bottom.Width / 2, 
                _imgY = _screenH / 2 - (contentHeight + size_msgbox_top.Height + size_msgbox_bottom.Height) / 2, 
                _x = _bufferDim + _imgX + Resolution.LRMargin, 
                _y = _imgY + size_msgbox_top.Height, _w = (_screenW - (2 * _x)),
                button1X;

            // Each piece is placed at the previous piece's Y plus that piece's height, so top,
            // middle and bottom stack with no gap.
            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g, 
                img_msgbox_top, 
                new Rectangle(_imgX, _imgY, size_msgbox_top.Width, 
                    size_msgbox_top.Height));

            // The middle image is stretched to contentHeight whatever its own height, so the frame
            // grows with the content.
            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g, 
                img_msgbox_mid, 
                new Rectangle(_imgX, _y, size_msgbox_mid.Width, contentHeight));

            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(g, img_msgbox_bottom, new Rectangle(_imgX, _y + contentHeight, size_msgbox_bottom.Width, size_msgbox_bottom.Height));

            // The caption area skips the shadow at the top of the top image, so its height is the
            // top image height minus _bufferDim.
            captionRect = new Rectangle(_x, _imgY + _bufferDim, _w, 
                size_msgbox_top.Height - _bufferDim);

            contentRect = new Rectangle(_x, _y, _w, contentHeight);

            button1X = Resolution.ScreenIsVGA ? (int)SenseMessageBox.Button_Width_VGA : (int)SenseMessageBox.Button_Width_QVGA; //button width

            // Here "top" holds the button height. bottomButtons centers the buttons in the visible
            // part of the bottom image: one pixel past the content end, plus half of (bottom
            // height - shadow), minus half a button height.
            int top = Resolution.ScreenIsVGA ? (int)SenseMessageBox.Button_Height_VGA : (int)SenseMessageBox.Button_Height_QVGA,
                bottomButtons = _y + contentHeight + 1
                    + ((size_msgbox_bottom.Height - _bufferDim) / 2) - (top / 2);

            // Point.Empty means two buttons. padding is half the distance from the frame's inner
            // left edge to the screen center, so the button centers sit about a quarter and three
            // quarters of the way across. Example: screen width 480, _imgX 20, _bufferDim 10 and
            // button width 100 give padding 105, button1 at x 85 and button2 at x 295.
            if (button2Point.Equals(Point.Empty)) {
                int padding = ((_screenW / 2) - _imgX - _bufferDim) / 2;
                button1Point = new Point((_screenW / 2) - padding - (button1X / 2), bottomButtons);
                button2Point = new Point((_screenW / 2) + padding - (button1X / 2), bottomButtons);
            } else {
                // One button, centered on the screen; button2Point keeps the caller's non-empty
                // value.
                button1Point = new Point((_screenW / 2) - (button1X / 2), bottomButtons);
            }
            
            // The images are released only after every size taken from them has been used.
            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_top);
            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_mid);
            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_bottom);
        }

        /// <summary>
        /// Uses the same frame technique as _drawMessageBox, with an extra band for weekday names
        /// between the caption and the content; that band is returned in dayRect. Unlike the
        /// message box, the inner rectangles are inset only by the shadow and not by
        /// Resolution.LRMargin. The buttons are placed inside the content band rather than in the
        /// bottom image, so callers must add the button height and margins to contentHeight.
        /// </summary>
        internal static void _drawCalendarBox(Graphics g,
            int contentHeight,
            ref Rectangle captionRect,
            ref Rectangle dayRect,
            ref Rectangle contentRect,
            ref Point button1Point,
            ref Point button2Point) {
            int _screenH = Screen.PrimaryScreen.Bounds.Height,
                _screenW = Screen.PrimaryScreen.Bounds.Width;

            // Orientation decides both which image variants are loaded (the "_l" suffix when the
            // screen is wider than tall) and which shadow size is used.
            bool _isLandscape = _screenW > _screenH;

            IImage img_msgbox_top = SenseAPIs.SenseImage.GetIImageFromResource(String.Format("datebox_top{0}", _isLandscape ? "_l" : ""));
            Size size_msgbox_top = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_top);

            IImage img_msgbox_day = SenseAPIs.SenseImage.GetIImageFromResource(String.Format("datebox_day{0}", _isLandscape ? "_l" : ""));
            Size size_msgbox_day = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_day);

            IImage img_msgbox_mid = SenseAPIs.SenseImage.GetIImageFromResource(String.Format("datebox_mid{0}", _isLandscape ? "_l" : ""));
            Size size_msgbox_mid = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_mid);

            IImage img_msgbox_bottom = SenseAPIs.SenseImage.GetIImageFromResource(String.Format("datebox_bottom{0}", _isLandscape ? "_l" : ""));
            Size size_msgbox_bottom = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_bottom);

            // The nested ternary picks VGA or QVGA first, then landscape or portrait, giving one
            // of four shadow sizes.
            int _bufferDim = Resolution.ScreenIsVGA ? _isLandscape ? (int)SenseMessageBox.Shadow_Landscape_VGA : (int)SenseMessageBox.Shadow_VGA : _isLandscape ? (int)SenseMessageBox.Shadow_Landscape_QVGA : (int)SenseMessageBox.Shadow_QVGA; //negative offset for shadows...

            // Vertical stack: the top image at _imgY, the day band right below it at _dayY,
            // content at _contentY, and the bottom image after contentHeight. _imgY centers the
            // sum of all four heights on the screen.
            int _imgX = _screenW / 2 - size_msgbox_bottom.Width / 2,
                _imgY = _screenH / 2 - (contentHeight + size_msgbox_top.Height + size_msgbox_day.Height + size_msgbox_bottom.Height) / 2,
                _dayY = _imgY + size_msgbox_top.Height,
                _contentY = _dayY + size_msgbox_day.Height,
                _x = _bufferDim + _imgX,
                _w = (_screenW - (2 * _x)),
                button1X;

            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g,
                img_msgbox_top,
                new Rectangle(_imgX, _imgY, size_msgbox_top.Width,
                    size_msgbox_top.Height));

            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g,
                img_msgbox_day,
                new Rectangle(_imgX, _dayY, size_msgbox_day.Width,
                    size_msgbox_day.Height));

            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g,
                img_msgbox_mid,
                new Rectangle(_imgX, _contentY, size_msgbox_mid.Width,
                    contentHeight));

            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(g, img_msgbox_bottom, new Rectangle(_imgX, _contentY + contentHeight, size_msgbox_bottom.Width, size_msgbox_bottom.Height));

            captionRect = new Rectangle(_x, _imgY + _bufferDim, _w,
                size_msgbox_top.Height - _bufferDim);

            // The day band spans the full inner width and takes its height from the day image.
            dayRect = new Rectangle(_x, _dayY, _w, size_msgbox_day.Height);

            contentRect = new Rectangle(_x, _contentY, _w, contentHeight);

            button1X = Resolution.ScreenIsVGA ? (int)SenseMessageBox.Button_Width_VGA : (int)SenseMessageBox.Button_Width_QVGA; //button width

            // bottomButtons counts up from the end of the content band. It subtracts half of the
            // bottom image's visible height, one full button height and a third of TBMargin, so
            // the buttons land in the lower strip of the content band that callers reserve for
            // them.
            int top = Resolution.ScreenIsVGA ? (int)SenseMessageBox.Button_Height_VGA : (int)SenseMessageBox.Button_Height_QVGA,
                bottomButtons = _contentY + contentHeight 
                    - ((size_msgbox_bottom.Height - _bufferDim) / 2)
                    - top - (Resolution.TBMargin / 3);

            // Same two-button/one-button rule and padding formula as in _drawMessageBox.
            if (button2Point.Equals(Point.Empty)) {
                int padding = ((_screenW / 2) - _imgX - _bufferDim) / 2;
                button1Point = new Point((_screenW / 2) - padding - (button1X / 2), bottomButtons);
                button2Point = new Point((_screenW / 2) + padding - (button1X / 2), bottomButtons);
            } else {
                button1Point = new Point((_screenW / 2) - (button1X / 2), bottomButtons);
            }

            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_top);
            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_day);
            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_mid);
            SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_bottom);
        }

        /// <summary>
        /// Draws the previous-month and next-month arrows at the two ends of the caption strip. The
        /// strip is split into seven columns of dayRect.Width / 7, so the arrows line up with the
        /// first and last weekday columns below.
        /// </summary>
        internal static void _drawMonthArrows(Graphics g,
            Rectangle captionRect,
            Rectangle dayRect) {
            // dayRect.Width / 7 is integer division done before the conversion to float, so w is
            // always a whole number of pixels.
            float w = dayRect.Width / 7;
            RectangleF u = new RectangleF(captionRect.X, captionRect.Y, w,
                captionRect.Height);

            IImage img_arrow_up = SenseAPIs.SenseImage.GetIImageFromResource("arrow_up");
            Size size_arrow = SenseAPIs.SenseImage.GetIImageSize(img_arrow_up);

            // left and top center an arrow in the first column. Example: a column 60 wide, a
            // caption 50 high and a 20x20 arrow give left 20 and top 15.
            int left = (int)Math.Round((double)u.Width / 2 - (double)size_arrow.Width / 2),
                top = (int)Math.Round((double)u.Height / 2 - (double)size_arrow.Height / 2);

            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g,
                img_arrow_up,
                new Rectangle(
                    left + captionRect.X,
                    top + captionRect.Y,
                    size_arrow.Width,
                    size_arrow.Height));

            // The up image is released before the down image is loaded. The down arrow reuses
            // size_arrow from the up image, so both arrows are drawn at the same size.
            SenseAPIs.SenseImage.ReleaseIImage(img_arrow_up);

            IImage img_arrow_down = SenseAPIs.SenseImage.GetIImageFromResource("arrow_down");

            // Adding (int)(w * 6) shifts the same centered offset into the seventh column.
            Microsoft.Drawing.GraphicsExtension.DrawImageAlphaChannel(
                g,
                img_arrow_down,
                new Rectangle(
                    left + captionRect.X + (int)(w * 6),
                    top + captionRect.Y,
                    size_arrow.Width,
                    size_arrow.Height));

            SenseAPIs.SenseImage.ReleaseIImage(img_arrow_down);
        }

        /// <summary>
        /// Writes abbreviated weekday names into seven equal columns of dayRect, starting with the
        /// current culture's first day of the week. For column j, dtFOM is moved back to the start
        /// of its week by _weekDayPos and then forward j days. Only the day of week matters, so any
        /// reference date produces the same row.
        /// </summary>
        internal static void _drawDayText(Graphics g, Rectangle dayRect,
            DateTime dtFOM) {
            float w = dayRect.Width / 7;

            for (int j = 0; j < 7; j++) {
                RectangleF t = new RectangleF(dayRect.Left + w * j,
                    dayRect.Top, w, dayRect.Height);

                // The font, brush and format are created and disposed again for each of the seven
                // columns.
                using (System.Drawing.Font fontDefault =
                    SenseAPIs.SenseFont.Control.DefaultFont) {
                    using (Brush brushText = new SolidBrush(SenseColors.Dark)) {
                        //center align the text within the RectangleF
                        using (StringFormat strFormat = new StringFormat()) {
                            strFormat.Alignment = StringAlignment.Center;
                            strFormat.LineAlignment = StringAlignment.Center;
                            g.DrawString(_weekDayAbbrvName(
                                dtFOM.AddDays(j + _weekDayPos(dtFOM))),
                                fontDefault, brushText, t, strFormat);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of days, from 0 down to -6, to add to dt to reach the start of its
        /// week under the current culture. C# applies unary minus before %, so the expression is
        /// (-(dow - first + 7)) % 7. Example: a Wednesday (3) with Sunday (0) as the first day
        /// gives -(10) % 7 = -3, three days back; with Monday (1) first it gives -(9) % 7 = -2.
        /// </summary>
        internal static int _weekDayPos(DateTime dt) {
            return -((int)dt.DayOfWeek
                - (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek
                + 7) % 7;
        }

        /// <summary>
        /// Uses the current culture, so the names follow the device's language settings.
        /// </summary>
        internal static string _weekDayAbbrvName(DateTime dt) {
            return DateTimeFormatInfo.CurrentInfo.
                GetAbbreviatedDayName(dt.DayOfWeek);
        }

        #region _senseAboutBox
        /// <summary>
        /// Shows a full-screen about screen with the about image, the executing assembly's version
        /// and fixed legal text, and closes it when the form raises OnSenseClick.
        /// </summary>
        sealed internal class _senseAboutBox {
            /// <summary>
            /// Set only by OnSenseClick and not reset by Show; Show returns whatever it holds once
            /// the form closes.
            /// </summary>
            static private System.Windows.Forms.DialogResult _dr;

            #region API

            /// <summary>
            /// Builds a borderless maximized form, hooks its render and click events, blocks in
            /// ShowDialog, then returns _dr. The using block disposes the form once ShowDialog
            /// returns.
            /// </summary>
            internal static System.Windows.Forms.DialogResult Show() {
                using (ITranslucentForm frm = new ITranslucentForm()) {
                    // SuspendLayout and ResumeLayout(false) batch the property changes without
                    // forcing a layout pass. The 240x320 client size is replaced by the maximized
                    // state.
                    frm.SuspendLayout();
                    frm.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                    frm.ClientSize = new System.Drawing.Size(240, 320);
                    frm.ControlBox = false;
                    frm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    frm.Location = new System.Drawing.Point(0, 0);
                    frm.MinimizeBox = false;
                    frm.Name = "SenseAboutBox";
                    frm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    frm.ResumeLayout(false);
                    frm.OnRender += OnRender;
                    frm.OnSenseClick += OnSenseClick;
                    frm.ShowDialog();
                }

                return _dr;
            }

            #endregion

            #region EventHandlers

            /// <summary>
            /// sender is the form that raised the event; the cast lets the handler close it, which
            /// ends ShowDialog in Show.
            /// </summary>
            static private void OnSenseClick(object sender) {
                _dr = System.Windows.Forms.DialogResult.OK;
                (sender as System.Windows.Forms.Form).Close();
            }

            /// <summary>
            /// Splits the screen into two halves at _textH. The image and two legal lines go in the
            /// top half; the warning paragraph is centered in the bottom half.
            /// </summary>
            static void OnRender(Graphics g) {
                int _screenH = Screen.PrimaryScreen.Bounds.Height, 
                    _screenW = Screen.PrimaryScreen.Bounds.Width,
                    _textH = _screenH / 2;

                IImage img_msgbox_top = SenseAPIs.SenseImage.GetIImageFromResource("about");
                Size msgbox_w_h = SenseAPIs.SenseImage.GetIImageSize(img_msgbox_top);

                // On non-VGA screens the image is drawn at half its pixel size, scaled into the
                // smaller rectangle by DrawImageAlphaChannel.
                if (!Resolution.ScreenIsVGA) {
                    msgbox_w_h.Width /= 2;
                    msgbox_w_h.Height /= 2;
                }

                // Centers the image horizontally, and vertically within the top half. Example: a
                // 480x640 screen and a 400x200 image give imgX 40 and imgY 160 - 100 = 60.
                int imgX = (int)Math.Round(((double)_screenW / 2
                        - (double)msgbox_w_h.Width / 2)),
                    imgY = (int)Math.Round(((double)_textH / 2
                        - (double)msgbox_w_h.Height / 2));

                GraphicsExtension.DrawImageAlphaChannel(
                    g, 
                    img_msgbox_top,
                    new Rectangle(imgX, imgY, msgbox_w_h.Width,
                        msgbox_w_h.Height));

                SenseAPIs.SenseImage.ReleaseIImage(img_msgbox_top);

                using (System.Drawing.Font fontVersion = new System.Drawing.Font(
                    "Helvetica Neue OTS", 5.5f, FontStyle.Regular)) {
                    // The version string is read from the running assembly's metadata.
                    string strVersion = "Version: " + System.Reflection.Assembly
                        .GetExecutingAssembly().GetName().Version;
                    SizeF size = g.MeasureString(strVersion, fontVersion);
                    // The version line starts 5 pixels below the image's vertical middle, is
                    // right-aligned to 10 pixels inside the image's right edge, and is one
                    // measured line high.
                    Rectangle rectVersion = new Rectangle(imgX,
                        imgY + msgbox_w_h.Height / 2 + 5,
                        msgbox_w_h.Width - 10, (int)size.Height);
                    using (Brush brushText = new SolidBrush(Color.White)) {
                        //right align the text within the RectangleF
                        using (StringFormat strFormat = new StringFormat()) {
                            strFormat.Alignment = StringAlignment.Far;
                            // NoWrap keeps the version on one line even when it is wider than the
                            // rectangle.
                            strFormat.FormatFlags |= StringFormatFlags.NoWrap;
                            g.DrawString(strVersion, fontVersion, brushText, rectVersion,
                                strFormat);
                        }
                    }
                }

                using (System.Drawing.Font fontCopyright = new System.Drawing.Font(
                    "Helvetica Neue OTS", 7f, FontStyle.Regular)) {
                    string strCopyright = "Copyright ©2010-2011 Example Corp";
                    SizeF size = g.MeasureString(strCopyright, fontCopyright);
                    Rectangle rectCopyright = new Rectangle(Resolution.LRMargin,
                        _textH - (int)size.Height, _screenW - (Resolution.LRMargin * 2),
                        (int)size.Height);
                    using (Brush brushText = new SolidBrush(Color.White)) {
                        //center align the text within the RectangleF
                        using (StringFormat strFormat = new StringFormat()) {
                            strFormat.Alignment = StringAlignment.Center;
                            strFormat.FormatFlags |= StringFormatFlags.NoWrap;
                            g.DrawString(strCopyright, fontCopyright, brushText, rectCopyright,
                                strFormat);
                        }
                    }
                }

                using (System.Drawing.Font fontRights = new System.Drawing.Font(
                    "Helvetica Neue OTS", 7f, FontStyle.Regular)) {
                    string strRights = "All Rights Reserved.";
                    SizeF size = g.MeasureString(strRights, fontRights);
                    Rectangle rectRights = new Rectangle(Resolution.LRMargin,
                        _textH, _screenW - (Resolution.LRMargin * 2), (int)size.Height);
                    using (Brush brushText = new SolidBrush(Color.White)) {
                        //center align the text within the RectangleF
                        using (StringFormat strFormat = new StringFormat()) {
                            strFormat.Alignment = StringAlignment.Center;
                            strFormat.FormatFlags |= StringFormatFlags.NoWrap;
                            g.DrawString(strRights, fontRights, brushText, rectRights,
                                strFormat);
                        }
                    }
                }

                using (System.Drawing.Font fontText = new System.Drawing.Font(
                    "Helvetica Neue OTS", 6f, FontStyle.Regular)) {
                    string strText = "WARNING: This software SDK is protected by copyright law " +
                        "and international treaties. Unauthorized duplication or distribution " +
                        "of this SDK, or any portion of it, may result in severe civil or " +
                        "criminal penalties, and will be prosecuted to the maximum extent " +
                        "possible under the law.";
                    SizeF size = g.MeasureString(strText, fontText);
                    // rows estimates how many wrapped lines the warning needs by dividing its
                    // single-line width by the usable width; the +1 pushes an exact fit onto
                    // another line. _textHeight is the padding that centers those rows in the
                    // lower half. Example: a 1100-pixel line over 440 usable pixels gives
                    // ceil(1101/440) = 3 rows; with 12-pixel lines and a 320-pixel half, the
                    // padding is (320 - 36) / 2 = 142.
                    int rows = (int)Math.Ceiling(((double)size.Width + 1) / 
                        ((double)_screenW - (Resolution.LRMargin * 2))),
                        _textHeight = 
                            (int)((_screenH / 2 - rows * size.Height) / 2);
                    // The rectangle starts _textHeight below the midline and shrinks by the same
                    // amount at the bottom. Unlike the single-line texts above, wrapping is
                    // allowed here.
                    Rectangle rectText = new Rectangle(Resolution.LRMargin,
                        _screenH / 2 + _textHeight,
                        _screenW - Resolution.LRMargin * 2 - 1,
                        _screenH / 2 - 1 - 2 * _textHeight);
                    using (Brush brushText = new SolidBrush(Color.White)) {
                        //center align the text within the RectangleF
                        using (StringFormat strFormat = new StringFormat()) {
                            strFormat.Alignment = StringAlignment.Center;
                            g.DrawString(strText, fontText, brushText, rectText,
                                strFormat);
                        }
                    }
                }
            }
            #endregion

        }
        #endregion
        #region _senseCalendarBox
        /// <summary>
        /// Date picker dialog: a calendar control inside the calendar frame, with month arrows in
        /// the caption, weekday names, and Set and Cancel buttons. Show, the render handler and the
        /// event handlers all share the static fields, so a nested Show would overwrite them. Show
        /// clears them after the dialog ends.
        /// </summary>
        sealed internal class _senseCalendarBox {
            #region _properties
            /// <summary>
            /// Off-screen copy of the caption strip. _updateCaption builds it when it is null;
            /// handlers null it through _destroyBufferGraphics to force a rebuild.
            /// </summary>
            static Bitmap _bitmap;
            static Graphics _graphics;

            static DialogResult _dr = DialogResult.None;
            static _calendarControl _calCtrl;
            static _msgBoxButtonControl _b1;
            static _msgBoxButtonControl _b2;

            /// <summary>
            /// Written by OnRender from the frame layout and read by the mouse handler and
            /// _updateCaption, so those depend on at least one render having run.
            /// </summary>
            static Rectangle _captionRect;
            static Rectangle _dayRect;

            /// <summary>
            /// r needs a positive width and height, because Bitmap rejects an empty size.
            /// </summary>
            static private void _createBufferGraphics(Rectangle r) {
                _bitmap = new Bitmap(r.Width, r.Height);
                _graphics = Graphics.FromImage(_bitmap);
            }

            /// <summary>
            /// Each field is null-checked, so a call with nothing allocated does nothing. The
            /// Graphics is disposed before the Bitmap it draws on.
            /// </summary>
            static private void _destroyBufferGraphics() {
                if (_graphics != null) {
                    _graphics.Dispose();
                    _graphics = null;
                }
                if (_bitmap != null) {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }

            /// <summary>
            /// Repaints only the caption strip onto g instead of re-rendering the whole form. r is
            /// _captionRect shrunk by half a shadow at the top and at the bottom. With no cached
            /// bitmap, it redraws into the bitmap the matching slice of the top frame image, the
            /// month arrows and the displayed month name. The cached bitmap is then drawn at r. The
            /// text comes from _calCtrl.DisplayDate, not from Value.
            /// </summary>
            static private void _updateCaption(Graphics g, DateTime Value) {
                // Orientation comes from the calendar control's size, which OnSenseResize keeps
                // equal to the form size, so it matches the screen test in _drawCalendarBox.
                bool _isLandscape = _calCtrl.Width > _calCtrl.Height;

                int _bufferDim = Resolution.ScreenIsVGA ? _isLandscape ? (int)SenseMessageBox.Shadow_Landscape_VGA : (int)SenseMessageBox.Shadow_VGA : _isLandscape ? (int)SenseMessageBox.Shadow_Landscape_QVGA : (int)SenseMessageBox.Shadow_QVGA,
                    _top = _bufferDim / 2;

                Rectangle r = _captionRect;
                r.Inflate(0, -_top);

                if (_bitmap == null) {
                    _createBufferGraphics(r);
                    using (Image img = SenseAPIs.SenseImage.GetImageFromResource(String.Format("datebox_top{0}", _isLandscape ? "_l" : ""))) {
                        // The negative offsets shift the top image so that the pixel under the
                        // strip's corner lands at the bitmap origin. The caption sits _bufferDim
                        // inside the image, and r starts a further _top below the caption
                        // rectangle.
                        _graphics.DrawImage(img, -_bufferDim, -(_bufferDim + _top), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    }

                    // The arrows and the caption text are drawn relative to the bitmap, so the
                    // rectangles passed here start at 0,0.
                    SenseDialogs._drawMonthArrows(_graphics,
                        new Rectangle(0, 0, r.Width, r.Height),
                        _dayRect);

                    SenseAPIs.SenseFont.MessageBox.Draw.CaptionText(
                        _graphics,
                        _calCtrl.DisplayDate.ToString("MMMM yyyy"),
                        new Rectangle(0, 0, r.Width, r.Height));
                }

                g.DrawImage(_bitmap, r.X, r.Y);
            }

            #endregion

            #region API

            /// <summary>
            /// Value supplies the initial selection. Only when Set is pressed does Value receive
            /// the chosen date, with the original hour, minute and second kept; any other close
            /// leaves Value unchanged. The calendar and the buttons are added hidden, and OnRender
            /// shows them once their positions are known.
            /// </summary>
            internal static DialogResult Show(ref DateTime Value) {
                // Orig keeps the time of day, which is rebuilt into the result because only year,
                // month and day are taken from the control.
                DateTime Orig = Value;

                // Reset so that a dialog closed without a button reports None rather than an
                // earlier result.
                _dr = DialogResult.None;

                _calCtrl = new _calendarControl();

                using (ITranslucentForm frm = new ITranslucentForm()) {
                    frm.SuspendLayout();
                    frm.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                    frm.ClientSize = new System.Drawing.Size(240, 320);
                    frm.ControlBox = false;
                    frm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    frm.Location = new System.Drawing.Point(0, 0);
                    frm.MinimizeBox = false;
                    frm.Name = "SenseMessageBox";
                    frm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    frm.ResumeLayout(false);
                    frm.OnSenseResize += OnSenseResize;
                    frm.OnRender += OnRender;
                    frm.OnSenseMouseDown += OnSenseMouseDown;

                    //Setup calendar control
                    _calCtrl.SelectedDate = Value;
                    _calCtrl.Visible = false;
                    _calCtrl.OnSelectedDateChanged += OnSelectedDateChanged;
                    frm.Controls.Add(_calCtrl);

                    ////Setup the buttons
                    _b1 = new _msgBoxButtonControl();
                    // Set maps to OK, the only result for which Show copies the date back.
                    _b1.DialogResult = System.Windows.Forms.DialogResult.OK;
                    _b1.Text = Localization.ResourceManager.Instance.GetString("SET");
                    _b1.Visible = false;
                    _b1.Click += OnMsgBoxButtonClick;
                    frm.Controls.Add(_b1);

                    _b2 = new _msgBoxButtonControl();
                    _b2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _b2.Text = Localization.ResourceManager.Instance.GetString("CANCEL");
                    _b2.Visible = false;
                    _b2.Click += OnMsgBoxButtonClick;
                    frm.Controls.Add(_b2);

                    frm.ShowDialog();
                }

                // Only hour, minute and second of the original are carried over; its milliseconds
                // are not.
                if (_dr.Equals(DialogResult.OK)) {
                    Value = new DateTime(_calCtrl.SelectedDate.Year,
                        _calCtrl.SelectedDate.Month, _calCtrl.SelectedDate.Day,
                        Orig.Hour, Orig.Minute, Orig.Second);
                }

                // Clean-up order: the cached caption bitmap, then the calendar, then each button
                // after its handler is unhooked. All static fields are left null for the next
                // call.
                _destroyBufferGraphics();

                _calCtrl.Dispose();
                _calCtrl = null;
                
                _b1.Click -= OnMsgBoxButtonClick;
                _b1.Dispose();
                _b1 = null;
                
                _b2.Click -= OnMsgBoxButtonClick;
                _b2.Dispose();
                _b2 = null;

                return _dr;
            }

            #endregion

            #region EventHandlers

            /// <summary>
            /// Keeps the calendar control the size of the form; _updateCaption relies on that size
            /// to decide orientation.
            /// </summary>
            static private void OnSenseResize(object sender) {
                _calCtrl.Size = (sender as System.Windows.Forms.Form).Size;
            }

            /// <summary>
            /// Runs when the selection changes. It draws on the calendar's parent form directly and
            /// drops the cached strip, so _updateCaption rebuilds the caption with current text.
            /// </summary>
            static private void OnSelectedDateChanged(
                object Sender, DateTime Value) {
                using (Graphics g = (
                        (
                        ( Sender as Control ).Parent as Form
                        ).CreateGraphics()
                    )) {
                    _destroyBufferGraphics();
                    _updateCaption(g, Value);
                }
            }

            /// <summary>
            /// The clicked button's DialogResult becomes the dialog result, and closing the parent
            /// form returns control to Show.
            /// </summary>
            static private void OnMsgBoxButtonClick(object sender, EventArgs e) {
                _dr = (sender as _msgBoxButtonControl).DialogResult;
                ( ( sender as _msgBoxButtonControl).Parent as ITranslucentForm).Close();
            }

            /// <summary>
            /// A click in the caption strip changes the displayed month. Up to one and a half day
            /// widths from the strip's left edge goes back one month; from five and a half day
            /// widths onward goes forward one month; clicks between the two zones do nothing.
            /// Example: a day width of 60 padded to 61 gives zones ending at X + 91 and starting at
            /// X + 335. After a change, the cached strip is dropped and only the caption is
            /// repainted.
            /// </summary>
            static private void OnSenseMouseDown(
                object sender, int x, int y) {
                int dayWidth = (Resolution.ScreenIsVGA ? (int)SenseCalendarBox.Day_Width_VGA : (int)SenseCalendarBox.Day_Width_QVGA) + 1; //pad the width to ensure accurate calculation

                if (_captionRect.Contains(x, y)) {
                    if (x <= (_captionRect.X + (int)(dayWidth * 1.5))) {
                        _calCtrl.DisplayDate = _calCtrl.DisplayDate.AddMonths(-1);
                        _destroyBufferGraphics();
                        using (Graphics g = ( sender as System.Windows.Forms.Form).CreateGraphics())
                            _updateCaption(g, _calCtrl.DisplayDate);
                    } else if (x >= (_captionRect.X + (int)(dayWidth * 5.5))) {
                        _calCtrl.DisplayDate = _calCtrl.DisplayDate.AddMonths(1);
                        _destroyBufferGraphics();
                        using (Graphics g = ( sender as System.Windows.Forms.Form).CreateGraphics())
                            _updateCaption(g, _calCtrl.DisplayDate);
                    }
                }
            }

            /// <summary>
            /// Full render. The calendar frame is drawn with a content height of the calendar plus
            /// one button row plus top and bottom margins. The caption and day rectangles are
            /// stored for later handlers. Arrows, weekday names and the month caption are painted,
            /// and then the calendar and both buttons are placed and shown.
            /// </summary>
            static void OnRender(Graphics g) {
                Rectangle captionRect = Rectangle.Empty,
                          dayRect = Rectangle.Empty,
                          _contentRect = Rectangle.Empty;

                Point _button1Point = Point.Empty,
                      _button2Point = Point.Empty;

                SenseDialogs._drawCalendarBox(g, _calCtrl.Height + (Resolution.ScreenIsVGA ? (int)SenseMessageBox.Button_Height_VGA : (int)SenseMessageBox.Button_Height_QVGA) + (Resolution.TBMargin * 2), ref captionRect, ref dayRect, ref _contentRect, ref _button1Point, ref _button2Point);

                _captionRect = captionRect;
                _dayRect = dayRect;

                SenseDialogs._drawMonthArrows(g, _captionRect, _dayRect);

                // Weekday names start from the first of the selected month, but the row depends
                // only on the culture's first day of the week.
                SenseDialogs._drawDayText(g, _dayRect, new DateTime(_calCtrl.SelectedDate.Year, _calCtrl.SelectedDate.Month, 1));

                // The caption shows the displayed month, which can differ from the selected month
                // after the arrows are used.
                SenseAPIs.SenseFont.MessageBox.Draw.CaptionText(g, _calCtrl.DisplayDate.ToString("MMMM yyyy"), _captionRect);

                _calCtrl.Location = new Point(_contentRect.Left, _contentRect.Top);
                _calCtrl.Visible = true;

                _b1.Location = _button1Point;
                _b1.Visible = true;

                _b2.Location = _button2Point;
                _b2.Visible = true;
            }
            #endregion

        }
        #endregion
        #region _senseMessageBox
        /// <summary>
        /// General message box with a caption, a centered wrapped message, and one or two buttons
        /// chosen by SenseMessageBoxButtons. Message, caption and button choice are kept in static
        /// fields so OnRender can size the frame to the text.
        /// </summary>
        sealed internal class _senseMessageBox {
            #region _properties
            /// <summary>
            /// Starts as None and is reset at each Show; only a button click sets it to anything
            /// else.
            /// </summary>
            static DialogResult _dr = DialogResult.None;
            static string _message;
            static string _caption;
            static SenseMessageBoxButtons _buttons;
            static _msgBoxButtonControl _b1;
            static _msgBoxButtonControl _b2;
            #endregion

            #region API
            internal static DialogResult Show(
                string Message,
                string Caption,
                SenseMessageBoxButtons Buttons) {
                // The cursor is set back to the default before the dialog appears.
                System.Windows.Forms.Cursor.Current =
                    System.Windows.Forms.Cursors.Default;

                _dr = DialogResult.None;
                
                _message = Message;
                _caption = Caption;
                _buttons = Buttons;

                using (ITranslucentForm frm = new ITranslucentForm()) {
                    //
                    // frm
                    //
                    frm.SuspendLayout();
                    frm.AutoScaleMode =
                        System.Windows.Forms.AutoScaleMode.Inherit;
                    frm.ClientSize = new System.Drawing.Size(240, 320);
                    frm.ControlBox = false;
                    frm.FormBorderStyle =
                        System.Windows.Forms.FormBorderStyle.None;
                    frm.Location = new System.Drawing.Point(0, 0);
                    frm.MinimizeBox = false;
                    frm.Name = "SenseMessageBox";
                    frm.WindowState = System.Windows.Forms.FormWindowState
                        .Maximized;
                    frm.ResumeLayout(false);
                    frm.OnRender += OnRender;

                    // OK alone gives one button; any other value gives two. YesNo maps to Yes/No,
                    // RetryCancel to Retry/Cancel, and every other value to OK/Cancel.
                    SenseMessageBoxButtons b = _buttons;

                    if (b.Equals(SenseMessageBoxButtons.OK)) {
                        _b1 = new _msgBoxButtonControl();
                        _b1.DialogResult = System.Windows.Forms.DialogResult.OK;
                        _b1.Text = Localization.ResourceManager.Instance.GetString("OK");
                        _b1.Visible = false;
                        _b1.Click += OnMsgBoxButtonClick;
                        frm.Controls.Add(_b1);
                    } else {
                        _b1 = new _msgBoxButtonControl();
                        _b1.DialogResult = _buttons.Equals(SenseMessageBoxButtons.YesNo)
                            ? System.Windows.Forms.DialogResult.Yes
                            : _buttons.Equals(SenseMessageBoxButtons.RetryCancel)
                                ? System.Windows.Forms.DialogResult.Retry
                                : System.Windows.Forms.DialogResult.OK;
                        _b1.Text = _buttons.Equals(SenseMessageBoxButtons.YesNo)
                            ? Localization.ResourceManager.Instance.GetString("YES")
                            : _buttons.Equals(SenseMessageBoxButtons.RetryCancel)
                                ? Localization.ResourceManager.Instance.GetString("RETRY")
                                : Localization.ResourceManager.Instance.GetString("OK");
                        _b1.Visible = false;
                        _b1.Click += OnMsgBoxButtonClick;
                        frm.Controls.Add(_b1);

                        _b2 = new _msgBoxButtonControl();
                        _b2.DialogResult = _buttons.Equals(SenseMessageBoxButtons.YesNo)
                            ? System.Windows.Forms.DialogResult.No
                            : System.Windows.Forms.DialogResult.Cancel;
                        _b2.Text = _buttons.Equals(SenseMessageBoxButtons.YesNo)
                            ? Localization.ResourceManager.Instance.GetString("NO")
                            : Localization.ResourceManager.Instance.GetString("CANCEL");
                        _b2.Visible = false;
                        _b2.Click += OnMsgBoxButtonClick;
                        frm.Controls.Add(_b2);
                    }
                    frm.ShowDialog();
                }
                // _b2 exists only in the two-button case, so it is null-checked; _b1 always exists
                // here.
                _b1.Click -= OnMsgBoxButtonClick;
                _b1.Dispose();
                _b1 = null;
                if (_b2 != null) {
                    _b2.Click -= OnMsgBoxButtonClick;
                    _b2.Dispose();
                    _b2 = null;
                }
                return _dr;
            }
            #endregion

            #region EventHandlers
            /// <summary>
            /// Stores the clicked button's result and closes the form, which ends ShowDialog in
            /// Show.
            /// </summary>
            static void OnMsgBoxButtonClick(object sender, EventArgs e) {
                _dr = (sender as _msgBoxButtonControl).DialogResult;
                ((sender as _msgBoxButtonControl).Parent as ITranslucentForm).Close();
            }

            /// <summary>
            /// Sizes the frame to the message. The message is measured as one line in the default
            /// font, wrapped rows are estimated against the content width for the screen size, and
            /// _drawMessageBox is asked for a content band of rows + 2 line heights.
            /// </summary>
            static void OnRender(Graphics g) {
                //draw the message box according to message length
                using (System.Drawing.Font fontDefault = 
                    SenseAPIs.SenseFont.Control.DefaultFont) {
                    SizeF size = g.MeasureString(_message, fontDefault);

                    Rectangle _captionRect = Rectangle.Empty,
                              _messageRect = Rectangle.Empty;

                    // For OK the second point is (-1, -1), a non-empty value that makes
                    // _drawMessageBox return one centered button position.
                    Point _button1Point = Point.Empty,
                          _button2Point = _buttons.Equals(SenseMessageBoxButtons.OK)
                              ? new Point(-1, -1)
                              : Point.Empty;

                    // Example: a 500-pixel line with a 200-pixel content width gives ceil(501/200)
                    // = 3 rows, so the content band is 5 line heights; the two extra lines pad
                    // around the text.
                    int rows = (int)Math.Ceiling(
                        ((double)size.Width + 1) /
                        (Resolution.ScreenIsVGA ? (int)SenseMessageBox.Content_Width_VGA : (int)SenseMessageBox.Content_Width_QVGA));
                    
                    SenseDialogs._drawMessageBox(g, (int)(((rows + 2) * size.Height)), ref _captionRect, ref _messageRect, ref _button1Point, ref _button2Point);

                    SenseAPIs.SenseFont.MessageBox.Draw.
                        CaptionText(g, _caption, _captionRect);

                    // LabelText centers and wraps the message in the rectangle returned by the
                    // layout.
                    SenseAPIs.SenseFont.Control.Draw.
                        LabelText(g, _message, _messageRect,
                        HorizontalAlignment.Center, true);

                    // In the OK case _b2 is null and is left untouched.
                    SenseMessageBoxButtons b = _buttons;

                    if (b.Equals(SenseMessageBoxButtons.OK)) {
                        _b1.Location = _button1Point;
                        _b1.Visible = true;
                    } else {
                        _b1.Location = _button1Point;
                        _b1.Visible = true;

                        _b2.Location = _button2Point;
                        _b2.Visible = true;
                    }
                }
            }

            #endregion
        }
        #endregion

        #region _senseNumericBox
        /// <summary>
        /// Integer picker dialog: a numeric control above OK and Cancel buttons in a message-box
        /// frame, with the caption in the header.
        /// </summary>
        sealed internal class _senseNumericBox {
            #region _properties
            static DialogResult _dr = DialogResult.None;
            static SenseNumericFSControl _numCtrl;
            static _msgBoxButtonControl _b1;
            static _msgBoxButtonControl _b2;
            static string _caption;
            #endregion

            #region API
            /// <summary>
            /// Uses the default range of 0 to 99.
            /// </summary>
            internal static DialogResult Show(
                string Caption,
                ref int Value) {
                return Show(Caption, 0, 99, ref Value);
            }
            /// <summary>
            /// Value seeds the control and receives the control's value only when OK is pressed.
            /// Min and Max are passed to the control unchanged. The control is first centered on
            /// the screen, and OnRender then moves it to the center of the content band.
            /// </summary>
            internal static DialogResult Show(
                string Caption,
                int Min,
                int Max,
                ref int Value) {

                _dr = DialogResult.None;
                _caption = Caption;
                _numCtrl = new SenseNumericFSControl();

                using (ITranslucentForm frm = new ITranslucentForm()) {
                    //
                    // frm
                    //
                    frm.SuspendLayout();
                    frm.AutoScaleMode =
                        System.Windows.Forms.AutoScaleMode.Inherit;
                    frm.ClientSize = new System.Drawing.Size(240, 320);
                    frm.ControlBox = false;
                    frm.FormBorderStyle =
                        System.Windows.Forms.FormBorderStyle.None;
                    frm.Location = new System.Drawing.Point(0, 0);
                    frm.MinimizeBox = false;
                    frm.Name = "SenseMessageBox";
                    frm.WindowState = System.Windows.Forms.FormWindowState
                        .Maximized;
                    frm.ResumeLayout(false);
                    frm.OnRender += OnRender;

                    //Setup Numerice Control
                    _numCtrl.Minimum = Min;
                    _numCtrl.Maximum = Max;
                    _numCtrl.Value = Value;
                    _numCtrl.Visible = false;
                    _numCtrl.Location = new Point(
                        Screen.PrimaryScreen.Bounds.Width / 2
                            - _numCtrl.Width / 2,
                        Screen.PrimaryScreen.Bounds.Height / 2
                            - _numCtrl.Height / 2);
                    frm.Controls.Add(_numCtrl);


                    ////Setup the buttons
                    _b1 = new _msgBoxButtonControl();
                    _b1.DialogResult = System.Windows.Forms.DialogResult.OK;
                    _b1.Text = Localization.ResourceManager.Instance.GetString("OK");
                    _b1.Visible = false;
                    _b1.Click += OnMsgBoxButtonClick;
                    frm.Controls.Add(_b1);

                    _b2 = new _msgBoxButtonControl();
                    _b2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _b2.Text = Localization.ResourceManager.Instance.GetString("CANCEL");
                    _b2.Visible = false;
                    _b2.Click += OnMsgBoxButtonClick;
                    frm.Controls.Add(_b2);

                    frm.ShowDialog();
                }
                // Any other result, including None when the form closes without a button, leaves
                // Value unchanged.
                if (_dr.Equals(DialogResult.OK)) {
                    Value = _numCtrl.Value;
                }

                _numCtrl.Dispose();
                _numCtrl = null;

                _b1.Click -= OnMsgBoxButtonClick;
                _b1.Dispose();
                _b1 = null;

                _b2.Click -= OnMsgBoxButtonClick;
                _b2.Dispose();
                _b2 = null;

                return _dr;
            }
            #endregion

            #region EventHandlers
            private static void OnMsgBoxButtonClick(object sender, EventArgs e) {
                _dr = (sender as _msgBoxButtonControl).DialogResult;
                ( ( sender as _msgBoxButtonControl).Parent as 
                    ITranslucentForm).Close();
            }

            /// <summary>
            /// The content band is the numeric control's height plus top and bottom margins, and
            /// the control is centered in it. Both button points start as Point.Empty, so the
            /// layout fills in two button positions.
            /// </summary>
            private static void OnRender(Graphics g) {
                Rectangle _captionRect = Rectangle.Empty,
                          _msgRect = Rectangle.Empty;
                Point _pntButton1 = Point.Empty,
                      _pntButton2 = Point.Empty;

                SenseDialogs._drawMessageBox(g, 
                    _numCtrl.Height + Resolution.TBMargin * 2,
                    ref _captionRect, ref _msgRect, ref _pntButton1,
                    ref _pntButton2);

                SenseAPIs.SenseFont.MessageBox.Draw.
                    CaptionText(g, _caption, _captionRect);

                _numCtrl.Location = new Point(_msgRect.Left + 
                    (_msgRect.Width / 2 - _numCtrl.Width / 2),
                    _msgRect.Top + (_msgRect.Height / 2 - _numCtrl.Height / 2));
                _numCtrl.Visible = true;

                _b1.Location = _pntButton1;
                _b1.Visible = true;

                _b2.Location = _pntButton2;
                _b2.Visible = true;
            }
            #endregion
        }
        #endregion

        #region _senseTimeBox
        /// <summary>
        /// Time picker dialog: a time control in a message-box frame whose caption shows the
        /// selected time and updates as the user changes it. Like the calendar dialog, it keeps its
        /// state, including the cached caption bitmap, in static fields shared by Show and the
        /// handlers.
        /// </summary>
        sealed internal class _senseTimeBox {
            #region _properties
            static Bitmap _bitmap;
            static Graphics _graphics;

            static DialogResult _dr = DialogResult.None;

            static _timeControl _timeCtrl;
            static _msgBoxButtonControl _b1;
            static _msgBoxButtonControl _b2;
            /// <summary>
            /// Filled by OnRender through the ref argument to _drawMessageBox and read later by
            /// _updateCaption.
            /// </summary>
            static Rectangle _captionRect;

            static private void _createBufferGraphics(Rectangle r) {
                _bitmap = new Bitmap(r.Width, r.Height);
                _graphics = Graphics.FromImage(_bitmap);
            }

            static private void _destroyBufferGraphics() {
                if (_graphics != null) {
                    _graphics.Dispose();
                    _graphics = null;
                }
                if (_bitmap != null) {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }

            /// <summary>
            /// Repaints only the caption strip, showing t in 12- or 24-hour form as t.Is24HrFormat
            /// chooses. The strip is _captionRect shrunk by half the shadow at the top and at the
            /// bottom. The bitmap is rebuilt only when it is null, so callers destroy it first when
            /// the text changes.
            /// </summary>
            static private void _updateCaption(Graphics g, Time t) {
                int _bufferDim = Resolution.ScreenIsVGA ? (int)SenseMessageBox.Shadow_VGA : (int)SenseMessageBox.Shadow_QVGA,
                    _top = _bufferDim / 2;

                Rectangle r = _captionRect;
                r.Inflate(0, -_top);

                if (_bitmap == null) {
                    _createBufferGraphics(r);
                    // The top frame image is redrawn behind the text so that the new caption
                    // replaces the old one instead of overlapping it.
                    using (Image img = SenseAPIs.SenseImage.GetImageFromResource("msgbox_top")) {
                        // The message box layout sets the caption in by the side margin as well.
                        _graphics.DrawImage(img, -(_bufferDim + Resolution.LRMargin), -(_bufferDim + _top), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    }

                    SenseAPIs.SenseFont.MessageBox.Draw.CaptionText(
                        _graphics,
                        t.Is24HrFormat
                            ? t.To24HrFormatString()
                            : t.To12HrFormatString(),
                        new Rectangle(0, 0, r.Width, r.Height));
                }

                g.DrawImage(_bitmap, r.X, r.Y);
            }

            #endregion
            #region API
            /// <summary>
            /// Value seeds the time control through its constructor and receives SelectedTime only
            /// when Set is pressed. The control is added hidden and centered on the screen;
            /// OnRender repositions and shows it.
            /// </summary>
            internal static DialogResult Show(ref Time Value) {

                _dr = DialogResult.None;

                _timeCtrl = new _timeControl(Value);

                using (ITranslucentForm frm = new ITranslucentForm()) {
                    frm.SuspendLayout();
                    frm.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                    frm.ClientSize = new System.Drawing.Size(240, 320);
                    frm.ControlBox = false;
                    frm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    frm.Location = new System.Drawing.Point(0, 0);
                    frm.MinimizeBox = false;
                    frm.Name = "SenseMessageBox";
                    frm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    frm.ResumeLayout(false);
                    frm.OnRender += OnRender;

                    //Setup Time Control
                    _timeCtrl.Visible = false;
                    // Subscribed before the form is shown, so the caption follows the first change
                    // the user makes.
                    _timeCtrl.OnSelectedTimeChanged += OnSelectedTimeChanged;
                    _timeCtrl.Location = new Point(
                        Screen.PrimaryScreen.Bounds.Width / 2 - _timeCtrl.Width / 2,
                        Screen.PrimaryScreen.Bounds.Height / 2 - _timeCtrl.Height / 2);
                    frm.Controls.Add(_timeCtrl);

                    ////Setup the buttons
                    _b1 = new _msgBoxButtonControl();
                    _b1.DialogResult = System.Windows.Forms.DialogResult.OK;
                    _b1.Text = Localization.ResourceManager.Instance.GetString("SET");
                    _b1.Visible = false;
                    _b1.Click += OnMsgBoxButtonClick;
                    frm.Controls.Add(_b1);

                    _b2 = new _msgBoxButtonControl();
                    _b2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _b2.Text = Localization.ResourceManager.Instance.GetString("CANCEL");
                    _b2.Visible = false;
                    _b2.Click += OnMsgBoxButtonClick;
                    frm.Controls.Add(_b2);

                    frm.ShowDialog();
                }

                if (_dr.Equals(DialogResult.OK)) {
                    Value = _timeCtrl.SelectedTime;
                }

                // Clean-up mirrors the calendar dialog: the cached caption, then the time control,
                // then each button after its click handler is removed.
                _destroyBufferGraphics();

                _timeCtrl.Dispose();
                _timeCtrl = null;

                _b1.Click -= OnMsgBoxButtonClick;
                _b1.Dispose();
                _b1 = null;

                _b2.Click -= OnMsgBoxButtonClick;
                _b2.Dispose();
                _b2 = null;

                return _dr;
            }
            #endregion

            #region EventHandlers
            /// <summary>
            /// Same pattern as the calendar dialog: draw on the parent form, drop the cached strip,
            /// and rebuild it with the new time.
            /// </summary>
            static private void OnSelectedTimeChanged(
                object Sender, Time Value) {
                using (Graphics g = (((Sender as Control).Parent as Form).CreateGraphics())) {
                    _destroyBufferGraphics();
                    _updateCaption(g, Value);
                }
            }

            private static void OnMsgBoxButtonClick(object sender, EventArgs e) {
                _dr = (sender as _msgBoxButtonControl).DialogResult;
                ((sender as _msgBoxButtonControl).Parent as ITranslucentForm).Close();
            }

            /// <summary>
            /// Passes the static _captionRect by ref so the layout computed here is kept for
            /// _updateCaption. The caption shows the control's selected time in that time's own
            /// format.
            /// </summary>
            private static void OnRender(Graphics g) {
                Rectangle _timeRect = Rectangle.Empty;
                Point _pntButton1 = Point.Empty,
                      _pntButton2 = Point.Empty;

                SenseDialogs._drawMessageBox(g,
                    _timeCtrl.Height + Resolution.TBMargin * 2,
                    ref _captionRect, ref _timeRect, ref _pntButton1,
                    ref _pntButton2);

                SenseAPIs.SenseFont.MessageBox.Draw.
                    CaptionText(g, _timeCtrl.SelectedTime.Is24HrFormat
                            ? _timeCtrl.SelectedTime.To24HrFormatString()
                            : _timeCtrl.SelectedTime.To12HrFormatString(),
                        _captionRect);

                // Centers the time control in the content band; the integer halves can leave it
                // one pixel off center.
                _timeCtrl.Location = new Point(_timeRect.Left +
                    (_timeRect.Width / 2 - _timeCtrl.Width / 2),
                    _timeRect.Top + (_timeRect.Height / 2 - _timeCtrl.Height / 2));
                _timeCtrl.Visible = true;

                _b1.Location = _pntButton1;
                _b1.Visible = true;

                _b2.Location = _pntButton2;
                _b2.Visible = true;
            }
            #endregion
        }
        #endregion
    }
}
