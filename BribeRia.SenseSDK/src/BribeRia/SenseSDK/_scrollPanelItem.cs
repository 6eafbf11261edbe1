/*
 * Renders one text row of a scroll list into an off-screen bitmap, then copies it onto the
 * caller's Graphics at the row's ClientRectangle position. The constructor picks the default
 * height and width by whether the screen is VGA. The bitmap and its Graphics are created on the
 * first OnRender call, sized from ClientRectangle at that moment, and are released only through
 * Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    internal class _scrollPanelItem : _scrollControl.ISenseScrollItem, IDisposable
    {
        #region Private Variables

        /// <summary>
        /// Makes repeated Dispose calls release the buffer only once.
        /// </summary>
        private bool _disposed;

        private Bitmap _bitmap;
        private Graphics _graphics;
        private int _height;
        private int _index;
        private Rectangle _rect;
        private bool _showLargerText;
        private string _text;
        private int _width;

        #endregion

        public _scrollPanelItem()
        {
            // initialize local variables...
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Scroll_Item_Height_VGA : (int)SensePanels.Scroll_Item_Height_QVGA;
            _index = -1;
            _rect = Rectangle.Empty;
            _text = string.Empty;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Scroll_Item_Width_VGA : (int)SensePanels.Scroll_Item_Width_QVGA;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // get rid of managed resources...
                if (disposing)
                {
                    this._destroyBufferGraphics();
                }
            }

            _disposed = true;
        }

        private void _createBufferGraphics()
        {
            // Sized from ClientRectangle's width and height only; its X and Y are applied when the
            // buffer is copied out.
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

        #region Properties

        /// <summary>
        /// Setting this does not resize a buffer that already exists; the bitmap keeps the size
        /// from its first render until Dispose.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public bool ShowLargerText
        {
            get { return _showLargerText; }
            set { _showLargerText = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        #endregion

        public void OnRender(Graphics g)
        {
            if (_bitmap == null)
            {
                _createBufferGraphics();
            }

            // Every call clears and redraws the whole buffer, so a changed Text or ShowLargerText
            // shows on the next render.
            _graphics.Clear(Color.White);
            DrawingCE.SenseAPIs.SenseImage.Panel.Draw.ScrollImage(_graphics, _rect);
            // Text is laid out in buffer coordinates: a row at (0,120,240,40) gets its text drawn
            // in a 240x40 area at the origin, and the bitmap is then copied to y=120.
            DrawingCE.SenseAPIs.SenseFont.Panel.Draw.ScrollText(_graphics, _text, new Rectangle(0, 0, _rect.Width, _rect.Height), _showLargerText);
            g.DrawImage(_bitmap, _rect.X, _rect.Y);
        }
    }
}
