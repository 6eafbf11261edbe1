/*
 * Draws a fixed-size on/off switch and toggles between ItemStatus.On and Off when the user presses
 * and releases inside it. OnResize replaces any requested size with the switch image size: 48x35
 * in the designer, and the VGA or QVGA constants at runtime. The mouse handlers keep a pressed
 * flag that the runtime drawing uses for its pressed look. On a release inside the control they
 * flip _status, repaint, then raise OnStatusChanged and Click in that order. Painting goes through
 * an off-screen bitmap cleared with the parent's background color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
    public class SenseOnOffControl : Control
    {
        #region Constructor

        public SenseOnOffControl()
        {
            // -1 means the designer check has not run yet.
            _designerHosted = -1;
            _enabled = true;
            _status = ItemStatus.Off;
        }

        #endregion

        #region Events

        public event StatusEventHandler OnStatusChanged;

        #endregion

        #region Delegates

        public delegate void StatusEventHandler(Object Sender, ItemStatus Status);

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Caches SenseAPIs.IsDesignerHosted as -1 unknown, 0 no, 1 yes, so the check runs at most
        /// once.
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
        /// Notifies subscribers that STATUS has changed.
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
                // Whatever size was requested is overwritten, so the switch cannot be stretched in
                // either branch.
                if (_isDesignerHosted())
                {
                    int iHeight = 35;
                    int iWidth = 48;

                    ClientSize = new Size(iWidth, iHeight);
                }
                else
                {
                    int iHeight = Resolution.ScreenIsVGA ? (int)SenseControls.OnOff_Image_Height_VGA : (int)SenseControls.OnOff_Image_Height_QVGA;
                    int iWidth = Resolution.ScreenIsVGA ? (int)SenseControls.OnOff_Image_Width_VGA : (int)SenseControls.OnOff_Image_Width_QVGA;

                    ClientSize = new Size(iWidth, iHeight);
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole area from its buffer.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null)
            {
                using (Bitmap bufferBitmap = new Bitmap(Width, Height))
                {
                    using (Graphics bufferGraphics = Graphics.FromImage(bufferBitmap))
                    {
                        bufferGraphics.Clear(Parent.BackColor);

                        // The designer branch draws without the pressed flag, so the switch never
                        // looks pressed there.
                        if (_isDesignerHosted())
                        {
                            // designer hosted
                            SenseImage.Control.Draw.Designer.OnOffImage(bufferGraphics, ClientRectangle, Enabled, _status.Equals(ItemStatus.On));
                            SenseFont.Control.Draw.Designer.OnOffText(bufferGraphics, ClientRectangle, Enabled); 
                        }
                        else
                        {
                            // _mouseDown is passed to both the image and the text drawing, so the
                            // pressed look shows between mouse down and mouse up.
                            SenseImage.Control.Draw.OnOffImage(bufferGraphics, ClientRectangle, Enabled, _mouseDown, _status.Equals(ItemStatus.On));
                            SenseFont.Control.Draw.OnOffText(bufferGraphics, ClientRectangle, Enabled, _mouseDown);
                        }
                    }
                    e.Graphics.DrawImage(bufferBitmap, 0, 0);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_enabled)
            {
                if (!Focused)
                {
                    Focus();
                }

                base.OnMouseDown(e);
                // Set after focusing and the base handler, then repainted so the pressed look
                // appears at once.
                _mouseDown = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_enabled)
            {
                base.OnMouseUp(e);

                // Cleared before the hit test so the repaint in either branch draws the released
                // look. Releasing outside the control cancels the toggle.
                _mouseDown = false;
                if (this.ClientRectangle.Contains(e.X, e.Y))
                {
                    // The status flips before the event, so subscribers receive the new value;
                    // Click follows.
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
        /// Repaints on change but does not raise OnStatusChanged.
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
        /// Hides Control.Enabled so that a change triggers a repaint.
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

        #endregion

        #region Private Variables

        private int _designerHosted;
        private bool _mouseDown;
        private bool _enabled;
        private ItemStatus _status;

        #endregion
    }
}
