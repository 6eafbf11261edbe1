using System;
using System.Globalization;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// Represents an instance of time.
    /// </summary>
    public class Time
    {
        #region public enums
        /// <summary>
        /// Specifies whether a time instance is AM/PM.
        /// </summary>
        public enum TimeOfDay
        {
            /// <summary>
            /// Represents the AM specifier.
            /// </summary>
            AM,
            /// <summary>
            /// Represents the PM specifier.
            /// </summary>
            PM
        };
        #endregion

        #region Private variables
        /// <summary>
        /// Stores instance's hour.
        /// </summary>
        private Int32 _hr;
        /// <summary>
        /// Stores instance's minute.
        /// </summary>
        private Int32 _min;
        /// <summary>
        /// Stores instance's AM/PM designation.
        /// </summary>
        private TimeOfDay _tod;
        /// <summary>
        /// Stores a value indicating whether or not time is 24 hr format.
        /// </summary>
        private bool _is24;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets instance's hour.
        /// </summary>
        public Int32 Hour { get { return _hr; } }
        /// <summary>
        /// Gets instance's minute.
        /// </summary>
        public Int32 Minute { get { return _min; } }
        /// <summary>
        /// Gets instance's AM/PM designation.
        /// </summary>
        public TimeOfDay AmPm { get { return _tod; } }
        /// <summary>
        /// Gets string representation of instance's AM/PM designation.
        /// </summary>
        public string AmPmString { get { return _tod.Equals(TimeOfDay.AM) ? DateTimeFormatInfo.CurrentInfo.AMDesignator : DateTimeFormatInfo.CurrentInfo.PMDesignator; } }
        /// <summary>
        /// Gets a value indicating whether or not time is 24 hr format.
        /// </summary>
        public Boolean Is24HrFormat { get { return _is24; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the BribeRia.SenseSDK.Time class.
        /// </summary>
        /// <param name="Hour">Instance's hour.</param>
        /// <param name="Minute">Instance's minute.</param>
        public Time(Int32 Hour, Int32 Minute)
        {
            this._TestLicense();
            _hr = Hour;
            _min = Minute;
            // The 24-hour form derives AM/PM from the hour: 0 to 11 is AM, 12 and above is PM.
            _tod = (Hour < 12) ? TimeOfDay.AM : TimeOfDay.PM;
            _is24 = true;
        }
        /// <summary>
        /// Initializes a new instance of the BribeRia.SenseSDK.Time class.
        /// </summary>
        /// <param name="Hour">Instance's hour.</param>
        /// <param name="Minute">Instance's minute.</param>
        /// <param name="AmPm">Constant that states whether time is AM or PM.</param>
        public Time(Int32 Hour, Int32 Minute, TimeOfDay AmPm)
        {
            this._TestLicense();
            _hr = Hour;
            _min = Minute;
            _tod = AmPm;
            // The hour is taken as given and expected in 1..12; AmPm is not checked against it.
            _is24 = false;
        }
        /// <summary>
        /// Initializes a new instance of the BribeRia.SenseSDK.Time class.
        /// </summary>
        /// <param name="Datetime">A System.DateTime instance.</param>
        public Time(DateTime Datetime)
        {
            this._TestLicense();
            String format = DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
            _hr = Datetime.Hour;
            // A culture short-time pattern starting with "h" means 12-hour display. Hour 0 becomes
            // 12 and 13..23 drop by 12, so 00:30 becomes 12:30 and 15:05 becomes 3:05.
            if (format.StartsWith("h"))
            {
                if (_hr.Equals(0)) { _hr = 12; }
                if (_hr > 12) { _hr -= 12; }
                _is24 = false;
            }
            else
            {
                _is24 = true;
            }
            _min = Datetime.Minute;
            // In 12-hour form the designator comes from formatting "tt" and is compared with the
            // culture's AM designator as it is. Anything else counts as PM.
            _tod = (_is24) ? ((_hr < 12) ? TimeOfDay.AM : TimeOfDay.PM) : (Datetime.ToString("tt").Equals(DateTimeFormatInfo.CurrentInfo.AMDesignator)) ? TimeOfDay.AM : TimeOfDay.PM;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Converts instance to a 12 hour format Time instance.
        /// </summary>
        public void ConvertTo12HrFormat()
        {
            if (_is24)
            {
                if (_hr.Equals(0)) { _hr = 12; }
                if (_hr > 12) { _hr -= 12; }
                _is24 = false;
            }
        }
        /// <summary>
        /// Converts instance to a 24 hour format Time instance.
        /// </summary>
        public void ConvertTo24HrFormat()
        {
            if (!_is24)
            {
                // 12 AM becomes 0, 1..11 PM gain 12, and 12 PM stays 12. For example, 3 PM becomes
                // 15.
                if (_hr.Equals(12) && _tod.Equals(TimeOfDay.AM)) { _hr = 0; }
                if (!_hr.Equals(12) && _tod.Equals(TimeOfDay.PM)) { _hr += 12; }
                _is24 = true;
            }
        }
        /// <summary>
        /// Requests a string representation of the instance in a 12 hour format.
        /// </summary>
        /// <returns>String representation of instance in a 12 hour format.</returns>
        public string To12HrFormatString()
        {
            Int32 hr = _hr;
            if (!_is24)
            {
                if (hr.Equals(12) && this._tod.Equals(TimeOfDay.AM)) { hr = 0; }
                if (!hr.Equals(12) && this._tod.Equals(TimeOfDay.PM)) { hr += 12; }
            }
            // Only the time parts of this date are used. DateTime throws if hr is outside 0..23 or
            // _min is outside 0..59.
            DateTime dt = new DateTime(2000, 1, 1, hr, _min, 0);
            // hh pads to two digits, so 3:05 PM gives "03:05 PM" with the culture's designator.
            return dt.ToString("hh:mm tt");
        }
        /// <summary>
        /// Requests a string representation of the instance in a 24 hour format.
        /// </summary>
        /// <returns>String representation of instance in a 24 hour format.</returns>
        public string To24HrFormatString()
        {
            Int32 hr = _hr;
            if (!_is24)
            {
                if (hr.Equals(12) && this._tod.Equals(TimeOfDay.AM)) { hr = 0; }
                if (!hr.Equals(12) && this._tod.Equals(TimeOfDay.PM)) { hr += 12; }
            }
            DateTime dt = new DateTime(2000, 1, 1, hr, _min, 0);
            return dt.ToString("HH:mm");
        }
        /// <summary>
        /// Provides a string representation of AM/PM enumeration value.
        /// </summary>
        /// <param name="AmPm">A TimeOfDay enumeration value.</param>
        /// <returns>String representation.</returns>
        public string AmPmToString(TimeOfDay AmPm)
        {
            return (AmPm.Equals(TimeOfDay.AM)) ? DateTimeFormatInfo.CurrentInfo.AMDesignator : DateTimeFormatInfo.CurrentInfo.PMDesignator;
        }
        #endregion

    }
}
