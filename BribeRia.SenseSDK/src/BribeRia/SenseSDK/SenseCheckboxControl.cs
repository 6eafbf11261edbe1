/*
 * Draws a checkbox image with optional text beside it, and switches between ItemStatus.On and Off
 * when the user presses and releases inside the control. OnResize locks the height to the checkbox
 * image and keeps the width at least the image width. OnPaint renders into an off-screen bitmap
 * cleared with the parent's background color. The mouse handlers toggle _status, repaint, then
 * raise OnStatusChanged and Click in that order. Designer and runtime use separate drawing paths
 * and sizes, chosen by a designer check that is cached on first use. Nothing is resized or painted
 * while the control has no parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
    public class SenseCheckboxControl : Control
    {
        #region Constructor

        /// <summary>
        /// _designerHosted starts at -1, meaning the designer check has not run yet;
        /// _isDesignerHosted fills it in on first use.
        /// </summary>
        public SenseCheckboxControl()
        {
            _designerHosted = -1;
            _enabled = true;
            _status = ItemStatus.Off;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised only when a press and release inside the control toggle the state; assigning
        /// Status does not raise it.
        /// </summary>
        public event StatusEventHandler OnStatusChanged;

        #endregion

        #region Delegates

        public delegate void StatusEventHandler(Object Sender, ItemStatus Status);

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Caches the designer check as a three-state int (-1 not checked, 0 running normally, 1 in
        /// the designer), so SenseAPIs.IsDesignerHosted is called at most once per control.
        /// </summary>
        private bool _isDesignerHosted()
        {
            if (_designerHosted.Equals(-1))
            {
                _designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }
            return _designerHosted.Equals(1);
        }

        /// <summary>
        /// Notifies subscribers that status has changed.
        /// </summary>
        private void _notifyStatusChanged()
        {
            if (OnStatusChanged != null)
            {
                OnStatusChanged(this, _status);
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnResize(EventArgs e)
        {
            if (Parent != null)
            {
                if (_isDesignerHosted())
                {
                    int iHeight = 19;
                    int iWidth;

                    iWidth = 22;

                    // With text, the width may grow past the checkbox image but never drops below
                    // it; without text it is exactly the image width. Example: Width 10 with text
                    // becomes 22x19, Width 120 with text stays 120x19, and empty text always gives
                    // 22x19.
                    ClientSize = !Text.Equals("") ? new Size(iWidth > Width ? iWidth : Width, iHeight) :
                        new Size(iWidth, iHeight);
                }
                else
                {
                    // At runtime the box size comes from the VGA or QVGA constants, and the same
                    // width rule as the designer branch applies.
                    int iHeight = Resolution.ScreenIsVGA ? (int)SenseControls.Checkbox_Image_Height_VGA : (int)SenseControls.Checkbox_Image_Height_QVGA;
                    int iWidth = Resolution.ScreenIsVGA ? (int)SenseControls.Checkbox_Image_Width_VGA : (int)SenseControls.Checkbox_Image_Width_QVGA;

                    ClientSize = !Text.Equals("") ? new Size(iWidth > Width ? iWidth : Width, iHeight) :
                        new Size(iWidth, iHeight);
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Left empty so the background is not erased separately; OnPaint fills the whole area
        /// itself from the buffered bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null)
            {
                // Everything is drawn to a bitmap of the control's size first and copied to the
                // screen in one DrawImage call; the bitmap and its Graphics are disposed after
                // each paint.
                using (Bitmap bufferBitmap = new Bitmap(Width, Height))
                {
                    using (Graphics bufferGraphics = Graphics.FromImage(bufferBitmap))
                    {
                        bufferGraphics.Clear(Parent.BackColor);

                        if (_isDesignerHosted())
                        {
                            // designer hosted
                            SenseImage.Control.Draw.Designer.CheckboxImage(bufferGraphics, Enabled, _status.Equals(ItemStatus.On));

                            // The text rectangle keeps its right edge but starts 24 pixels in,
                            // past the designer checkbox. Example: a 0,0,100,19 client area
                            // inflates to X 24 and width 52, and adding 24 makes the width 76, so
                            // it still ends at 100.
                            Rectangle offsetForText = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
                            offsetForText.Inflate(-24, 0);  // this is to account for the checkbox drawing
                            offsetForText.Width += 24;
                            if (!Text.Equals(""))
                            {
                                SenseFont.Control.Draw.DefaultText(bufferGraphics, Text, offsetForText, Enabled);
                            }
                        }
                        else
                        {
                            // The runtime drawing returns the width it used for the checkbox. The
                            // text starts that far in plus the VGA or QVGA image margin, and
                            // adding the same amount back to the width keeps the right edge at the
                            // control's edge.
                            int iOffset = SenseImage.Control.Draw.CheckboxImage(bufferGraphics, ClientRectangle, Enabled, _status.Equals(ItemStatus.On));

                            Rectangle offsetForText = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
                            offsetForText.Inflate(-(iOffset + (Resolution.ScreenIsVGA ? (int)SenseControls.Image_Margin_VGA : (int)SenseControls.Image_Margin_QVGA)), 0);  // this is to account for the width of the scanlight on the left...
                            offsetForText.Width = offsetForText.Width + (iOffset + (Resolution.ScreenIsVGA ? (int)SenseControls.Image_Margin_VGA : (int)SenseControls.Image_Margin_QVGA));   // ...and right side!

                            if (!Text.Equals(""))
                            {
                                SenseFont.Control.Draw.DefaultText(bufferGraphics, Text, offsetForText, Enabled);
                            }
                        }
                    }
                    e.Graphics.DrawImage(bufferBitmap, 0, 0);
                }
            }
        }

        /// <summary>
        /// Takes focus on press and repaints; the state itself changes only on release.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_enabled)
            {
                if (!Focused)
                {
                    Focus();
                }

                base.OnMouseDown(e);
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_enabled)
            {
                base.OnMouseUp(e);
                // A release outside the client area cancels the toggle and only repaints. Inside,
                // the status flips before OnStatusChanged runs, so handlers receive the new value,
                // and Click is raised last.
                if (this.ClientRectangle.Contains(e.X, e.Y))
                {
                    _status = _status.Equals(ItemStatus.Off) ? ItemStatus.On : ItemStatus.Off;
                    Invalidate();
                    _notifyStatusChanged();
                    base.OnClick(e);
                }
                else
                {
                    Invalidate();
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Repaints only on a real change and raises no event.
        /// </summary>
        public ItemStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hides Control.Enabled so that a change repaints the control; Enabled is passed to every
        /// drawing call.
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hides Control.Text so that a change repaints. It does not resize, so the width rule in
        /// OnResize applies only at the next resize.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region Private Data

        private int _designerHosted;
        private bool _enabled;
        private ItemStatus _status;

        #endregion
    }
}
