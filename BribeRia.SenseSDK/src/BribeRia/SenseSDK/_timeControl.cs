/*
 * Builds a time picker from side-by-side scroll wheels: hours and minutes, plus an AM/PM wheel
 * when the starting time is in 12-hour format. The constructor takes a time and caches its hour,
 * minute and AM/PM. It then calls _initControl, which sizes the control, creates the wheels and
 * scrolls them to the cached values. Reading SelectedTime turns wheel positions back into a time.
 * A mouse-up on any wheel compares that result with the last known time and raises
 * OnSelectedTimeChanged when they differ. Hour and minute labels are painted in a strip above the
 * wheels.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace BribeRia.SenseSDK
{
    internal class _timeControl : Control
    {
        /// <summary>
        /// Raised only on mouse-up of a wheel, and only when the wheel position differs from the
        /// time last assigned or last reported.
        /// </summary>
        public delegate void SelectedTimeChangedEventHandler(object Sender, Time Value);
        public event SelectedTimeChangedEventHandler OnSelectedTimeChanged;

        /// <summary>
        /// Height of the label strip; the wheels are placed at this y offset.
        /// </summary>
        private int _scrollTop;
        private int _scrollWidth;
        private int _scrollHeight;

        private _scrollControl _scHour;
        private _scrollControl _scMinute;
        /// <summary>
        /// Stays null for 24-hour wheels; the SelectedTime setter uses that to pick which format to
        /// convert to.
        /// </summary>
        private _scrollControl _scAmPm;

        /// <summary>
        /// Last time assigned or reported; its format decides how wheel indexes map to hours.
        /// </summary>
        private Time _selectedTime;

        /// <summary>
        /// Cached hour, minute and AM/PM that _setScrollValues reads; reading SelectedTime
        /// overwrites them.
        /// </summary>
        private int _hr;
        private int _min;
        private Time.TimeOfDay _ampm;

        /// <summary>
        /// Hour range for the current format: 0..23 or 1..12.
        /// </summary>
        private int _hrMin;
        private int _hrMax;

        public _timeControl()
        {
            #region requireDLL
            // Module initialization runs before any wheel or drawing code.
            ModuleInitialization.Initializer.Initialize();
            #endregion

            // The default starting time is the current local time.
            _selectedTime = new Time(System.DateTime.Now);
            _ampm = _selectedTime.AmPm;
            _hr = _selectedTime.Hour;
            _min = _selectedTime.Minute;
            _initControl();
        }
        public _timeControl(Time Value)
        {
            #region requireDLL
            ModuleInitialization.Initializer.Initialize();
            #endregion

            _selectedTime = Value;
            _ampm = _selectedTime.AmPm;
            _hr = _selectedTime.Hour;
            _min = _selectedTime.Minute;
            _initControl();
        }
        ~_timeControl()
        {
            _scHour.Clear();
            try
            {
                _scHour.Dispose();
            }
            catch
            {
                ;
            }
            _scMinute.Clear();
            try
            {
                _scMinute.Dispose();
            }
            catch
            {
                ;
            }
            // Checks the format so _scAmPm, created only for 12-hour wheels, is not touched
            // otherwise. Each Dispose is wrapped so one failure does not stop the rest.
            if (!_selectedTime.Is24HrFormat)
            {
                _scAmPm.Clear();
                try
                {
                    _scAmPm.Dispose();
                }
                catch { ; }
            }
        }

        private void _initControl()
        {
            this.SuspendLayout();

            // The label strip is 30 high on VGA and 15 otherwise; wheel sizes come from the scroll
            // image sizes for the screen class.
            _scrollTop = DrawingCE.Resolution.ScreenIsVGA ? 30 : 15;
            _scrollWidth = DrawingCE.Resolution.ScreenIsVGA ? (int)DrawingCE.SenseControls.Scroll_Image_Width_VGA : (int)DrawingCE.SenseControls.Scroll_Image_Width_QVGA;
            _scrollHeight = DrawingCE.Resolution.ScreenIsVGA ? (int)DrawingCE.SenseControls.Scroll_Image_Height_VGA : (int)DrawingCE.SenseControls.Scroll_Image_Height_QVGA;

            if (_selectedTime.Is24HrFormat)
            {
                _hrMin = 0;
                _hrMax = 23;

                // Two wheels wide for 24-hour, three for 12-hour; the height adds the label strip
                // to one wheel.
                this.Size = new Size(_scrollWidth * 2, _scrollHeight + _scrollTop);
                _createHourScrollCtrl();
                _createMinuteScrollCtrl();
            }
            else
            {
                _hrMin = 1;
                _hrMax = 12;

                this.Size = new Size(_scrollWidth * 3, _scrollHeight + _scrollTop);
                _createHourScrollCtrl();
                _createMinuteScrollCtrl();
                _createAmPmScrollCtrl();
            }
            // The wheels must exist before their positions are set.
            _setScrollValues();

            this.ResumeLayout(false);
        }
        private void _createHourScrollCtrl()
        {
            _scHour = new _scrollControl();
            _scHour.Location = new Point(0, _scrollTop);
            _scHour.Size = new Size(_scrollWidth, _scrollHeight);
            _scHour.MouseUp += new MouseEventHandler(_scrollMouseUp);

            _scHour.BeginUpdate();
            // Adds one blank item before and after the range, so 12-hour wheels hold 14 items
            // (blank, 01..12, blank) and 24-hour ones hold 26 (blank, 00..23, blank).
            for (int i = _hrMin - 1; i <= _hrMax + 1; i++)
            {
                _scrollPanelItem item = new _scrollPanelItem();
                item.ShowLargerText = true;
                // Hours are two-digit, for example 7 shows as 07.
                item.Text = (i.Equals(_hrMin - 1) || i.Equals(_hrMax + 1)) ? "" : i.ToString("0#");
                _scHour.AddItem(item);
            }
            Controls.Add(_scHour);
            _scHour.Velocity = 0.9f;
            _scHour.Springback = 0.1f;
            _scHour.EndUpdate();
        }
        private void _createMinuteScrollCtrl()
        {
            _scMinute = new _scrollControl();
            _scMinute.Location = new Point(_scrollWidth, _scrollTop);
            _scMinute.Size = new Size(_scrollWidth, _scrollHeight);
            _scMinute.MouseUp += new MouseEventHandler(_scrollMouseUp);

            _scMinute.BeginUpdate();
            // The minute wheel holds 62 items: blank, 00..59, blank.
            for (int i = -1; i <= 60; i++)
            {
                _scrollPanelItem item = new _scrollPanelItem();
                item.ShowLargerText = true;
                item.Text = (i.Equals(-1) || i.Equals(60)) ? "" : i.ToString("0#");
                _scMinute.AddItem(item);
            }
            Controls.Add(_scMinute);
            _scMinute.Velocity = 0.9f;
            _scMinute.Springback = 0.1f;
            _scMinute.EndUpdate();
        }
        private void _createAmPmScrollCtrl()
        {
            _scAmPm = new _scrollControl();
            _scAmPm.Location = new Point(_scrollWidth * 2, _scrollTop);
            _scAmPm.Size = new Size(_scrollWidth, _scrollHeight);
            _scAmPm.MouseUp += new MouseEventHandler(_scrollMouseUp);

            _scAmPm.BeginUpdate();
            // Four items: blank, the culture's AM designator, its PM designator, blank; TopIndex 0
            // puts AM right after the top row and TopIndex 1 puts PM there.
            _scrollPanelItem item = new _scrollPanelItem();
            item.Text = "";
            _scAmPm.AddItem(item);
            _scrollPanelItem amItem = new _scrollPanelItem();
            amItem.Text = System.Globalization.DateTimeFormatInfo.CurrentInfo.AMDesignator;
            _scAmPm.AddItem(amItem);
            _scrollPanelItem pmItem = new _scrollPanelItem();
            pmItem.Text = System.Globalization.DateTimeFormatInfo.CurrentInfo.PMDesignator;
            _scAmPm.AddItem(pmItem);
            _scrollPanelItem emptyItem = new _scrollPanelItem();
            emptyItem.Text = "";
            _scAmPm.AddItem(emptyItem);
            Controls.Add(_scAmPm);
            _scAmPm.Velocity = 0.7f;
            _scAmPm.Springback = 0.1f;
            _scAmPm.EndUpdate();
        }

        private void _scrollMouseUp(object sender, MouseEventArgs e)
        {
            // Compares the time last assigned or reported with the time read from the wheels, so a
            // drag that ends on the same time raises no event. The reported time becomes the new
            // baseline, so scrolling back to an earlier time is reported too.
            if (!_selectedTime.To24HrFormatString().Equals(this.SelectedTime.To24HrFormatString()))
            {
                _selectedTime = this.SelectedTime;
                if (OnSelectedTimeChanged != null)
                {
                    OnSelectedTimeChanged(this,this.SelectedTime);
                }
            }
        }

        /// <summary>
        /// Each TopIndex points at the item just before the value, because every wheel starts with
        /// a blank row: hour 5 in 12-hour format gives TopIndex 4 (the row before 05), in 24-hour
        /// format TopIndex 5, and minute 30 gives TopIndex 30.
        /// </summary>
        private void _setScrollValues()
        {
            _scHour.TopIndex = _hr - (_selectedTime.Is24HrFormat ? 0 : 1);
            _scMinute.TopIndex = _min;
            if (!_selectedTime.Is24HrFormat)
            {
                _scAmPm.TopIndex = _ampm.Equals(Time.TimeOfDay.AM) ? 0 : 1;
            }
        }

        #region Properties
        public Time SelectedTime
        {
            get
            {
                // Inverse of _setScrollValues: in 12-hour format, hour TopIndex 6, minute TopIndex
                // 45 and AM/PM TopIndex 1 give 07:45 PM.
                _hr = _scHour.TopIndex + (_selectedTime.Is24HrFormat ? 0 : 1);
                _min = _scMinute.TopIndex;
                if (_selectedTime.Is24HrFormat)
                {
                    return new Time(_hr, _min);
                }
                else
                {
                    _ampm = _scAmPm.TopIndex.Equals(0) ? Time.TimeOfDay.AM : Time.TimeOfDay.PM;
                    return new Time(_hr, _min, _ampm);
                }
            }
            // Only wheel positions are updated. Wheels are not rebuilt, so a time in the other
            // format (12 vs 24-hour) is converted to the format of the wheels. Any exception is
            // swallowed.
            set
            {
                try
                {
                    _selectedTime = value;
                    if (_scAmPm == null) _selectedTime.ConvertTo24HrFormat();
                    else _selectedTime.ConvertTo12HrFormat();
                    _ampm = _selectedTime.AmPm;
                    _hr = _selectedTime.Hour;
                    _min = _selectedTime.Minute;
                    if (_selectedTime.Is24HrFormat)
                    {
                        _hrMin = 0;
                        _hrMax = 23;
                    }
                    else
                    {
                        _hrMin = 1;
                        _hrMax = 12;
                    }
                    _setScrollValues();
                }
                catch { ; }
            }
        }
        #endregion

        /// <summary>
        /// Fills white, then centers the localized HOUR and MINUTE labels in the strip above the
        /// first two wheels; the AM/PM wheel gets no label.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            DrawingCE.SenseAPIs.SenseFont.Control.Draw.LabelText(e.Graphics, Localization.ResourceManager.Instance.GetString("HOUR"), new Rectangle(0, 0, _scrollWidth, _scrollTop), HorizontalAlignment.Center, true);
            DrawingCE.SenseAPIs.SenseFont.Control.Draw.LabelText(e.Graphics, Localization.ResourceManager.Instance.GetString("MINUTE"), new Rectangle(_scrollWidth, 0, _scrollWidth, _scrollTop), HorizontalAlignment.Center, true);
        }
        /// <summary>
        /// Background erasing is skipped because OnPaint clears the whole area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { ; }
    }
}
