/*
 * A two-digit up/down number picker drawn as one image, where a press on the top half steps the
 * value up and a press on the bottom half steps it down, wrapping between Minimum and Maximum.
 * OnMouseDown records which half is pressed and starts a timer. If the timer fires before release,
 * OnTimerTick repeats the step every 100 ms; otherwise OnMouseUp makes a single step on release.
 * OnValueChanged is raised only from OnMouseUp, never from the Value setter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	public class SenseNumericControl : Control
	{
		/// <summary>
		/// Cached designer check, where -1 means not yet asked, 0 means runtime and 1 means hosted
		/// in a designer; _isDesignerHosted fills it on first use.
		/// </summary>
		private int _designerHosted;
		private bool _enabled;
		private int _max;
		private int _min;
		private bool _showDownPressed;
		private bool _showUpPressed;
		/// <summary>
		/// Hold-to-repeat timer: the first tick of each press waits 1000 ms, and later ticks come
		/// every 100 ms.
		/// </summary>
		private Timer _timer;
		/// <summary>
		/// Set once the timer has fired during the current press, so that OnMouseUp knows the hold
		/// already stepped the value and does not step again.
		/// </summary>
		private bool _timerTicked;
		private int _value;

		public SenseNumericControl()
		{
			ModuleInitialization.Initializer.Initialize();

			_designerHosted = -1;
			_enabled = true;
			_max = 99;
			_timer = new Timer();
			_timer.Tick += new EventHandler(OnTimerTick);
			_timer.Interval = 1000;
		}

		~SenseNumericControl()
		{
			if (_timer != null)
			{
				_timer.Enabled = false;
				_timer.Tick -= new EventHandler(OnTimerTick);
				_timer.Dispose();
				_timer = null;
			}
		}

		private bool _isDesignerHosted()
		{
			if (_designerHosted.Equals(-1))
			{
				_designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
			}
			return _designerHosted.Equals(1);
		}

		/// <summary>
		/// Hides Control.Enabled so that _enabled, which painting and mouse handling read, stays in
		/// step with the base value; the control repaints on each change.
		/// </summary>
		public new bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				if (base.Enabled != value)
				{
					base.Enabled = value;
					_enabled = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Capped at 99 because the value is always drawn as two digits.
		/// </summary>
		public int Maximum
		{
			get { return _max; }
			set
			{
				_max = value;
				if (_max > 99)
				{
					_max = 99;
				}
			}
		}

		/// <summary>
		/// Raised to 0 if set negative.
		/// </summary>
		public int Minimum
		{
			get { return _min; }
			set
			{
				_min = value;
				if (_min < 0)
				{
					_min = 0;
				}
			}
		}

		public delegate void ValueChangedEventHandler(object Sender, int Value);
		public event ValueChangedEventHandler OnValueChanged;
		private void _notifyValueChanged(int value)
		{
			ValueChangedEventHandler h = OnValueChanged;
			if (h != null)
			{
				h(this, value);
			}
		}

		/// <summary>
		/// Clamps rather than wraps, so with Maximum 99 a setting of 150 stores 99; it repaints but
		/// raises no OnValueChanged.
		/// </summary>
		public int Value
		{
			get { return _value; }
			set
			{
				_value = value;
				if (_value > _max)
				{
					_value = _max;
				}
				if (_value < _min)
				{
					_value = _min;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The first tick drops the interval to 100 ms so a hold repeats quickly. Steps wrap: with
		/// range 0 to 99, down from 0 gives 99 and up from 99 gives 0.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			_timerTicked = true;
			_timer.Interval = 100;

			// handle the events
			if (_showDownPressed)
			{
				_value--;
				if (_value < _min)
				{
					_value = _max;
				}
			}
			if (_showUpPressed)
			{
				_value++;
				if (_value > _max)
				{
					_value = _min;
				}
			}
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			// Any size a caller sets is replaced: 39 by 35 in the designer, otherwise the numeric
			// image size for a VGA or QVGA screen.
			if (Parent != null)
			{
				if (_isDesignerHosted())
				{
					base.ClientSize = new Size(39, 35);
				}
				else
				{
					base.ClientSize = new Size(Resolution.ScreenIsVGA ? (int)SenseControls.Numeric_Image_Width_VGA : (int)SenseControls.Numeric_Image_Width_QVGA, Resolution.ScreenIsVGA ? (int)SenseControls.Numeric_Image_Height_VGA : (int)SenseControls.Numeric_Image_Height_QVGA);
				}
				Invalidate();
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Left empty because OnPaint covers the whole client area with its own bitmap.
			return;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Parent != null)
			{
				// Everything is drawn off-screen first, on the parent's back colour, then copied
				// to the screen in one DrawImage call.
				using (Bitmap bitmap = new Bitmap(this.Width, this.Height))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(this.Parent.BackColor);
						if (_isDesignerHosted())
						{
							SenseAPIs.SenseImage.Control.Draw.Designer.NumericImage(g, this.ClientRectangle, this.Enabled);
						}
						else
						{
							SenseAPIs.SenseImage.Control.Draw.NumericImage(g, this.ClientRectangle, _enabled, _showUpPressed, _showDownPressed);
						}
						// The "0#" format always gives two digits, so 7 is drawn as 07.
						SenseAPIs.SenseFont.Control.Draw.NumericText(g, _value.ToString("0#"), this.ClientRectangle, _enabled);
					}
					e.Graphics.DrawImage(bitmap, 0, 0);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (_enabled)
			{
				if (!Focused)
				{
					Focus();
				}
				_timer.Interval = 1000;
				_timerTicked = false;
				// At or below the midline means down, above it means up; with Height 40, Y 20 is
				// down and Y 19 is up.
				_showDownPressed = (e.Y >= (this.Height / 2));
				_showUpPressed = (e.Y < (this.Height / 2));
				_timer.Enabled = _showDownPressed || _showUpPressed;
				Invalidate();
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_enabled)
			{
				base.OnMouseUp(e);
				if (base.ClientRectangle.Contains(e.X, e.Y))
				{
					_timer.Enabled = false;
					// A tap, released before the first tick, makes exactly one step here; a hold
					// has already stepped in OnTimerTick.
					if (_showDownPressed && !_timerTicked)
					{
						_value--;
						if (_value < _min)
						{
							_value = _max;
						}
					}
					if (_showUpPressed && !_timerTicked)
					{
						_value++;
						if (_value > _max)
						{
							_value = _min;
						}
					}
					if (_timerTicked || _showDownPressed || _showUpPressed)
					{
						_notifyValueChanged(_value);
					}
					_showDownPressed = false;
					_showUpPressed = false;
					Invalidate();
					OnClick(e);
				}
				else
				{
					// A release outside the control stops the repeat and clears the pressed look. A
					// tap makes no step and no event; the steps of a hold stay and are reported.
					_timer.Enabled = false;
					if (_timerTicked)
					{
						_notifyValueChanged(_value);
					}
					_showDownPressed = false;
					_showUpPressed = false;
					Invalidate();
				}
			}
		}
	}
}
