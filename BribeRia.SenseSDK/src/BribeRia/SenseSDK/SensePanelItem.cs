/*
 * Draws a list row holding a thumbnail, a separator line, an optional pressed highlight and two
 * text lines into a cached off-screen bitmap, then copies that bitmap onto the parent's graphics
 * at ClientRectangle. Appearance setters drop the cached bitmap and raise RequestAction so the
 * parent repaints, and OnRender rebuilds the bitmap on the next paint. The mouse handlers record a
 * press point and cancel it if the pointer moves past a small threshold. OnClick fires on release
 * only if the press was not cancelled. Dispose frees both thumbnail sources and the buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Resources;
using System.Threading;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    #region SensePanelItem Class

    public class SensePanelItem : SenseListControl.ISenseListItem, IDisposable
    {
        #region Public Events

        public event ClickEventHandler OnClick;
        public event SenseListControl.RequestActionHandler RequestAction;
        public event SenseListControl.RequestParentHandler RequestParent;

        #endregion

        #region Public Delegates

        public delegate void ClickEventHandler(object Sender);

        #endregion

        #region Private Members

        /// <summary>
        /// Set at the end of every Dispose(bool) call, so a repeated Dispose skips releasing the
        /// resources again.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// _bitmap and _graphics form the render cache; null means OnRender must redraw everything
        /// before it copies the bitmap to the screen.
        /// </summary>
        private Bitmap _bitmap;
        private Graphics _graphics;
        private bool _buttonAnimation;
        private bool _enabled;
        private int _height;
        /// <summary>
        /// Both thumbnail sources may be set at once, and OnRender draws each one that is not null.
        /// </summary>
        private Image _image;
        private Microsoft.Drawing.IImage _iimage;
        /// <summary>
        /// Cached thumbnail dimensions; Size.Empty means not measured yet, and the Thumbnail and
        /// IThumbnail setters reset it to that.
        /// </summary>
        private Size _imageSize;
        private int _index;
        /// <summary>
        /// (-1,-1) means no press is active: none has started, it was cancelled by movement, or it
        /// already ended in OnMouseUp.
        /// </summary>
        private Point _mouseDown;
        /// <summary>
        /// Distance in pixels, per axis, that the pointer may drift from the press point before the
        /// press is cancelled; it takes the VGA or QVGA value.
        /// </summary>
        private int _mouseMin;
        private string _name;
        /// <summary>
        /// Rectangle.Empty means the item has not been placed yet, so setters change state without
        /// dropping the buffer or asking the parent to invalidate.
        /// </summary>
        private Rectangle _rect;
        private bool _showSeparator;
        /// <summary>
        /// Part of the cached bitmap's content, so each change to it must be followed by dropping
        /// the buffer.
        /// </summary>
        private bool _showPressed;
        private object _tag;
        private string _text1;
        private DrawingCE.SenseAPIs.SenseFont.PanelTextAlignment _text1Alignment;
        private DrawingCE.SenseAPIs.SenseFont.PanelTextLineHeight _text1LineHeight;
        private string _text2;
        private DrawingCE.SenseAPIs.SenseFont.PanelTextAlignment _text2Alignment;
        private bool _visible;
        private int _width;

        #endregion

        #region Constructor

        public SensePanelItem()
        {
            _buttonAnimation = true;
            _enabled = true;
            // Height and Width defaults depend on screen resolution, like the mouse threshold
            // below.
            _height = (Resolution.ScreenIsVGA) ? (int)SensePanels.Default_Height_VGA : (int)SensePanels.Default_Height_QVGA;
            _imageSize = Size.Empty;
            _index = -1;
            _mouseDown = new Point(-1, -1);
            _mouseMin = (Resolution.ScreenIsVGA) ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = String.Empty;
            _rect = Rectangle.Empty;;
            _showSeparator = true;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = (Resolution.ScreenIsVGA) ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
        }

        public SensePanelItem(string Name)
            : this()
        {
            _name = Name;
        }

        #endregion

        #region Dispose Pattern - Private Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The item owns whatever images were assigned through Thumbnail or IThumbnail and releases
        /// them here, so callers must not keep using those images after disposing the item.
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
                        DrawingCE.SenseAPIs.SenseImage.ReleaseIImage(_iimage);
                        _iimage = null;
                    }
                    _destroyBufferGraphics();
                }
            }
            _disposed = true;
        }

        #endregion Dispose Pattern - Private Members

        #region Event Members - Private Members

        private void _notifyClick()
        {
            // Fire the OnClick event
            if (OnClick != null) OnClick(this);
        }

        private void _notifyRequestAction(string action)
        {
            // Fire the RequestAction event
            if (RequestAction != null)
            {
                RequestAction(this, new SenseListControl.RequestActionEventArgs(action));
            }
        }

        /// <summary>
        /// Returns the object whose method is bound to RequestParent if it is a SenseListControl;
        /// it returns null when no handler is attached or the target is of another type. With
        /// several handlers, Delegate.Target gives the target of the last one.
        /// </summary>
        private SenseListControl _requestParent()
        {
            SenseListControl ctrl = null;
            if (RequestParent != null)
            {
                ctrl = RequestParent.Target as SenseListControl;
            }
            return ctrl;
        }

        #endregion Event Members - Private Members

        #region Item Members - Private Members

        /// <summary>
        /// Measures lazily: when the cache is Empty it reads Image first and then IImage, so if
        /// both are set the IImage size wins; for example a 48x48 Image and a 64x32 IImage yield
        /// 64x32. With no image the result stays Empty and measurement is retried on each call.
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
                    Microsoft.Drawing.ImageInfo imageInfo = new Microsoft.Drawing.ImageInfo();
                    _iimage.GetImageInfo(out imageInfo);
                    _imageSize.Width = (int)imageInfo.Width;
                    _imageSize.Height = (int)imageInfo.Height;
                }
            }
            return _imageSize;
        }

        #endregion Item Members - Private Members

        #region Buffer Members - Private Members

        /// <summary>
        /// The buffer is sized from ClientRectangle, so the rectangle needs a positive width and
        /// height before the first render reaches this point.
        /// </summary>
        private void _createBufferGraphics()
        {
            _bitmap = new Bitmap(_rect.Width, _rect.Height);
            _graphics = Graphics.FromImage(_bitmap);
        }

        /// <summary>
        /// The Graphics is disposed before the Bitmap it draws on; nulling both is what tells
        /// OnRender to rebuild.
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

        #endregion Buffer Members - Private Members

        #region Public Accessors

        public bool ButtonAnimation { get { return _buttonAnimation; } set { _buttonAnimation = value; } }

        #region ISenseListItem Members

        /// <summary>
        /// A panel item has no child items: the getter returns null and the setter throws.
        /// </summary>
        public List<SenseListControl.ISenseListItem> Children 
        {
            get 
            {
                return null;
            }
            set 
            {
                throw new NotImplementedException(); 
            }
        }

        /// <summary>
        /// Setting this only stores it; the buffer takes its size when next rebuilt, and OnRender
        /// copies the buffer to this rectangle's X and Y.
        /// </summary>
        public Rectangle ClientRectangle { get { return _rect; } set { _rect = value; } }
        
        /// <summary>
        /// Same pattern as the other appearance setters: act only on a real change, and once the
        /// item is placed, drop the buffer and send INVALIDATE so the parent repaints and OnRender
        /// redraws with the new state.
        /// </summary>
        public bool Enabled 
        { 
            get { return _enabled; } 
            set 
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            } 
        }

        /// <summary>
        /// Height and Width are stored apart from ClientRectangle; rendering sizes itself from
        /// ClientRectangle, not from these values.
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

        public int Index { get { return _index; } set { _index = value; } }
        
        /// <summary>
        /// NAME_CHANGE is raised on every assignment, even when the value is unchanged or the item
        /// is not yet placed.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; _notifyRequestAction("NAME_CHANGE"); } }

        #endregion

        #region ISenseListItem members - Visual

        /// <summary>
        /// Unlike the text setters there is no equality check, so assigning the same image still
        /// invalidates. The cached size is cleared so the next render measures again. The image
        /// previously held is not released here.
        /// </summary>
        [CLSCompliant(false)]
        public Microsoft.Drawing.IImage IThumbnail
        {
            get { return _iimage; }
            set
            {
                _iimage = value;
                _imageSize = Size.Empty;
                if (!_rect.Equals(Rectangle.Empty))
                {
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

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

        public DrawingCE.SenseAPIs.SenseFont.PanelTextAlignment PrimaryTextAlignment
        {
            get { return _text1Alignment; }
            set
            {
                if (value != _text1Alignment)
                {
                    _text1Alignment = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }

        public DrawingCE.SenseAPIs.SenseFont.PanelTextLineHeight PrimaryTextLineHeight
        {
            get { return _text1LineHeight; }
            set
            {
                if (value != _text1LineHeight)
                {
                    _text1LineHeight = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }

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

        public DrawingCE.SenseAPIs.SenseFont.PanelTextAlignment SecondaryTextAlignment
        {
            get { return _text2Alignment; }
            set
            {
                if (value != _text2Alignment)
                {
                    _text2Alignment = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        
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

        public object Tag { get { return _tag; } set { _tag = value; } }
        
        public Image Thumbnail
        {
            get { return _image; }
            set
            { 
                _image = value;
                _imageSize = Size.Empty;
                if (!_rect.Equals(Rectangle.Empty))
                {
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        
        /// <summary>
        /// Visibility sends INVALIDATE_VISIBILITY rather than INVALIDATE, which lets the parent
        /// tell a visibility change apart from a repaint request.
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
                        _notifyRequestAction("INVALIDATE_VISIBILITY");
                    }
                }
            }
        }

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

        #endregion ISenseListItem members - Visual

        #endregion Public Accessors

        #region ISenseListItem Members

        public void OnHandleCreated() { }
        
        public void OnHandleDisposed() { }
        
        public void OnGotFocus(int x, int y) { }
        
        public void OnLostFocus(int x, int y) { }
        
        /// <summary>
        /// Scrolling is never cancelled here, so the list can still scroll from this press. After
        /// the pause the press point is checked again; only OnMouseMove or OnMouseUp reset it to
        /// (-1,-1), so the pressed highlight appears only if the press is still active.
        /// </summary>
        public void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            // good to go
            cancelScroll = false;

            // check enabled
            if (_enabled)
            {
                // watch threshold
                _mouseDown = new Point(x, y);
                // pause
                Thread.Sleep(SenseMouse.ThreadSleep);
                // check threshold
                if (!_mouseDown.X.Equals(-1))
                {
                    // Both coordinates are checked because OnMouseMove cancels by resetting the
                    // whole point.
                    if (!_mouseDown.Y.Equals(-1))
                    {
                        // show pressed image
                        if (_buttonAnimation)
                        {

                            _showPressed = true;
                            _destroyBufferGraphics();
                            _notifyRequestAction("INVALIDATE");
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// A click fires only for a press that survived. For example, with a threshold of 8, a
        /// press at (10,20) followed by a move to (10,30) drifts 10 pixels, cancels the press, and
        /// no click follows.
        /// </summary>
        public void OnMouseUp(int x, int y)
        {
            // check enabled
            if (_enabled)
            {
                // check threshold
                if (!_mouseDown.X.Equals(-1))
                {
                    if (!_mouseDown.Y.Equals(-1))
                    {
                        // restore pressed image
                        if (_buttonAnimation)
                        {
                            // The highlight is dropped only if it is actually showing, which
                            // avoids a needless redraw when animation started after the press.
                            if (_showPressed)
                            {
                                _showPressed = false;
                                _destroyBufferGraphics();
                                _notifyRequestAction("INVALIDATE");
                            }
                        }
                        // post click
                        _notifyClick();
                    }
                }
            }
            // reset
            _mouseDown = new Point(-1, -1);
            // Both resets run even when the item is disabled, so a press can never carry over into
            // the next touch.
            _showPressed = false;
        }

        /// <summary>
        /// Each axis is tested on its own, and only a drift strictly greater than the threshold
        /// cancels. For example, with a threshold of 5 and a press at (100,40), a move to (105,40)
        /// keeps the press and a move to (106,40) cancels it.
        /// </summary>
        public void OnMouseMove(int x, int y)
        {
            // check enabled
            if (_enabled)
            {
                // check threshold --> Intentionally cancel out the threshold if exceeded
                if ((!_mouseDown.X.Equals(-1) && Math.Abs(_mouseDown.X - x) > _mouseMin) ||
                    (!_mouseDown.Y.Equals(-1) && Math.Abs(_mouseDown.Y - y) > _mouseMin))
                {
                    // cancel when threshold is exceeded
                    _mouseDown = new Point(-1, -1);
                    // restore image during animation
                    if (_buttonAnimation)
                    {
                        // restore releassed image
                        if (_showPressed)
                        {
                            // The press is already cleared above, so this only removes the
                            // highlight; OnMouseUp will then fire no click.
                            _showPressed = false;
                            _destroyBufferGraphics();
                            _notifyRequestAction("INVALIDATE");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws only when the cache is empty; otherwise it copies the existing bitmap. The local
        /// rect starts at (0,0) because drawing targets the buffer, and the final DrawImage moves
        /// the result to the item's position in the parent.
        /// </summary>
        public void OnRender(Graphics g)
        {
            // check for buffer
            if (_bitmap == null)
            {
                // get thumnail image size
                Size imageSize = _getImageSize();
                // calculate client rectangle
                Rectangle rect = new Rectangle(0, 0, _rect.Width, _rect.Height);

                // Drawing order matters: background, then the pressed highlight, then the
                // thumbnails, then the separator, and the text last so it stays on top.
                _createBufferGraphics();
                _graphics.Clear(SenseColors.List_Background);
                if (_buttonAnimation)
                {
                    if (_showPressed)
                    {
                        DrawingCE.SenseAPIs.SenseImage.Panel.Draw.SelectedImage(_graphics, rect);
                    }
                }
                if (_image != null)
                {
                    DrawingCE.SenseAPIs.SenseImage.Panel.Draw.ThumbnailImage(_graphics, _image, imageSize, rect);
                }
                if (_iimage != null)
                {
                    DrawingCE.SenseAPIs.SenseImage.Panel.Draw.ThumbnailIImage(_graphics, _iimage, imageSize, rect);
                }
                if (_showSeparator)
                {
                    DrawingCE.SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, rect);
                }

                // The layout gets the thumbnail width (0 when there is no image) to place the text
                // beside it, and the enabled and pressed flags so the text can be styled to match.
                DrawingCE.SenseAPIs.SenseFont.PanelTextLayout textLayout = new DrawingCE.SenseAPIs.SenseFont.PanelTextLayout(_text1, _text2);
                textLayout.PrimaryTextVerticalAlignment = _text1Alignment;
                textLayout.PrimaryTextLineHeight = _text1LineHeight;
                textLayout.SecondaryTextVerticalAlignment = _text2Alignment;
                textLayout.PanelRectangle = rect;
                textLayout.ThumbnailWidth = imageSize.Width;
                textLayout.Enabled = _enabled;
                textLayout.Pressed = _showPressed;
                DrawingCE.SenseAPIs.SenseFont.Panel.Draw.PanelText(_graphics, textLayout);
            }
            // draw to display
            g.DrawImage(_bitmap, _rect.X, _rect.Y);
        }

        /// <summary>
        /// Resize notifications do nothing here; the buffer is rebuilt only after a setter or a
        /// mouse state change drops it.
        /// </summary>
        public void OnResize() { }
    
        #endregion
    }

    #endregion SensePanelItem Class
}
