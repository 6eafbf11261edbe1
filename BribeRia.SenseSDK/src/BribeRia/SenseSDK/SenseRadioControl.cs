using System;
using BribeRia.SenseSDK.DrawingCE;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// A radio group control for use with sense scrolling controls or any standard control container.
    /// </summary>
    public class SenseRadioControl : Control
    {
        #region Event delegates
        /// <summary>
        /// Event to handle control's status change.
        /// </summary>
        public delegate void StatusEventHandler(Object Sender, ItemStatus Status);
        #endregion

        #region Private variables
        /// <summary>
        /// Stores a value representing whether or not this instance is hosted in a designer environment.
        /// </summary>
        private Int32 _designerHosted;
        /// <summary>
        /// Stores a value indicating whether or not control is enabled.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// Stores control's status.
        /// </summary>
        private ItemStatus _status;
        /// <summary>
        /// Stores control's radio group name.
        /// </summary>
        private string _groupName;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Occurs when control's status changes.
        /// </summary>
        public event StatusEventHandler OnStatusChanged;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether or not item's radio group.
        /// </summary>
        public string GroupName { get { return _groupName; } set { _groupName = value; if (_status.Equals(ItemStatus.On)) { _clearGroupValues(); } } }
        /// <summary>
        /// Gets or sets item's status.
        /// </summary>
        public ItemStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    // Turning this control On turns Off another On control with the same group
                    // name under the same parent.
                    if (_status.Equals(ItemStatus.On)) { _clearGroupValues(); }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether or not the control can raise events in response to user interaction.
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    // Changing Enabled either way clears the selection, without raising
                    // OnStatusChanged.
                    if (_status.Equals(ItemStatus.On)) { _status = ItemStatus.Off; }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets control's text.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the BribeRia.SenseSDK.SenseRadioControl class.
        /// </summary>
        public SenseRadioControl()
        {
            this._TestLicense();
            _designerHosted = -1;
            _enabled = true;
            _status = ItemStatus.Off;
            _groupName = String.Empty;
        }
        #endregion

        #region Private methods
        private Boolean _isDesignerHosted()
        {
            // -1 means "not yet queried". The answer is then cached as 1 or 0 and never
            // re-evaluated.
            if (_designerHosted.Equals(-1))
            {
                _designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }
            return _designerHosted.Equals(1);
        }
        private void _notifyStatusChanged()
        {
            if (OnStatusChanged != null) { OnStatusChanged(this, _status); }
        }
        private void _clearGroupValues()
        {
            if (Parent != null)
            {
                for (Int32 i = 0; i < Parent.Controls.Count; i++)
                {
                    // Stops at the first match, so only one other selected control in the group is
                    // cleared. Setting it Off does not recurse, because only an On assignment
                    // clears the group.
                    if (!Parent.Controls[i].Equals(this) && Parent.Controls[i] is SenseRadioControl && ((Parent.Controls[i] as SenseRadioControl).GroupName.Equals(GroupName)) && (Parent.Controls[i] as SenseRadioControl).Status.Equals(ItemStatus.On))
                    {
                        (Parent.Controls[i] as SenseRadioControl).Status = ItemStatus.Off;
                        break;
                    }
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Adjusts the control's size.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Parent != null)
            {
                if (_isDesignerHosted())
                {
                    Int32 height = 18;
                    Int32 width = 18;
                    // With empty Text the control shrinks to the bare radio. With text, the height
                    // is fixed and the width is kept at least as wide as the radio.
                    ClientSize = Text.Equals("") ? new Size(width, height) : new Size(width > base.Width ? width : base.Width, height);
                }
                else
                {
                    Int32 height = Resolution.ScreenIsVGA ? (int)SenseControls.Radio_Image_Height_VGA : (int)SenseControls.Radio_Image_Height_QVGA;
                    Int32 width = Resolution.ScreenIsVGA ? (int)SenseControls.Radio_Image_Width_VGA : (int)SenseControls.Radio_Image_Width_QVGA;
                    ClientSize = Text.Equals("") ? new Size(width, height) : new Size(width > base.Width ? width : base.Width, height);
                }
                Invalidate();
            }
        }
        /// <summary>
        /// Paints the background.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        /// <summary>
        /// Renders the control.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null)
            {
                // Painting goes to an off-screen bitmap filled with the parent's colour and is
                // copied in one step; OnPaintBackground is empty to match.
                using (Bitmap on = new Bitmap(this.Width, this.Height))
                {
                    using (Graphics surface = Graphics.FromImage(on))
                    {
                        surface.Clear(this.Parent.BackColor);
                        if (_isDesignerHosted())
                        {
                            SenseAPIs.SenseImage.Control.Draw.Designer.RadioImage(surface, Enabled, _status.Equals(ItemStatus.On));
                            Rectangle textRect = ClientRectangle;
                            textRect.Inflate(-20, 0);
                            textRect.Width += 20;
                            if (!this.Text.Equals(""))
                            {
                                SenseAPIs.SenseFont.Control.Draw.DefaultText(surface, this.Text.ToString(), textRect, Enabled);
                            }
                        }
                        else
                        {
                            Int32 controlWidth = SenseAPIs.SenseImage.Control.Draw.RadioImage(surface, ClientRectangle, Enabled, _status.Equals(ItemStatus.On));
                            Rectangle textRect = ClientRectangle;
                            // Inflate by -n moves both edges inward, then Width += n restores the
                            // right edge. On VGA with controlWidth 31, n is 36, and a 0..200
                            // rectangle becomes text from 36 to 200.
                            textRect.Inflate(-(controlWidth + (Resolution.ScreenIsVGA ? (int)SenseControls.Image_Margin_VGA : (int)SenseControls.Image_Margin_QVGA)), 0);
                            textRect.Width += (controlWidth + (Resolution.ScreenIsVGA ? (int)SenseControls.Image_Margin_VGA : (int)SenseControls.Image_Margin_QVGA));
                            if (!this.Text.Equals(""))
                            {
                                SenseAPIs.SenseFont.Control.Draw.DefaultText(surface, this.Text, textRect, Enabled);
                            }
                        }
                    }
                    e.Graphics.DrawImage(on, 0, 0);
                }
            }
        }
        /// <summary>
        /// Processes item when mouse is down.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_enabled)
            {
                if (!Focused) { Focus(); }
                base.OnMouseDown(e);
                Invalidate();
            }
        }
        /// <summary>
        /// Processes item when mouse is up.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_enabled)
            {
                base.OnMouseUp(e);
                // Releasing outside the bounds cancels the tap and only repaints.
                if (ClientRectangle.Contains(e.X, e.Y))
                {
                    // The group is cleared before the event and click are raised, so handlers
                    // already see a single selection. Tapping an already-On control does nothing.
                    if (_status.Equals(ItemStatus.Off)) { _status = ItemStatus.On; _clearGroupValues(); Invalidate(); _notifyStatusChanged(); OnClick(e); }
                }
                else
                {
                    Invalidate();
                }
            }
        }
        #endregion

    }
}
