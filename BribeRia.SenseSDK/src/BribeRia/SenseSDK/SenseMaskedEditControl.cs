/*
 * Wraps a masked edit box in a container control that paints its own textbox frame and passes most
 * properties, methods and events straight through to the inner box. The constructor creates the
 * inner box, wires its eight events to handlers that re-raise them as this control's same-named
 * events, and adds it as a child. Layout and painting split on whether the control is
 * designer-hosted. In the designer, the inner box is moved out of view and the text is painted as
 * an image. At run time, the inner box is laid out inside a frame whose size depends on screen
 * resolution.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    public class SenseMaskedEditControl : System.Windows.Forms.Control
    {
        /// <summary>
        /// Three-state cache for the designer check: -1 means not yet asked, 1 means hosted and 0
        /// means not hosted.
        /// </summary>
        private int _designerHosted = -1;

        /// <summary>
        /// Inner edit box that holds the real text, selection and mask state; nearly every public
        /// member below reads or writes it.
        /// </summary>
        private _maskedEdit _tb;

        public SenseMaskedEditControl()
        {
            #region requireDLL
            // Touches the locator singleton before any other setup; the local is not used
            // afterwards.
            DLLLocator d = DLLLocator.Instance;
            #endregion

            _tb = new _maskedEdit();
            _tb.BackColor = Color.White;
            _tb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // White background and no border, so the frame painted by OnPaint forms the visible
            // edge around the box.
            _tb.Font = SenseAPIs.SenseFont.Control.DefaultFont;
            _tb.GotFocus += new EventHandler(_tb_GotFocus);
            _tb.KeyDown += new KeyEventHandler(_tb_KeyDown);
            _tb.KeyPress += new KeyPressEventHandler(_tb_KeyPress);
            _tb.KeyUp += new KeyEventHandler(_tb_KeyUp);
            _tb.LostFocus += new EventHandler(_tb_LostFocus);
            _tb.TextChanged += new EventHandler(_tb_TextChanged);
            _tb.Validated += new EventHandler(_tb_Validated);
            _tb.Validating += new System.ComponentModel.CancelEventHandler(_tb_Validating);
            // The box becomes a child here, but its position and width are only set in OnResize.
            this.Controls.Add(_tb);
        }
        /// <summary>
        /// Unsubscribes each handler and drops the reference; removing with a newly built delegate
        /// works because delegate equality compares target and method.
        /// </summary>
        ~SenseMaskedEditControl()
        {
            if (_tb != null)
            {
                _tb.GotFocus -= new EventHandler(_tb_GotFocus);
                _tb.KeyDown -= new KeyEventHandler(_tb_KeyDown);
                _tb.KeyPress -= new KeyPressEventHandler(_tb_KeyPress);
                _tb.KeyUp -= new KeyEventHandler(_tb_KeyUp);
                _tb.LostFocus -= new EventHandler(_tb_LostFocus);
                _tb.TextChanged -= new EventHandler(_tb_TextChanged);
                _tb.Validated -= new EventHandler(_tb_Validated);
                _tb.Validating -= new System.ComponentModel.CancelEventHandler(_tb_Validating);
                _tb = null;
            }
        }

        /// <summary>
        /// Runs the designer check only on the first call and returns the cached answer afterwards,
        /// so the first result sticks for the life of the control.
        /// </summary>
        private bool _isDesignerHosted()
        {
            if (_designerHosted.Equals(-1))
            {
                _designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }
            return _designerHosted.Equals(1);
        }

        #region Properties
        public bool AcceptsReturn
        {
            get { return _tb.AcceptsReturn; }
            set { _tb.AcceptsReturn = value; }
        }
        public bool AcceptsTab
        {
            get { return _tb.AcceptsTab; }
            set { _tb.AcceptsTab = value; }
        }
        public bool CanUndo
        {
            get { return _tb.CanUndo; }
        }
        public bool Enabled
        {
            get { return _tb.Enabled; }
            set { _tb.Enabled = value; }
        }
        public bool Focused
        {
            get { return _tb.Focused; }
        }
        public bool HideSelection
        {
            get { return _tb.HideSelection; }
            set { _tb.HideSelection = value; }
        }
        public char InputChar
        {
            get { return _tb.InputChar; }
            set { _tb.InputChar = value; }
        }
        public string InputMask
        {
            get { return _tb.InputMask; }
            set { _tb.InputMask = value; }
        }
        public bool IsValid
        {
            get { return _tb.IsValid; }
        }
        public int MaxLength
        {
            get { return _tb.MaxLength; }
            set { _tb.MaxLength = value; }
        }
        public bool ReadOnly
        {
            get { return _tb.ReadOnly; }
            set { _tb.ReadOnly = value; }
        }
        public ScrollBars ScrollBars
        {
            get { return _tb.ScrollBars; }
            set { _tb.ScrollBars = value; }
        }
        public string SelectedText
        {
            get { return _tb.SelectedText; }
            set { _tb.SelectedText = value; }
        }
        public int SelectionLength
        {
            get { return _tb.SelectionLength; }
            set { _tb.SelectionLength = value; }
        }
        public int SelectionStart
        {
            get { return _tb.SelectionStart; }
            set { _tb.SelectionStart = value; }
        }
        public SenseInputMaskType StdInputMask
        {
            get { return _tb.StdInputMask; }
            set { _tb.StdInputMask = value; }
        }
        public object Tag
        {
            get { return _tb.Tag; }
            set { _tb.Tag = value; }
        }
        /// <summary>
        /// Besides forwarding, a set in the designer repaints this control, because there the text
        /// is drawn by OnPaint while the inner box is out of view.
        /// </summary>
        public override string Text
        {
            get { return _tb.Text; }
            set
            {
                _tb.Text = value;
                if (_isDesignerHosted())
                {
                    this.Invalidate();
                }
            }
        }
        public HorizontalAlignment TextAlign
        {
            get { return _tb.TextAlign; }
            set { _tb.TextAlign = value; }
        }
        public int TextLength
        {
            get { return _tb.TextLength; }
        }
        public string Value
        {
            get { return _tb.Value; }
            set { _tb.Value = value; }
        }
        #endregion

        #region methods
        public void ScrollToCaret()
        {
            _tb.ScrollToCaret();
        }

        public void Select(int start, int length)
        {
            _tb.Select(start, length);
        }

        public void SelectAll()
        {
            _tb.SelectAll();
        }

        public void ToString()
        {
            _tb.ToString();
        }

        public void Undo()
        {
            _tb.Undo();
        }
        #endregion

        /// <summary>
        /// With a parent, enforces a minimum width and a fixed height and places the inner box;
        /// without one, it only places the box at a small offset.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.Parent != null)
            {
                if (_isDesignerHosted())
                {
                    // Designer sizes: width at least 10 and height 26, so for example 5x40 becomes
                    // 10x26.
                    int h = 26;
                    int w = 10;
                    this.ClientSize = new System.Drawing.Size(this.Width < w ? w : this.Width, this.Height < h ? h : h);
                    // Parks the inner box far outside the client area so the image drawn in
                    // OnPaint is what the designer shows.
                    _tb.Location = new Point(1000, 1000);
                }
                else
                {
                    // Run-time sizes double on a VGA screen: height 50 and minimum width 20,
                    // otherwise 26 and 10.
                    int h = Resolution.ScreenIsVGA ? 50 : 26;
                    int w = Resolution.ScreenIsVGA ? 20 : 10;
                    this.ClientSize = new System.Drawing.Size(this.Width < w ? w : this.Width, this.Height < h ? h : h);
                    _tb.Left = Resolution.ScreenIsVGA ? 10 : 4;
                    // Centers the box vertically with equal margins left and right; for example,
                    // on VGA with width 200, height 50 and a box 20 high, the box sits at left 10,
                    // top 15, width 180.
                    _tb.Top = (this.Height / 2) - (_tb.Height / 2);
                    _tb.Width = this.Width - (_tb.Left * 2);
                }
                this.Invalidate();
            }
            else
            {
                // Without a parent, only the box is placed: 4 from the left and 2 from the top,
                // leaving 4 on each side.
                if (_tb != null)
                {
                    _tb.Location = new Point(4, 2);
                    _tb.Width = this.Width - 8;
                }
            }
        }


        /// <summary>
        /// Background erasing is skipped; with a parent, OnPaint covers the whole client area with
        /// a bitmap instead.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { ; }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Parent != null)
            {
                // Draws into an off-screen bitmap the size of the control and copies it in one
                // call. Nothing is drawn without a parent, since the fill color comes from the
                // parent.
                using (Bitmap b = new Bitmap(this.Width, this.Height))
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.Clear(Parent.BackColor);
                        if (_isDesignerHosted())
                        {
                            // Keeps the inner box out of view on every designer paint, not only on
                            // resize.
                            _tb.Location = new Point(1000, 1000);
                            Rectangle t = this.ClientRectangle;
                            // The text area is the client rectangle narrowed by 6 on each side so
                            // the text clears the frame edges.
                            t.Inflate(-6, 0);
                            SenseAPIs.SenseImage.Control.Draw.Designer.TextboxImage(g, this.ClientRectangle);
                            SenseAPIs.SenseFont.Control.Draw.DefaultText(g, this.Text, t, this.Enabled);
                        }
                        else
                        {
                            // At run time only the frame is drawn; the inner box, a child control,
                            // shows the text over it.
                            SenseAPIs.SenseImage.Control.Draw.TextboxImage(g, this.ClientRectangle);
                        }

                    }
                    e.Graphics.DrawImage(b, 0, 0);
                }
            }
        }
        #region events
        /// <summary>
        /// These events hide the base members of the same names, so subscribers get what the inner
        /// box raises.
        /// </summary>
        public event EventHandler GotFocus;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event KeyEventHandler KeyUp;
        public event EventHandler LostFocus;
        public event EventHandler TextChanged;
        public event EventHandler Validated;
        public event System.ComponentModel.CancelEventHandler Validating;

        /// <summary>
        /// Each handler re-raises the inner box event with the inner box as sender, not this
        /// control.
        /// </summary>
        [CLSCompliant(false)]
        protected void _tb_KeyPress(object sender, KeyPressEventArgs e) { if (KeyPress != null) { KeyPress(sender, e); } }
        [CLSCompliant(false)]
        protected void _tb_KeyDown(object sender, KeyEventArgs e) { if (KeyDown != null) { KeyDown(sender, e); } }
        [CLSCompliant(false)]
        protected void _tb_KeyUp(object sender, KeyEventArgs e) { if (KeyUp != null) { KeyUp(sender, e); } }
        /// <summary>
        /// After subscribers run, the whole text is selected, so typing after focus replaces the
        /// existing text.
        /// </summary>
        [CLSCompliant(false)]
        protected void _tb_GotFocus(object sender, EventArgs e) { if (GotFocus != null) { GotFocus(sender, e); } _tb.SelectAll(); }
        [CLSCompliant(false)]
        protected void _tb_LostFocus(object sender, EventArgs e) { if (LostFocus != null) { LostFocus(sender, e); } }
        /// <summary>
        /// Subscribers can set Cancel on the same args object the inner box raised.
        /// </summary>
        [CLSCompliant(false)]
        protected void _tb_Validating(object sender, System.ComponentModel.CancelEventArgs e) { if (Validating != null) { Validating(sender, e); } }
        [CLSCompliant(false)]
        protected void _tb_Validated(object sender, EventArgs e) { if (Validated != null) { Validated(sender, e); } }
        [CLSCompliant(false)]
        protected void _tb_TextChanged(object sender, EventArgs e) { if (TextChanged != null) { TextChanged(sender, e); } }
        #endregion
    }
}
