/*
 * Draws a label's text with SenseAPIs.SenseFont.Control.Draw.LabelText and repaints only when
 * Enabled, Text or TextAlign actually changes. Background painting is passed to a parent
 * implementing IPaintControl, and otherwise nothing is drawn there. Designer hosting is checked
 * once and cached. In the designer, text is painted through an off-screen bitmap cleared to the
 * parent's back color, and a 200 by 200 resize becomes a 160 by 16 client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    public class SenseLabelControl : Control
    {
        #region Constructors

        public SenseLabelControl()
        {
            _designerHosted = -1;
        }

        #endregion

        #region Private

        /// <summary>
        /// Cache with three states: -1 means not yet checked, 1 means hosted and 0 means not
        /// hosted. The constructor sets -1 so that the first call queries
        /// SenseAPIs.IsDesignerHosted a single time.
        /// </summary>
        private int _designerHosted;
        private Boolean _isDesignerHosted()
        {
            if (this._designerHosted.Equals(-1))
            {
                this._designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }

            return this._designerHosted.Equals(1);
        }

        #endregion

        #region Properties

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Comparing first avoids an Invalidate, and so a repaint, when the value is
                // unchanged.
                if (base.Enabled != value)
                {
                    base.Enabled = value;

                    this.Invalidate();
                }
            }
        }

        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;

                    this.Invalidate();
                }
            }
        }

        private HorizontalAlignment _textAlign;
        public HorizontalAlignment TextAlign
        {
            get
            {
                return this._textAlign;
            }
            set
            {
                if (this._textAlign != value)
                {
                    this._textAlign = value;

                    this.Invalidate();
                }
            }
        }

        #endregion

        #region Protected Methods

        override protected void OnResize(EventArgs e)
        {
            if (this.Parent != null)
            {
                // The control is shrunk only when it is in the designer and exactly 200 by 200;
                // any other size is kept.
                if (this._isDesignerHosted() && this.Height == this.Width && this.Width == 200)
                {
                    this.ClientSize = new Size(160, 16);
                }

                this.Invalidate();
            }
        }

        override protected void OnPaintBackground(PaintEventArgs e)
        {
            IPaintControl parent = this.Parent as IPaintControl;

            if (parent != null)
            {
                parent.InvokePaintBackground(e);
            }
        }

        override protected void OnPaint(PaintEventArgs e)
        {
            // Without a parent nothing is painted, since the designer path reads Parent.BackColor.
            if (this.Parent != null)
            {
                if (this._isDesignerHosted())
                {
                    // The bitmap matches the control's size and is copied to the screen at 0,0.
                    // The using blocks dispose both the graphics and the bitmap.
                    using (Bitmap bmp = new Bitmap(this.Width, this.Height))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.Clear(this.Parent.BackColor);

                            SenseAPIs.SenseFont.Control.Draw.LabelText(g, this.Text, this.ClientRectangle, this.TextAlign, this.Enabled);
                        }

                        e.Graphics.DrawImage(bmp, 0, 0);
                    }
                }
                else
                {
                    SenseAPIs.SenseFont.Control.Draw.LabelText(e.Graphics, this.Text, this.ClientRectangle, this.TextAlign, this.Enabled);
                }
            }
        }

        #endregion
    }
}
