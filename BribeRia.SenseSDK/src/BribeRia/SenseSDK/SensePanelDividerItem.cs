/*
 * Draws a fixed caption row for SenseListControl. The item keeps its caption, size and visibility.
 * On the first OnRender it paints a divider image with the caption text into an off-screen bitmap,
 * and every render copies that bitmap to the list's Graphics at ClientRectangle. Changing Height,
 * Width, Text or Visible after the list has given the item a rectangle frees the bitmap and raises
 * RequestAction, and the next OnRender rebuilds it. Pointer and focus callbacks do nothing, and
 * Dispose frees the bitmap and its Graphics.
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
    #region SensePanelDividerItem Class

    /// <summary>
    /// Non-interactive caption row in a SenseListControl, drawn into a cached bitmap.
    /// </summary>
    public class SensePanelDividerItem : SenseListControl.ISenseListItem, IDisposable
    {
        #region Public Events

        /// <summary>
        /// Raised with an action string: "INVALIDATE" when Height, Width or Text changes,
        /// "INVALIDATE_VISIBILITY" when Visible changes, and "NAME_CHANGE" whenever Name is set.
        /// </summary>
        public event SenseListControl.RequestActionHandler RequestAction;
        /// <summary>
        /// This class never invokes it; _requestParent only reads the delegate's Target.
        /// </summary>
        public event SenseListControl.RequestParentHandler RequestParent;

        #endregion

        #region Private Members

        private bool _disposed;
        /// <summary>
        /// _bitmap and _graphics are created together by _createBufferGraphics and freed together
        /// by _destroyBufferGraphics; a null _bitmap tells OnRender to draw the divider again.
        /// </summary>
        private Bitmap _bitmap;
        private Graphics _graphics;
        private bool _enabled;
        private int _height;
        private int _index;
        private string _name;
        /// <summary>
        /// Stays Rectangle.Empty until ClientRectangle is set; the setters test for Empty to decide
        /// whether there is a buffer to drop and a list to notify.
        /// </summary>
        private Rectangle _rect;
        private object _tag;
        private string _text;
        private bool _visible;
        private int _width;

        #endregion

        #region Constructor

        public SensePanelDividerItem()
        {
            _enabled = true;
            // Divider is 32 pixels high on VGA screens and 16 otherwise.
            _height = (Resolution.ScreenIsVGA) ? (int)SensePanels.Divider_Height_VGA : (int)SensePanels.Divider_Height_QVGA;
            // Starts at -1 and changes only through the Index setter.
            _index = -1;
            _name = String.Empty;
            _rect = Rectangle.Empty;
            _text = String.Empty;
            _visible = true;
            _width = (Resolution.ScreenIsVGA) ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
        }

        public SensePanelDividerItem(string Name, string CaptionText)
            : this()
        {
            // The fields are assigned directly rather than through the properties, so construction
            // raises no NAME_CHANGE or INVALIDATE; no handler could be attached yet anyway.
            _name = Name;
            _text = CaptionText;
        }

        #endregion

        #region Dispose Pattern - Private Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path frees the buffer; the class has no finalizer, so Dispose() is
        /// the only caller.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _destroyBufferGraphics();
                }
            }
            // Set outside the check, so repeated Dispose calls are harmless.
            _disposed = true;
        }

        #endregion Dispose Pattern - Private Members

        #region Event Members - Private Members

        /// <summary>
        /// Does nothing when no handler is attached, so the setters can run on an item that no list
        /// has picked up yet.
        /// </summary>
        private void _notifyRequestAction(string action)
        {
            // Fire the RequestAction event
            if (RequestAction != null)
            {
                RequestAction(this, new SenseListControl.RequestActionEventArgs(action));
            }
        }

        /// <summary>
        /// Returns the object behind the RequestParent delegate when that object is a
        /// SenseListControl, and null otherwise, including when no handler is attached.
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

        #region Buffer Members - Private Members

        private void _createBufferGraphics()
        {
            // Sized from ClientRectangle, not from Height or Width, with drawing at 0,0. A
            // rectangle with zero width or height makes the Bitmap constructor throw, so the item
            // must be placed before its first render.
            _bitmap = new Bitmap(_rect.Width, _rect.Height);
            _graphics = Graphics.FromImage(_bitmap);
        }

        private void _destroyBufferGraphics()
        {
            // The Graphics is released before the bitmap it draws on. Both fields are nulled, so
            // later calls, such as Dispose after a setter, find nothing left to free.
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

        #region ISenseListItem Members

        public List<SenseListControl.ISenseListItem> Children
        {
            get
            {
                // A divider has no child items.
                return null;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Rectangle ClientRectangle { get { return _rect; } set { _rect = value; } }
        
        public bool Enabled
        {
            get { return _enabled; }
            // Only stored; neither drawing nor the input handlers read it.
            set { _enabled = value; }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                if (value != _height)
                {
                    _height = value;
                    // Before the item has a rectangle there is no buffer to drop and no parent to
                    // notify.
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
        /// Unlike the other setters, it raises NAME_CHANGE on every assignment, even for an equal
        /// value and even before the item is placed.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; _notifyRequestAction("NAME_CHANGE"); } }

        public object Tag { get { return _tag; } set { _tag = value; } }

        #endregion

        #region ISenseListItem members - Visual
        
        public string Text
        {
            get { return _text; }
            set
            {
                // Strings compare by value, so setting the same caption again keeps the cached
                // bitmap.
                if (value != _text)
                {
                    _text = value;
                    if (!_rect.Equals(Rectangle.Empty))
                    {
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        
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
                        // Visibility sends its own action string, unlike Height, Text and Width.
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

        public void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            // good to go
            cancelScroll = false;
        }

        public void OnMouseUp(int x, int y) { }

        public void OnMouseMove(int x, int y) { }

        /// <summary>
        /// The divider bitmap is built once and reused until Height, Width, Text or Visible changes
        /// destroy it.
        /// </summary>
        public void OnRender(Graphics g)
        {
            // check for buffer
            if (_bitmap == null)
            {
                _createBufferGraphics();
                // Image first, then caption text over it.
                DrawingCE.SenseAPIs.SenseImage.Panel.Draw.DividerImage(_graphics, 0, 0);
                // The caption is laid out in buffer coordinates; the item's position is applied
                // only when the bitmap is copied to g.
                DrawingCE.SenseAPIs.SenseFont.Panel.Draw.DividerText(_graphics, _text, new Rectangle(0, 0, _rect.Width, _rect.Height));
            }
            // draw to display
            g.DrawImage(_bitmap, _rect.X, _rect.Y);
        }

        /// <summary>
        /// A resize leaves the buffer alone; only the property setters drop it.
        /// </summary>
        public void OnResize() { }
        
        #endregion
    }

    #endregion SensePanelDividerItem Class
}
