/*
 * A checkbox row for SenseListControl that draws a thumbnail, two lines of text, an optional
 * separator and a checkbox, and toggles Status between On and Off when tapped. The row body is
 * rendered into a cached bitmap the size of ClientRectangle. Setters that change its look drop
 * that cache and raise RequestAction "INVALIDATE" so the owning list repaints, but only once the
 * row has a non-empty rectangle. The checkbox is drawn directly on every render, so a Status
 * change needs no new cache. Mouse down, move and up form a press that movement can cancel.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using BribeRia.SenseSDK.DrawingCE;


namespace BribeRia.SenseSDK
{
	public class SensePanelCheckboxItem : SenseListControl.ISenseListItem, IDisposable
	{
		private bool _disposed;

		/// <summary>
		/// Cached rendering of the row body; null means OnRender must rebuild it, and
		/// _destroyBufferGraphics disposes it together with _graphics.
		/// </summary>
		private Bitmap _bitmap;
		private Graphics _graphics;

		private bool _buttonAnimation;
		private bool _enabled;
		private int _height;
		private Image _image;
		private Microsoft.Drawing.IImage _iimage;
		/// <summary>
		/// Size.Empty means not yet measured, which is why the image setters reset it.
		/// </summary>
		private Size _imageSize;
		private int _index;
		/// <summary>
		/// Point of the current press, or (-1, -1) when there is no press or movement has cancelled
		/// it; OnMouseUp acts only while it is set.
		/// </summary>
		private Point _mouseDown;
		private int _mouseMin;
		private string _name;
		private bool _processEntireButton;
		private Rectangle _rect;
		/// <summary>
		/// Checkbox bounds returned by the last render, used to hit-test taps; before the first
		/// render they are empty, so any x of 0 or more counts as on the checkbox.
		/// </summary>
		private Rectangle _rectCheckbox;
		private bool _showPressed;
		private bool _showSeparator;
		private ItemStatus _status;
		private object _tag;
		private string _text1;
		private string _text2;
		private bool _visible;
		private int _width;

		public SensePanelCheckboxItem()
		{
			ModuleInitialization.Initializer.Initialize();

			_buttonAnimation = true;
			_enabled = true;
			_height = (Resolution.ScreenIsVGA) ? (int)SensePanels.Checkbox_Height_VGA : (int)SensePanels.Checkbox_Height_QVGA;
			_imageSize = Size.Empty;
			_index = -1;
			_mouseDown = new Point(-1, -1);
			_mouseMin = (Resolution.ScreenIsVGA) ?
				SenseMouse.MinimumMovement_VGA :
				SenseMouse.MinimumMovement_QVGA;
			_name = String.Empty;
			_processEntireButton = true;
			_rect = Rectangle.Empty;
			_rectCheckbox = Rectangle.Empty;
			_showSeparator = true;
			_status = ItemStatus.Off;
			_text1 = String.Empty;
			_text2 = String.Empty;
			_visible = true;
			_width = (Resolution.ScreenIsVGA) ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
		}

		public SensePanelCheckboxItem(string Name) : this()
		{
			_name = Name;
		}

		#region IDispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the first call releases the Image, the IImage (through SenseAPIs) and the render
		/// cache; later calls do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					if (_image != null)
					{
						_image.Dispose();
						_image = null;
					}
					if (_iimage != null)
					{
						SenseAPIs.SenseImage.ReleaseIImage(_iimage);
						_iimage = null;
					}
					_destroyBufferGraphics();
				}
			}
			_disposed = true;
		}

		#endregion

		#region Events

		public delegate void ClickEventHandler(object Sender);
		public event ClickEventHandler OnClick;
		private void _notifyClick()
		{
			ClickEventHandler h = OnClick;
			if (h != null)
			{
				h(this);
			}
		}

		public delegate void StatusEventHandler(object Sender, ItemStatus Status);
		public event StatusEventHandler OnStatusChanged;
		private void _notifyStatusChanged()
		{
			StatusEventHandler h = OnStatusChanged;
			if (h != null)
			{
				h(this, _status);
			}
		}

		public event SenseListControl.RequestActionHandler RequestAction;
		private void _notifyRequestAction(string action)
		{
			SenseListControl.RequestActionHandler h = RequestAction;
			if (h != null)
			{
				h(this, new SenseListControl.RequestActionEventArgs(action));
			}
		}

		public event SenseListControl.RequestParentHandler RequestParent;
		/// <summary>
		/// Returns the target of the RequestParent handler if it is a SenseListControl; it returns
		/// null when there is no subscriber, the handler is static, or the target is of another
		/// type.
		/// </summary>
		private SenseListControl _requestParent()
		{
			SenseListControl p = null;
			SenseListControl.RequestParentHandler h = RequestParent;
			if (h != null)
			{
				p = h.Target as SenseListControl;
			}
			return p;
		}

		#endregion

		#region Functions

		/// <summary>
		/// Measures once and caches the size; if both thumbnails are set, the IImage size wins
		/// because it is read second. A zero-sized image leaves the cache empty, so it is measured
		/// again on the next call.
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
				if (_iimage != null)
				{
					Microsoft.Drawing.ImageInfo ii = new Microsoft.Drawing.ImageInfo();
					_iimage.GetImageInfo(out ii);
					_imageSize.Width = (int)ii.Width;
					_imageSize.Height = (int)ii.Height;
				}
			}
			return _imageSize;
		}

		/// <summary>
		/// _rect must already be non-empty, since a Bitmap with a width or height of 0 cannot be
		/// created.
		/// </summary>
		private void _createBufferGraphics()
		{
			_bitmap = new Bitmap(_rect.Width, _rect.Height);
			_graphics = Graphics.FromImage(_bitmap);
		}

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

		#region ISenseListItem Members

		public bool ButtonAnimation
		{
			set { _buttonAnimation = value; }
			get { return _buttonAnimation; }
		}

		public System.Collections.Generic.List<SenseListControl.ISenseListItem> Children
		{
			// A checkbox row has no children: the getter always returns null and the setter
			// throws.
			set { throw new NotSupportedException(); }
			get { return null; }
		}

		public Rectangle ClientRectangle
		{
			set { _rect = value; }
			get { return _rect; }
		}

		public bool Enabled
		{
			set
			{
				if (!value.Equals(_enabled))
				{
					_enabled = value;
					// An empty rectangle means the list has not laid out the row yet, so the value
					// is only stored and takes effect at the first render.
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
			get { return _enabled; }
		}

		public int Height
		{
			set
			{
				if (!value.Equals(_height))
				{
					_height = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
			get { return _height; }
		}

		public int Index
		{
			set { _index = value; }
			get { return _index; }
		}

		[CLSCompliant(false)]
		public Microsoft.Drawing.IImage IThumbnail
		{
			set
			{
				_iimage = value;
				_imageSize = Size.Empty;
				if (_rect.Equals(Rectangle.Empty))
				{
					return;
				}
				_destroyBufferGraphics();
				_notifyRequestAction("INVALIDATE");
			}
			get { return _iimage; }
		}

		public string Name
		{
			set
			{
				_name = value;
				// Unlike the other setters, this raises NAME_CHANGE on every assignment, even for
				// an unchanged name or an empty rectangle.
				_notifyRequestAction("NAME_CHANGE");
			}
			get { return _name; }
		}

		public bool ProcessEntireButton
		{
			set { _processEntireButton = value; }
			get { return _processEntireButton; }
		}

		public string PrimaryText
		{
			set
			{
				if (value != _text1)
				{
					_text1 = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
			get { return _text1; }
		}

		public string SecondaryText
		{
			set
			{
				if (value != _text2)
				{
					_text2 = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
			get { return _text2; }
		}

		public bool ShowSeparator
		{
			set
			{
				if (!value.Equals(_showSeparator))
				{
					_showSeparator = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
			get { return _showSeparator; }
		}

		public ItemStatus Status
		{
			get { return _status; }
			set
			{
				if (!value.Equals(_status))
				{
					_status = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					// The cache is kept because the checkbox is drawn over the body on each
					// render, so only a repaint is needed.
					_notifyRequestAction("INVALIDATE");
				}
			}
		}

		public object Tag
		{
			set { _tag = value; }
			get { return _tag; }
		}

		public Image Thumbnail
		{
			set
			{
				// The item owns its thumbnail, so one it is replacing is released.
				if (_image != null && _image != value)
				{
					_image.Dispose();
				}
				_image = value;
				_imageSize = Size.Empty;
				if (_rect.Equals(Rectangle.Empty))
				{
					return;
				}
				_destroyBufferGraphics();
				_notifyRequestAction("INVALIDATE");
			}
			get { return _image; }
		}

		public bool Visible
		{
			set
			{
				if (!value.Equals(_visible))
				{
					_visible = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					// Raises INVALIDATE_VISIBILITY rather than INVALIDATE, a separate action for
					// the owning list.
					_notifyRequestAction("INVALIDATE_VISIBILITY");
				}
			}
			get { return _visible; }
		}

		public int Width
		{
			set
			{
				if (!value.Equals(_width))
				{
					_width = value;
					if (_rect.Equals(Rectangle.Empty))
					{
						return;
					}
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
			get { return _width; }
		}

		public void OnHandleCreated()
		{
			return;
		}

		public void OnHandleDisposed()
		{
			return;
		}

		public void OnGotFocus(int x, int y)
		{
			return;
		}

		public void OnLostFocus(int x, int y)
		{
			return;
		}

		public void OnMouseDown(int x, int y, ref bool cancelScroll)
		{
			// This row never cancels list scrolling. After sleeping SenseMouse.ThreadSleep, the
			// pressed look is shown only if animation is on and the press point is still set.
			cancelScroll = false;
			if (_enabled)
			{
				_mouseDown = new Point(x, y);
				Thread.Sleep(SenseMouse.ThreadSleep);
				if ((!_mouseDown.X.Equals(-1)) && (!_mouseDown.Y.Equals(-1)) && _buttonAnimation)
				{
					// show the pressed buttons
					_showPressed = true;
					_destroyBufferGraphics();
					_notifyRequestAction("INVALIDATE");
				}
			}
		}

		public void OnMouseUp(int x, int y)
		{
			if (_enabled)
			{
				if ((!_mouseDown.X.Equals(-1)) && (!_mouseDown.Y.Equals(-1)))
				{
					// touch was in the region when pressed

					if (_showPressed)
					{
						// The cache holds the pressed highlight, so it is dropped to be redrawn
						// unpressed.
						_destroyBufferGraphics();
					}
					// With ProcessEntireButton on, a tap anywhere toggles Status; with it off, a
					// tap left of the checkbox raises OnClick instead. For a checkbox at X 200, a
					// tap at 150 clicks and a tap at 210 toggles.
					if (_processEntireButton || (x >= _rectCheckbox.X))
					{
						_status = _status.Equals(ItemStatus.Off) ? ItemStatus.On : ItemStatus.Off;
						_notifyStatusChanged();
					}
					else
					{
						_notifyClick();
					}
					_notifyRequestAction("INVALIDATE");
				}
			}
			// The press is cleared even when the row is disabled, so no stale press reaches the
			// next tap.
			_mouseDown = new Point(-1, -1);
			_showPressed = false;
		}

		public void OnMouseMove(int x, int y)
		{
			// check the movement is outside the minimum
			if (_enabled)
			{
				// Either axis counts: with a minimum of 5, a press at (10, 10) moved to (16, 10)
				// is cancelled, and the following OnMouseUp then does nothing.
				if ((!_mouseDown.X.Equals(-1) && (Math.Abs(_mouseDown.X - x) > _mouseMin)) ||
					(!_mouseDown.Y.Equals(-1) && (Math.Abs(_mouseDown.Y - y) > _mouseMin)))
				{
					_mouseDown = new Point(-1, -1);

					// cancel the pressed
					if (_buttonAnimation && _showPressed)
					{
						_showPressed = false;
						_destroyBufferGraphics();
						_notifyRequestAction("INVALIDATE");
					}
				}
			}
		}

		public void OnRender(Graphics g)
		{
			// The body is rebuilt only after the cache was dropped, drawing the background,
			// pressed highlight, thumbnail, separator and then text, each over the last.
			if (_bitmap == null)
			{
				Size iSize = _getImageSize();
				int ctrlWidth = Resolution.ScreenIsVGA ? (int)SenseControls.Checkbox_Image_Width_VGA : (int)SenseControls.Checkbox_Image_Width_QVGA;
				Rectangle rcBuffer = new Rectangle(0, 0, _rect.Width, _rect.Height);

				_createBufferGraphics();
				_graphics.Clear(SenseColors.List_Background);
				if (_buttonAnimation && _showPressed)
				{
					SenseAPIs.SenseImage.Panel.Draw.SelectedImage(_graphics, rcBuffer);
				}
				if (_image != null)
				{
					SenseAPIs.SenseImage.Panel.Draw.ThumbnailImage(_graphics, _image, iSize, rcBuffer);
				}
				if (_iimage != null)
				{
					SenseAPIs.SenseImage.Panel.Draw.ThumbnailIImage(_graphics, _iimage, iSize, rcBuffer);
				}
				if (_showSeparator)
				{
					SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, rcBuffer);
				}
				SenseAPIs.SenseFont.PanelTextLayout ptl = new SenseAPIs.SenseFont.PanelTextLayout(_text1, _text2);
				ptl.PanelRectangle = rcBuffer;
				ptl.ThumbnailWidth = iSize.Width;
				ptl.ControlWidth = ctrlWidth;
				ptl.Enabled = _enabled;
				ptl.Pressed = _showPressed;

				SenseAPIs.SenseFont.Panel.Draw.PanelText(_graphics, ptl);
			}
			g.DrawImage(_bitmap, _rect.X, _rect.Y);
			// The checkbox is drawn straight onto g on every render, and the bounds it returns are
			// kept for OnMouseUp.
			_rectCheckbox = SenseAPIs.SenseImage.Panel.Draw.CheckboxImage(g, _rect, _enabled, _status.Equals(ItemStatus.On));
		}

		public void OnResize()
		{
			return;
		}

		#endregion
	}
}
