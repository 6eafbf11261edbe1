using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// Defines the complete implementation of a member of the Sense button family of controls.
    /// </summary>
    public class SenseButtonControl : Control
    {
        #region Private Variables

        /// <summary>
        /// Tri-state cache: -1 means not yet checked, 1 means hosted in the designer, 0 means
        /// running on the device.
        /// </summary>
        private int _designerHosted;
        private bool _mouseDown;
        private bool _enabled;

        #endregion

        public SenseButtonControl()
        {
            // initalize local variables...
            _designerHosted = -1;
            _enabled = true;
        }

        /// <summary>
        /// The designer lookup runs only once per instance. Later calls read the cached value.
        /// </summary>
        private bool _isDesignerHosted()
        {
            // check if the control is hosted in the designer, only check it once though
            // initializing the designer hosting and storing the design host in a variable...
            if (this._designerHosted.Equals(-1))
            {
                this._designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }

            return this._designerHosted.Equals(1);
        }

        #region Properties

        /// <summary>
        /// Hides Control.Enabled so the control repaints only when the value actually changes.
        /// Clicks and focus are still gated by _enabled, which this setter never updates.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            set
            {
                // if this is a new value for Enabled, set the control to enabled and redraw its appearance...
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Repaints only when the text actually changes, so setting the same text twice does not
        /// flicker.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                // some ditto's
                if (base.Text != value)
                {
                    base.Text = value;
                    base.Invalidate();
                }
            }
        }

        #endregion

        #region Virtual Overrides

        /// <summary>
        /// The height is forced to a fixed value and the width is never less than a minimum. On VGA
        /// that is 57 high and at least 40 wide, on QVGA 28 high and at least 20 wide. A width of
        /// 10 on QVGA becomes 20.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // set a fixed height !!!
            if (this.Parent != null)
            {
                int defaultheight;
                int defaultwidth;
                int height;
                int width;

                // The designer always uses the QVGA dimensions, whatever the screen resolution.
                if (this._isDesignerHosted())
                {
                    defaultheight = 28;
                    defaultwidth = 20;
                    this.ClientSize = new Size(defaultwidth > base.Width ? defaultwidth : base.Width, defaultheight);
                }
                else
                {
                    height = Resolution.ScreenIsVGA ? (int)SenseControls.Button_Image_Height_VGA : (int)SenseControls.Button_Image_Height_QVGA;
                    width = Resolution.ScreenIsVGA ? (int)SenseControls.Button_Image_Width_VGA : (int)SenseControls.Button_Image_Width_QVGA;
                    this.ClientSize = new Size(width > base.Width ? width : base.Width, height);
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint. The whole control is drawn
        /// from one bitmap, which avoids flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // only paint something if we really have a parent...
            if (this.Parent != null)
            {
                // Everything is drawn off-screen first and copied in one step. The corners show
                // the parent's BackColor, so the button looks transparent.
                using (Bitmap bitmap = new Bitmap(this.Width, this.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(this.Parent.BackColor);

                        // do the right painting, depending on whether or not the control is hosted within the formdesigner...
                        if (this._isDesignerHosted())
                        {
                            DrawingCE.SenseAPIs.SenseImage.Control.Draw.Designer.ButtonImage(g, this.ClientRectangle);

                            // An empty caption skips the font call entirely.
                            if (!this.Text.Equals(""))
                            {
                                DrawingCE.SenseAPIs.SenseFont.Control.Draw.ButtonText(g, this.Text, this.ClientRectangle, this.Enabled, this._mouseDown);
                            }
                        }
                        else
                        {
                            DrawingCE.SenseAPIs.SenseImage.Control.Draw.ButtonImage(g, this.ClientRectangle, this.Enabled, this._mouseDown, this.Focused);

                            if (!this.Text.Equals(""))
                            {
                                DrawingCE.SenseAPIs.SenseFont.Control.Draw.ButtonText(g, this.Text, this.ClientRectangle, this.Enabled, this._mouseDown);
                            }
                        }
                    }

                    e.Graphics.DrawImage(bitmap, 0, 0);
                }
            }
        }

        /// <summary>
        /// The focus is taken before the base handler raises MouseDown, so subscribers already see
        /// the control focused.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // only do something if the control is enabled...
            if (this._enabled)
            {
                // only focus the control if it is not focused...
                if (!this.Focused)
                {
                    this.Focus();
                }

                // notify the control was clicked...
                base.OnMouseDown(e);

                // show the control is selected...
                this._mouseDown = true;
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // only do something if the control is enabled...
            if (this._enabled)
            {
                // notify the control was released...
                base.OnMouseUp(e);

                // show the key is not selected...
                this._mouseDown = false;

                // Both branches only invalidate, so the pressed look clears whether the pointer is
                // released inside or outside.
                if (this.ClientRectangle.Contains(e.X, e.Y))
                {
                    this.Invalidate();
                }
                else
                {
                    this.Invalidate();
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // only do something if the control is enabled...
            if (this._enabled)
            {
                base.OnGotFocus(e);
                this.Invalidate();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // only do something if the control is enabled...
            if (this._enabled)
            {
                base.OnLostFocus(e);
                this.Invalidate();
            }
        }

        #endregion
    }
}
