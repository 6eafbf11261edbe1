using System;
using System.Collections.Generic;
using System.Drawing;
using BribeRia.SenseSDK.DrawingCE;
using System.Threading;
using Microsoft.Drawing;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// A SenseList / Panel item to be used with a SenseListControl or equivalent derived control.
    /// </summary>
    public class SensePanelRadioItem : SenseListControl.ISenseListItem, IDisposable
    {
        #region Event delegates
        /// <summary>
        /// Event to handle items click events.
        /// </summary>
        public delegate void ClickEventHandler(Object Sender);
        /// <summary>
        /// Event to handle item's status change.
        /// </summary>
        public delegate void StatusEventHandler(Object Sender, ItemStatus Status);
        #endregion

        #region Parent events
        /// <summary>
        /// Event fired when item requests parent to take action on it behalf.
        /// </summary>
        public event SenseListControl.RequestActionHandler RequestAction;
        /// <summary>
        /// Event used by item to reach its parent.
        /// </summary>
        public event SenseListControl.RequestParentHandler RequestParent;
        #endregion

        #region Private variables
        /// <summary>
        /// Lets us know that this object has been disposed.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Stores item's rendering for a buffered draw call.
        /// </summary>
        private Bitmap _bitmap;
        /// <summary>
        /// Stores item's rendering surface for a buffered draw call.
        /// </summary>
        private Graphics _graphics;
        /// <summary>
        /// Stores a value indicating whether or not item should be displayed with Gotten Focus animation.
        /// </summary>
        private bool _buttonAnimation;
        /// <summary>
        /// Stores a value indicating whether or not item is enabled.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// Stores item's radio group name.
        /// </summary>
        private string _groupName;
        /// <summary>
        /// Stores item's Height.
        /// </summary>
        private int _height;
        /// <summary>
        /// Stores item's thumbnail image.
        /// </summary>
        private Image _image;
        /// <summary>
        /// Stores the image size.
        /// </summary>
        private Size _imageSize;
        /// <summary>
        /// Stores items index.
        /// </summary>
        private int _index;
        /// <summary>
        /// Stores item's Name.
        /// </summary>
        private string _name;
        /// <summary>
        /// Stores items last mouse down coordinates.
        /// </summary>
        private Point _mouseDown;
        /// <summary>
        /// Stores item's minimum mouse movement value.
        /// </summary>
        private int _mouseMin;
        /// <summary>
        /// Stores a value indicating whether or not item should process entire item on Mouse Up to change status or if should only process item's radio button for click event.
        /// </summary>
        private bool _processEntireButton;
        /// <summary>
        /// Stores panel item's rectangle.
        /// </summary>
        private Rectangle _rect;
        /// <summary>
        /// Stores radio button's rectangle
        /// </summary>
        private Rectangle _rectRadio;
        /// <summary>
        /// Stores a value indicating whether or not item is read only.
        /// </summary>
        private bool _readOnly;
        /// <summary>
        /// Stores a value indicating whether or not item should be displayed as pressed.
        /// </summary>
        private bool _showPressed;
        /// <summary>
        /// Stores a value indicating whether or not item should render seperator line.
        /// </summary>
        private bool _showSeparator;
        /// <summary>
        /// Stores item's Status.
        /// </summary>
        private ItemStatus _status;
        /// <summary>
        /// Stores item's Tag.
        /// </summary>
        private object _tag;
        /// <summary>
        /// Stores item's primary text.
        /// </summary>
        private string _text1;
        /// <summary>
        /// Stores item's secondary text.
        /// </summary>
        private string _text2;
        /// <summary>
        /// Stores item's visibility.
        /// </summary>
        private bool _visible;
        /// <summary>
        /// Stores item's width.
        /// </summary>
        private int _width;
        /// <summary>
        /// Stores iimage.
        /// </summary>
        private IImage _iimage;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Occurs when item ino item is clicked.
        /// </summary>
        public event ClickEventHandler OnClick;
        /// <summary>
        /// Occurs when item's status changes.
        /// </summary>
        public event StatusEventHandler OnStatusChanged;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether or not item should be displayed with Gotten Focus animation.
        /// </summary>
        public bool ButtonAnimation { get { return _buttonAnimation; } set { _buttonAnimation = value; } }
        /// <summary>
        /// Gets item's sub items. For SenseList item returns null as sub-items/sub-menus are not allowed in SenseLists.
        /// </summary>
        public List<SenseListControl.ISenseListItem> Children
        {
            // Sub-items are not supported, so this always returns null and assigning always
            // throws.
            get { return null; }
            set { throw new NotSupportedException("Sense List items do not have children."); }
        }
        /// <summary>
        /// Gets or sets a rectangle that represents the bounds of the item.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return _rect; }
            set { _rect = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether or not item is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    // An empty rectangle means the item has not been laid out yet, so no redraw is
                    // requested.
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        // The cached bitmap holds the old rendering. Dropping it makes the next
                        // OnRender rebuild it with the new state.
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets item's group name.
        /// </summary>
        public string GroupName { get { return _groupName; } set { _groupName = value; } }
        /// <summary>
        /// Gets or sets item's Height.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                if (value != _height)
                {
                    _height = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets items index.
        /// </summary>
        public int Index { get { return _index; } set { _index = value; } }
        /// <summary>
        /// Gets or sets item's Name.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; _notifyRequestAction("NAME_CHANGE"); } }
        /// <summary>
        /// Gets or sets item's thumbnail image.
        /// </summary>
        public Image Thumbnail
        {
            get { return _image; }
            set
            {
                // The item owns its thumbnail, so one it is replacing is released.
                if (_image != null && _image != value)
                    _image.Dispose();
                _image = value;
                // Clearing the cached size makes _getImageSize measure the new image on the next
                // render.
                _imageSize = Size.Empty;
                if (!_rect.Equals(Rectangle.Empty))
                {
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        /// <summary>
        /// Gets or sets item's image as an iimage.
        /// </summary>
        [CLSCompliant(false)]
        public IImage IThumbnail
        {
            get { return _iimage; }
            set
            {
                if (_iimage != value)
                    SenseAPIs.SenseImage.ReleaseIImage(_iimage);
                _iimage = value;
                _imageSize = Size.Empty;
                if (!_rect.Equals(Rectangle.Empty))
                {
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether or not item should process entire item on Mouse Up to change status or if should only process item's radio button for click event.
        /// </summary>
        public bool ProcessEntireButton { get { return _processEntireButton; } set { _processEntireButton = value; } }
        /// <summary>
        /// Gets or sets item's primary text.
        /// </summary>
        public string PrimaryText
        {
            get { return _text1; }
            set
            {
                if (value != _text1)
                {
                    _text1 = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether or not item is read only.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (value != _readOnly)
                {
                    _readOnly = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets item's secondary text.
        /// </summary>
        public string SecondaryText
        {
            get { return _text2; }
            set
            {
                if (value != _text2)
                {
                    _text2 = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether or not item should render seperator line.
        /// </summary>
        public bool ShowSeparator
        {
            get { return _showSeparator; }
            set
            {
                if (value != _showSeparator)
                {
                    _showSeparator = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets item's Status.
        /// </summary>
        public ItemStatus Status
        {
            get { return _status; }
            set
            {
                if (value != _status)
                {
                    // The buffer is kept because the radio button is drawn straight onto the
                    // target surface on every render, not into the buffer.
                    _status = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets item's Tag.
        /// </summary>
        public object Tag { get { return _tag; } set { _tag = value; } }
        /// <summary>
        /// Gets or sets item's visibility.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value != _visible)
                {
                    _visible = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        // Visibility uses its own action so the parent can tell it apart from a
                        // plain repaint.
                        _notifyRequestAction("INVALIDATE_VISIBILITY");
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets item's width.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set
            {
                if (value != _width)
                {
                    _width = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the BribeRia.SenseSDK.SensePanelRadioItem class.
        /// </summary>
        public SensePanelRadioItem()
        {
            this._TestLicense();
            _buttonAnimation = true;
            _enabled = true;
            _groupName = String.Empty;
            // Default size depends on screen resolution: 480x75 on VGA, 240x37 otherwise.
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Radio_Height_VGA : (int)SensePanels.Radio_Height_QVGA;
            _imageSize = Size.Empty;
            _index = -1;
            _name = String.Empty;
            // (-1, -1) marks that no press is in progress. OnMouseUp acts only when it is not (-1,
            // -1), and OnMouseMove resets it to (-1, -1) to cancel a press.
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _processEntireButton = true;
            _rect = Rectangle.Empty;
            _rectRadio = Rectangle.Empty;
            _showSeparator = true;
            _status = ItemStatus.Off;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
        }
        /// <summary>
        /// Initializes a new instance of the BribeRia.SenseSDK.SensePanelRadioItem class.
        /// </summary>
        /// <param name="Name">A string representing item's name.</param>
        public SensePanelRadioItem(String Name)
        {
            this._TestLicense();
            _buttonAnimation = true;
            _enabled = true;
            _groupName = String.Empty;
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Radio_Height_VGA : (int)SensePanels.Radio_Height_QVGA;
            _imageSize = Size.Empty;
            _index = -1;
            _name = String.Empty;
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _processEntireButton = true;
            _rect = Rectangle.Empty;
            _rectRadio = Rectangle.Empty;
            _showSeparator = true;
            _status = ItemStatus.Off;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            // Assigned after the defaults so the passed name replaces the empty default.
            _name = Name;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Releases all resources used by this VisibleItem object.
        /// </summary>
        public void Dispose()
        {
            // Images assigned to Thumbnail or IThumbnail are released here, so the item owns them
            // once assigned.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources for the Item.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
        private void Dispose(Boolean disposing)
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

        #region Methods
        private void _notifyClick()
        {
            if (OnClick != null) { OnClick(this); }
        }
        private void _notifyStatusChanged()
        {
            if (OnStatusChanged != null) { OnStatusChanged(this, _status); }
        }
        private void _notifyRequestAction(string action)
        {
            if (RequestAction != null) { RequestAction(this, new SenseListControl.RequestActionEventArgs(action)); }
        }
        private Size _getImageSize()
        {
            // Size.Empty doubles as the "not measured" marker, so a zero-sized image is measured
            // again on every call. When both images are set, the IImage dimensions win.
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
                    ImageInfo info = new ImageInfo();
                    _iimage.GetImageInfo(out info);
                    _imageSize.Width = (Int32)info.Width;
                    _imageSize.Height = (Int32)info.Height;
                }
            }
            return _imageSize;
        }
        private void _createBufferGraphics()
        {
            // The buffer is sized to the item rectangle at creation. Every size-affecting setter
            // therefore destroys it first.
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

        #region ISenseItem Members

        public void OnHandleCreated() { }

        public void OnHandleDisposed() { }

        public void OnGotFocus(int x, int y) { }

        public void OnLostFocus(int x, int y) { }

        public void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            // A press on this item never stops the list from scrolling.
            cancelScroll = false;

            if (_enabled && !_readOnly)
            {
                _mouseDown = new Point(x, y);

                // Pauses for SenseMouse.ThreadSleep before the pressed look is drawn.
                Thread.Sleep(SenseMouse.ThreadSleep);

                if (_mouseDown.X.Equals(-1) == false && _mouseDown.Y.Equals(-1) == false)
                {
                    if (_buttonAnimation)
                    {
                        _showPressed = true;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }

        public void OnMouseUp(int x, int y)
        {
            if (_enabled && !_readOnly)
            {
                if (_mouseDown.X.Equals(-1) == false && _mouseDown.Y.Equals(-1) == false)
                {
                    ItemStatus prev = _status;
                    if (_showPressed) { _destroyBufferGraphics(); }
                    // _rectRadio comes from the last render and is empty before the first one. Any
                    // x >= 0 then counts as a hit on the radio.
                    if (_processEntireButton || x >= _rectRadio.X)
                    {
                        // A tap only ever turns the item On, never Off. Clearing other items in
                        // the group is left to whoever handles the request.
                        _status = ItemStatus.On;
                        // OnStatusChanged fires only on an Off to On change. Re-tapping a selected
                        // item only repaints it.
                        if (prev.Equals(ItemStatus.Off))
                        {
                            _notifyStatusChanged();
                        }
                        // The distinct action tells the parent that a new selection was made.
                        _notifyRequestAction(prev.Equals(ItemStatus.Off) ? "INVALIDATE_STATUS_CHANGED" : "INVALIDATE");
                    }
                    else
                    {
                        // With ProcessEntireButton off, a tap left of the radio raises OnClick
                        // without changing status.
                        _notifyRequestAction("INVALIDATE");
                        _notifyClick();
                    }
                }
            }
            // Reset even when disabled or read-only, so a stale press never carries into the next
            // gesture.
            _mouseDown = new Point(-1, -1);
            _showPressed = false;
        }

        public void OnMouseMove(int x, int y)
        {
            if (_enabled && !_readOnly)
            {
                // && binds tighter than ||, so movement beyond _mouseMin on either axis cancels
                // the press. For example, with _mouseMin 5, a press at (10,10) moved to (10,16) is
                // cancelled.
                if (!_mouseDown.X.Equals(-1) && Math.Abs(_mouseDown.X - x) > _mouseMin || !_mouseDown.Y.Equals(-1) && Math.Abs(_mouseDown.Y - y) > _mouseMin)
                {
                    _mouseDown = new Point(-1, -1);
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
            // The buffer is rebuilt only after a setter or press change has destroyed it;
            // otherwise the cached rendering is reused.
            if (_bitmap == null)
            {
                Size size = _getImageSize();
                int controlWidth = Resolution.ScreenIsVGA ? (int)SenseControls.Radio_Image_Width_VGA : (int)SenseControls.Radio_Image_Width_QVGA;
                Rectangle drawRect = new Rectangle(0, 0, _rect.Width, _rect.Height);
                _createBufferGraphics();
                _graphics.Clear(SenseColors.List_Background);
                if (_buttonAnimation && _showPressed)
                {
                    SenseAPIs.SenseImage.Panel.Draw.SelectedImage(_graphics, drawRect);
                }
                if (_image != null)
                {
                    SenseAPIs.SenseImage.Panel.Draw.ThumbnailImage(_graphics, _image, size, drawRect);
                }
                if (_iimage != null)
                {
                    SenseAPIs.SenseImage.Panel.Draw.ThumbnailIImage(_graphics, _iimage, size, drawRect);
                }
                if (_showSeparator)
                {
                    SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, drawRect);
                }
                SenseAPIs.SenseFont.PanelTextLayout layout = new SenseAPIs.SenseFont.PanelTextLayout(_text1, _text2);
                layout.PanelRectangle = drawRect;
                layout.ThumbnailWidth = size.Width;
                layout.ControlWidth = controlWidth;
                // Read-only items draw their text as enabled, while the radio below is drawn
                // disabled.
                layout.Enabled = _enabled || _readOnly;
                layout.Pressed = _showPressed;
                SenseAPIs.SenseFont.Panel.Draw.PanelText(_graphics, layout);
            }
            // The radio is drawn on top of the buffer on every call, and its returned bounds are
            // kept for hit testing in OnMouseUp.
            g.DrawImage(_bitmap, _rect.X, _rect.Y);
            _rectRadio = SenseAPIs.SenseImage.Panel.Draw.RadioImage(g, _rect, _enabled && !_readOnly, _status.Equals(ItemStatus.On));
        }

        public void OnResize() { }
        #endregion

    }
}
