/*
 * Implements a list item that draws itself into a cached off-screen bitmap and acts like a
 * pressable button. Property setters and mouse handlers change state, drop the cached bitmap and
 * raise RequestAction with a string such as "INVALIDATE" so the owning list repaints. OnRender
 * then rebuilds the bitmap only when it is missing, sizing it from ClientRectangle, and copies it
 * to the rectangle's position. Mouse handling records a press point, cancels it when the pointer
 * moves more than a resolution-dependent distance, and raises OnClick on release only if the press
 * was not cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// An abstract built-in panel.
    /// </summary>
    public abstract class SensePanelBase : SenseListControl.ISenseListItem, IDisposable
    {
        #region Delegates

        public delegate void ClickEventHandler(object Sender);

        #endregion

        #region Events

        public event ClickEventHandler OnClick;

        /// <summary>
        /// Carries the action strings ("INVALIDATE", "INVALIDATE_VISIBILITY", "NAME_CHANGE") that
        /// ask the owner to react.
        /// </summary>
        public event SenseListControl.RequestActionHandler RequestAction;

        /// <summary>
        /// This event is never raised here; _requestParent only reads the Target of its handler.
        /// </summary>
        public event SenseListControl.RequestParentHandler RequestParent;

        #endregion

        #region Fields

        bool _disposed = false;
        /// <summary>
        /// A null _bitmap means the next OnRender must redraw; _graphics always draws into _bitmap
        /// and is created and freed with it.
        /// </summary>
        Bitmap _bitmap = null;
        Graphics _graphics = null;
        bool _buttonAnimation = true;
        List<SenseListControl.ISenseListItem> _children;
        bool _enabled;
        int _height;
        int _index = -1;
        /// <summary>
        /// (-1, -1) means no active press; any handler that resets it to this value stops the next
        /// mouse up from raising a click.
        /// </summary>
        Point _mouseDown = new Point(-1, -1);
        /// <summary>
        /// Pixel distance a press may drift on either axis before it counts as a drag.
        /// </summary>
        int _mouseMin;
        string _name;
        Rectangle _rect = Rectangle.Empty;
        bool _showSeparator = true;
        bool _showPressed = false;
        object _tag;
        bool _visible = true;
        int _width;

        #endregion

        #region Construct

        public SensePanelBase()
        {
            _enabled =
            _visible = true;

            // After the next two lines overwrite height and width, only _index keeps this -1.
            _height = _width =
            _index = -1;

            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Height_VGA : (int)SensePanels.Default_Height_QVGA;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = string.Empty;
            _children = new List<SenseListControl.ISenseListItem>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but stores Name as given, including null.
        /// </summary>
        public SensePanelBase(string Name)
        {
            _enabled =
            _visible = true;

            _height = _width =
            _index = -1;

            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Height_VGA : (int)SensePanels.Default_Height_QVGA;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = Name;
            _children = new List<SenseListControl.ISenseListItem>();
        }

        #endregion

        #region Dispose

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call does nothing because of the _disposed check; after disposal Children
        /// returns null and the buffer is gone.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    #region release managed resources

                    if (_children != null)
                        _children.Clear();
                    _children = null;

                    _destroyBufferGraphics();

                    #endregion
                }
            }
            _disposed = true;
        }
        #endregion

        #region Private methods

        void _notifyClick()
        {
            if (OnClick != null)
                OnClick(this);
        }

        void _notifyRequestAction(string action)
        {
            if (RequestAction != null)
                RequestAction(this, new SenseListControl.RequestActionEventArgs(action));
        }

        /// <summary>
        /// Returns null when there is no handler or when the last handler's target object is not a
        /// SenseListControl.
        /// </summary>
        SenseListControl _requestParent()
        {
            SenseListControl page = null;

            if (RequestParent != null)
                page = RequestParent.Target as SenseListControl;

            return page;
        }

        /// <summary>
        /// Sizes the buffer from ClientRectangle, so the rectangle must be set before the first
        /// render.
        /// </summary>
        void _createBufferGraphics()
        {
            _bitmap = new Bitmap(_rect.Width, _rect.Height);
            _graphics = Graphics.FromImage(_bitmap);
        }

        /// <summary>
        /// Can run any number of times: it frees only what exists and nulls the fields, which makes
        /// OnRender rebuild the image.
        /// </summary>
        void _destroyBufferGraphics()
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

        #region Public properties

        public virtual bool ButtonAnimation
        {
            get { return _buttonAnimation; }
            set { _buttonAnimation = value; }
        }

        /// <summary>
        /// The setter replaces the list outright and accepts null.
        /// </summary>
        public virtual List<SenseListControl.ISenseListItem> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        public virtual Rectangle ClientRectangle
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;

                    // With no rectangle assigned nothing has been drawn yet, so the new value is
                    // stored without a repaint request.
                    if (_rect.Equals(Rectangle.Empty))
                        return;

                    _destroyBufferGraphics();

                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public virtual int Height
        {
            get { return _height; }
            set
            {
                if (value != _height)
                {
                    _height = value;

                    if (_rect.Equals(Rectangle.Empty))
                        return;

                    // The buffer is sized from ClientRectangle, not from this value; dropping it
                    // only forces a fresh drawing.
                    _destroyBufferGraphics();

                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public virtual int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// True only between an accepted press and its release or cancelling move, and only while
        /// ButtonAnimation is on.
        /// </summary>
        public bool IsPressed
        {
            get { return _showPressed; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // No equality check: every assignment raises NAME_CHANGE, even with the same value
                // or before a rectangle is set.
                _name = value;

                _notifyRequestAction("NAME_CHANGE");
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

                    if (_rect.Equals(Rectangle.Empty))
                        return;

                    _destroyBufferGraphics();

                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value != _visible)
                {
                    _visible = value;

                    if (_rect.Equals(Rectangle.Empty))
                        return;

                    _destroyBufferGraphics();

                    // Uses a separate action string from INVALIDATE so the owner can handle
                    // showing and hiding differently from a repaint.
                    _notifyRequestAction("INVALIDATE_VISIBILITY");
                }
            }
        }

        public virtual int Width
        {
            get { return _width; }
            set
            {
                if (value != _width)
                {
                    _width = value;

                    if (_rect.Equals(Rectangle.Empty))
                        return;

                    _destroyBufferGraphics();

                    _notifyRequestAction("INVALIDATE");
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Unlike the setters this keeps the cached bitmap, so OnRender copies the existing image
        /// again.
        /// </summary>
        public void Invalidate()
        {
            _notifyRequestAction("INVALIDATE");
        }

        #endregion

        #region ISenseListItem Members

        /// <summary>
        /// Empty hooks that subclasses override; the base class needs none of these notifications.
        /// </summary>
        public virtual void OnHandleCreated()
        { }

        public virtual void OnHandleDisposed()
        { }

        public virtual void OnGotFocus(int x, int y)
        { }

        public virtual void OnLostFocus(int x, int y)
        { }

        public virtual void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            // Always false, so this class never stops the list from scrolling.
            cancelScroll = false;

            if (!_enabled)
                return;

            _mouseDown = new Point(x, y);

            // Blocks the calling thread; if _mouseDown holds -1 afterwards, because x or y was -1
            // or another handler cleared it, no pressed state is shown.
            Thread.Sleep(SenseMouse.ThreadSleep);

            if (_mouseDown.X.Equals(-1) || _mouseDown.Y.Equals(-1))
                return;

            #region ButtonAnimation

            if (_buttonAnimation)
            {
                _showPressed = true;
                _destroyBufferGraphics();
                _notifyRequestAction("INVALIDATE"); // update
            }

            #endregion
        }

        public virtual void OnMouseUp(int x, int y)
        {
            // A click needs the item enabled and a press that was not cancelled; the press is
            // cleared below in every case.
            if (_enabled && !_mouseDown.X.Equals(-1) && !_mouseDown.Y.Equals(-1))
            {
                #region ButtonAnimation

                if (_buttonAnimation)
                {
                    if (_showPressed) // false if the item was scrolled
                    {
                        _showPressed = false;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE"); // update
                    }
                }

                #endregion

                _notifyClick();
            }

            _mouseDown = new Point(-1, -1);
            _showPressed = false;
        }

        /// <summary>
        /// For example, press at (10, 50) with _mouseMin 8: moving to (10, 58) keeps the press (8
        /// is not greater than 8), but (10, 60) gives 10 &gt; 8, clears it, and the release raises
        /// no click.
        /// </summary>
        public virtual void OnMouseMove(int x, int y)
        {
            if (!_enabled)
                return;

            if ((!_mouseDown.X.Equals(-1) && (Math.Abs(_mouseDown.X - x) > _mouseMin)) ||
                (!_mouseDown.Y.Equals(-1) && (Math.Abs(_mouseDown.Y - y) > _mouseMin)))
            {
                _mouseDown = new Point(-1, -1);

                #region ButtonAnimation

                if (_buttonAnimation)
                {
                    if (_showPressed)
                    {
                        _showPressed = false;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE"); // update
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Drawing uses local coordinates from (0, 0); only the final copy is offset to the
        /// rectangle's position. Background goes first, then the pressed image, then the separator
        /// on top.
        /// </summary>
        public virtual void OnRender(Graphics g)
        {
            if (_bitmap == null)
            {
                Rectangle rectangle = new Rectangle(0, 0, _rect.Width, _rect.Height);

                _createBufferGraphics();
                _graphics.Clear(SenseColors.List_Background);

                #region Pressed image

                if (_buttonAnimation && _showPressed)
                    SenseImage.Panel.Draw.SelectedImage(_graphics, rectangle);

                #endregion

                #region Need a separator

                if (_showSeparator)
                    SenseImage.Panel.Draw.SeparatorImage(_graphics, rectangle);

                #endregion
            }

            g.DrawImage(_bitmap, _rect.X, _rect.Y);
        }

        /// <summary>
        /// Empty hook; a resize does not drop the cached bitmap here.
        /// </summary>
        public virtual void OnResize()
        {
        }

        #endregion
    }
}
