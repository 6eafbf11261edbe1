using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Drawing;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
	/// <summary>
	/// A Sense Panel On-Off Item with on-off button.
	/// </summary>
	/// <remarks>
	/// <dl>
	/// <dt><b>Dependency Files:</b></dt>
	/// <dd>glidebit.dll, SenseUI.dll</dd>
	/// <dt><b>Requirements:</b></dt>
	/// <dd>Windows CE 4.1 (Pocket PC 2003 or higher) or Windows Mobile 5.0 (Smartphone or higher)</dd>
	/// </dl>
	/// </remarks>
	public class SensePanelOnOffItem : SenseListControl.ISenseListItem, IDisposable
	{
		/// <summary>
		/// Set once the dispose path has run, so later calls to Dispose skip releasing resources a
		/// second time.
		/// </summary>
		private bool _disposed;
		/// <summary>
		/// Off-screen buffer for the item's static look; null means it must be redrawn, and every
		/// setting change nulls it through _destroyBufferGraphics.
		/// </summary>
		private Bitmap _bitmap;
		private Graphics _graphics;

		private bool _buttonAnimation;
		private bool _enabled;
		private int _height;
		private Image _image;
		private IImage _iimage;
		private Size _imageSize;
		private int _index;
		/// <summary>
		/// (-1, -1) means no press is being tracked; any other value is the point of the current
		/// press.
		/// </summary>
		private Point _mouseDown;		// Mouse has MouseDown event
		/// <summary>
		/// A drag longer than this many pixels on either axis cancels the press, so scrolling the
		/// list does not toggle the item.
		/// </summary>
		private int _mouseMin;
		private string _name;
		private bool _processEntireButton;
		private Rectangle _rect;
		/// <summary>
		/// Area of the on/off image, taken from the last OnRender; it stays empty until the first
		/// render, so X is 0 and every tap lands on or right of it.
		/// </summary>
		private Rectangle _rectOnOff;
		private bool _showPressed;
		private bool _showOnOffPressed;
		private bool _showSeparator;
		private ItemStatus _status;
		private object _tag;
		private string _text1;
		private string _text2;
		private bool _visible;
		private int _width;

		#region Public Constructors

		/// <summary>
		/// Creates a new instance of the SensePanelOnOffItem class.
		/// </summary>
		public SensePanelOnOffItem()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Creates a new instance of the SensePanelOnOffItem class.
		/// </summary>
		/// <param name="Name">Name of the 'SensePanelOnOffItem'.</param>
		public SensePanelOnOffItem(string Name)
		{
			ModuleInitialization.Initializer.Initialize();

			_buttonAnimation = true;
			_enabled = true;
			// Default heights: 75 pixels on VGA and 37 on QVGA, about double for the finer screen.
			_height = Resolution.ScreenIsVGA ? (int)SensePanels.OnOff_Height_VGA : (int)SensePanels.OnOff_Height_QVGA;
			_imageSize = Size.Empty;
			_index = -1;
			// Starts with no press being tracked.
			_mouseDown = new Point(-1, -1);
			_mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
			_name = string.Empty;
			_processEntireButton = true;
			_rect = Rectangle.Empty;
			_rectOnOff = Rectangle.Empty;
			_showSeparator = true;
			_status = ItemStatus.Off;
			_text1 = string.Empty;
			_text2 = string.Empty;
			_visible = true;
			_width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

			// Assigned after the defaults so the caller's name replaces the empty default.
			_name = Name;
		}

		#endregion Public Constructors

		#region Private Methods

		#region _destroyBufferGraphics
		/// <summary>
		/// Releases the buffer and its Graphics; the next OnRender sees a null bitmap and redraws
		/// the whole item.
		/// </summary>
		private void _destroyBufferGraphics()
		{
			// The Graphics is disposed before the bitmap it draws into.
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
		/// <summary>
		/// The buffer is the size of the client rectangle; an empty rectangle gives a zero-size
		/// bitmap, which is why setters skip invalidating until the parent assigns one.
		/// </summary>
		private void _createBufferGraphics()
		{
			_bitmap = new Bitmap(_rect.Width, _rect.Height);
			_graphics = Graphics.FromImage(_bitmap);
		}
		#endregion _createBufferGraphics

		#region _getImageSize
		/// <summary>
		/// Works out the thumbnail size once and caches it; the Thumbnail and IThumbnail setters
		/// reset the cache to Size.Empty.
		/// </summary>
		private Size _getImageSize()
		{
			if (_imageSize.Equals(Size.Empty))
			{
				_imageSize = Size.Empty;
				if (_image != null)
				{
					_imageSize.Width = _image.Width;
					_imageSize.Height = _image.Height;
				}
				// If both images are set, the IImage size wins because it is read last.
				if (_iimage != null)
				{
					ImageInfo imgInfo = new ImageInfo();
					_iimage.GetImageInfo(out imgInfo);
					// ImageInfo holds unsigned sizes; unchecked keeps the cast from throwing on
					// values above int.MaxValue.
					_imageSize.Width = unchecked((int)imgInfo.Width);
					_imageSize.Height = unchecked((int)imgInfo.Height);
				}
			}
			return _imageSize;
		}
		#endregion _getImageSize

		#region _notifyClick
		private void _notifyClick()
		{
			// Copying to a local means a handler removed on another thread after the null check is
			// still safe to call.
			ClickEventHandler ev = (this.OnClick);
			if (ev != null)
				ev(this);
		}
		#endregion _notifyClick

		#region _notifyRequestAction
		/// <summary>
		/// Passes a command string such as "INVALIDATE" or "NAME_CHANGE" to the list control;
		/// nothing happens if no one has subscribed.
		/// </summary>
		private void _notifyRequestAction(string action)
		{
			SenseListControl.RequestActionHandler ev = (this.RequestAction);
			if (ev != null)
				ev(this, new SenseListControl.RequestActionEventArgs(action));
		}
		#endregion _notifyRequestAction

		#region _notifyStatusChanged
		private void _notifyStatusChanged()
		{
			StatusEventHandler handler = (this.OnStatusChanged);
			if (handler != null) handler(this, _status);
		}
		#endregion _notifyStatusChanged

		#region _requestParent
		/// <summary>
		/// Gets the parent from the target object of the RequestParent handler, so it returns null
		/// if there is no handler or the target is some other type.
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
		/// Releases all resources used by this SensePanelOnOffItem object.
		/// </summary>
		/// <remarks>
		/// Call <see cref="Dispose()">Dispose</see> when you are finished using the <see cref="SensePanelOnOffItem">SensePanelOnOffItem</see>. The <see cref="Dispose()">Dispose</see>
		/// method leaves the <see cref="SensePanelOnOffItem">SensePanelOnOffItem</see> in an unusable state. After
		/// calling <see cref="Dispose()">Dispose</see>, you must release all references to the
		/// <see cref="SensePanelOnOffItem">SensePanelOnOffItem</see> so the garbage collector can reclaim
		/// the memory that the <see cref="SensePanelOnOffItem">SensePanelOnOffItem</see> was occupying.
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="SensePanelOnOffItem">SensePanelOnOffItem</see> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		private void Dispose(bool disposing)
		{
			// Only the first call releases resources; _disposed is set even when disposing is
			// false.
			if (_disposed == false)
			{
				if (disposing)
				{
					if (_image != null)
					{
						_image.Dispose();
						_image = null;
					}
					if (this._iimage != null)
					{
						// The IImage is released through SenseImage and not through Dispose.
						SenseImage.ReleaseIImage(_iimage);
						this._iimage = null;
					}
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
			// This item never stops the list from scrolling; a later move past _mouseMin cancels
			// the press.
			cancelScroll = false;
			if (this._enabled == true)
			{
				this._mouseDown = new Point(x, y);
				// Waits briefly before drawing the pressed state; a move during the wait may reset
				// _mouseDown, and the check after it then skips the highlight.
				Thread.Sleep(SenseMouse.ThreadSleep);
				if ((this._mouseDown.X.Equals(-1) == false &&
					this._mouseDown.Y.Equals(-1) == false))
				{
					// The switch shows pressed only when the tap is on or right of the switch area
					// and only that area responds to taps.
					this._showOnOffPressed = (x >= this._rectOnOff.X) && !this._processEntireButton;
					// A tap on the switch does not highlight the whole row.
					this._showPressed = (this._buttonAnimation & !this._showOnOffPressed);
					if (this._showPressed == true)
					{
						// Drops the buffer so the redraw includes the selected background.
						this._destroyBufferGraphics();
					}
					this._notifyRequestAction("INVALIDATE");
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
				if (this._mouseDown.X.Equals(-1) == false &&
					this._mouseDown.Y.Equals(-1) == false)
				{
					if (this._showPressed == true)
					{
						this._destroyBufferGraphics();
					}
					// With ProcessEntireButton set, a tap anywhere on the item toggles the status;
					// otherwise a tap left of the switch raises OnClick.
					if (this._processEntireButton || (x >= this._rectOnOff.X))
					{
						// Toggles directly on the field, so the Status setter and its redraw are
						// skipped; INVALIDATE below redraws the item instead.
						this._status = this._status.Equals(ItemStatus.Off) ? ItemStatus.On : ItemStatus.Off;
						this._notifyStatusChanged();
					}
					else
					{
						this._notifyClick();
					}
					this._notifyRequestAction("INVALIDATE");
				}
			}
			// Always clears the press state, even when disabled or already cancelled, so the next
			// press starts fresh.
			this._mouseDown = new Point(-1, -1);
			this._showPressed = false;
			this._showOnOffPressed = false;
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
				// Moving more than _mouseMin from the press point on either axis (for example more
				// than 10 px if _mouseMin is 10) cancels the press, so the mouse up after it does
				// nothing.
				if ((this._mouseDown.X.Equals(-1) == false && (Math.Abs(this._mouseDown.X - x) > this._mouseMin)) ||
					(this._mouseDown.Y.Equals(-1) == false && (Math.Abs(this._mouseDown.Y - y) > this._mouseMin)))
				{
					this._mouseDown = new Point(-1, -1);
					this._showPressed = false;
					this._showOnOffPressed = false;
					// The buffer only shows a pressed look when animation is on, so it is rebuilt
					// only then.
					if (this._buttonAnimation)
					{
						this._destroyBufferGraphics();
					}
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
			// Redraws the static parts only when the buffer was dropped; later renders just copy
			// the buffer.
			if (_bitmap == null)
			{
				Size sizeImg = _getImageSize();
				// Width kept free on the right for the switch (96 px on VGA, 48 on QVGA) so the
				// text does not run under it.
				int bufX = Resolution.ScreenIsVGA ? (int)SenseControls.OnOff_Image_Width_VGA : (int)SenseControls.OnOff_Image_Width_QVGA;

				// Draws at the buffer origin; the buffer is placed at _rect's position in the copy
				// below.
				Rectangle rectItem = new Rectangle(0, 0, this._rect.Width, this._rect.Height);

				this._createBufferGraphics();
				this._graphics.Clear(SenseColors.List_Background);

				if (this._buttonAnimation && this._showPressed)
				{
					SenseImage.Panel.Draw.SelectedImage(this._graphics, rectItem);
				}
				if (this._image != null)
				{
					SenseImage.Panel.Draw.ThumbnailImage(this._graphics, this._image, sizeImg, rectItem);
				}
				if (this._iimage != null)
				{
					SenseImage.Panel.Draw.ThumbnailIImage(this._graphics, this._iimage, sizeImg, rectItem);
				}
				if (_showSeparator == true)
				{
					SenseImage.Panel.Draw.SeparatorImage(_graphics, rectItem);
				}
				SenseFont.PanelTextLayout textLay = new SenseFont.PanelTextLayout(this._text1, this._text2);
				textLay.PanelRectangle = rectItem;
				textLay.ThumbnailWidth = sizeImg.Width;
				textLay.ControlWidth = bufX;
				textLay.Enabled = this._enabled;
				textLay.Pressed = this._showPressed;
				SenseFont.Panel.Draw.PanelText(this._graphics, textLay);
			}

			// The switch and its text are drawn straight onto g every time, never into the buffer;
			// that is why a Status change needs no buffer rebuild.
			g.DrawImage(this._bitmap, this._rect.X, this._rect.Y);

			// The returned area is stored for hit testing in the mouse handlers; it is in the same
			// coordinates as the mouse events.
			_rectOnOff = SenseImage.Panel.Draw.OnOffImage(g, this._rect, this._enabled, this._showOnOffPressed, this._status.Equals(ItemStatus.On));
			SenseFont.Panel.Draw.OnOffText(g, this._rectOnOff, this._enabled, this._showOnOffPressed);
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

		#region ButtonAnimation
		/// <summary>
		/// Gets or sets a value indicating whether selected item will have animation.
		/// Default value is <b>true</b>.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// true if show animation; otherwise, false.
		/// </returns>
		public bool ButtonAnimation
		{
			get
			{
				return (_buttonAnimation);
			}
			set
			{
				_buttonAnimation = value;
			}
		}
		#endregion ButtonAnimation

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
					// With no rectangle yet, the parent has not laid the item out, so the value is
					// only stored and nothing is redrawn.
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

		#region IThumbnail
		/// <summary>
		/// Gets or sets the <b>IImage</b> for storage in the <b>SensePanelOnOffItem</b>.
		/// </summary>
		/// <value></value>
		/// <remarks>
		/// <para>The size of the IImage is dependent upon screen resolution.</para>
		/// <dl>
		/// <dt><b>Developers Note:</b></dt>
		/// <dd>If owner control has a rectangle,
		/// this function guarentees a fresh rectangle upon Thumbnail change.
		/// If rectangle is empty, function expects parent control to provide allocated rectangles.
		/// In this known situation, no buffer graphics is created.
		/// </dd>
		/// </dl>
		/// </remarks>
		[CLSCompliant(false)]
		public Microsoft.Drawing.IImage IThumbnail
		{
			get { return (this._iimage); }
			set
			{
				// Any assignment, even the same image, resets the size cache and redraws; the old
				// IImage is not released here.
				this._iimage = value;
				this._imageSize = Size.Empty;
				if (Rectangle.Empty.Equals(this._rect) == true)
				{
					return;
				}
				this._destroyBufferGraphics();
				this._notifyRequestAction("INVALIDATE");
			}
		}
		#endregion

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

		#region ProcessEntireButton
		/// <summary>
		/// Gets or sets a value indicating whether events and 'on-off' image processes
		/// the entire button, or just the 'on-off' image area.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// true if process entire button; otherwise, false.
		/// </returns>
		public bool ProcessEntireButton
		{
			get
			{
				return (_processEntireButton);
			}
			set
			{
				// Takes effect on the next tap; nothing is redrawn now.
				_processEntireButton = value;
			}
		}
		#endregion ProcessEntireButton

		#region PrimaryText
		/// <summary>
		/// Gets or sets the primary text associated with the 'SensePanelOnOffItem'.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A string that contains the primary text associated with the 'SensePanelOnOffItem'. The default value is an empty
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
		public string PrimaryText
		{
			get
			{
				return (this._text1);
			}
			set
			{
				if (value != this._text1)
				{
					this._text1 = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion PrimaryText

		#region SecondaryText
		/// <summary>
		/// Gets or sets the secondary text associated with the 'SensePanelOnOffItem'.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A string that contains the secondary text associated with the 'SensePanelOnOffItem'. The default value is an empty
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
		public string SecondaryText
		{
			get
			{
				return (this._text2);
			}
			set
			{
				if (value != this._text2)
				{
					this._text2 = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._destroyBufferGraphics();
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion SecondaryText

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

		#region Status
		/// <summary>
		/// Gets or sets the status for the item (<b>ItemStatus.Off</b> or <b>ItemStatus.On</b>).
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A value representing the state for item.
		/// Default value is <b>ItemStatus.Off</b>.
		/// </returns>
		/// <remarks>
		/// <para><see cref="ItemStatus">ItemStatus</see> contains two items: <b>ItemStatus.Off</b> and <b>ItemStatus.On</b>.</para>
		/// <dl>
		/// <dt><b>Developers Note:</b></dt>
		/// <dd>If owner control has a rectangle,
		/// this function invalidates upon change.
		/// If rectangle is empty, function expects parent control to provide allocated rectangles.
		/// In this known situation, no buffer graphics is created.
		/// </dd>
		/// </dl>
		/// </remarks>
		public ItemStatus Status
		{
			get
			{
				return (this._status);
			}
			set
			{
				// The switch is drawn straight from _status on every render, so only an INVALIDATE
				// is needed and the buffer is kept. Unlike a tap, this does not raise
				// OnStatusChanged.
				if (value != this._status)
				{
					this._status = value;
					if (Rectangle.Empty.Equals(this._rect) == true)
					{
						return;
					}
					this._notifyRequestAction("INVALIDATE");
				}
			}
		}
		#endregion Status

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

		#region Thumbnail
		/// <summary>
		/// Gets or sets the <see cref="Image">Image</see> for storage in the <b>SensePanelOnOffItem</b>.
		/// </summary>
		/// <value></value>
		/// <remarks>
		/// <para>The size of the image is dependent upon screen resolution.</para>
		/// <dl>
		/// <dt><b>Developers Note:</b></dt>
		/// <dd>If owner control has a rectangle,
		/// this function guarentees a fresh rectangle upon Thumbnail change.
		/// If rectangle is empty, function expects parent control to provide allocated rectangles.
		/// In this known situation, no buffer graphics is created.
		/// </dd>
		/// </dl>
		/// </remarks>
		public Image Thumbnail
		{
			get
			{
				return (this._image);
			}
			set
			{
				// The previous image is not disposed here; Dispose only frees the current one.
				this._image = value;
				this._imageSize = Size.Empty;
				if (Rectangle.Empty.Equals(this._rect) == true)
				{
					return;
				}
				this._destroyBufferGraphics();
				this._notifyRequestAction("INVALIDATE");
			}
		}

		#endregion Thumbnail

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

		#region OnStatusChanged
		/// <summary>
		/// A delegate for a routine that can capture the OnStatusChanged event for the item.
		/// </summary>
		public delegate void StatusEventHandler(object Sender, ItemStatus Status);

		/// <summary>
		/// Occurs when the <b>Status</b> changes for the item.
		/// </summary>
		public event StatusEventHandler OnStatusChanged;
		#endregion OnStatusChanged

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
