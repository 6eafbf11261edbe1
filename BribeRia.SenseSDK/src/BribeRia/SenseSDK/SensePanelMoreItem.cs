/*
 * Provides one row of a SenseListControl: a panel with an optional thumbnail, primary and
 * secondary text, a separator and a "more" arrow on the right. The row body is drawn once into a
 * cached bitmap sized from ClientRectangle. The arrow is drawn straight onto the target Graphics
 * on every OnRender, which also records its rectangle for hit testing. Setters that change the
 * look store the value, drop the cached bitmap and ask the host to redraw through RequestAction,
 * but only once a non-empty ClientRectangle has been assigned. A tap reports either a MORE action
 * or OnClick, depending on ProcessEntireButton and where the tap lands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static BribeRia.SenseSDK.SenseListControl;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
    public class SensePanelMoreItem : ISenseListItem, IDisposable
    {
        #region Events

        /// <summary>
        /// Raised with the item as sender when ProcessEntireButton is false and a tap lands left of
        /// the more arrow.
        /// </summary>
        public event ClickEventHandler OnClick;

        /// <summary>
        /// Never invoked here; _requestParent only reads the target of its delegate.
        /// </summary>
        public event RequestParentHandler RequestParent;

        /// <summary>
        /// Carries string requests to the host: INVALIDATE after a look change,
        /// INVALIDATE_VISIBILITY after Visible changes, NAME_CHANGE after Name is set, and MORE for
        /// a tap on the arrow, or on the whole row when ProcessEntireButton is set.
        /// </summary>
        public event RequestActionHandler RequestAction;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Defaults: enabled, animated, separator shown, whole row acting as the more button, size
        /// from the VGA or QVGA constants, and _mouseDown at (-1,-1), the sentinel for no press in
        /// progress.
        /// </summary>
        public SensePanelMoreItem()
        {
            _buttonAnimation = true;
            _enabled = true;
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.More_Height_VGA : (int)SensePanels.More_Height_QVGA;
            _imageSize = Size.Empty;
            _imageMoreSize = Size.Empty;
            _index = -1;
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = String.Empty;
            _processEntireButton = true;
            _rect = Rectangle.Empty;
            _rectMore = Rectangle.Empty;
            _showSeparator = true;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            _children = new List<ISenseListItem>();
        }

        /// <summary>
        /// Same defaults as the parameterless constructor. Name is assigned after the empty
        /// default, so the argument wins.
        /// </summary>
        public SensePanelMoreItem(string Name)
        {
            _buttonAnimation = true;
            _enabled = true;
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.More_Height_VGA : (int)SensePanels.More_Height_QVGA;
            _imageSize = Size.Empty;
            _imageMoreSize = Size.Empty;
            _index = -1;
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = String.Empty;
            _processEntireButton = true;
            _rect = Rectangle.Empty;
            _rectMore = Rectangle.Empty;
            _showSeparator = true;
            _text1 = String.Empty;
            _text2 = String.Empty;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            _name = Name;
            _children = new List<ISenseListItem>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs only once; a later call finds _disposed set and does nothing. The item owns
        /// its images and IImages (released through SenseImage.ReleaseIImage) and its children.
        /// Each child is disposed and its slot nulled before the list is cleared and dropped, so
        /// Children returns null afterwards.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free all image resources
                    if (_image != null) { _image.Dispose(); _image = null; }
                    if (_imageMore != null) { _imageMore.Dispose(); _imageMore = null; }
                    if (_iimage != null) { SenseImage.ReleaseIImage(_iimage); _iimage = null; }
                    if (_iimageMore != null) { SenseImage.ReleaseIImage(_iimageMore); _iimageMore = null; }

                    // Free all child items
                    if (_children != null)
                    {
                        for (int idx = 0; idx < _children.Count; idx++)
                        {
                            _children[idx].Dispose();
                            _children[idx] = null;
                        }
                        _children.Clear();
                        _children = null;
                    }

                    // Free the graphic object
                    _destroyBufferGraphics();
                }
            }
            _disposed = true;
        }

        private void _notifyClick()
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached, so changes made before the host subscribes are
        /// stored without any redraw request.
        /// </summary>
        private void _notifyRequestAction(string action)
        {
            if (RequestAction != null)
            {
                RequestAction(this, new RequestActionEventArgs(action));
            }
        }

        /// <summary>
        /// Returns the object whose method is subscribed to RequestParent if that object is a
        /// SenseListControl. It returns null when no handler is attached or the target is another
        /// type, including the null target of a static method.
        /// </summary>
        private SenseListControl _requestParent()
        {
            SenseListControl senseControl = null;
            if (RequestParent != null)
            {
                senseControl = RequestParent.Target as SenseListControl;
            }
            return senseControl;
        }

        /// <summary>
        /// Measures the thumbnail lazily and caches the result in _imageSize; the Thumbnail and
        /// IThumbnail setters reset it to Size.Empty to force a new measure. When both images are
        /// set, the IImage size is read second and overwrites the managed one. With no image the
        /// result stays empty and is recomputed on each call.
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
                    Microsoft.Drawing.ImageInfo iImageInfo = new Microsoft.Drawing.ImageInfo();
                    _iimage.GetImageInfo(out iImageInfo);
                    _imageSize.Width = (int)iImageInfo.Width;
                    _imageSize.Height = (int)iImageInfo.Height;

                }

            }
            return _imageSize;
        }

        /// <summary>
        /// Measures the arrow in priority order: managed image, then IImage, then the VGA or QVGA
        /// default arrow size. The text layout and the arrow drawing therefore get a size even
        /// without a custom arrow. The result is cached until MoreImage or MoreIImage resets it.
        /// </summary>
        private Size _getImageMoreSize()
        {
            if (_imageMoreSize.Equals(Size.Empty))
            {
                _imageMoreSize = Size.Empty;

                if (_imageMore != null)
                {
                    _imageMoreSize.Width = _imageMore.Width;
                    _imageMoreSize.Height = _imageMore.Height;
                }
                else if (_iimageMore != null)
                {
                    Microsoft.Drawing.ImageInfo iImageInfo = new Microsoft.Drawing.ImageInfo();
                    _iimageMore.GetImageInfo(out iImageInfo);
                    _imageMoreSize.Width = (int)iImageInfo.Width;
                    _imageMoreSize.Height = (int)iImageInfo.Height;
                }
                else
                {
                    _imageMoreSize.Width = Resolution.ScreenIsVGA ? (int)SenseImages.More_Image_Width_VGA : (int)SenseImages.More_Image_Width_QVGA;
                    _imageMoreSize.Height = Resolution.ScreenIsVGA ? (int)SenseImages.More_Image_Height_VGA : (int)SenseImages.More_Image_Height_QVGA;
                }
            }
            return _imageMoreSize;
        }

        /// <summary>
        /// The buffer takes its size from _rect at the moment it is created and is only rebuilt
        /// after _destroyBufferGraphics.
        /// </summary>
        private void _createBufferGraphics()
        {
            _bitmap = new Bitmap(_rect.Width, _rect.Height);
            _graphics = Graphics.FromImage(_bitmap);
        }

        /// <summary>
        /// Drops the cached row image, so the next OnRender finds _bitmap null and redraws
        /// everything. Does nothing when nothing is cached.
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

        #region Delegates

        public delegate void ClickEventHandler(object Sender);

        #endregion

        #region Implement Interface ISenseListItem

        /// <summary>
        /// When false, OnMouseDown never sets _showPressed, so the row never draws its selected
        /// look.
        /// </summary>
        public bool ButtonAnimation
        {
            get { return _buttonAnimation; }
            set { _buttonAnimation = value; }
        }

        /// <summary>
        /// Entries in the assigned list are disposed by Dispose.
        /// </summary>
        public List<ISenseListItem> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        /// <summary>
        /// Setting the rectangle neither drops the buffer nor requests a redraw. Once it is
        /// non-empty, the look setters start requesting redraws.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return _rect; }
            set { _rect = value; }
        }

        /// <summary>
        /// Each look setter follows the same steps: skip if unchanged, store the value, stop if not
        /// yet laid out, drop the buffer, then request INVALIDATE.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (!(value.Equals(_enabled)))
                {
                    _enabled = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                // do not draw control again if height has not changed
                if (!(value.Equals(_height)))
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

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        [CLSCompliant(false)]
        public Microsoft.Drawing.IImage IThumbnail
        {
            // Both thumbnails can be set at once; OnRender draws the managed one first and the
            // IImage after it. Unlike most setters this one redraws even when the value is
            // unchanged.
            get { return _iimage; }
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

        public Image MoreImage
        {
            get { return _imageMore; }
            set
            {
                _imageMore = value;
                // Setting a managed arrow image releases and drops any IImage arrow.
                SenseImage.ReleaseIImage(_iimageMore);
                _iimageMore = null;
                // Resetting the cached arrow size makes the next measure follow the new source.
                _imageMoreSize = Size.Empty;
                if (_rect.Equals(Rectangle.Empty))
                {
                    return;
                }
                _destroyBufferGraphics();
                _notifyRequestAction("INVALIDATE");
            }
        }

        [CLSCompliant(false)]
        public Microsoft.Drawing.IImage MoreIImage
        {
            get { return _iimageMore; }
            set
            {
                // Disposes any managed arrow first, the counterpart of MoreImage releasing the
                // IImage, so after either setter at most one arrow source is held.
                if (_imageMore != null)
                {
                    _imageMore.Dispose();
                    _imageMore = null;
                }
                _iimageMore = value;
                _imageMoreSize = Size.Empty;
                if (_rect.Equals(Rectangle.Empty))
                {
                    return;
                }
                _destroyBufferGraphics();
                _notifyRequestAction("INVALIDATE");
            }
        }

        /// <summary>
        /// Always raises NAME_CHANGE, even when the value is unchanged or the item is not laid out,
        /// and never drops the buffer.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                _notifyRequestAction("NAME_CHANGE");
            }
        }

        /// <summary>
        /// When true, every tap on the row is reported as MORE. When false, only taps at or right
        /// of the arrow's left edge are; other taps raise OnClick.
        /// </summary>
        public bool ProcessEntireButton
        {
            get { return _processEntireButton; }
            set { _processEntireButton = value; }
        }

        public string PrimaryText
        {
            get { return _text1; }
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

        public SenseFont.PanelTextAlignment PrimaryTextAlignment
        {
            get { return _text1Alignment; }
            set
            {
                // do not draw control if it has not changed
                if (value.Equals(_text1Alignment))
                {
                    return;
                }
                else
                {
                    _text1Alignment = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public SenseFont.PanelTextLineHeight PrimaryTextLineHeight
        {
            get { return _text1LineHeight; }
            set
            {
                // do not draw control if it has not changed
                if (value.Equals(_text1LineHeight))
                {
                    return;
                }
                else
                {
                    _text1LineHeight = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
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
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public SenseFont.PanelTextAlignment SecondaryTextAlignment
        {
            get { return _text2Alignment; }
            set
            {
                // do not draw control if it has not changed
                if (value.Equals(_text2Alignment))
                {
                    return;
                }
                else
                {
                    _text2Alignment = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public bool ShowSeparator
        {
            get { return _showSeparator; }
            set
            {
                // do not draw control again if show separator has not changed
                if (!(value.Equals(_showSeparator)))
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

        public Object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public Image Thumbnail
        {
            get { return _image; }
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
        /// Sends INVALIDATE_VISIBILITY rather than INVALIDATE, a separate request from the look
        /// changes.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (!(value.Equals(_visible)))
                {
                    _visible = value;
                    if (_rect.Equals(Rectangle.Empty))
                    {
                        return;
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE_VISIBILITY");
                }
            }
        }

        /// <summary>
        /// Only stored and reported; the buffer is sized from ClientRectangle, not from this value.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width.Equals(value))
                {
                    return;
                }
                else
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

        public void OnHandleCreated()
        {
        }

        public void OnHandleDisposed()
        {
        }

        public void OnGotFocus(int x, int y)
        {
        }

        public void OnLostFocus(int x, int y)
        {
        }
        /// <summary>
        /// cancelScroll is always cleared, so a press here never stops list scrolling. The press
        /// point is recorded and the thread pauses for SenseMouse.ThreadSleep. The pressed look is
        /// drawn only if animation is on and the point is not the (-1,-1) sentinel.
        /// </summary>
        public void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            cancelScroll = false;
            if (_enabled)
            {
                _mouseDown = new Point(x, y);
                System.Threading.Thread.Sleep(SenseMouse.ThreadSleep);
                if (!(_mouseDown.X.Equals(-1)))
                {
                    if (!(_mouseDown.Y.Equals(-1)))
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
        }

        public void OnMouseMove(int x, int y)
        {
            if (_enabled)
            {
                // A press becomes a drag once the pointer moves more than _mouseMin on either
                // axis. Example: with a minimum of 5, a press at (100,40) followed by a move to
                // (102,47) cancels, because 7 > 5.
                if ((!(_mouseDown.X.Equals(-1)) && Math.Abs(_mouseDown.X - x) > _mouseMin) ||
                    (!(_mouseDown.Y.Equals(-1)) && Math.Abs(_mouseDown.Y - y) > _mouseMin))
                {
                    // Restoring the sentinel makes OnMouseUp ignore the coming release; any
                    // pressed look is then removed.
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

        public void OnMouseUp(int x, int y)
        {
            if (_enabled)
            {
                // Acts only while a press is still pending, that is, not cancelled by a drag.
                if (!(_mouseDown.X.Equals(-1)))
                {
                    if (!(_mouseDown.Y.Equals(-1)))
                    {
                        if (_showPressed)
                        {
                            // The pressed image is dropped so the INVALIDATE below rebuilds the
                            // row.
                            _destroyBufferGraphics();
                        }
                        // Example: with _rectMore.X at 200 and ProcessEntireButton false, a
                        // release at x 210 sends MORE and one at x 50 raises OnClick. Before the
                        // first render _rectMore is empty, so any x of 0 or more counts as MORE.
                        if ((_processEntireButton || x >= _rectMore.X))
                        {
                            _notifyRequestAction("MORE");
                        }
                        else
                        {
                            _notifyClick();
                        }
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
            // The press state is reset on every release, enabled or not, so each tap starts fresh.
            _mouseDown = new Point(-1, -1);
            _showPressed = false;
        }

        /// <summary>
        /// The arrow size is read on every render because both the text layout and the arrow
        /// drawing need it. The row body is rebuilt only when the buffer was dropped, drawn in the
        /// order background, pressed highlight, thumbnails, separator, then text. The arrow is
        /// drawn on g outside the cache, and the rectangle it returns becomes the hit area used by
        /// OnMouseUp.
        /// </summary>
        public void OnRender(Graphics g)
        {
            Size controlSize = _getImageMoreSize();
            if (_bitmap == null)
            {
                Size thumbnailSize = _getImageSize();
                // The buffer is drawn at 0,0 and placed at _rect's position only when it is copied
                // to g.
                Rectangle controlRect = new Rectangle(0, 0, _rect.Width, _rect.Height);
                _createBufferGraphics();

                _graphics.Clear(SenseColors.List_Background);

                if (_buttonAnimation && _showPressed)
                {
                    SenseImage.Panel.Draw.SelectedImage(_graphics, controlRect);
                }
                if (_image != null)
                {
                    SenseImage.Panel.Draw.ThumbnailImage(_graphics, _image, thumbnailSize,
                        controlRect);
                }
                if (_iimage != null)
                {
                    SenseImage.Panel.Draw.ThumbnailIImage(_graphics, _iimage, thumbnailSize,
                        controlRect);
                }
                if (_showSeparator)
                {
                    SenseImage.Panel.Draw.SeparatorImage(_graphics, controlRect);
                }

                // The layout is given the thumbnail width and the arrow width along with the panel
                // rectangle, the enabled state and the pressed state.
                SenseFont.PanelTextLayout textLayout = new SenseFont.PanelTextLayout(_text1, _text2);
                textLayout.PrimaryTextVerticalAlignment = _text1Alignment;
                textLayout.PrimaryTextLineHeight = _text1LineHeight;
                textLayout.SecondaryTextVerticalAlignment = _text2Alignment;
                textLayout.PanelRectangle = controlRect;
                textLayout.ThumbnailWidth = thumbnailSize.Width;
                textLayout.ControlWidth = controlSize.Width;
                textLayout.Enabled = _enabled;
                textLayout.Pressed = _showPressed;

                SenseFont.Panel.Draw.PanelText(_graphics, textLayout);

            }
            g.DrawImage(_bitmap, _rect.X, _rect.Y);
            _rectMore = SenseImage.Panel.Draw.MoreImage(g, _rect, _imageMore, _iimageMore, controlSize);
        }

        public void OnResize()
        {
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Set once Dispose has run; it stops the cleanup from running twice.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// _bitmap and _graphics cache the rendered row body; a null _bitmap means OnRender must
        /// redraw it.
        /// </summary>
        private Bitmap _bitmap;
        private Graphics _graphics;
        #region Property Variables

        private bool _buttonAnimation;
        private List<ISenseListItem> _children;
        private bool _enabled;
        private int _height;
        private Image _image;
        private Microsoft.Drawing.IImage _iimage;
        private Image _imageMore;
        private Microsoft.Drawing.IImage _iimageMore;
        private Size _imageSize;
        private Size _imageMoreSize;
        private int _index;
        /// <summary>
        /// (-1,-1) when no press is in progress; otherwise the press point, used for the drag
        /// threshold and the release check.
        /// </summary>
        private Point _mouseDown;
        private int _mouseMin;
        private string _name;
        private bool _processEntireButton;
        private Rectangle _rect;
        /// <summary>
        /// Arrow rectangle returned by the last OnRender; empty until the first render.
        /// </summary>
        private Rectangle _rectMore;
        /// <summary>
        /// True from an animated press until its release or a drag cancel; it selects the pressed
        /// look and is passed to the text layout.
        /// </summary>
        private bool _showPressed;
        private bool _showSeparator;
        private Object _tag;
        private string _text1;
        private SenseFont.PanelTextAlignment _text1Alignment;
        private SenseFont.PanelTextLineHeight _text1LineHeight;
        private string _text2;
        private SenseFont.PanelTextAlignment _text2Alignment;
        private bool _visible;
        private int _width;

        #endregion

        #endregion
    }
}
