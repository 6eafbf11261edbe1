using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;
using SenseFont = BribeRia.SenseSDK.DrawingCE.SenseAPIs.SenseFont;
using SenseImage = BribeRia.SenseSDK.DrawingCE.SenseAPIs.SenseImage;

namespace BribeRia.SenseSDK
{
	///<summary>
	///Class creates a SensePanel list item with a trackbar.  The trackbar can be clicked or slid left and right to simulate a changing value.
	///</summary>
	public class SensePanelTrackbarItem : SenseListControl.ISenseListItem, IDisposable
		{
			private bool _disposed;
			private Bitmap _bitmap;
			private Graphics _graphics;
			private bool _buttonAnimation = true;
			private bool _enabled = true;
			/// <summary>
			/// Default row height and width depend on the screen class: 75 by 480 on VGA, 37 by 240
			/// otherwise.
			/// </summary>
			private int _height = (Resolution.ScreenIsVGA ? (int)SensePanels.Trackbar_Height_VGA : (int)SensePanels.Trackbar_Height_QVGA);
			private int _index = -1;
			private string _name = String.Empty;
			/// <summary>
			/// (-1, -1) means no touch is being tracked. Only Y is reset to -1 once a horizontal
			/// drag is committed, so X still marks a live press.
			/// </summary>
			private Point _mouseDown = new Point(-1, -1);
			private int _mouseDownValue;
			/// <summary>
			/// Movement threshold in pixels (15 on VGA, 8 otherwise). It separates a tap from a
			/// drag and also widens the trackbar hit band on every side.
			/// </summary>
			private int _mouseMin = (Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA);
			private bool _processEntireButton = true;
			private Rectangle _rect = Rectangle.Empty;
			private Rectangle _rectTrackbar = Rectangle.Empty;
			private bool _showPressed;
			private bool _showSeparator = true;
			private object _tag;
			private string _text = String.Empty;
			private int _value;
			private bool _visible = true;
			private int _width = (Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA);
			///<summary>
			///Event handler will be executed when the button is clicked.
			///</summary>
			public event ClickEventHandler OnClick;
			///<summary>
			///Event notification of control value
			///</summary>
			public event ValueEventHandler OnValueChanged;
			///<summary>
			///Event handler used to notify the parent control that this control needs something.
			///</summary>
			public event SenseListControl.RequestActionHandler RequestAction;
			///<summary>
			///Event handler used to notify the parent control that needs to be identified.
			///</summary>
			public event SenseListControl.RequestParentHandler RequestParent;

			///<summary>
			///Initializes the item
			///</summary>
			public SensePanelTrackbarItem()
		{ }

			///<summary>
			///Initializes the item
			///</summary>
			///<param name="Name">The unique name of the control</param>
			public SensePanelTrackbarItem(string Name)
		{
			_name = Name;
		}
		#region (class) ISenseListItem Members

			///<summary>
			///New value for button.
			///</summary>
			///<param name="newValue">Value to set button to after gradual increase from current value.</param>
			public void AnimateValueTo(int newValue)
		{
			// Clamp to the 0..100 range before animating.
			if (newValue < 0) newValue = 0;
			if (newValue > 100) newValue = 100;

			if (!newValue.Equals(_value))
			{
				int start = _value;
				int i;

				// Steps in increments of 5 and asks the parent to repaint and wait at each step,
				// so the intermediate positions are drawn. The last step can fall short of the
				// target, for example 70 to 12 stops at 15, so the exact value is set after it.
				if (start < newValue)
				{ for (i = start; i <= newValue; i = i + 5) { _value = i; _notifyRequestAction("INVALIDATE_WAIT"); } }
				else
				{ for (i = start; i >= newValue; i = i - 5) { _value = i; _notifyRequestAction("INVALIDATE_WAIT"); } }
				if (!_value.Equals(newValue)) { _value = newValue; _notifyRequestAction("INVALIDATE_WAIT"); }
			}
		}

			///<summary>
			///Dispose of the item.
			///</summary>
			public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

			///<summary>
			///Event notification of control parent window getting focus
			///</summary>
			///<param name="x">Mouse x at focus</param>
			///<param name="y">Mouse y at focus</param>
			public void OnGotFocus(int x, int y)
		{ }

			///<summary>
			///Event notification of control handle creation
			///</summary>
			public void OnHandleCreated()
		{ }

			///<summary>
			///Event notification of control handle disposal
			///</summary>
			public void OnHandleDisposed()
		{ }

			///<summary>
			///Event notification of control parent window losing focus
			///</summary>
			///<param name="x">Mouse x at focus loss</param>
			///<param name="y">Mouse y at focus loss</param>
			public void OnLostFocus(int x, int y)
		{ }

			///<summary>
			///Event notification of control mouse down event on client area
			///</summary>
			///<param name="x">Mouse x value</param>
			///<param name="y">Mouse y value</param>
			///<param name="cancelScroll">True to cancel the list scrolling (set from the control)</param>
			public void OnMouseDown(int x, int y, ref bool cancelScroll)
		{
			// A touch on this item never stops the list from scrolling at press time. Scrolling is
			// only stopped once a horizontal drag starts.
			cancelScroll = false;

			if (_enabled)
			{
				_mouseDownValue = _value;
				_mouseDown = new Point(x, y);

				Thread.Sleep(SenseMouse.ThreadSleep);
				// The pressed highlight is shown only for touches above or below the trackbar band
				// (widened by _mouseMin). A touch on the bar itself does not highlight the row.
				if (!_mouseDown.X.Equals(-1) && !_mouseDown.Y.Equals(-1) && _buttonAnimation)
				{ if (y < _rectTrackbar.Y - _mouseMin || y > _rectTrackbar.Bottom + _mouseMin) { _showPressed = true; _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE"); } }
			}
		}

			///<summary>
			///Event notification of control mouse move client area
			///</summary>
			///<param name="x">Mouse x value</param>
			///<param name="y">Mouse y value</param>
			public void OnMouseMove(int x, int y)
		{
			// A vertical move beyond the threshold abandons the press, so the gesture becomes a
			// list scroll and the highlight is removed.
			if (!_mouseDown.Y.Equals(-1) && Math.Abs(_mouseDown.Y - y) > _mouseMin)
			{
				_mouseDown = new Point(-1, -1);
				if (_buttonAnimation)
				{ _showPressed = false; _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE"); }
			}
			else if (!_mouseDown.X.Equals(-1) && Math.Abs(_mouseDown.X - x) > _mouseMin)
			{
				if (_buttonAnimation && _showPressed) { _destroyBufferGraphics(); }
				_showPressed = false;
				// Once a horizontal drag is committed, vertical jitter must no longer cancel it.
				_mouseDown.Y = -1;		// We're no longer checking the Y value

				// Holds the list still while the thumb is dragged.
				_requestParent().ScrollList(0);

				if (x >= _rectTrackbar.X - _mouseMin && x <= _rectTrackbar.Right + _mouseMin)
				{
					// Position maps to a percentage rounded to tenths, so values move in steps of
					// 10. For example, with bar X=40, Width=200 and x=113: 73/200=0.365, rounded
					// to 0.4, giving 40.
					int newValue = (int)(Math.Round((float)(x - _rectTrackbar.X) / (float)_rectTrackbar.Width, 1) * 100);
					if (!_value.Equals(newValue))
					{
						// Only one drag type can be used per control
						if (_processEntireButton)
						{ if (_rect.Contains(x, y)) { _value = newValue; _notifyRequestAction("INVALIDATE_WAIT"); } else { _mouseDown = new Point(-1, -1); AnimateValueTo(_mouseDownValue); _notifyRequestAction("INVALIDATE"); } }
						else
						{ if (y >= _rectTrackbar.Y - _mouseMin && y <= _rectTrackbar.Bottom + _mouseMin) { _value = newValue; _notifyRequestAction("INVALIDATE_WAIT"); } else { _mouseDown = new Point(-1, -1); AnimateValueTo(_mouseDownValue); _notifyRequestAction("INVALIDATE"); } }
					}
				}
			}
		}

			///<summary>
			///Event notification of control mouse up event on client area
			///</summary>
			///<param name="x">Mouse x value</param>
			///<param name="y">Mouse y value</param>
			public void OnMouseUp(int x, int y)
		{
			// A disabled item only clears its tracked press, below.
			if (_enabled)
			{
				if (_buttonAnimation && _showPressed) { _destroyBufferGraphics(); }
				_showPressed = false;
				_notifyRequestAction("INVALIDATE");

				// In whole-button mode, any tracked press sets the value from x. Otherwise the
				// release must fall within the bar band; a release elsewhere in the row restores
				// the starting value and raises OnClick.
				if (_processEntireButton)
				{ if (!_mouseDown.X.Equals(-1)) { _moveValue(x); } }
				else if (!_mouseDown.X.Equals(-1))
				{ if (y >= _rectTrackbar.Y - _mouseMin && y <= _rectTrackbar.Bottom + _mouseMin) { _moveValue(x); } else { AnimateValueTo(_mouseDownValue); if (_rect.Contains(x, y)) { _notifyClick(); } } }
				else if (!_value.Equals(_mouseDownValue)) { AnimateValueTo(_mouseDownValue); }
			}

			// Always clear the tracked press, so the next touch starts fresh.
			_mouseDown = new Point(-1, -1);
		}

			///<summary>
			///Primary drawing method. This method is not to be called directly. This is only included to be used by the parent control. 
			///</summary>
			///<param name="g">Graphics context to draw on.</param>
			public void OnRender(Graphics g)
		{
			#region Panel

			// The buffer caches only the background, selection, separator and bar base. It is
			// rebuilt after any setter or press change destroys it. Text and the value thumb are
			// drawn on every render.
			if (_bitmap == null)
				{
				Rectangle rect = new Rectangle(0, 0, _rect.Width, _rect.Height);
				_createBufferGraphics();

				_graphics.Clear(SenseColors.List_Background);

				if (_buttonAnimation && _showPressed) { SenseImage.Panel.Draw.SelectedImage(_graphics, rect); }
				if (_showSeparator) { SenseImage.Panel.Draw.SeparatorImage(_graphics, rect); }

				SenseImage.Panel.Draw.TrackbarImageBase(_graphics, rect, _enabled);
			}

			g.DrawImage(_bitmap, _rect.X, _rect.Y);

			#endregion

			#region Font

			SenseFont.PanelTextLayout layout = new SenseFont.PanelTextLayout(_text, _value.ToString() + "%");
			layout.PanelRectangle = _rect;
			layout.Enabled = _enabled;
			layout.Pressed = _showPressed;

			SenseFont.Panel.Draw.PanelText(g, layout);

			#endregion

			#region Image

			// The trackbar rectangle is known only after a render. Hit tests before the first
			// render use Rectangle.Empty.
			_rectTrackbar = SenseImage.Panel.Draw.TrackbarImageValue(g, _rect, _enabled, _value);

			#endregion
		}

			///<summary>
			///Event notification of control resize
			///</summary>
			public void OnResize()
		{
		}
		#endregion

		#region (class) Properties
		#region Get Properties

			///<summary>
			///Returns the rectangle bounds of the region that can be clicked
			///</summary>
			public Rectangle ClientRectangle { get { return _rect; } set { _rect = value; } }

		#endregion

		#region Get and Set Properties

			///<summary>
			///Determines if button is animated when clicked
			///</summary>
			public bool ButtonAnimation { get { return _buttonAnimation; } set { _buttonAnimation = value; } }

			///<summary>
			///List of child list items or null if this list item cannot have children
			///</summary>
			public List<SenseListControl.ISenseListItem> Children { get { return null; } set { throw (new NotImplementedException()); } }

			///<summary>
			///If this item can be selected.
			///</summary>
			public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (value != _enabled)
				{
					_enabled = value;

					// Before the parent has assigned bounds there is nothing to redraw, so only
					// the field changes.
					if (!_rect.Equals(Rectangle.Empty))
					{ _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE"); }
				}
			}
		}

			///<summary>
			///Current position in control array
			///</summary>
			public int Index { get { return _index; } set { _index = value; } }

			///<summary>
			///Name of control
			///</summary>
			public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				_notifyRequestAction("NAME_CHANGE");
			}
		}

			///<summary>
			///Height of list item
			///</summary>
			public int Height
		{
			get { return _height; }
			set
			{
				if (value != _height)
				{
					_height = value;

					if (!_rect.Equals(Rectangle.Empty))
					{ _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE"); }
				}
			}
		}

			///<summary>
			///True to allow the user to click anywhere on the button to set a value based on where the user clicks on the trackbar.  False to make the user touch the trackbar to set the value
			///</summary>
			public bool ProcessEntireButton { get { return _processEntireButton; } set { _processEntireButton = value; } }

			///<summary>
			///Determines if separator line is displayed when item is selected
			///</summary>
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

					if (!_rect.Equals(Rectangle.Empty))
					{ _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE"); }
				}
			}
		}

			///<summary>
			///User-defined object.
			///</summary>
			public object Tag { get { return _tag; } set { _tag = value; } }

			///<summary>
			///Text to be displayed on list item's button
			///</summary>
			public string Text
		{
			get { return _text; }
			set
			{
				if (value != _text)
				{
					_text = value;

					// The text is drawn outside the cached buffer, so the buffer can be kept.
					if (!_rect.Equals(Rectangle.Empty)) { _notifyRequestAction("INVALIDATE"); }
				}
			}
		}

			///<summary>
			///Current button value to set. Must be between 0 and 100
			///</summary>
			public int Value
		{
			get { return _value; }
			set
			{
				if (value != _value)
				{
					// No clamping and no OnValueChanged here; only user taps raise that event.
					_value = value;
					if (!_rect.Equals(Rectangle.Empty)) { _notifyRequestAction("INVALIDATE"); }
				}
			}
		}

			///<summary>
			///If this item is visible in the list.
			///</summary>
			public bool Visible
		{
			get { return _visible; }
			set
			{
				if (value != _visible)
				{
					_visible = value;

					if (!_rect.Equals(Rectangle.Empty))
					{ _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE_VISIBILITY"); }
				}
			}
		}

			///<summary>
			///Width of list item
			///</summary>
			public int Width
		{
			get { return _width; }
			set
			{
				if (value != _width)
				{
					_width = value;

					if (!_rect.Equals(Rectangle.Empty))
					{ _destroyBufferGraphics(); _notifyRequestAction("INVALIDATE"); }
				}
			}
		}
		#endregion
		#endregion

		#region (class) Event Handlers
		///<summary>
		///Delegate declaration for OnClick event notification
		///</summary>
		///<param name="Sender">Object that fired the event</param>
		public delegate void ClickEventHandler(object Sender);

		///<summary>
		///Delegate declaration for OnValueChanged event notification
		///</summary>
		///<param name="Sender">Object that fired the event</param>
		///<param name="Value">The new value of the trackbar</param>
		public delegate void ValueEventHandler(object Sender, int Value);

		#endregion

		#region (class) Helper Methods

		///<summary>
		///Cleans up the bitmap and graphics objects
		///</summary>
		///<param name="disposing">Whether or not the object should be disposed</param>
		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_destroyBufferGraphics();
				}
			}

			// Marked disposed even on the finalizer path, so a later Dispose call does nothing.
			_disposed = true;
		}

		///<summary>
		///Notify OnClick event if delegate has object assigned
		///</summary>
		private void _notifyClick()
		{
			if (OnClick != null) { OnClick(this); }
		}

		///<summary>
		///Notify OnValueChanged event if delegate has object assigned
		///</summary>
		private void _notifyValueChanged()
		{
			if (OnValueChanged != null) { OnValueChanged(this, _value); }
		}

		///<summary>
		///Notify RequestAction event if delegate has object assigned
		///</summary>
		///<param name="action">Action being requested</param>
		private void _notifyRequestAction(string action)
		{
			if (RequestAction != null) { RequestAction(this, new SenseListControl.RequestActionEventArgs(action)); }
		}

		///<summary>
		///Returns the parent list control that is the target of the RequestParent delegate
		///</summary>
		private SenseListControl _requestParent()
		{
			SenseListControl sl = null;
			// The parent is found from the delegate's target object. It stays null if the handler
			// is not a SenseListControl method.
			if (RequestParent != null) { sl = RequestParent.Target as SenseListControl; }
			return sl;
		}

		///<summary>
		///Create the bitmap and graphics objects
		///</summary>
		private void _createBufferGraphics()
		{
			_bitmap = new Bitmap(_rect.Width, _rect.Height);
			_graphics = Graphics.FromImage(_bitmap);
		}

		///<summary>
		///Dispose the bitmap and graphics objects
		///</summary>
		private void _destroyBufferGraphics()
		{
			if (_graphics != null) { _graphics.Dispose(); _graphics = null; }
			if (_bitmap != null) { _bitmap.Dispose(); _bitmap = null; }
		}

		///<summary>
		///Move the trackbar button to simulate the value
		///</summary>
		///<param name="x">the x coordinate</param>
		private void _moveValue(int x)
		{
			int newx = x - _rectTrackbar.X;

			if (newx < 0) { newx = 0; }

			// A tap at or left of the bar start (newx 0) still applies when the current value or
			// the value at press time is non-zero, so the bar can be moved to 0.
			if (newx > 0 || (newx.Equals(0) && !_value.Equals(0) || !_mouseDownValue.Equals(0)))
			{
				// Create percentage from the trackbar width and the amount that the user clicked
				AnimateValueTo((int)(Math.Round((float)newx / (float)_rectTrackbar.Width,1) * 100));
				
				// Raised after the animation finishes, with the final value.
				_notifyValueChanged();
			}
		}

		#endregion
	}
}
