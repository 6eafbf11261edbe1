using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	/// <summary>
	/// This provides an item for use with the SensePanel control that allows the user to choose a date and/or time for
	/// a clean and cohesive look reminiscent of the traditional date/time picker. This control also integrates with Sense's
	/// interface and supports notification when the date and/or time chosen are modified.
	/// </summary>
	public partial class SensePanelDateTimeItem : SenseListControl.ISenseListItem, IDisposable
	{
		/// <summary>
		/// Represents a method for handling a new date/time being chosen from Sense's Date and/or Time dialogs.
		/// </summary>
		/// <param name="Sender">The object raising the event.</param>
		/// <param name="DateTime">The date/time that was chosen.</param>
		public delegate void DateTimeChangedEventHandler(
			Object Sender,
			DateTime DateTime);

		#region Constructors

		/// <summary>
		/// Constructs an instance of the <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>
		/// class.
		/// </summary>
		public SensePanelDateTimeItem()
		{
			// The parameterless constructor sets its fields one by one rather than chaining; any
			// default changed here must also be changed in the named constructor below.
			_dateTime = DateTime.Now;
			_enabled = true;
			// Both default sizes are in physical pixels: VGA doubles the QVGA height of 48 to 96
			// and the QVGA width of 240 to 480.
			_height = DrawingCE.Resolution.ScreenIsVGA == true ?
				96 :
				48;
			// An index of -1 means the item has not yet been placed in a parent panel.
			_index = -1;
			_labelText = String.Empty;
			// The point (-1, -1) is the "not primed" marker; OnMouseUp only acts when both
			// coordinates differ from -1.
			_mouseDown = new Point(
				-1,
				-1);
			// The drag tolerance scales with the screen density so that a tap costs the same
			// finger travel on VGA and QVGA.
			_mouseMin = DrawingCE.Resolution.ScreenIsVGA == true ?
				SenseMouse.MinimumMovement_VGA :
				SenseMouse.MinimumMovement_QVGA;
			_name = String.Empty;
			_ptDate = Point.Empty;
			_ptTime = Point.Empty;
			// An empty client rectangle makes every property setter skip the buffer teardown and
			// the INVALIDATE request until the parent assigns real bounds.
			_rect = Rectangle.Empty;
			_rectDate = Rectangle.Empty;
			_rectTime = Rectangle.Empty;
			_showSeparator = true;
			_style = SensePanelDateTimeItem.Style.DateTime;
			_visible = true;
			_width = DrawingCE.Resolution.ScreenIsVGA == true ?
				480 :
				240;
		}

		/// <summary>
		/// Constructs an instance of the <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>
		/// class with the specified unique name.
		/// </summary>
		/// <param name="Name">A string that represents a unique identifier for this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.</param>
		public SensePanelDateTimeItem(
			string Name)
		{
			// These defaults mirror the parameterless constructor field for field and must be kept
			// in step with it.
			_dateTime = DateTime.Now;
			_enabled = true;
			_height = DrawingCE.Resolution.ScreenIsVGA == true ?
				96 :
				48;
			_index = -1;
			_labelText = String.Empty;
			_mouseDown = new Point(
				-1,
				-1);
			_mouseMin = DrawingCE.Resolution.ScreenIsVGA == true ?
				SenseMouse.MinimumMovement_VGA :
				SenseMouse.MinimumMovement_QVGA;
			_name = String.Empty;
			_ptDate = Point.Empty;
			_ptTime = Point.Empty;
			_rect = Rectangle.Empty;
			_rectDate = Rectangle.Empty;
			_rectTime = Rectangle.Empty;
			_showSeparator = true;
			_style = SensePanelDateTimeItem.Style.DateTime;
			_visible = true;
			_width = DrawingCE.Resolution.ScreenIsVGA == true ?
				480 :
				240;

			// The name is assigned after the defaults so that it replaces the empty string set
			// above. A null argument is stored unchanged.
			_name = Name;
		}
		#endregion

		#region Instance methods (public)

		/// <summary>
		/// Releases all managed resources associated with this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Instance methods (private)

		/// <summary>
		/// Releases all managed resources associated with this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		/// <param name="disposing"><b>True</b> if disposing, otherwise <b>false</b>.</param>
		private void Dispose(
			bool disposing)
		{
			// The disposed flag makes a second Dispose call a no-op for the buffers.
			if (!_disposed)
			{
				if (disposing)
				{
					_destroyBufferGraphics();
				}
			}

			// The flag is set on both the disposing and the finalizer path, so later calls skip
			// the buffer release either way.
			_disposed = true;
		}

		/// <summary>
		/// Notifies the SDK that the <see cref="DateTime">DateTime</see> property was modified.
		/// <param name="DateTime">The <see cref="DateTime">DateTime</see> for which to notify
		/// the SDK about.</param>
		/// </summary>
		private void _notifyDateTimeChanged(
			DateTime DateTime)
		{
			// Copying the delegate into a local keeps the null test and the call on the same
			// instance if a handler unsubscribes between them.
			DateTimeChangedEventHandler eventHandler = this.OnDateTimeChanged;

			if (eventHandler != null)
			{
				eventHandler(
					this,
					DateTime);
			}
		}

		/// <summary>
		/// Notifies the SensePanel control that an action is required from the parent
		/// SensePanel control.
		/// </summary>
		/// <param name="action">The type of action to request for the parent SensePanel.</param>
		private void _notifyRequestAction(
			string action)
		{
			// The local copy of the event keeps the null check and the invocation consistent.
			// Without a subscriber the request is silently dropped.
			SenseListControl.RequestActionHandler eventHandler = this.RequestAction;

			if (eventHandler != null)
			{
				eventHandler(
					this,
					new SenseListControl.RequestActionEventArgs(action));
			}
		}

		/// <summary>
		/// Checks to see if there exists a parent SensePanel control for this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> and provides a
		/// reference to it.
		/// </summary>
		/// <returns>A reference to the parent SensePanel control if one exists, otherwise
		/// <b>null</b>.</returns>
		private SenseListControl _requestParent()
		{
			SenseListControl result = null;	// Default to failure.

			SenseListControl.RequestParentHandler eventHandler = this.RequestParent;

			if (eventHandler != null)
			{
				// The parent is taken from the target of the handler delegate, not from calling
				// it. The result is null when the handler is bound to some other object or to a
				// static method.
				result = eventHandler.Target as SenseListControl;
			}

			return result;
		}

		/// <summary>
		/// A helper method creates the <see cref="Graphics">Graphics</see> and
		/// <see cref="Bitmap">Bitmap</see> object(s) to be used for double-buffering.
		/// </summary>
		private void _createBufferGraphics()
		{
			// The buffer is sized from the client rectangle, not from Width and Height, so it
			// tracks whatever bounds the parent last assigned.
			_bitmap = new Bitmap(
				_rect.Width,
				_rect.Height);

			_graphics = Graphics.FromImage(_bitmap);
		}

		/// <summary>
		/// A helper method that destroys the <see cref="Graphics">Graphics</see> and
		/// <see cref="Bitmap">Bitmap</see> object(s) used for double-buffering.
		/// </summary>
		private void _destroyBufferGraphics()
		{
			// Graphics is released before the Bitmap it draws on. Both fields are nulled, so
			// calling this twice is harmless and the next OnRender rebuilds the buffer.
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

		#region Instance properties (public)
		
		/// <summary>
		/// Gets/sets the nested children of this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> as a list of
		/// ISenseListItems. This item has no children.
		/// </summary>
		public List<SenseListControl.ISenseListItem> Children
		{
			get
			{
				// This item never has children. Assigned values are discarded, and callers must
				// handle the null returned here.
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="Rectangle">Rectangle</see> within which this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> occupies on the
		/// device's display.
		/// </summary>
		public Rectangle ClientRectangle
		{
			get
			{
				return _rect;
			}
			set
			{
				// Setting the bounds does not drop the buffer, so a size change made only through
				// this property leaves the old bitmap in use until some other setter clears it.
				_rect = value;
			}
		}
		
		/// <summary>
		/// Gets/sets the date/time chosen by the user for this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				return _dateTime;
			}
			set
			{
				// Assigning an equal value does nothing, so no redraw is requested.
				if (value != _dateTime)
				{
					_dateTime = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When a new date/time is set, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					// This setter never raises OnDateTimeChanged; only a dialog pick in OnMouseUp
					// notifies observers.
					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}

		/// <summary>
		/// Gets/sets the display style for this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>. The display style
		/// determines whether users will be set dates, times, or dates and times.
		/// </summary>
		public Style DisplayStyle
		{
			get
			{
				return _style;
			}
			set
			{
				if (value != _style)
				{
					// A style change also changes which hit rectangles OnRender fills, so the
					// buffer must be rebuilt before the next tap is tested.
					_style = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When a new display style is set, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}
		
		/// <summary>
		/// Gets/sets the <see cref="bool">bool</see> value indicating if this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> is enabled or
		/// disabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if (value != _enabled)
				{
					// Disabling also stops OnMouseDown from priming, so taps are ignored from then
					// on.
					_enabled = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When an item is enabled or disabled, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}
		
		/// <summary>
		/// Gets/sets the <see cref="int">int</see> value indicating the height of this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		public int Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (value != _height)
				{
					// The stored height is not used when building the buffer; only the client
					// rectangle sets its size.
					_height = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When an item is resized, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}

		/// <summary>
		/// Gets/sets the index of this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> in the parent
		/// SensePanel control. The index is the order in which the item is drawn in the
		/// parent SensePanel.
		/// </summary>
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				// The index is stored without validation or a redraw; the parent panel decides
				// what the value means.
				_index = value;
			}
		}

		/// <summary>
		/// Gets/sets the label to be displayed with this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		public string LabelText
		{
			get
			{
				return _labelText;
			}
			set
			{
				// This is an ordinal string comparison, so a change of case alone still triggers a
				// redraw.
				if (value != _labelText)
				{
					_labelText = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When the label text is modified, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}

		/// <summary>
		/// Gets/sets the unique name of this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>. A list item name
		/// should be unique from all other list items within the same SensePanel to avoid
		/// a crash.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Unlike the other setters, this always raises NAME_CHANGE, even when the value is
				// unchanged or the item has no bounds yet.
				_name = value;

				_notifyRequestAction(
					"NAME_CHANGE");
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="bool">bool</see> value indicating if this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> should draw a
		/// separator at the bottom of its client rectangle.
		/// </summary>
		public bool ShowSeparator
		{
			get
			{
				return _showSeparator;
			}
			set
			{
				if (value != _showSeparator)
				{
					_showSeparator = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When the separator is modified, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}

		/// <summary>
		/// Gets/sets a user defined tag for this <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="bool">bool</see> value indicating if this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> is visible on the
		/// display.
		/// </summary>
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (value != _visible)
				{
					// Visibility sends a different action from the other setters,
					// INVALIDATE_VISIBILITY, so the parent can handle it separately.
					_visible = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When the item's visible state is modified, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE_VISIBILITY");
				}
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="int">int</see> value indicating the width of this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>.
		/// </summary>
		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (value != _width)
				{
					// As with Height, the stored width does not size the buffer; the client
					// rectangle does.
					_width = value;

					//
					// There is no client rectangle for this item to render to, exit
					// early.
					//
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}

					//
					// When an item is resized, the item's buffer graphics will
					// need to be recreated and a re-render request will be dispatched
					// to the SensePanel control.
					//
					_destroyBufferGraphics();

					_notifyRequestAction(
						"INVALIDATE");
				}
			}
		}
		#endregion

		#region Instance members (public)

		/// <summary>
		/// A notification from the parent SensePanel control that an
		/// <see cref="ISenseListItem">ISenseListItem</see> has been created.
		/// </summary>
		public void OnHandleCreated()
		{
		}

		/// <summary>
		/// A notification from the parent SensePanel control that an
		/// <see cref="ISenseListItem">ISenseListItem</see> has been disposed.
		/// </summary>
		public void OnHandleDisposed()
		{
		}

		/// <summary>
		/// A notification from the parent SensePanel control that an
		/// <see cref="ISenseListItem">ISenseListItem</see> has received keyboard focus.
		/// </summary>
		/// <remarks>
		/// Since SensePanelDateTimeItem does not support focus or keyboard input, this method
		/// has no purpose and will not perform any action.
		/// </remarks>
		/// <param name="x">The x-axis location where the SensePanel received keyboard focus.</param>
		/// <param name="y">The y-axis location where the SensePanel received keyboard focus.</param>
		public void OnGotFocus(int x, int y)
		{
		}

		/// <summary>
		/// A notification from the parent SensePanel control that an
		/// <see cref="ISenseListItem">ISenseListItem</see> has lost keyboard focus.
		/// </summary>
		/// <remarks>
		/// Since SensePanelDateTimeItem does not support focus or keyboard input, this method
		/// has no purpose and will not perform any action.
		/// </remarks>
		/// <param name="x">The x-axis location where the SensePanel lost keyboard focus.</param>
		/// <param name="y">The y-axis location where the SensePanel lost keyboard focus.</param>
		public void OnLostFocus(int x, int y)
		{
			//
			// This method is not needed.
			//
		}

		/// <summary>
		/// A notification from the parent SensePanel control that the device's mouse has primed
		/// this SensePanelDateTimeItem.
		/// </summary>
		/// <param name="x">
		/// The x-axis coordinate where the mouse has primed this SensePanelDateTimeItem.
		/// </param>
		/// <param name="y">
		/// The y-axis coordinate where the mouse has primed this SensePanelDateTimeItem.
		/// </param>
		/// <param name="cancelScroll">
		/// <b>True</b> if scrolling for the parent SensePanel control should be canceled,
		/// otherwise <b>false</b>.
		/// </param>
		public void OnMouseDown(
			int x,
			int y,
			ref bool cancelScroll)
		{
			//
			// SensePanelDateTimeItem does not cancel scrolling of the parent SensePanel
			// control.
			//
			cancelScroll = false;

			//
			// This item is not enabled, exit early.
			//
			if (!_enabled)
			{
				// When disabled, the item does not record a press, so the following OnMouseUp
				// finds no prime and does nothing.
				return;
			}

			//
			// This item is enabled, so the mouse needs to be primed when the mouse is
			// pressed.
			//
			_mouseDown = new Point(
				x,
				y);
		}

		/// <summary>
		/// A notification from the parent SensePanel control that the device's mouse has been
		/// released over this SensePanelDateTimeItem.
		/// </summary>
		/// <param name="x">The x-axis coordinate where the mouse was released.</param>
		/// <param name="y">The y-axis coordinate where the mouse was released.</param>
		public void OnMouseUp(
			int x,
			int y)
		{
			//
			// This item is enabled, so it can process the mouse up action.
			//
			if (_enabled)
			{
				//
				// A click is defined as a mouse down and a mouse up performed in approximately the same
				// place on the display. SensePanel handles the case if the mouse moves outside of
				// SensePanel, so we must only handle the case if the mouse moved outside of the {x, y}
				// coordinate range of this item, which we do in the OnMouseMove method.
				//
				if (!_mouseDown.X.Equals(-1))
				{
					// The press must be primed on both axes; OnMouseMove resets both coordinates
					// together once the drag tolerance is exceeded.
					if (!_mouseDown.Y.Equals(-1))
					{
						//
						// If we are displaying a date box, display the Sense date dialog.
						//
						if (!_rectDate.Equals(Rectangle.Empty) && _rectDate.Contains(
							x,
							y) == true)
						{
							// A copy is passed to the dialog so the stored value changes only when
							// the dialog returns OK.
							DateTime dtNew = _dateTime;

							if (SenseAPIs.SenseCalendarBox.Show(ref dtNew) == System.Windows.Forms.DialogResult.OK)
							{
								// The field is written directly, not through the DateTime setter,
								// so the redraw is requested below even when the chosen date
								// equals the old one, and observers are notified either way.
								_dateTime = dtNew;

								_destroyBufferGraphics();

								// The redraw is requested before observers are notified, so a
								// handler that reads the item sees the new value already stored.
								_notifyRequestAction(
									"INVALIDATE");

								//
								// Notify observers about the new selection.
								//
								_notifyDateTimeChanged(_dateTime);
							}
						}

						//
						// If we are displaying a time box, display the Sense time dialog.
						//
						if (!_rectTime.Equals(Rectangle.Empty) && _rectTime.Contains(
							x,
							y) == true)
						{
							// The date part and the seconds are taken from this snapshot; the time
							// dialog supplies only the hour and minute.
							DateTime dt = _dateTime;
							Time t = new Time(dt);

							if (SenseAPIs.SenseTimeBox.Show(ref t) == System.Windows.Forms.DialogResult.OK)
							{
								// The DateTime constructor needs an hour from 0 to 23, so the
								// dialog result is converted to 24-hour form first.
								t.ConvertTo24HrFormat();

								// Any fraction of a second in the old value is dropped, because
								// only whole seconds are carried over.
								_dateTime = new DateTime(
									dt.Year,
									dt.Month,
									dt.Day,
									t.Hour,
									t.Minute,
									dt.Second);

								_destroyBufferGraphics();

								_notifyRequestAction(
									"INVALIDATE");

								//
								// Notify observers about the new selection.
								//
								_notifyDateTimeChanged(_dateTime);
							}
						}
					}
				}
			}

			//
			// Clear the mouse down coordinates since we're expecting another mouse down event.
			//
			_mouseDown = new Point(
				-1,
				-1);
		}

		/// <summary>
		/// A notification from the parent SensePanel control that the device's mouse has been
		/// moved over this item.
		/// </summary>
		/// <param name="x">The x-axis coordinate where the mouse was moved to.</param>
		/// <param name="y">The y-axis coordinate where the mouse was moved to.</param>
		public void OnMouseMove(
			int x,
			int y)
		{
			if (_enabled)
			{
				//
				// This item has been primed by the mouse, so we need to resolve the mouse move action.
				// A click is defined as a mouse down and a mouse up performed in approximately the same
				// place on the display. We test to see if the mouse cursor deviated above the minimum
				// amount as outlined in the original Sense 1 style guide. If it did, then prevent the
				// prime and user selection from occuring.
				//
				if (!_mouseDown.X.Equals(-1))
				{
					// Moving more than _mouseMin pixels on either axis cancels the prime, turning
					// the gesture into a scroll rather than a tap.
					if (Math.Abs(_mouseDown.X - x) > _mouseMin)
					{
						_mouseDown = new Point(
							-1,
							-1);
					}
				}

				// This check runs after the X check, so once X has cleared the prime, Y sees -1
				// and skips.
				if (!_mouseDown.Y.Equals(-1))
				{
					if (Math.Abs(_mouseDown.Y - y) > _mouseMin)
					{
						_mouseDown = new Point(
							-1,
							-1);
					}
				}
			}
		}

		/// <summary>
		/// A notification from the parent SensePanel control that this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> is being rendered.
		/// SensePanelDateTimeItem will double-buffer a snapshot of the item within the parent
		/// SensePanel control before rendering to the actual device display to reduce the
		/// chances for flickering.
		/// </summary>
		/// <param name="g">The parent SensePanel control's graphics object.</param>
		public void OnRender(
			Graphics g)
		{
			// The split works on thirds. For a 480-pixel row with an LRMargin of 10, the date
			// column is 160 wide, the time column (widthTime) is 300 and widthDateMin is 170.
			int widthDate = _rect.Width / 3;	// Width required to display date column.
			int widthTime = ((widthDate * 2) - (Resolution.LRMargin * 2));		// Width required to display time column.
			// Despite its name, widthDateMin is the remaining width, which the DateTime style uses
			// for the time box.
			int widthDateMin = _rect.Width - widthTime - Resolution.LRMargin;

			//
			// Create the buffer graphics for this item.
			//
			if (_bitmap == null)
			{
				// The buffer uses local coordinates starting at 0,0. The parent offset is added
				// only when the bitmap is blitted and when the hit rectangles are built.
				Rectangle rectLocal = new Rectangle(
					0,
					0,
					_rect.Width,
					_rect.Height);

				_createBufferGraphics();

				//
				// Clear background before rendering item again.
				//
				_graphics.Clear(
					SenseColors.List_Background);

				//
				// Label:
				//
				SenseAPIs.SenseFont.Panel.Draw.LabelText(
					_graphics,
					_labelText,
					StringAlignment.Near,
					rectLocal,
					_enabled);

				//
				// Separator:
				//
				if (_showSeparator == true)
				{
					SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(
						_graphics,
						rectLocal);
				}

				// The box drawers return where each box sits inside the buffer. Those points are
				// cached here and reused on every frame until the buffer is rebuilt.
				switch (_style)
				{
				case Style.Date:
					//
					// Date:
					//
					_ptTime = Point.Empty;
					_ptDate = SenseAPIs.SenseImage.Panel.Draw.DateboxImage(
						_graphics,
						rectLocal);
					break;

				case Style.Time:
					//
					// Time:
					//
					_ptDate = Point.Empty;
					_ptTime = SenseAPIs.SenseImage.Panel.Draw.TimeboxImage(
						_graphics,
						rectLocal);
					break;

				case Style.DateTime:
					//
					// Date:
					//
					_ptDate = SenseAPIs.SenseImage.Panel.Draw.DateboxImage(
						_graphics,
						new Rectangle(
							0,
							0,
							widthTime,
							_rect.Height));

					//
					// Time:
					//
					_ptTime = SenseAPIs.SenseImage.Panel.Draw.TimeboxImage(
						_graphics,
						new Rectangle(
							widthTime + Resolution.LRMargin,
							0,
							widthDateMin,
							_rect.Height));
					// In the DateTime style the first box drawn is the one stored as the date
					// origin, and the second starts after widthTime plus one margin.
					break;
				}
			}

			//
			// Draw the buffered graphics.
			//
			g.DrawImage(
				_bitmap,
				_rect.X,
				_rect.Y);

			//
			// Draw date and time details.
			//
			switch (_style)
			{
			case Style.Date:
				// Clearing the unused rectangle keeps taps from opening a dialog for a field that
				// is not shown.
				_rectTime = Rectangle.Empty;
				// The hit height is 50 pixels on VGA and 26 on QVGA. The width is the row width
				// less four margins.
				_rectDate = new Rectangle(
					_ptDate.X,
					_ptDate.Y,
					_rect.Width - (Resolution.LRMargin * 4),
					DrawingCE.Resolution.ScreenIsVGA == true ?
						50 :
						26);
				_rectDate.Offset(
					_rect.X,
					_rect.Y);

				SenseAPIs.SenseFont.Control.Draw.LabelText(
					g,
					_dateTime.ToString(
						DateTimeFormatInfo.CurrentInfo.ShortDatePattern),
					_rectDate,
					System.Windows.Forms.HorizontalAlignment.Center,
					_enabled);
				break;

			case Style.Time:
				_rectDate = Rectangle.Empty;
				_rectTime = new Rectangle(
					_ptTime.X,
					_ptTime.Y,
					_rect.Width - (Resolution.LRMargin * 4),
					DrawingCE.Resolution.ScreenIsVGA == true ?
						50 :
						26);
				_rectTime.Offset(
					_rect.X,
					_rect.Y);

				SenseAPIs.SenseFont.Control.Draw.LabelText(
					g,
					_dateTime.ToString(
						DateTimeFormatInfo.CurrentInfo.ShortTimePattern),
					_rectTime,
					System.Windows.Forms.HorizontalAlignment.Center,
					_enabled);
				break;

			case Style.DateTime:
				// The date hit width is widthTime less two margins. With a 480-pixel row and an
				// LRMargin of 10 that gives 280.
				_rectDate = new Rectangle(
					_ptDate.X,
					_ptDate.Y,
					widthTime - (Resolution.LRMargin * 2),
					DrawingCE.Resolution.ScreenIsVGA == true ?
						50 :
						26);
				_rectDate.Offset(
					_rect.X,
					_rect.Y);

				SenseAPIs.SenseFont.Control.Draw.LabelText(
					g,
					_dateTime.ToString(
						DateTimeFormatInfo.CurrentInfo.ShortDatePattern),
					_rectDate,
					System.Windows.Forms.HorizontalAlignment.Center,
					_enabled);
				// The time hit width is widthDateMin less one margin, which gives 160 in the same
				// example.
				_rectTime = new Rectangle(
					_ptTime.X,
					_ptTime.Y,
					widthDateMin - (Resolution.LRMargin),
					DrawingCE.Resolution.ScreenIsVGA == true ?
						50 :
						26);
				_rectTime.Offset(
					_rect.X,
					_rect.Y);

				SenseAPIs.SenseFont.Control.Draw.LabelText(
					g,
					_dateTime.ToString(
						DateTimeFormatInfo.CurrentInfo.ShortTimePattern),
					_rectTime,
					System.Windows.Forms.HorizontalAlignment.Center,
					_enabled);
				break;
			}
		}

		/// <summary>
		/// A notification from the parent SensePanel control that this
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> has been resized.
		/// </summary>
		public void OnResize()
		{
		}
		#endregion

		#region Instance attributes (private)

		/// <summary>
		/// Specifies if this <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>
		/// has been disposed.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// The <see cref="Bitmap">Bitmap</see> double buffer for this item.
		/// </summary>
		private Bitmap _bitmap;

		/// <summary>
		/// The <see cref="Graphics">Graphics</see> double buffer for this item.
		/// </summary>
		private Graphics _graphics;

		/// <summary>
		/// The date/time that is selected by the user.
		/// </summary>
		private DateTime _dateTime;

		/// <summary>
		/// Specifies if this item is enabled.
		/// </summary>
		private bool _enabled;

		/// <summary>
		/// The height of this item.
		/// </summary>
		private int _height;

		/// <summary>
		/// The index of this item in the parent SensePanel control.
		/// </summary>
		private int _index;

		/// <summary>
		/// The label text displayed with this item.
		/// </summary>
		private string _labelText;
		#endregion

		#region Instance events (public)

		/// <summary>
		/// Generated after the user has selected a new date or time via the Sense date
		/// and/or time dialog.
		/// </summary>
		public event DateTimeChangedEventHandler OnDateTimeChanged;

		/// <summary>
		/// Generated if the <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>
		/// wishes to request an action from the parent SensePanel control, such as
		/// re-rendering or scrolling.
		/// </summary>
		public event SenseListControl.RequestActionHandler RequestAction;
		
		/// <summary>
		/// Generated if the <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see>
		/// wishes to request a reference to the parent SensePanel control.
		/// </summary>
		public event SenseListControl.RequestParentHandler RequestParent;
		#endregion

		#region Instance attributes (private)

		/// <summary>
		/// The <see cref="Point">Point</see> outlining the "mouse down" (primed) position
		/// for this item.
		/// </summary>
		private Point _mouseDown;

		/// <summary>
		/// The minimum movement to recognize performed by the mouse in order to cancel an
		/// item prime and scroll operations.
		/// </summary>
		private int _mouseMin;

		/// <summary>
		/// The name of this item.
		/// </summary>
		private string _name;

		/// <summary>
		/// The <see cref="Point">Point</see> representing the x/y coordinates of the
		/// date box.
		/// </summary>
		private Point _ptDate;

		/// <summary>
		/// The <see cref="Point">Point</see> representing the x/y coordinates of the
		/// time box.
		/// </summary>
		private Point _ptTime;

		/// <summary>
		/// The client <see cref="Rectangle">Rectangle</see> of this item.
		/// </summary>
		private Rectangle _rect;

		/// <summary>
		/// The <see cref="Rectangle">Rectangle</see> of the date text on the display.
		/// </summary>
		private Rectangle _rectDate;

		/// <summary>
		/// The <see cref="Rectangle">Rectangle</see> of the time text on the display.
		/// </summary>
		private Rectangle _rectTime;

		/// <summary>
		/// Specifies if a separator is drawn at the bottom of this item.
		/// </summary>
		private bool _showSeparator;

		/// <summary>
		/// The display style for this item.
		/// </summary>
		private Style _style;

		/// <summary>
		/// The user defined tag for this item.
		/// </summary>
		private object _tag;

		/// <summary>
		/// Specifies if this item is visible.
		/// </summary>
		private bool _visible;

		/// <summary>
		/// The width of this item.
		/// </summary>
		private int _width;
		#endregion
    }
}
