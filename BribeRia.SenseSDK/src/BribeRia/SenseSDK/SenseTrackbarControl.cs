/*
 * Shows a trackbar whose value runs from 0 to 100, painted into an offscreen bitmap on each paint.
 * A press records the start X and the value at that moment. Dragging past a minimum distance sets
 * the value straight from the pointer position, in steps of 10, without raising an event. Release
 * calls _moveValue, which animates to the release position and raises OnValueChanged. Setting
 * Value directly only repaints. Whether the control is hosted in a designer is looked up once,
 * cached, and changes both sizing and drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// Displays an animated trackbar to the user.
    /// </summary>
    public class SenseTrackbarControl : Control
    {
        /// <summary>Delegate used for the OnValueChanged event</summary>
        /// <param name="Sender">Object which raised the event</param>
        /// <param name="Value">Current value of the trackbar</param>
        public delegate void ValueEventHandler(object Sender, int Value);
        private event ValueEventHandler mevent_OnValueChanged;
        /// <summary>
        /// Raised when the trackbar value is changed
        /// </summary>
        public event ValueEventHandler OnValueChanged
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

        /// <summary>
        /// Tri-state cache: -1 not yet resolved, 0 not designer-hosted, 1 designer-hosted.
        /// </summary>
        private int _designerHosted;
        private int _value;
        private bool _mouseDown;
        /// <summary>
        /// Stays -1 when no press has been recorded or the control was disabled at the press, and
        /// OnMouseMove ignores drags in that state.
        /// </summary>
        private int _mouseDownX;
        /// <summary>
        /// Value at the moment of the press; _moveValue uses it to let a tap at the far left edge
        /// still take effect.
        /// </summary>
        private int _mouseDownValue;

        /// <summary>
        /// Initializes a new SenseTrackbarControl
        /// </summary>
        public SenseTrackbarControl()
            : base()
        {
            _designerHosted = -1;
            _mouseDownX = -1;
        }

        private bool _isDesignerHosted()
        {
            if (this._designerHosted.Equals(-1))
            {
                // Only the first call queries SenseAPIs; later resizes and paints reuse the cached
                // 0 or 1.
                this._designerHosted = SenseAPIs.IsDesignerHosted(this) ? (1) : (0);
            }
            return _designerHosted.Equals(1);
        }
        private void _notifyValueChanged()
        {
            // The handler is copied to a local before the null test, so a removal between the test
            // and the call cannot leave a null delegate to invoke.
            ValueEventHandler notifyEvent = this.mevent_OnValueChanged;
            if (notifyEvent != null)
            {
                notifyEvent(this, _value);
            }
        }
        private void _moveValue(int x)
        {
            // Converts to an offset from the client area's left edge, clamping points left of it
            // to 0.
            int tmpX = x - base.ClientRectangle.X;
            if (tmpX < 0)
            {
                tmpX = 0;
            }
            // && binds tighter than ||, so this passes for any positive offset, or a zero offset
            // while the value is nonzero, or any offset when the value at press was nonzero. A tap
            // at the left edge with both values at 0 does nothing and raises no event.
            if (tmpX > 0 || (tmpX.Equals(0) && !_value.Equals(0) || !_mouseDownValue.Equals(0)))
            {
                // The fraction is rounded to one decimal before scaling, so results snap to tens:
                // width 200 and offset 87 give 0.435, then 0.4, then 40. Offsets past the width
                // give more than 100, which AnimateValueTo clamps. The event fires even when the
                // value did not change.
                AnimateValueTo((int)(Math.Round((float)tmpX / (float)base.ClientRectangle.Width, 1) * 100));
                _notifyValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the SenseTrackbarControl is enabled.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Repaints only on an actual change, since the enabled and disabled states are
                // drawn differently.
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value in the SenseTrackbarControl
        /// </summary>
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // No clamping happens here and no OnValueChanged is raised; only _moveValue raises
                // it.
                if (value != _value)
                {
                    _value = value;
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Animates the Value of the control from the current
        /// value to the new value provided.
        /// </summary>
        /// <param name="newValue">Value to animate/transition to</param>
        public void AnimateValueTo(int newValue)
        {
            // Clamps to the 0–100 range the drawing code expects.
            if (newValue < 0)
            {
                newValue = 0;
            }
            if (newValue > 100)
            {
                newValue = 100;
            }
            if (!newValue.Equals(_value))
            {
                int oldValue = this._value;
                if (oldValue < newValue)
                {
                    // Steps by 5, invalidating and pumping messages each step so the intermediate
                    // frames are actually painted. For example, 20 to 43 shows 20, 25, 30, 35 and
                    // 40.
                    for (int i = oldValue; i <= newValue; i += 5)
                    {
                        _value = i;
                        base.Invalidate();
                        Application.DoEvents();
                    }
                }
                else
                {
                    for (int i = oldValue; i >= newValue; i -= 5)
                    {
                        _value = i;
                        base.Invalidate();
                        Application.DoEvents();
                    }
                }
                // The loops stop at the last step short of the target, such as 40 for 43, so the
                // exact target is set here.
                if (!_value.Equals(newValue))
                {
                    _value = newValue;
                    base.Invalidate();
                }
            }
        }

        #region Overrides

        /// <summary>Raises the Control.Resize event.</summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            // Sizing waits until the control has a parent.
            if (base.Parent != null)
            {
                if (this._isDesignerHosted())
                {
                    // In the designer, height is fixed at 16 and width is at least 30.
                    int height = 16;
                    int width = 30;
                    base.ClientSize = new Size(width > base.Width ? width : base.Width, height);
                }
                else
                {
                    int height = Resolution.ScreenIsVGA ? (int)SenseControls.Trackbar_Image_Height_VGA : (int)SenseControls.Trackbar_Image_Height_QVGA;
                    int width = Resolution.ScreenIsVGA ? (int)SenseControls.Trackbar_Image_Width_VGA : (int)SenseControls.Trackbar_Image_Width_QVGA;
                    // Height is forced to the trackbar image height; width can grow but never
                    // drops below the image width.
                    base.ClientSize = new Size(width > base.Width ? width : base.Width, height);
                }
                base.Invalidate();
            }
        }

        /// <summary>Raises the PaintBackground event.</summary>
        /// <param name="e">A PaintEventArgs that contains information about the control to paint.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Do nothing - we don't want normal background paint.
        }
        /// <summary>Raises the Paint event.</summary>
        /// <param name="e">A PaintEventArgs that contains information about the control to paint.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (base.Parent != null)
            {
                // Everything is drawn offscreen and copied in one DrawImage call. Together with
                // the empty OnPaintBackground, this means the screen never shows a partly drawn
                // frame.
                using (Bitmap bmp = new Bitmap(base.Width, base.Height))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        // Clearing to the parent's BackColor makes the inset margins blend with
                        // the parent.
                        g.Clear(base.Parent.BackColor);
                        Rectangle rClient = base.ClientRectangle;
                        if (this._isDesignerHosted())
                        {
                            // The designer insets 4 pixels on each side; at runtime the inset is 8
                            // on VGA and 4 otherwise.
                            rClient.Inflate(-4, 0);
                            SenseAPIs.SenseImage.Control.Draw.Designer.TrackbarImage(g, rClient, base.Enabled, _value);
                        }
                        else
                        {
                            rClient.Inflate(-(Resolution.ScreenIsVGA ? 8 : 4), 0);
                            SenseAPIs.SenseImage.Control.Draw.TrackbarImageBase(g, rClient, base.Enabled);
                            SenseAPIs.SenseImage.Control.Draw.TrackbarImageValue(g, rClient, base.Enabled, _value);
                        }
                    }

                    e.Graphics.DrawImage(bmp, 0, 0);
                }
            }
        }
        /// <summary>Raises the MouseDown event.</summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // These are reset before the Enabled check, so a press on a disabled control leaves
            // _mouseDownX at -1 and later drags are ignored.
            this._mouseDownX = -1;
            this._mouseDownValue = _value;
            if (base.Enabled)
            {
                base.OnMouseDown(e);
                if (!base.Focused)
                {
                    base.Focus();
                }
                this._mouseDown = true;
                this._mouseDownX = e.X;
            }
        }
        /// <summary>Raises the MouseUp event.</summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (base.Enabled)
            {
                base.OnMouseUp(e);
                // When the release is inside the control, _mouseDown is cleared first. The drag
                // branch below is then skipped and the value jumps to the release point.
                if (base.ClientRectangle.Contains(e.X, e.Y))
                {
                    this._mouseDown = false;
                    this._moveValue(e.X);
                }
                if (this._mouseDown)
                {
                    // For a release outside the control, the value moves only if the pointer
                    // travelled beyond the threshold; otherwise the control just repaints.
                    if (Math.Abs(this._mouseDownX - e.X) > (Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA))
                    {
                        this._moveValue(e.X);
                    }
                    else
                    {
                        base.Invalidate();
                    }
                }
                else
                {
                    base.Invalidate();
                }
                this._mouseDown = false;
            }
        }
        /// <summary>Raises the MouseMove event.</summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Drags count only after a press that happened while the control was enabled.
            if (this._mouseDown && !this._mouseDownX.Equals(-1))
            {
                // The threshold is measured from the press point, not from the previous move.
                if (Math.Abs(this._mouseDownX - e.X) > (Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA))
                {
                    int newValue = _value;
                    // Positions outside the client width leave the value unchanged. Drag updates
                    // snap to tens and raise no event; the event comes on release.
                    if (e.X >= base.ClientRectangle.X)
                    {
                        if (e.X <= base.ClientRectangle.Right)
                        {
                            newValue = (int)(Math.Round((float)(e.X - base.ClientRectangle.X) / (float)base.ClientRectangle.Width, 1) * 100);
                            if (!_value.Equals(newValue))
                            {
                                _value = newValue;
                                base.Invalidate();
                                // Pumping messages here lets the repaint appear while the finger
                                // is still moving.
                                Application.DoEvents();
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
