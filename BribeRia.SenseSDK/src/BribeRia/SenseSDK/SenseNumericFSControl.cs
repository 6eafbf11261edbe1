/*
 * Draws a two-digit number that the user steps with a stylus: a press in the upper half counts up,
 * a press in the lower half counts down, and the value wraps between Minimum and Maximum. A quick
 * tap steps once on release, while a hold lets the timer step it, first after 1000 ms and then
 * every 100 ms. The mouse handlers and the timer share the pressed flags and the tick flag, and
 * OnValueChanged is raised from the release. Each paint composes the image and digits in an
 * offscreen bitmap before copying it to the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	public class SenseNumericFSControl : System.Windows.Forms.Control
	{
		#region Fields

		/// <summary>
		/// Cached result of the designer check: -1 until first asked, then 1 when hosted in a
		/// designer and 0 otherwise.
		/// </summary>
		private int			_designerHosted;

		/// <summary>
		/// Copy of the enabled state read by painting and the mouse handlers; the Enabled setter
		/// keeps it in step with the base property.
		/// </summary>
		private bool		_enabled;

		/// <summary>
		/// Upper limit, default 99 and never set above 99, so the value fits the two-digit display.
		/// </summary>
		private int			_max;
		private int			_min;

		/// <summary>
		/// Which half is held: set by OnMouseDown, read by the timer and by painting, cleared on
		/// release.
		/// </summary>
		private bool		_showDownPressed;
		private bool		_showUpPressed;

		private Timer		_timer;
		/// <summary>
		/// True once the timer has stepped the value during the current press, so the release
		/// doesn't step it a second time.
		/// </summary>
		private bool		_timerTicked;

		private int			_value;

		#endregion

		#region Constructors

		public SenseNumericFSControl()
		{
			_designerHosted	= -1;

			_enabled		= true;

			_max			= 99;

			// The first tick of a hold comes after 1000 ms; OnTimerTick then shortens the interval
			// to 100 ms.
			_timer			= new Timer();
			_timer.Tick		+= new EventHandler(OnTimerTick);
			_timer.Interval	= 1000;
		}

		~SenseNumericFSControl()
		{
			if (_timer != null)
			{
				_timer.Enabled					= false;
				_timer.Tick						-= new EventHandler(OnTimerTick);
				_timer.Dispose();
				_timer							= null;
			}
		}

		#endregion

		#region Delegates

		public delegate void ValueChangedEventHandler(object Sender, int Value);
		public event SenseNumericFSControl.ValueChangedEventHandler OnValueChanged;

		#endregion

		#region Private Methods

		private bool _isDesignerHosted()
		{
			if (_designerHosted.Equals(-1))
				_designerHosted				= SenseAPIs.IsDesignerHosted(this) ? 1 : 0;

			return _designerHosted.Equals(1);
		}

		private void _notifyValueChanged(int value)
		{
			if (OnValueChanged != null)
				OnValueChanged(this, value);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Hides the base property so that a change also updates _enabled and repaints; setting the
		/// current value does nothing.
		/// </summary>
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
					base.Enabled	= value;
					_enabled		= value;

					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Clamped only from above; the current value isn't re-checked, so it keeps its old number
		/// until the next set or step.
		/// </summary>
		public int Maximum
		{
			get
			{
				return _max;
			}
			set
			{
				_max				= value;
				if (_max > 99)
					_max			= 99;
			}
		}

		public int Minimum
		{
			get
			{
				return _min;
			}
			set
			{
				_min				= value;
				if (_min < 0)
					_min			= 0;
			}
		}

		/// <summary>
		/// Clamps to Maximum first and then to Minimum, so Minimum wins if the two cross; with
		/// 0..50, setting 80 gives 50. Setting doesn't raise OnValueChanged.
		/// </summary>
		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value				= value;

				if (_value > _max)
					_value			= _max;
				if (_value < _min)
					_value			= _min;

				this.Invalidate();
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Steps while an arrow is held and switches to the fast 100 ms repeat; steps wrap, so with
		/// 0..99 a down step from 0 gives 99. OnValueChanged waits until release.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			_timerTicked				= true;
			_timer.Interval				= 100;

			if (_showDownPressed)
			{
				_value--;
				if (_value < _min)
					_value				= _max;
			}
			if (_showUpPressed)
			{
				_value++;
				if (_value > _max)
					_value				= _min;
			}

			this.Invalidate();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Ignores the requested size and fixes the client size to the image size for the screen
		/// resolution, 93 by 84 in the designer; this is done only once the control has a parent.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (this.Parent != null)
			{
				if (_isDesignerHosted())
				{
					const Int32 IMAGEHEIGHT	= 84;
					const Int32 IMAGEWIDTH	= 93;

					this.ClientSize			= new Size(IMAGEWIDTH, IMAGEHEIGHT);
				}
				else
				{
					Int32 IMAGEHEIGHT		= Resolution.ScreenIsVGA ? (int)SenseControls.NumericFS_Image_Height_VGA : (int)SenseControls.NumericFS_Image_Height_QVGA;
					Int32 IMAGEWIDTH		= Resolution.ScreenIsVGA ? (int)SenseControls.NumericFS_Image_Width_VGA : (int)SenseControls.NumericFS_Image_Width_QVGA;

					this.ClientSize			= new Size(IMAGEWIDTH, IMAGEHEIGHT);
				}

				this.Invalidate();
			}
		}

		/// <summary>
		/// Left empty so no separate background pass runs; OnPaint copies a full-size bitmap over
		/// the whole control.
		/// </summary>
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
							SenseAPIs.SenseImage.FSControl.Draw.Designer.NumericImage(g, this.ClientRectangle, this.Enabled);
						else
							SenseAPIs.SenseImage.FSControl.Draw.NumericImage(g, this.ClientRectangle, _enabled, _showUpPressed, _showDownPressed);

						// Format "0#" pads to two digits, so 7 is shown as 07.
						SenseAPIs.SenseFont.FSControl.Draw.NumericText(g, _value.ToString("0#"), this.ClientRectangle, _enabled);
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

				// Split at half the height: with Height 84, Y = 42 counts as the lower half and
				// steps down.
				_showDownPressed			= e.Y >= (this.Height / 2);
				_showUpPressed				= e.Y < (this.Height / 2);

				_timer.Enabled				= _showDownPressed || _showUpPressed;

				this.Invalidate();

				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this._enabled)
			{
				base.OnMouseUp(e);

				// Only a release inside the control commits a tap step and counts as a click.
				if (this.ClientRectangle.Contains(e.X, e.Y))
				{
					_timer.Enabled			= false;

					// A tap steps once here; if the timer already stepped, those steps are the
					// whole change.
					if (_showDownPressed && !_timerTicked)
					{
						_value--;
						if (_value < _min)
							_value			= _max;
					}
					if (_showUpPressed && !_timerTicked)
					{
						_value++;
						if (_value > _max)
							_value			= _min;
					}

					if (_timerTicked || _showDownPressed || _showUpPressed)
						_notifyValueChanged(_value);

					_showDownPressed		= false;
					_showUpPressed			= false;

					this.Invalidate();

					base.OnClick(e);
				}
				else
				{
					// Releasing outside the control stops the timer. A tap is cancelled without an
					// event; the steps of a hold stay applied and are reported.
					_timer.Enabled			= false;
					if (_timerTicked)
						_notifyValueChanged(_value);

					_showDownPressed		= false;
					_showUpPressed			= false;

					this.Invalidate();
				}
			}
		}

		#endregion Overrides
	}
}
