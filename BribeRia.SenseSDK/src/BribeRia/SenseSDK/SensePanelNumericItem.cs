using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;
using Microsoft.Drawing;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// Basic class used to prepare a PanelNumeric SenseListItem
    /// </summary>
    public class SensePanelNumericItem : SenseListControl.ISenseListItem, IDisposable
    {
        /// <summary>
        /// Set at the end of Dispose(bool) whether or not disposing is true, so a second Dispose
        /// call releases nothing twice.
        /// </summary>
        private bool _disposed;
        private Bitmap _bitmap;
        private Graphics _graphics;

        /// <summary>
        /// Delegate used for the OnClick event
        /// </summary>
        /// <param name="Sender">Object which raised the event</param>
        public delegate void ClickEventHandler(object Sender);
        /// <summary>
        /// Private backing delegate; the public add/remove accessors are marked Synchronized, so
        /// handlers are attached and detached under a lock on this instance.
        /// </summary>
        private event ClickEventHandler mevent_OnClick;
        /// <summary>
        /// Raised when there is a click on the item in a Sense List control
        /// </summary>
        public event ClickEventHandler OnClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mevent_OnClick += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mevent_OnClick -= value;
            }
        }

        /// <summary>
        /// Delegate used for the OnValueChanged event
        /// </summary>
        /// <param name="Sender">Object which raised the event</param>
        /// <param name="Value">Current value of the trackbar</param>
        public delegate void ValueChangedEventHandler(object Sender, int Value);
        private event ValueChangedEventHandler mevent_OnValueChanged;
        /// <summary>
        /// Raised when the trackbar value is changed
        /// </summary>
        public event ValueChangedEventHandler OnValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mevent_OnValueChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mevent_OnValueChanged -= value;
            }
        }

        private event SenseListControl.RequestParentHandler mevent_RequestParent;
        /// <summary>
        /// Raised when the item is requesting access to its parent Sense List control
        /// </summary>
        public event SenseListControl.RequestParentHandler RequestParent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mevent_RequestParent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mevent_RequestParent -= value;
            }
        }

        private event SenseListControl.RequestActionHandler mevent_RequestAction;
        /// <summary>
        /// Raised when the item is requesting to take some action in its parent Sense List control
        /// </summary>
        public event SenseListControl.RequestActionHandler RequestAction
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mevent_RequestAction += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mevent_RequestAction -= value;
            }
        }

        /// <summary>
        /// _mouseDown at (-1, -1) means no press is in progress; the mouse handlers test each
        /// coordinate against -1 before acting.
        /// </summary>
        private bool _autoShowDialog;
        private string _autoShowDialogText;
        private bool _buttonAnimation;
        private bool _enabled;
        private int _height;
        private Image _image;
        private IImage _iimage;
        private Size _imageSize;
        private int _index;
        private int _max;
        private int _min;
        private Point _mouseDown;
        private int _mouseMin;
        private string _name;
        private Rectangle _rect;
        private Rectangle _rectNum;
        private bool _showPressed;
        private bool _showDownPressed;
        private bool _showUpPressed;
        private bool _showSeparator;
        private object _tag;
        private string _text1;
        private string _text2;
        private Timer _timer;
        /// <summary>
        /// Set once hold-to-repeat has stepped the value, so the mouse-up does not add one more
        /// step on top of the repeats.
        /// </summary>
        private bool _timerTicked;
        private int _value;
        private bool _visible;
        private int _width;

        /// <summary>
        /// Initializes a new SensePanelNumericItem
        /// </summary>
        public SensePanelNumericItem()
            : base()
        {
            _autoShowDialogText = "";
            _buttonAnimation = true;
            _enabled = true;
            // The VGA values are roughly double the QVGA values throughout, matching the doubled
            // pixel density.
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Numeric_Height_VGA : (int)SensePanels.Numeric_Height_QVGA;
            _imageSize = Size.Empty;
            _index = -1;
            _max = 99;
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = String.Empty;
            _rect = Rectangle.Empty;
            _rectNum = Rectangle.Empty;
            _showSeparator = true;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            _timer = new Timer();
            _timer.Tick += new EventHandler(this.OnTimerTick);
            // The first tick waits one second so a short tap is a single step; OnTimerTick then
            // drops the interval to 100 ms for fast repeat.
            _timer.Interval = 1000;
        }

        /// <summary>
        /// Initializes a new SensePanelNumericItem
        /// </summary>
        /// <param name="Name">Name of the Item</param>
        public SensePanelNumericItem(string Name)
            : base()
        {
            _autoShowDialogText = "";
            _buttonAnimation = true;
            _enabled = true;
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Numeric_Height_VGA : (int)SensePanels.Numeric_Height_QVGA;
            _imageSize = Size.Empty;
            _index = -1;
            _max = 99;
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = String.Empty;
            _rect = Rectangle.Empty;
            _rectNum = Rectangle.Empty;
            _showSeparator = true;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            // Name is the only difference from the parameterless constructor; it overwrites the
            // String.Empty set just above.
            _name = Name;
            _timer = new Timer();
            _timer.Tick += new EventHandler(this.OnTimerTick);
            _timer.Interval = 1000;
        }

        /// <summary>
        /// Disposes all the resources used by this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes all the resources used by this object.
        /// </summary>
        /// 
        /// <param name="disposing">If true executes a full disposal, if false will only 
        /// release unmanaged resources</param>
        private void Dispose(bool disposing)
        {
            // Guards against releasing the image, IImage and timer twice when Dispose is called
            // more than once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // unmanaged resources
                    if (_image != null)
                    {
                        _image.Dispose();
                        _image = null;
                    }
                    if (_iimage != null)
                    {
                        // The IImage is a COM interface, so it is handed back through
                        // ReleaseIImage instead of being disposed.
                        SenseAPIs.SenseImage.ReleaseIImage(_iimage);
                        _iimage = null;
                    }

                    // managed resources
                    if (_timer != null)
                    {
                        // The timer is stopped and its handler removed before disposal so no tick
                        // can run against a disposed item.
                        _timer.Enabled = false;
                        _timer.Tick -= new EventHandler(this.OnTimerTick);
                        _timer.Dispose();
                        _timer = null;
                    }

                    _destroyBufferGraphics();
                }
            }
            _disposed = true;
        }

        private void _notifyClick()
        {
            // The delegate is copied to a local first so a handler removed on another thread
            // between the null test and the call cannot cause a null reference.
            ClickEventHandler clickEvent = this.mevent_OnClick;
            if (clickEvent != null)
            {
                clickEvent(this);
            }
        }
        private void _notifyValueChanged(int value)
        {
            ValueChangedEventHandler notifyEvent = this.mevent_OnValueChanged;
            if (notifyEvent != null)
            {
                notifyEvent(this, value);
            }
        }
        private void _notifyRequestAction(string action)
        {
            SenseListControl.RequestActionHandler actionEvent = this.mevent_RequestAction;
            if (actionEvent != null)
            {
                actionEvent(this, new SenseListControl.RequestActionEventArgs(action));
            }
        }
        private SenseListControl _requestParent()
        {
            SenseListControl retValue = null;
            SenseListControl.RequestParentHandler parentEvent = this.mevent_RequestParent;
            if (parentEvent != null)
            {
                // The parent is found through the handler's Target, so this only works when the
                // subscribed handler is an instance method of a SenseListControl; otherwise the
                // result is null.
                retValue = parentEvent.Target as SenseListControl;
            }
            return retValue;
        }

        private Size _getImageSize()
        {
            // Size is cached and cleared whenever Thumbnail or IThumbnail changes. If both images
            // are set, the IImage size wins because it is read last. With no image the size stays
            // empty, so it is recomputed on every call.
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
                    ImageInfo ii = new ImageInfo();
                    _iimage.GetImageInfo(out ii);
                    _imageSize.Width = (int)ii.Width;
                    _imageSize.Height = (int)ii.Height;
                }
            }
            return _imageSize;
        }

        private void _createBufferGraphics()
        {
            // The buffer matches the item's current rectangle; every property that changes
            // appearance discards it so the next OnRender rebuilds it at the right size.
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

        /// <summary>
        /// Gets or sets a value indicating whether the item will display a dialog when clicked
        /// </summary>
        /// <remarks>If AutoShowDialog is set then ButtonAnimation is disabled.</remarks>
        public bool AutoShowDialog
        {
            get
            {
                return _autoShowDialog;
            }
            set
            {
                _autoShowDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets the text which will be displayed in the numeric box dialog
        /// </summary>
        public string AutoShowDialogText
        {
            get
            {
                return _autoShowDialogText;
            }
            set
            {
                _autoShowDialogText = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to animate the item when clicked
        /// </summary>
        public bool ButtonAnimation
        {
            get
            {
                return _buttonAnimation;
            }
            set
            {
                _buttonAnimation = value;
            }
        }

        /// <summary>
        /// Gets or sets the child objects that this item has.  Setting the property does nothing as only parent objects are supported.
        /// </summary>
        public System.Collections.Generic.List<SenseListControl.ISenseListItem> Children
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Location and size of the Item
        /// </summary>
        public Rectangle ClientRectangle
        {
            get
            {
                return _rect;
            }
            set
            {
                _rect = value;
            }
        }

        /// <summary>
        /// Gets or sets if this item is displayed normally or in a Dimmed State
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
                    _enabled = value;
                    // An empty rectangle means the item has not been laid out yet, so there is
                    // nothing to redraw and no invalidate is requested.
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the Item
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
                    _height = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        /// <summary>
        /// Gets or sets the order of this Item in the SenseList control.
        /// </summary>
        /// <remarks>Do not change the value of this.  If you have to, make sure you have a good and 
        /// detailled reason of why you are changing the value.</remarks>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// Get or sets an IImage to use as the thumbnail image of the item
        /// </summary>
        /// <remarks>A win32 IImage must be retrieved outside the .NET framework and 
        /// the interface passed directly to this property to be used</remarks>
        [CLSCompliant(false)]
        public IImage IThumbnail
        {
            get
            {
                return _iimage;
            }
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
        }

        /// <summary>
        /// Maximum value of the trackbar
        /// </summary>
        public int Maximum
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
                // Clamped to 99 because the number is drawn as two digits.
                if (_max > 99)
                {
                    _max = 99;
                }
            }
        }

        /// <summary>
        /// Minimum value of the trackbar
        /// </summary>
        public int Minimum
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
                // Clamped at 0 so the two-digit display never has to show a sign.
                if (_min < 0)
                {
                    _min = 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Name of this Item
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // Sent even when the name is unchanged or the item is not laid out yet.
                _notifyRequestAction("NAME_CHANGE");
            }
        }

        /// <summary>
        /// Gets or sets the primary text for this Item
        /// </summary>
        public string PrimaryText
        {
            get
            {
                return _text1;
            }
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
        }

        /// <summary>
        /// Gets or sets the secondary text for this Item
        /// </summary>
        public string SecondaryText
        {
            get
            {
                return _text2;
            }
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
        }

        /// <summary>
        /// Gets or sets whether to display the separator below this Item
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
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        /// <summary>
        /// User defined property
        /// </summary>
        public Object Tag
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
        /// Get or sets an Image to use as the thumbnail image of the item
        /// </summary>
        /// <remarks>The maximum size of this image is 48 x 48</remarks>
        public Image Thumbnail
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                _imageSize = Size.Empty;
                if (_rect.Equals(Rectangle.Empty))
                {
                    return;
                }
                _destroyBufferGraphics();
                _notifyRequestAction("INVALIDATE");
            }
        }

        /// <summary>
        /// Gets or sets the current trackbar value
        /// </summary>
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    // Clamped against Maximum first and Minimum second, so if Minimum is above
                    // Maximum the value ends at Minimum. This setter raises no OnValueChanged;
                    // only user input through the mouse handlers does.
                    if (_value > _max)
                    {
                        _value = _max;
                    }
                    if (_value < _min)
                    {
                        _value = _min;
                    }
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        /// <summary>
        /// Gets or sets if this item is visible in the Sense List control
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
                    _visible = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    // Visibility changes the list layout, so a different action from a plain
                    // INVALIDATE is requested.
                    _notifyRequestAction("INVALIDATE_VISIBILITY");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of this Item.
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
                    _width = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        #region Timer events

        private void OnTimerTick(object sender, System.EventArgs e)
        {
            _timerTicked = true;
            // After the first one-second delay, repeats run every 100 ms until mouse-up or a drag.
            _timer.Interval = 100;
            if (_showDownPressed)
            {
                _value--;
                if (_value < _min)
                {
                    // The value wraps instead of stopping. For example, with Minimum 0 and Maximum
                    // 99, stepping down from 0 gives 99 and stepping up from 99 gives 0.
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
            // The buffer is kept because the number is drawn on top of the cached bitmap in
            // OnRender each time.
            _notifyRequestAction("INVALIDATE");
        }

        #endregion

        #region ISenseListItem Members

        /// <summary>
        /// This is called when the parent control's window handle is created.
        /// </summary>
        public void OnHandleCreated()
        {
            // nothing
        }
        /// <summary>
        /// This is called when the parent control's window handle is disposed.
        /// </summary>
        public void OnHandleDisposed()
        {
            // nothing
        }

        /// <summary>This is called when the item gets focus.</summary>
        /// <param name="x">The x-coordinate of the current input</param>
        /// <param name="y">The y-coordinate of the current input</param>
        public void OnGotFocus(int x, int y)
        {
            // nothing
        }
        /// <summary>This is called when the item loses focus.</summary>
        /// <param name="x">The x-coordinate of the current input</param>
        /// <param name="y">The y-coordinate of the current input</param>
        /// <remarks>This is not called when the Item loses visibility or the entire control loses focus</remarks>
        public void OnLostFocus(int x, int y)
        {
            // nothing
        }

        /// <summary>This is called when there is a mouse down event in the parent control.</summary>
        /// <param name="x">x-coordinate of the mouse</param>
        /// <param name="y">y-coordinate of the mouse</param>
        /// <param name="cancelScroll">set to true if the parent control should not initiate scrolling</param>
        public void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            cancelScroll = false;
            if (_enabled)
            {
                // Reset for every press so each hold again waits a full second before repeating.
                _timer.Interval = 1000;
                _timerTicked = false;
                _mouseDown = new Point(x, y);
                // For loop on the Dock Panel:  fix added 16.6.08.  This was the only item that was not responding properly.
                System.Threading.Thread.Sleep(SenseMouse.ThreadSleep);
                // These checks are needed because the sleep above lets other handlers run, and
                // OnMouseMove may have cancelled the press by setting -1.
                if (!_mouseDown.X.Equals(-1))
                {
                    if (!_mouseDown.Y.Equals(-1))
                    {
                        // The arrow area starts at _rectNum.X, which is only known after the first
                        // OnRender. The upper half of the row is the up arrow and the lower half
                        // is the down arrow.
                        _showDownPressed = x >= _rectNum.X && !(y < (_rect.Y + (_rect.Height / 2)));
                        _showUpPressed = x >= _rectNum.X && y < (_rect.Y + (_rect.Height / 2));
                        // Pressing an arrow cancels list scrolling and starts hold-to-repeat; a
                        // press elsewhere lets the list scroll.
                        cancelScroll = (_showDownPressed | _showUpPressed);
                        _timer.Enabled = cancelScroll;
                        // The pressed highlight applies only to the body of the row, never to the
                        // arrows.
                        _showPressed = (_buttonAnimation && !_showDownPressed && !_showUpPressed);
                        if (_showPressed)
                        {
                            _destroyBufferGraphics();
                        }
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>This is called when there is a mouse button up event in the parent control.</summary>
        /// <param name="x">x-coordinate of the mouse</param>
        /// <param name="y">y-coordinate of the mouse</param>
        public void OnMouseUp(int x, int y)
        {
            if (_enabled)
            {
                _timer.Enabled = false;
                if (!_mouseDown.X.Equals(-1))
                {
                    if (!_mouseDown.Y.Equals(-1))
                    {
                        if (_showPressed)
                        {
                            _destroyBufferGraphics();
                        }
                        if (x >= _rectNum.X)
                        {
                            // A tap without a repeat tick counts as one step, with the same
                            // wrap-around as OnTimerTick.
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
                            // Raised once on release for the whole hold, not once per timer tick.
                            if (_timerTicked | _showDownPressed | _showUpPressed)
                            {
                                _notifyValueChanged(_value);
                            }
                        }
                        else
                        {
                            if (_autoShowDialog)
                            {
                                int num = _value;
                                // The dialog works on a copy, so the value changes only when the
                                // user confirms with OK.
                                if (SenseAPIs.SenseNumericBox.Show(_autoShowDialogText, _min, _max, ref num).Equals(DialogResult.OK))
                                {
                                    _value = num;
                                    _notifyValueChanged(_value);
                                }
                                // The row was drawn pressed while the dialog was open.
                                _destroyBufferGraphics();
                            }
                            else
                            {
                                _notifyClick();
                            }
                        }
                        // Clears the press so later moves or releases are ignored until the next
                        // mouse-down.
                        _mouseDown = new Point(-1, -1);
                        _showPressed = false;
                        _showDownPressed = false;
                        _showUpPressed = false;
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>This is called when there is a mouse move event in the parent control.</summary>
        /// <param name="x">x-coordinate of the mouse</param>
        /// <param name="y">y-coordinate of the mouse</param>
        public void OnMouseMove(int x, int y)
        {
            if (_enabled)
            {
                // Tracker: 225662 - ButtonAnimation setting ignored when button pushed then scroll moved
                if (!_mouseDown.X.Equals(-1) && Math.Abs(_mouseDown.X - x) > _mouseMin ||
                    !_mouseDown.Y.Equals(-1) && Math.Abs(_mouseDown.Y - y) > _mouseMin)
                {
                    _mouseDown = new Point(-1, -1);
                    _showPressed = false;
                    _showDownPressed = false;
                    _showUpPressed = false;
                    if (_buttonAnimation)
                    {
                        _destroyBufferGraphics();
                    }
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        /// <summary>This is called when there the item should be drawn.</summary>
        /// <param name="g">A reference to the parent sense list control's Graphics object</param>
        // NOTES-18/03/2008:
        // The reason for buffering the content of this object is because we use it in the 
        // quickstart of Sense Active Panel Lists demo.
        // If we do not use buffering then we get nasty refreshing problems with the thumbnail
        // image (named INO-right) which appears when the timer ticks and only that object in the 
        // SenseListControl is "re-drawn".
        public void OnRender(Graphics g)
        {
            // The costly static parts (background, thumbnail, separator, texts, number box) are
            // drawn into the buffer only when it has been discarded. Arrow state and the digits
            // are drawn over the buffer on every render.
            if (_bitmap == null)
            {
                Size szImage = this._getImageSize();
                int thumbnailWidth = Resolution.ScreenIsVGA ? (int)SenseControls.Numeric_Image_Width_VGA : (int)SenseControls.Numeric_Image_Width_QVGA;
                Rectangle rectItem = new Rectangle(0, 0, _rect.Width, _rect.Height);

                this._createBufferGraphics();
                _graphics.Clear(SenseColors.List_Background);

                // Draw Background Image
                if (_buttonAnimation)
                {
                    if (_showPressed)
                    {
                        SenseAPIs.SenseImage.Panel.Draw.SelectedImage(_graphics, rectItem);
                    }
                }
                // Draw Thumbnail
                if (_image != null)
                {
                    SenseAPIs.SenseImage.Panel.Draw.ThumbnailImage(_graphics, _image, szImage, rectItem);
                }
                if (_iimage != null)
                {
                    SenseAPIs.SenseImage.Panel.Draw.ThumbnailIImage(_graphics, _iimage, szImage, rectItem);
                }
                // Draw Separator
                if (_showSeparator)
                {
                    SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, rectItem);
                }
                // Draw Text
                SenseAPIs.SenseFont.PanelTextLayout tl = new SenseAPIs.SenseFont.PanelTextLayout(_text1, _text2);
                tl.PanelRectangle = rectItem;
                tl.ThumbnailWidth = szImage.Width;
                tl.ControlWidth = thumbnailWidth;
                tl.Enabled = _enabled;
                tl.Pressed = _showPressed;
                SenseAPIs.SenseFont.Panel.Draw.PanelText(_graphics, tl);

                // Draw Numeric
                _rectNum = SenseAPIs.SenseImage.Panel.Draw.NumericImageBase(_graphics, rectItem, _enabled);
            }
            g.DrawImage(_bitmap, _rect.X, _rect.Y);

            Rectangle rNum = _rectNum;
            // _rectNum is relative to the item, so it is shifted into the list's coordinates
            // before drawing on the list's Graphics.
            rNum.Offset(_rect.X, _rect.Y);
            SenseAPIs.SenseImage.Panel.Draw.NumericImageState(g, rNum, _showUpPressed, _showDownPressed);
            // The "0#" format always shows two digits, for example 7 is shown as "07".
            SenseAPIs.SenseFont.Panel.Draw.NumericText(g, _value.ToString("0#"), rNum, _enabled);
        }
        /// <summary>This is called when the parent control is resized</summary>
        public void OnResize()
        {
            // nothing
        }

        #endregion
    }
}
