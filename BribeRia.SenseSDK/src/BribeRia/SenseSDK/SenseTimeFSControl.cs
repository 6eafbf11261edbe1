/*
 * Shows an hour, a minute and, in 12-hour format, an AM/PM mark that the user changes with a
 * stylus. OnMouseDown maps a press to a zone: the hour or minute column, with the upper half
 * counting up and the lower half counting down, or the AM/PM strip on the right. A tap steps once
 * on release, while a hold lets the timer step every 100 ms after a 1000 ms wait. OnValueChanged
 * is raised on release with a new Time built from the separate hour, minute and AM/PM fields. The
 * format of the Time held in _value sets the hour range and the control width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	public class SenseTimeFSControl : System.Windows.Forms.Control
	{
		#region Fields

		private int					_designerHosted;

		private bool				_enabled;

		private bool				_showHrDownPressed;
		private bool				_showHrUpPressed;
		private bool				_showMinDownPressed;
		private bool				_showMinUpPressed;
		/// <summary>
		/// Set when a press lands in the AM/PM strip; the mark toggles on a release inside the
		/// control.
		/// </summary>
		private bool				_ampmPressed;

		private	Timer				_timer;
		private bool				_timerTicked;

		/// <summary>
		/// Kept for its 12/24-hour format; the shown hour and minute live in _hr and _min, which
		/// Value reads back.
		/// </summary>
		private Time				_value;
		private Int32				_hr;
		private Int32				_min;
		private Time.TimeOfDay		_ampm;
		/// <summary>
		/// Hour wrap range: 0..23 in 24-hour format, 1..12 in 12-hour format.
		/// </summary>
		private Int32				_hrMin;
		private Int32				_hrMax;

		#endregion

		#region Constructors

		public SenseTimeFSControl()
		{
			_designerHosted			= -1;

			_enabled				= true;

			_timer					= new Timer();
			_timer.Tick				+= new EventHandler(OnTimerTick);
			_timer.Interval			= 1000;

			// Starts at the current time and in its format.
			_value					= new Time(System.DateTime.Now);

			_ampm					= _value.AmPm;
			_hr						= _value.Hour;
			_min					= _value.Minute;

			if (_value.Is24HrFormat)
			{
				_hrMin				= 0;
				_hrMax				= 23;
			}
			else
			{
				_hrMin				= 1;
				_hrMax				= 12;
			}
		}

		~SenseTimeFSControl()
		{
			if (_timer != null)
			{
				_timer.Enabled		= false;

				_timer.Tick			-= new EventHandler(OnTimerTick);

				_timer.Dispose();
				_timer				= null;
			}
		}

		#endregion

		#region Delegates

		public delegate void ValueChangedEventHandler(object Sender, Time Value);
		public event SenseTimeFSControl.ValueChangedEventHandler OnValueChanged;

		#endregion

		#region Private Methods

		private bool _isDesignerHosted()
		{
			if (_designerHosted.Equals(-1))
				_designerHosted				= SenseAPIs.IsDesignerHosted(this) ? 1 : 0;

			return _designerHosted.Equals(1);
		}

		private void _notifyValueChanged(Time value)
		{
			if (OnValueChanged != null)
				OnValueChanged(this, value);
		}

		#endregion

		#region Properties

		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				if (base.Enabled != value)
				{
					base.Enabled		= value;
					_enabled			= value;

					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The getter builds a new Time from the fields and adds the AM/PM mark only in 12-hour
		/// format.
		/// </summary>
		public Time Value
		{
			get
			{
				if (_value.Is24HrFormat)
					return new Time(_hr, _min);
				else
					return new Time(_hr, _min, _ampm);
			}
			set
			{
				// Any exception raised here is caught and dropped, so setting Value doesn't pass
				// it to the caller.
				try
				{
					_value				= value;

					_ampm				= _value.AmPm;
					_hr					= _value.Hour;
					_min				= _value.Minute;

					// The hour limits and width depend on the format, so the control is sized
					// again for the new format.
					if (_value.Is24HrFormat)
					{
						_hrMin			= 0;
						_hrMax			= 23;
					}
					else
					{
						_hrMin			= 1;
						_hrMax			= 12;
					}

					this.OnResize(EventArgs.Empty);
					this.Invalidate();
				}
				catch
				{
				}
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Steps whichever zone is held. Hours wrap within _hrMin.._hrMax, so in 12-hour format 12
		/// up gives 1, and minutes wrap from 59 to 0. AM/PM doesn't change when the hour wraps.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			_timerTicked				= true;
			_timer.Interval				= 100;

			if (_showHrDownPressed)
			{
				_hr--;
				if (_hr < _hrMin)
					_hr					= _hrMax;
			}
			if (_showHrUpPressed)
			{
				_hr++;
				if (_hr > _hrMax)
					_hr					= _hrMin;
			}
			if (_showMinDownPressed)
			{
				_min--;
				if (_min < 0)
					_min				= 59;
			}
			if (_showMinUpPressed)
			{
				_min++;
				if (_min > 59)
					_min				= 0;
			}

			this.Invalidate();
		}
		#endregion

		#region Overrides

		protected override void OnResize(EventArgs e)
		{
			if (this.Parent != null)
			{
				if (_isDesignerHosted())
				{
					const Int32 IMAGEHEIGHT	= 84;
					// The image is 38 narrower in 24-hour format: 181 instead of 219.
					Int32 IMAGEWIDTH		= 219 - (_value.Is24HrFormat ? 38 : 0);

					this.ClientSize			= new Size(IMAGEWIDTH, IMAGEHEIGHT);
				}
				else
				{
					Int32 IMAGEHEIGHT		= Resolution.ScreenIsVGA ? (int)SenseControls.TimeFS_Image_Height_VGA : (int)SenseControls.TimeFS_Image_Height_QVGA;
					// The 24-hour cut is 76 on VGA and 38 on QVGA, matching the hit zones, whose
					// VGA values are twice the QVGA ones.
					Int32 IMAGEWIDTH		= (Resolution.ScreenIsVGA ? (int)SenseControls.TimeFS_Image_Width_VGA : (int)SenseControls.TimeFS_Image_Width_QVGA) - (_value.Is24HrFormat ? (Resolution.ScreenIsVGA ? 76 : 38) : 0);

					this.ClientSize			= new Size(IMAGEWIDTH, IMAGEHEIGHT);
				}

				this.Invalidate();
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.Parent != null)
			{
				using (Bitmap bitmap = new Bitmap(this.Width, this.Height))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(this.Parent.BackColor);

						if (_isDesignerHosted())
							SenseAPIs.SenseImage.FSControl.Draw.Designer.TimeImage(g, this.ClientRectangle, this.Enabled, _value.Is24HrFormat, _ampm);
						else
							SenseAPIs.SenseImage.FSControl.Draw.TimeImage(g, this.ClientRectangle, _enabled, _showHrDownPressed, _showHrUpPressed, _showMinDownPressed, _showMinUpPressed, _value.Is24HrFormat, _ampm);

						// Hour and minute are padded to two digits, so 9 and 5 are shown as 09 and
						// 05.
						SenseAPIs.SenseFont.FSControl.Draw.TimeText(g, _isDesignerHosted(), _hr.ToString("0#"), _min.ToString("0#"), _ampm, this.ClientRectangle, _enabled, _value.Is24HrFormat);
					}

					e.Graphics.DrawImage(bitmap, 0, 0);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (_enabled)
			{
				if (this.Focused == false)
					this.Focus();

				_timer.Interval				= 1000;

				_timerTicked				= false;

				// Hit zones are fixed x ranges, both bounds exclusive: on QVGA hours lie between
				// 55 and 86 and minutes between 142 and 174, and half the height picks up or down.
				// A press in neither range leaves all four flags false.
				_showHrDownPressed			= e.X > (Resolution.ScreenIsVGA ? 110 : 55)
												&& e.X < (Resolution.ScreenIsVGA ? 172 : 86)
												&& e.Y >= (this.Height / 2);
				_showHrUpPressed			= e.X > (Resolution.ScreenIsVGA ? 110 : 55)
												&& e.X < (Resolution.ScreenIsVGA ? 172 : 86)
												&& e.Y < (this.Height / 2);

				_showMinDownPressed			= e.X > (Resolution.ScreenIsVGA ? 284 : 142)
												&& e.X < (Resolution.ScreenIsVGA ? 348 : 174)
												&& e.Y >= (this.Height / 2);
				_showMinUpPressed			= e.X > (Resolution.ScreenIsVGA ? 284 : 142)
												&& e.X < (Resolution.ScreenIsVGA ? 348 : 174)
												&& e.Y < (this.Height / 2);

				// The AM/PM strip starts right of x 178 (356 on VGA) and counts only in 12-hour
				// format.
				_ampmPressed				= e.X > (Resolution.ScreenIsVGA ? 356 : 178)
												&& _value.Is24HrFormat == false;

				// The timer repeats only the four arrow zones, so a press on AM/PM doesn't start
				// it.
				_timer.Enabled				= _showHrDownPressed || _showHrUpPressed || _showMinDownPressed || _showMinUpPressed;

				this.Invalidate();

				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this._enabled)
			{
				base.OnMouseUp(e);

				if (this.ClientRectangle.Contains(e.X, e.Y))
				{
					_timer.Enabled			= false;

					if (_showHrDownPressed && _timerTicked == false)
					{
						_hr--;
						if (_hr < _hrMin)
							_hr				= _hrMax;
					}
					if (_showHrUpPressed && _timerTicked == false)
					{
						_hr++;
						if (_hr > _hrMax)
							_hr				= _hrMin;
					}

					if (_showMinDownPressed && _timerTicked == false)
					{
						_min--;
						if (_min < 0)
							_min			= 59;
					}
					if (_showMinUpPressed && _timerTicked == false)
					{
						_min++;
						if (_min > 59)
							_min			= 0;
					}

					// Toggles once per tap: a pressed PM becomes AM.
					if (_ampmPressed)
						_ampm					= _ampm.Equals(Time.TimeOfDay.AM) ? Time.TimeOfDay.PM : Time.TimeOfDay.AM;

					// Value is read after the steps, so the handler gets the new time.
					if (_timerTicked || _showHrDownPressed || _showHrUpPressed || _showMinDownPressed || _showMinUpPressed || _ampmPressed)
						_notifyValueChanged(Value);

					_showHrDownPressed		= false;
					_showHrUpPressed		= false;
					_showMinDownPressed		= false;
					_showMinUpPressed		= false;

					this.Invalidate();

					base.OnClick(e);
				}
				else
				{
					// A release outside stops the repeat; the steps of a hold stay and are reported.
					_timer.Enabled			= false;
					if (_timerTicked)
						_notifyValueChanged(Value);

					_showHrDownPressed		= false;
					_showHrUpPressed		= false;
					_showMinDownPressed		= false;
					_showMinUpPressed		= false;

					this.Invalidate();
				}
			}
		}

		#endregion
	}
}
