using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
	/// <summary>
	/// A Sense Panel Button Item with 'Go' button.
	/// </summary>
	/// <remarks>
	/// <dl>
	/// <dt><b>Dependency Files:</b></dt>
	/// <dd>glidebit.dll, SenseUI.dll</dd>
	/// <dt><b>Requirements:</b></dt>
	/// <dd>Windows CE 4.1 (Pocket PC 2003 or higher) or Windows Mobile 5.0 (Smartphone or higher)</dd>
	/// </dl>
	/// </remarks>
	public class SensePanelButtonItem : SenseListControl.ISenseListItem, IDisposable
	{
		private bool _disposed;
		private Bitmap _bitmap;
		private Graphics _graphics;

		private bool _enabled;
		private bool _focused;
		private int _height;
		private int _index;
		private string _labelText;
		/// <summary>
		/// (-1, -1) means no press is being tracked; any other value is the point of a press that
		/// began on the button.
		/// </summary>
		private Point _mouseDown;		// Mouse has MouseDown event
		private int _mouseMin;
		private string _name;
		private Rectangle _rect;
		/// <summary>
		/// Button area in buffer coordinates, from the last OnRender; it stays empty until the
		/// first render, so taps before then are ignored.
		/// </summary>
		private Rectangle _rectButton;
		private bool _showPressed;
		private bool _showSeparator;
		private object _tag;
		private string _text;
		private bool _visible;
		private int _width;

		#region Public Constructors

		/// <summary>
		/// Creates a new instance of the SensePanelButtonItem class.
		/// </summary>
		public SensePanelButtonItem()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Creates a new instance of the SensePanelButtonItem class.
		/// </summary>
		/// <param name="Name">Name of the 'SensePanelButtonItem'.</param>
		public SensePanelButtonItem(string Name)
		{
			ModuleInitialization.Initializer.Initialize();

			_enabled = true;
			// Default heights: 96 pixels on VGA and 48 on QVGA.
			_height = Resolution.ScreenIsVGA ? (int)SensePanels.Button_Height_VGA : (int)SensePanels.Button_Height_QVGA;
			_index = -1;
			_labelText = string.Empty;
			_mouseDown = new Point(-1, -1);
			_mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
			_name = string.Empty;
			_rect = Rectangle.Empty;
			_rectButton = Rectangle.Empty;
			_showSeparator = true;
			_text = string.Empty;
			_visible = true;
			_width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

			// Assigned after the defaults so the caller's name replaces the empty default.
			_name = Name;
		}

		#endregion Public Constructors

		#region Private Methods

		#region _destroyBufferGraphics
		/// <summary>
		/// Releases the buffer and its Graphics; the next OnRender redraws the label, separator and
		/// button.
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
		#endregion _destroyBufferGraphics

		#region _createBufferGraphics
		private void _createBufferGraphics()
		{
			// The buffer is the size of the client rectangle, and every part of this item is drawn
			// into it.
			_bitmap = new Bitmap(_rect.Width, _rect.Height);
			_graphics = Graphics.FromImage(_bitmap);
		}
		#endregion _createBufferGraphics

		#region _notifyClick
		private void _notifyClick()
		{
			// Copying to a local means a handler removed after the null check is still safe to
			// call.
			ClickEventHandler ev = (this.OnClick);
			if (ev != null)
				ev(this);
		}
		#endregion _notifyClick

		#region _notifyRequestAction
		private void _notifyRequestAction(string action)
		{
			SenseListControl.RequestActionHandler ev = (this.RequestAction);
			if (ev != null)
				ev(this, new SenseListControl.RequestActionEventArgs(action));
		}
		#endregion _notifyRequestAction

		#region _requestParent
		/// <summary>
		/// Gets the parent from the target object of the RequestParent handler; returns null if
		/// there is no handler or the target is some other type.
		/// </summary>
		private SenseListControl _requestParent()
		{
			SenseListControl parentControl = null;
			SenseListControl.RequestParentHandler ev = (this.RequestParent);
			if (ev != null)
				parentControl = (ev.Target as SenseListControl);
			return parentControl;
		}
		#endregion _requestParent

		#endregion Private Methods
		#region Public Methods

		#region Dispose
		/// <summary>
		/// Releases all resources used by this SensePanelButtonItem object.
		/// </summary>
		/// <remarks>
		/// Call <see cref="Dispose()">Dispose</see> when you are finished using the <see cref="SensePanelButtonItem">SensePanelButtonItem</see>. The <see cref="Dispose()">Dispose</see>
		/// method leaves the <see cref="SensePanelButtonItem">SensePanelButtonItem</see> in an unusable state. After
		/// calling <see cref="Dispose()">Dispose</see>, you must release all references to the
		/// <see cref="SensePanelButtonItem">SensePanelButtonItem</see> so the garbage collector can reclaim
		/// the memory that the <see cref="SensePanelButtonItem">SensePanelButtonItem</see> was occupying.
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="SensePanelButtonItem">SensePanelButtonItem</see> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		private void Dispose(bool disposing)
		{
			// Only the buffer needs releasing; this item holds no images.
			if (_disposed == false)
			{
				if (disposing)
				{
					_destroyBufferGraphics();
				}
			}
			_disposed = true;
		}
		#endregion Dispose


		#region OnHandleCreated, OnHandleDisposed
		/// <summary>
		/// Function that occurs on creation of the item.
		/// </summary>
		/// <remarks>
		/// Parent control will call this function when the item is created.
		/// Most fields will be available for use on incoming call.
		/// </remarks>
		public void OnHandleCreated()
		{
		}

		/// <summary>
		/// Function that occurs on disposal of the item.
		/// </summary>
		/// <remarks>
		/// Parent control will call this function when the item is disposed.
		/// Do not rely upon fields being available for use on incoming call.
		/// </remarks>
		public void OnHandleDisposed()
		{
		}
		#endregion OnHandleCreated, OnHandleDisposed

		#region OnGotFocus, OnLostFocus
		/// <summary>
		/// Function that occurs on gain of mouse focus.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public void OnGotFocus(int x, int y)
		{
		}

		/// <summary>
		/// Function that occurs on loss of mouse focus.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public void OnLostFocus(int x, int y)
		{
			// Redraws so the button loses its focused look.
			this._focused = false;
			this._destroyBufferGraphics();
			this._notifyRequestAction("INVALIDATE");
		}
		#endregion OnGotFocus, OnLostFocus

		#region OnMouseDown, OnMouseUp, OnMouseMove
		/// <summary>
		/// Function that occurs on mouse button down event.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		/// <param name="cancelScroll">Whether to cancel the scrolling.</param>
		public void OnMouseDown(int x, int y, ref bool cancelScroll)
		{
			// Presses never stop the list from scrolling; dragging past _mouseMin cancels the
			// press.
			cancelScroll = false;
			if (this._enabled == true)
			{
				// _rectButton is in buffer coordinates; shifting it by the item's top puts it in
				// the same space as x and y. Only the vertical shift is applied.
				Rectangle rect = this._rectButton;
				rect.Offset(0, _rect.Top);
				this._focused = false;
				// A press outside the button is ignored and leaves the item unfocused.
				if (rect.Contains(x, y))
				{
					this._mouseDown = new Point(x, y);
					this._showPressed = true;
					// Waits briefly so a move during the wait can cancel the press before the
					// pressed look is drawn.
					Thread.Sleep(100);
					if ((this._mouseDown.X.Equals(-1) == false &&
						this._mouseDown.Y.Equals(-1) == false))
					{
						this._focused = true;
						this._destroyBufferGraphics();
						this._notifyRequestAction("INVALIDATE");
					}
				}
			}
		}

		/// <summary>
		/// Function that occurs on mouse button up event.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public void OnMouseUp(int x, int y)
		{
			if (this._enabled == true)
			{
				Rectangle rect = this._rectButton;
				rect.Offset(0, _rect.Top);
				// Only a press that began on the button and was not cancelled by a drag counts.
				if ((this._mouseDown.X.Equals(-1) == false &&
					this._mouseDown.Y.Equals(-1) == false))
				{
					// Resets and redraws before raising OnClick, so handlers see the item already
					// released.
					this._mouseDown = new Point(-1, -1);
					this._showPressed = false;
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
					// Releasing outside the button cancels the click but still clears the pressed
					// look.
					if (rect.Contains(x, y))
					{
						this._notifyClick();
					}
				}
			}
		}

		/// <summary>
		/// Function that occurs on mouse move event.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public void OnMouseMove(int x, int y)
		{
			if (this._enabled == true)
			{
				// Moving more than _mouseMin from the press point on either axis cancels the press
				// and its focus.
				if ((this._mouseDown.X.Equals(-1) == false && (Math.Abs(this._mouseDown.X - x) > this._mouseMin)) ||
					(this._mouseDown.Y.Equals(-1) == false && (Math.Abs(this._mouseDown.Y - y) > this._mouseMin)))
				{
					this._focused = false;
					this._mouseDown = new Point(-1, -1);
					this._showPressed = false;
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion OnMouseDown, OnMouseUp, OnMouseMove

		#region OnRender
		/// <summary>
		/// Function that occurs on render event, requesting to draw the item.
		/// </summary>
		/// <param name="g">Graphics handle.</param>
		public void OnRender(Graphics g)
		{
			if (_bitmap == null)
			{
				Rectangle rectItem = new Rectangle(0, 0, this._rect.Width, this._rect.Height);

				this._createBufferGraphics();
				this._graphics.Clear(SenseColors.List_Background);
				// Label is drawn first, and the button is drawn on top of it on the right.
				SenseFont.Panel.Draw.LabelText(this._graphics, this._labelText, StringAlignment.Near, rectItem, this._enabled);

				if (_showSeparator == true)
				{
					SenseImage.Panel.Draw.SeparatorImage(_graphics, rectItem);
				}
				// The button area is recalculated on every rebuild and used for hit testing in the
				// mouse handlers.
				this._rectButton = SenseImage.Panel.Draw.ButtonImage(this._graphics, rectItem, this._enabled, this._showPressed, this._focused);
				Rectangle rectText = this._rectButton;
				// Moves the text 4 px left and 2 px down inside the button image; for example a
				// button at (400, 20) gives text at (396, 22).
				rectText.Offset(-4, 2);
				// Nothing is drawn for empty text; a null _text would throw here.
				if (!this._text.Equals(""))
				{
					SenseFont.Control.Draw.ButtonText(this._graphics, this._text, rectText, this._enabled, this._showPressed);
				}
			}
			g.DrawImage(this._bitmap, this._rect.X, this._rect.Y);
		}
		#endregion OnRender

		#region OnResize
		/// <summary>
		/// Function that occurs on resize event.
		/// </summary>
		public void OnResize()
		{
		}
		#endregion OnResize
		#endregion Public Methods

		#region Public Properties

		#region Children
		/// <summary>
		/// Gets or sets the child items for this item.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A <see cref="List{ISenseListItem}">List&lt;ISenseListItem&gt;</see> object that represents the child items of
		/// this <see cref="ISenseListItem">ISenseListItem</see>.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		public List<SenseListControl.ISenseListItem> Children
		{
			get
			{
				return (null);
			}
			set
			{
				// Child items are not supported: the getter always returns null and the setter
				// always throws.
				throw (new NotImplementedException());
			}
		}
		#endregion

		#region ClientRectangle
		/// <summary>
		/// Gets or sets the ClientRectangle of item assigned by parent control.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A <see cref="Rectangle">Rectangle</see> for item.
		/// </returns>
		public Rectangle ClientRectangle
		{
			get
			{
				return (this._rect);
			}
			set
			{
				// The buffer is kept, so a rectangle of a new size takes effect only once some
				// other change drops the buffer.
				this._rect = value;
			}
		}
		#endregion ClientRectangle

		#region Enabled
		/// <summary>
		/// Gets or sets a value indicating whether the item is enabled.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// true if the item is enabled; otherwise, false.
		/// </returns>
		public bool Enabled
		{
			get
			{
				return (this._enabled);
			}
			set
			{
				if (value != this._enabled)
				{
					this._enabled = value;
					// With no rectangle yet, the value is only stored, because the parent has not
					// laid the item out.
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion Enabled

		#region Height
		/// <summary>
		/// Gets or sets the height of item.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A value representing the height for item.
		/// </returns>
		/// <remarks>
		/// <para>Pixel size of height is dependent upon screen resolution.</para>
		/// <dl>
		/// <dt><b>Developers Note:</b></dt>
		/// <dd>If owner control has a rectangle,
		/// this function guarentees a fresh rectangle upon size change.
		/// If rectangle is empty, function expects parent control to provide allocated rectangles.
		/// In this known situation, no buffer graphics is created.
		/// </dd>
		/// </dl>
		/// </remarks>
		public int Height
		{
			get
			{
				return (this._height);
			}
			set
			{
				if (value != this._height)
				{
					this._height = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion Height

		#region Index
		/// <summary>
		/// Gets or sets the index of the item in the list.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// Index of the item for the list.
		/// </returns>
		public int Index
		{
			get
			{
				return (this._index);
			}
			set
			{
				this._index = value;
			}
		}
		#endregion Index

		#region LabelText
		/// <summary>
		/// Gets or sets the label's text displayed within the 'SensePanelButtonItem'.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// The text displayed within the 'SensePanelButtonItem' label. The default value is an empty
		/// string ("").
		/// </returns>
		public string LabelText
		{
			get
			{
				return (this._labelText);
			}
			set
			{
				if (value != this._labelText)
				{
					this._labelText = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion LabelText

		#region Name
		/// <summary>
		/// Gets or sets the name of the item in the list.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// Name of the item for the list.
		/// </returns>
		public string Name
		{
			get
			{
				return (this._name);
			}
			set
			{
				this._name = value;
				// Always notifies, even when the name is unchanged.
				this._notifyRequestAction("NAME_CHANGE");
			}
		}
		#endregion Name

		#region Text
		/// <summary>
		/// Gets or sets the text associated with the 'SensePanelButtonItem' 'Go' button.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A string that contains the text associated with the 'SensePanelButtonItem' 'Go' button. The default value is an empty
		/// string ("").
		/// </returns>
		/// <remarks>
		/// <dl>
		/// <dt><b>Developers Note:</b></dt>
		/// <dd>If owner control has a rectangle,
		/// this function invalidates upon change.
		/// If rectangle is empty, function expects parent control to provide allocated rectangles.
		/// In this known situation, no buffer graphics is created.
		/// </dd>
		/// </dl>
		/// </remarks>
		public string Text
		{
			get
			{
				return (this._text);
			}
			set
			{
				if (value != this._text)
				{
					this._text = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion Text

		#region ShowSeparator
		/// <summary>
		/// Gets or sets a value indicating whether item will show separator after item.
		/// Default value is <b>true</b>.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// true if show separator; otherwise, false.
		/// </returns>
		public bool ShowSeparator
		{
			get
			{
				return (this._showSeparator);
			}
			set
			{
				if (value != this._showSeparator)
				{
					this._showSeparator = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion ShowSeparator

		#region Tag
		/// <summary>
		/// Gets or sets an object that contains data about the <see cref="ISenseListItem">ISenseListItem</see>.
		/// Tag property is provided for convenience for your programming needs.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// An <see cref="Object">Object</see> that contains data about the control.
		/// The default is null.
		/// </returns>
		public object Tag
		{
			get
			{
				return (this._tag);
			}
			set
			{
				this._tag = value;
			}
		}
		#endregion Tag

		#region Visible
		/// <summary>
		/// Gets or sets a value indicating whether the control is displayed.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// true if the control is displayed; otherwise, false.
		/// </returns>
		public bool Visible
		{
			get
			{
				return (this._visible);
			}
			set
			{
				if (value != this._visible)
				{
					this._visible = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					// Uses a separate action so the list can re-lay out around the shown or hidden
					// item as well as repaint.
					this._notifyRequestAction("INVALIDATE_VISIBILITY");
				}
			}
		}
		#endregion Visible

		#region Width
		/// <summary>
		/// Gets or sets the width of item.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A value representing the width for item.
		/// </returns>
		/// <remarks>
		/// <para>Pixel size of width is dependent upon screen resolution.</para>
		/// <dl>
		/// <dt><b>Developers Note:</b></dt>
		/// <dd>If owner control has a rectangle,
		/// this function guarentees a fresh rectangle upon size change.
		/// If rectangle is empty, function expects parent control to provide allocated rectangles.
		/// In this known situation, no buffer graphics is created.
		/// </dd>
		/// </dl>
		/// </remarks>
		public int Width
		{
			get
			{
				return (this._width);
			}
			set
			{
				if (value != this._width)
				{
					this._width = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion Width
		#endregion Public Properties

		#region Public Events

		#region OnClick
		/// <summary>
		/// A delegate for a routine that can capture the OnClick event for the item.
		/// </summary>
		public delegate void ClickEventHandler(object Sender);

		/// <summary>
		/// Occurs when the item is clicked.
		/// </summary>
		public event ClickEventHandler OnClick;
		#endregion OnClick

		#region RequestAction
		/// <summary>
		/// Occurs when the item wants to make a request to the Sense List Control.
		/// </summary>
		public event SenseListControl.RequestActionHandler RequestAction;
		#endregion

		#region RequestParent
		/// <summary>
		/// Occurs when the item wants to make a request to the parent Sense List Control.
		/// </summary>
		public event SenseListControl.RequestParentHandler RequestParent;
		#endregion

		#endregion Public Events
	}
}
