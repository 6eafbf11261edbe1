using System;
using System.Drawing;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	/// <summary>
	/// A custom calendar control that is used internally by SDK dialogs that need to display a
	/// calendar.
	/// </summary>
	class _calendarControl : Control
	{
		#region Constructors
		/// <summary>
		/// Construct an instance of the <see cref="_calendarControl">_calendarControl</see> class
		/// based on the resolution set by <see cref="Resolution">Resolution</see>.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Returns a suitable instance of the <see cref="_calendarControl">_calendarControl</see>
		/// that should be used as an element in MessageBoxes for displaying a calendar.
		/// </para>
		/// </remarks>
		public _calendarControl()
		{
			// While the constructor runs, _dayWidth and _dayHeight are still 0, so this gives a
			// size of 0 by 1. The grid gets its real size from OnResize, which runs in response to
			// this assignment.
			this.Size = new Size(
				_dayWidth * 7,
				(_dayHeight * 6) + 1);
		}

		/// <summary>
		/// Destructor for an instance of the
		/// <see cref="_calendarControl">_calendarControl</see> class.
		/// </summary>
		~_calendarControl()
		{
			// The finalizer frees the buffers of a control that was never disposed.
			this._destroyBufferGraphics();
		}

		/// <summary>
		/// Frees the buffers when the dialog disposes the calendar.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this._destroyBufferGraphics();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Instance methods
		/// <summary>
		/// Notifies observers that the value of <see cref="SelectedDate">SelectedDate</see> has changed.
		/// </summary>
		private void _notifyValueChanged()
		{
			// Copying the event into a local keeps the null test and the invocation on the same
			// delegate.
			SelectedDateChangedEventHandler eventHandler = this.OnSelectedDateChanged;

			if (eventHandler != null)
			{
				eventHandler(
					this,
					_selectedDate);
			}
		}

		/// <summary>
		/// Creates the buffer graphics for double-buffering the display.
		/// </summary>
		private void _createBufferGraphics()
		{
			// The buffer matches the current control size, so it must be rebuilt after every
			// resize.
			_bitmap = new Bitmap(
				this.Width,
				this.Height);

			_graphics = Graphics.FromImage(_bitmap);
		}

		/// <summary>
		/// Destroys the buffer graphics used for double-buffering the display.
		/// </summary>
		private void _destroyBufferGraphics()
		{
			if (_graphics != null)
			{
				_graphics.Dispose();
				_graphics = null;
			}

			if (_bitmap != null)
			{
				_bitmap.Dispose();
				_bitmap = null;
			}
		}
		#endregion

		#region Instance properties
		/// <summary>
		/// Gets/sets the <see cref="DateTime">DateTime</see> that is currently being displayed
		/// on this control.
		/// </summary>
		public DateTime DisplayDate
		{
			get
			{
				return _displayDate;
			}
			set
			{
				// Changing the displayed month does not change the selection, and no event is
				// raised.
				_displayDate = value;

				//
				// The date value display has changed for this control, but we want to
				// reuse the selected date value.
				//
				_destroyBufferGraphics();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="DateTime">DateTime</see> that was selected by the user
		/// on this control.
		/// </summary>
		public DateTime SelectedDate
		{
			get
			{
				return _selectedDate;
			}
			set
			{
				// Setting the selection also moves the view to its month, but it does not drop the
				// buffer, repaint or notify observers.
				_selectedDate = value;
				_displayDate = _selectedDate;
			}
		}

		/// <summary>
		/// Gets the day image width.
		/// </summary>
		public int DayImageWidth
		{
			get
			{
				return _dayWidth;
			}
		}

		/// <summary>
		/// Gets the day image height.
		/// </summary>
		public int DayImageHeight
		{
			get
			{
				return _dayHeight;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Generated when the user selects a new date from the calendar.
		/// </summary>
		public event SelectedDateChangedEventHandler OnSelectedDateChanged;
		#endregion


		protected override void OnResize(
			EventArgs e)
		{
			// The orientation comes from the screen, not from the control, so the cell size
			// follows device rotation.
			_isLandscape = Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height;

			if (_isLandscape == true)
			{
				// Each cell includes one pixel for its grid line; for example, VGA landscape gives
				// 67 + 1 = 68.
				_dayWidth = (Resolution.ScreenIsVGA == true ?
					67 :
					34) + 1;
				_dayHeight = Resolution.ScreenIsVGA == true ?
					31 :
					16;
			}
			else
			{
				_dayWidth = (Resolution.ScreenIsVGA == true ?
					63 :
					31) + 1;
				_dayHeight = Resolution.ScreenIsVGA == true ?
					75 :
					35;
			}

			//
			// Calendar displays 42 days.
			//
			this.Size = new Size(
				(_dayWidth * 7) - (_isLandscape == true ? 1 : 0),
				(_dayHeight * 6) + 1);

			//
			// The size has changed for this control, but we want to
			// reuse the selected date value.
			//
			_destroyBufferGraphics();
			this.Invalidate();
		}

		/// <summary>
		/// Selects the day under the mouse and notifies observers about the new selection.
		/// </summary>
		/// <param name="e">
		/// The <see cref="MouseEventArgs">MouseEventArgs</see> describing where the mouse was
		/// pressed on the control.
		/// </param>
		protected override void OnMouseDown(
			MouseEventArgs e)
		{
			if (this.Enabled)
			{
				//
				// Determine the column and row of the day that was pressed.
				//
				Point cell = new Point(
					(int)Math.Floor(e.X / (double)_dayWidth),
					(int)Math.Floor(e.Y / (double)_dayHeight));

				// Taps outside the 7x6 grid are ignored, so no event is raised.
				if (cell.X >= 0 && cell.X < 7 && cell.Y >= 0 && cell.Y < 6)
				{
					DateTime dtBeg = new DateTime(
						_displayDate.Year,
						_displayDate.Month,
						1);

					// The cell index is added to the first day of the shown month. Spill-over
					// cells select a date in the adjacent month and then switch the view to it.
					_selectedDate = dtBeg.AddDays(cell.X + (cell.Y * 7) + SenseDialogs._weekDayPos(dtBeg));
					_displayDate = _selectedDate;

					//
					// The selection has changed, so the calendar needs to be rendered again.
					//
					_destroyBufferGraphics();
					this.Invalidate();

					// Observers are notified after the redraw is queued, and the event fires even
					// if the same day is tapped again.
					_notifyValueChanged();
				}
			}
		}

		/// <summary>
		/// Render the calendar from scratch if our buffers have been destroyed otherwise just draw
		/// them on the control.
		/// </summary>
		/// <param name="e">
		/// The <see cref="PaintEventArgs">PaintEventArgs</see> to use for rendering the calendar
		/// on the control.
		/// </param>
		protected override void OnPaint(
			PaintEventArgs e)
		{
			DateTime dt = _displayDate;

			// These images are loaded on every paint, even when the cached buffer is reused, and
			// are disposed at the end of the method.
			Image imgWhite = SenseAPIs.SenseImage.GetImageFromResource(
				System.String.Format(
					"calendar_bg_white{0}",
					_isLandscape == true ? "_l" : ""));
			Image imgGreen = SenseAPIs.SenseImage.GetImageFromResource(
				System.String.Format(
					"calendar_bg_green{0}",
					_isLandscape == true ? "_l" : ""));
			Image imgGray = SenseAPIs.SenseImage.GetImageFromResource(
				System.String.Format(
					"calendar_bg_gray{0}",
					_isLandscape == true ? "_l" : ""));

			//
			// Create the buffer graphics for this item.
			//
			if (_bitmap == null)
			{
				_createBufferGraphics();

				_graphics.Clear(
					SenseColors.Calendar_Background);

				DateTime dtBeg = new DateTime(
					dt.Year,
					dt.Month,
					1);

				// In this loop y is the column (weekday) and x is the row. The outer loop runs to
				// 7 so that the last vertical line is drawn.
				for (int y = 0; y < 7; y++)
				{
					//
					// So we can draw the horizontal separator lines in the calendar.
					//
					for (int x = 0; x < 7; x++)
					{
						// Row index 6 draws no cells; it exists only so the bottom horizontal line
						// is drawn.
						if (x < 6)
						{
							// The grid is laid out row by row: the row times 7, plus the column,
							// plus the weekday offset of the first day.
							DateTime dtCurr = dtBeg.AddDays(y + (x * 7) + SenseDialogs._weekDayPos(dtBeg));

							//
							// Each day in the calendar is guaranteed to be rected.
							//
							Rectangle rect = new Rectangle(
								y * _dayWidth,
								x * _dayHeight,
								_dayWidth,
								_dayHeight);

							//
							// Draw the background on each day such as greyed out calendar
							// days in the dates from the previous month and green highlights
							// for the selected date.
							//
							_graphics.DrawImage(
								dtCurr.Month.Equals(dt.Month) == false ?
									imgGray :
									(dtCurr.ToShortDateString().Equals(_selectedDate.ToShortDateString()) == true ?
										imgGreen :
										imgWhite),
								rect.X,
								rect.Y + 1);

							//
							// Draw the date.
							//
							SenseAPIs.SenseFont.Calendar.Draw.DayText(
								_graphics,
								dtCurr.Day.ToString(),
								rect,
								dtCurr.Month.Equals(dt.Month) == true,
								dtCurr.Date.Equals(_selectedDate.Date) == true);
						}

						//
						// Horizontal lines, clean-up pen, and finished with outer-most x loop.
						//
						using (Pen p = new Pen(
							SenseColors.Calendar_Border))
						{
							// The lines are placed at _dayHeight times the row, so the line for
							// row 6 forms the bottom edge at height 6 * _dayHeight.
							_graphics.DrawLine(
								p,
								0,
								_dayHeight * x,
								(_dayWidth * 7) - (1),
								_dayHeight * x);
						}
					}

					//
					// Vertical lines drawn at the end each column, except on the right-most column
					// because of a border sliver in newer Sense.
					//
					using (Pen p = new Pen(
						y < 6 ? SenseColors.Calendar_Border : SenseColors.Calendar_Background))
					{
						// Each vertical line sits on the last pixel of its column. The seventh
						// line is drawn in the background color so no visible border appears at
						// the right edge.
						_graphics.DrawLine(
							p,
							(_dayWidth * (y + 1)) - (1),
							0,
							(_dayWidth * (y + 1)) - (1),
							_dayHeight * 6);
					}
				}
			}

			//
			// Display the rendered calendar.
			//
			e.Graphics.DrawImage(
				_bitmap,
				0,
				0);

			//
			// Clean-up resource handles.
			//
			imgWhite.Dispose();
			imgGreen.Dispose();
			imgGray.Dispose();

			imgWhite = null;
			imgGreen = null;
			imgGray = null;
		}

		/// <summary>
		/// Painting the background is suppressed because OnPaint covers the whole control with the
		/// buffer, which avoids flicker.
		/// </summary>
		protected override void OnPaintBackground(
			PaintEventArgs e)
		{
		}
		#region Instance members
		/// <summary>
		/// Event signature definition for determining when the user has made a selection from
		/// the calendar control.
		/// </summary>
		public delegate void SelectedDateChangedEventHandler(
			Object Sender,
			DateTime Value);

		/// <summary>
		/// The <see cref="bool">bool</see> for determining if the control is in landscape or
		/// portrait mode.
		/// </summary>
		private bool _isLandscape;

		/// <summary>
		/// The day width for this control.
		/// </summary>
		private int _dayWidth;

		/// <summary>
		/// The day height for this control.
		/// </summary>
		private int _dayHeight;

		/// <summary>
		/// The <see cref="DateTime">DateTime</see> that is shown in the calendar and
		/// the <see cref="Label">Label</see> on the control.
		/// </summary>
		private DateTime _displayDate;

		/// <summary>
		/// The <see cref="DateTime">DateTime</see> that is selected by the user.
		/// </summary>
		private DateTime _selectedDate;

		/// <summary>
		/// The <see cref="Bitmap">Bitmap</see> double buffer for this control.
		/// </summary>
		Bitmap _bitmap;

		/// <summary>
		/// The <see cref="Graphics">Graphics</see> double buffer for this control.
		/// </summary>
		Graphics _graphics;
		#endregion
	}
}
