using System;
using BribeRia.SenseSDK.DrawingCE;
using System.Windows.Forms;
using System.Drawing;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// <para>
    /// <strong>Enables user input within an application.
    /// Where appropriate, use a TextboxControl to derive client application textbox controls.</strong> 
    /// </para>
    /// <para>
    /// A Textbox control is a box (complete with internal padding) where users input text.  That text may be
    /// up to 65,535 characters in length.  When the <see cref="Multiline"/> property is
    /// <see langword="true"/>, the Textbox control permits multiple lines within its border using the
    /// carriage return value, <see cref="F:System.Environment.NewLine"/>.
    /// </para>
    /// <para>
    /// <strong>Use this control to do the following:</strong>
    /// </para>
    /// <list type="Bullet">
    ///     <item><description>To allow users to enter or edit text</description></item>
    ///     <item><description>To display multiple lines of text</description></item>
    ///     <item><description>To allow users to add multiple lines of text when the control is in multiline mode</description></item>
    ///     <item><description>To perform simple "in-place" data validation, such as restricting input to numeric only</description></item>
    /// </list>
    /// <para>
    /// <strong>
    /// To create multiline text boxes that more closely resemble the Microsoft Notepad accessory
    /// included with the Microsoft Windows operating system, use the <see cref="Multiline"/> property.
    /// </strong>
    /// </para>
    /// </summary>
    public class SenseTextboxControl : System.Windows.Forms.Control
    {
        /// <summary>
        /// -1 = not checked yet, 1 = designer hosted, 0 = runtime.
        /// </summary>
        private int _designerHosted = -1;
        /// <summary>
        /// The native box that actually holds the text. Most public members forward to it.
        /// </summary>
        private TextBox _tb;

        #region "   Events  "

        /// <summary>
        /// Raised when the Textbox control gets focus.
        /// </summary>
        public new event EventHandler GotFocus;

        /// <summary>
        /// Raised when the Textbox control has focus and a key is pressed.
        /// </summary>
        public new event KeyEventHandler KeyDown;

        /// <summary>
        /// Raised when the Textbox control has focus and a key is pressed.
        /// </summary>
        public new event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Raised when the Textbox control has focus and a key is released.
        /// </summary>
        public new event KeyEventHandler KeyUp;

        /// <summary>
        /// Raised when the Textbox control loses focus.
        /// </summary>
        public new event EventHandler LostFocus;

        /// <summary>
        /// Raised when the value of the TextBox control changes.
        /// </summary>
        public new event EventHandler TextChanged;

        /// <summary>
        /// Raised when the Textbox control is finished validating.
        /// </summary>
        public new event EventHandler Validated;

        /// <summary>
        /// Raised when the Textbox control is validating.
        /// </summary>
        public new event System.ComponentModel.CancelEventHandler Validating;

        #endregion

        #region "   Constructor     "

        /// <summary>
        /// Default Constructor for SenseTextboxControl
        /// </summary>
        public SenseTextboxControl()
        {
            _tb = new TextBox();
            // No border and a white fill, so the frame image painted in OnPaint forms the visible
            // outline.
            _tb.BackColor = System.Drawing.Color.White;
            _tb.BorderStyle = BorderStyle.None;
            _tb.Font = SenseAPIs.SenseFont.Control.DefaultFont;
            // Each inner event is re-raised through the same-named event that hides the base one.
            // The sender passed on is the inner TextBox, not this control.
            _tb.GotFocus += new EventHandler(this._tb_GotFocus);
            _tb.KeyDown += new KeyEventHandler(this._tb_KeyDown);
            _tb.KeyPress += new KeyPressEventHandler(this._tb_KeyPress);
            _tb.KeyUp += new KeyEventHandler(this._tb_KeyUp);
            _tb.LostFocus += new EventHandler(this._tb_LostFocus);
            _tb.TextChanged += new EventHandler(this._tb_TextChanged);
            _tb.Validated += new EventHandler(this._tb_Validated);
            _tb.Validating += new System.ComponentModel.CancelEventHandler(this._tb_Validating);

            base.Controls.Add(_tb);
        }
        /// <summary>
        /// Destructor to ensure removal of any/all events
        /// </summary>
        ~SenseTextboxControl()
        {
            if (_tb != null)
            {
                _tb.GotFocus -= new EventHandler(this._tb_GotFocus);
                _tb.KeyDown -= new KeyEventHandler(this._tb_KeyDown);
                _tb.KeyPress -= new KeyPressEventHandler(this._tb_KeyPress);
                _tb.KeyUp -= new KeyEventHandler(this._tb_KeyUp);
                _tb.LostFocus -= new EventHandler(this._tb_LostFocus);
                _tb.TextChanged -= new EventHandler(this._tb_TextChanged);
                _tb.Validated -= new EventHandler(this._tb_Validated);
                _tb.Validating -= new System.ComponentModel.CancelEventHandler(this._tb_Validating);
                _tb = null;
            }
        }
        #endregion

        #region "   Private     "

        private bool _isDesignerHosted()
        {
            // Evaluated once and cached; later calls reuse the answer.
            if (_designerHosted.Equals(-1))
            {
                _designerHosted = BribeRia.SenseSDK.DrawingCE.SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }

            return _designerHosted.Equals(1);
        }
        #endregion

        #region "   Public      "

        
        /// <summary>
        /// <para>
        /// <strong>
        /// Gets or sets a value. indicating whether a multiline SenseTextboxControl control accepts
        /// carriage returns or the default button for the form is triggered.
        /// </strong>
        /// </para>
        /// <para>
        /// When <see langword="true"/>, a multiline SenseTextboxControl control accepts 
        /// carriage returns in the control; otherwise, pressing the ENTER key typically activates 
        /// the default button for the form. The default is <see langword="false" />. 
        /// </para>
        /// <para>
        /// A SenseTextboxControl represents a Windows multiline text box control 
        /// when the <see cref="AcceptsReturn"/> and <see cref="Multiline"/> properties are set to true. 
        /// </para>
        /// </summary>
        public bool AcceptsReturn
        {
            get
            {
                return _tb.AcceptsReturn;
            }
            set
            {
                _tb.AcceptsReturn = value;
            }
        }

        /// <summary>
        /// Gets or sets a value. that determines whether tab characters in a multiline Textbox control 
        /// are entered in the control itself or passed to the control found next in the tab order.
        /// </summary>
        public bool AcceptsTab
        {
            get
            {
                return _tb.AcceptsTab;

            }
            set
            {
                _tb.AcceptsTab = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user can undo the previous operation 
        /// in a TextBox control.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return _tb.CanUndo;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// See also:  http://msdn.microsoft.com/en-US/library/fk49c31d.aspx
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _tb.Enabled;
            }
            set
            {
                // Changes only the inner TextBox; this member hides the outer control's own
                // Enabled, which stays as it was.
                _tb.Enabled = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control has input focus.
        /// See also: http://msdn.microsoft.com/en-US/library/ms229605.aspx
        /// and http://msdn.microsoft.com/en-US/library/system.windows.forms.control.focused.aspx
        /// </summary>
        public bool Focused
        {
            get
            {
                // Reflects focus on the inner TextBox only.
                return _tb.Focused;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected text in the SenseTextboxControl 
        /// control remains highlighted when the control loses focus.
        /// </summary>
        public bool HideSelection
        {
            get
            {
                return _tb.HideSelection;
            }
            set
            {
                _tb.HideSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters the user can type or paste into the 
        /// SenseTextboxControl control.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return _tb.MaxLength;
            }
            set
            {
                _tb.MaxLength = value;
            }
        }

        /// <summary>
        /// <para>
        /// <strong>
        /// Gets or sets a value indicating whether this is a multiline SenseTextboxControl control.
        /// </strong>
        /// </para>
        /// <para>
        /// When <see langword="true"/>, this is a multiline SenseTextboxControl control; 
        /// otherwise <see langword="false"/>. The default is <see langword="false"/>. 
        /// </para>
        /// </summary>
        public bool Multiline
        {
            get
            {
                return _tb.Multiline;
            }
            set
            {
                _tb.Multiline = value;
            }
        }

        /// <summary>
        /// Gets or sets the character used to mask the characters of a password
        /// in a single-line SenseTextboxControl. 
        /// </summary>
        public char PasswordChar
        {
            get
            {
                return _tb.PasswordChar;
            }
            set
            {
                _tb.PasswordChar = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text in the text box is read-only.
        /// When this property is <see langword="true"/>, the interior of the SenseTextboxControl
        /// is shown in read-only mode. The default is <see langword="false"/>. 
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _tb.ReadOnly;
            }
            set
            {
                _tb.ReadOnly = value;
            }
        }

        /// <summary>
        /// <para>
        /// <strong>
        /// In a multiline SenseTextboxControl control, specifies whether the control should
        /// display scroll bars when needed.
        /// </strong>
        /// </para>
        /// <para>
        /// In a multiline SenseTextboxControl control that has its 
        /// <see cref="P:System.Windows.Forms.TextBoxBase.Multiline"/> property set
        /// to true, this property specifies when the control should display scroll
        /// bars. By default, the <see cref="ScrollBars"/> property is set to None,
        /// but you can choose Horizontal, Vertical, or Both to enable scroll bars.
        /// The SenseTextboxControl control can also automatically display scroll bars when
        /// the user presses the ENTER key on the keyboard if the control cannot
        /// show more lines in the visible area of the control.
        /// </para>
        /// </summary>
        public ScrollBars ScrollBars
        {
            get
            {
                return _tb.ScrollBars;
            }
            set
            {
                _tb.ScrollBars = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected text within the text box.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return _tb.SelectedText;
            }
            set
            {
                _tb.SelectedText = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of characters selected in the text box.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return _tb.SelectionLength;
            }
            set
            {
                _tb.SelectionLength = value;
            }
        }

        /// <summary>
        /// <para>
        /// <strong>
        /// Gets or sets the starting point of text selected in the textbox.
        /// </strong>
        /// </para>
        /// <para>
        /// Use these members when you need to know or set the position of an insertion point. 
        /// If the <see cref="SelectionLength"/> is set to 0, the control
        /// inserts text at the <see langword="SelectionStart"/> position.
        /// </para>
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return _tb.SelectionStart;
            }
            set
            {
                _tb.SelectionStart = value;
            }
        }

        /// <summary>
        /// Gets or sets an object containing any data about the control.
        /// </summary>
        public new object Tag
        {
            get
            {
                // Stored on the inner TextBox; the base Tag is hidden and stays unused.
                return _tb.Tag;
            }
            set
            {
                _tb.Tag = value;
            }
        }

        /// <summary>
        /// Gets or sets the current text in the SenseTextboxControl. 
        /// </summary>
        public override string Text
        {
            get
            {
                return _tb.Text;
            }
            set
            {
                _tb.Text = value;
                // In the designer the inner box is parked off view and the text is painted in
                // OnPaint, so a repaint is needed to show the new value.
                if (_isDesignerHosted())
                {
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets how text is aligned in a SenseTextboxControl control.
        /// </summary>
        public HorizontalAlignment TextAlign
        {
            get
            {
                return _tb.TextAlign;
            }
            set
            {
                _tb.TextAlign = value;
            }
        }

        /// <summary>
        /// Gets the length of text in the control.
        /// </summary>
        public int TextLength
        {
            get
            {
                return _tb.TextLength;
            }
        }

        /// <summary>
        /// <para>
        /// <strong>
        /// Gets or sets a value. indicating whether the multiline SenseTextboxControl 
        /// control automatically wraps words to the beginning of the next line when 
        /// necessary.
        /// </strong>
        /// </para>
        /// <para>
        /// This property is only effective if the <see cref="M:System.Windows.Forms.TextBoxBase.Multiline"/>
        /// and <see cref="M:AcceptsReturn"/> properties are both set to true.
        /// </para>
        /// </summary>
        public bool WordWrap
        {
            get
            {
                return _tb.WordWrap;
            }
            set
            {
                _tb.WordWrap = value;
            }
        }

        /// <summary>
        /// Scrolls the contents of the text box to the current caret position.
        /// </summary>
        public void ScrollToCaret()
        {
            _tb.ScrollToCaret();
        }

        /// <summary>
        /// <para>
        /// <strong>
        /// Selects a range of text in the Textbox control.
        /// </strong> 
        /// </para>
        /// <para>
        /// When the <see cref="Enabled"/> is <see langword="false"/>, the text will not 
        /// be highlighted.  
        /// </para>
        /// </summary>
        public void Select(int start, int length)
        {
            _tb.Select(start, length);
        }

        /// <summary>
        /// <para>
        /// <strong>
        /// Selects all text in the Textbox control's contents. 
        /// </strong>
        /// </para>
        /// <para>
        /// When Enabled is False the text will not be highlighted.  
        /// </para>
        /// </summary>
        public void SelectAll()
        {
            _tb.SelectAll();
        }

        /// <summary>
        /// Give focus to the Textbox.
        /// </summary>
        public void SetFocus()
        {
            _tb.Focus();
        }

        /// <summary>
        /// Calls ToString on the inner textbox; the result is not returned.
        /// </summary>
        public new void ToString()
        {
            _tb.ToString();
        }
        /// <summary>
        /// Undoes the last edit operation in the text box.
        /// </summary>
        public void Undo()
        {
            _tb.Undo();
        }

        #endregion

        #region "   Overrides   "

        /// <summary>
        /// Handles Resizing of SenseTextboxControl
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Sizing and inner layout run only once the control has a parent.
            if (base.Parent != null)
            {
                if (_isDesignerHosted())
                {
                    // Designer minimums: 26 px high and 10 px wide.
                    int minHeight = 26;
                    int minWidth = 10;
                    // Width is at least the minimum. Height is forced to the minimum unless the
                    // box is multiline and already taller. For example, single-line 40 becomes 26,
                    // multiline 80 stays 80, and 20 becomes 26.
                    base.ClientSize = new Size((minWidth > base.Width ? minWidth : base.Width), ((minHeight) > base.Height ? minHeight : (Multiline ? base.Height : minHeight)));
                    // Parked outside the bounds, so the designer shows the painted image instead
                    // of the live box.
                    _tb.Location = new Point(1000, 1000);
                }
                else
                {
                    // VGA values are double the QVGA ones: 50/20 against 26/10.
                    int minHeight = BribeRia.SenseSDK.DrawingCE.Resolution.ScreenIsVGA ? (int)BribeRia.SenseSDK.DrawingCE.SenseControls.Textbox_Image_Height_VGA : (int)BribeRia.SenseSDK.DrawingCE.SenseControls.Textbox_Image_Height_QVGA;
                    int minWidth = BribeRia.SenseSDK.DrawingCE.Resolution.ScreenIsVGA ? (int)BribeRia.SenseSDK.DrawingCE.SenseControls.Textbox_Image_Width_VGA : (int)BribeRia.SenseSDK.DrawingCE.SenseControls.Textbox_Image_Width_QVGA;
                    base.ClientSize = new Size((minWidth > base.Width ? minWidth : base.Width), ((minHeight) > base.Height ? minHeight : (Multiline ? base.Height : minHeight)));

                    // Inset that keeps the inner box inside the painted frame: 10 px on VGA and 4
                    // px on QVGA.
                    _tb.Left = BribeRia.SenseSDK.DrawingCE.Resolution.ScreenIsVGA ? 10 : 4;
                    if (Multiline)
                    {
                        _tb.Top = BribeRia.SenseSDK.DrawingCE.Resolution.ScreenIsVGA ? 10 : 4;
                        // Same inset at top and bottom. On VGA, height 100 gives an inner height
                        // of 100 - 2*10 = 80.
                        _tb.Height = base.Height - (_tb.Top * 2);
                    }
                    else
                    {
                        // Centred vertically. Outer height 26 with an inner height of 20 gives Top
                        // = 13 - 10 = 3.
                        _tb.Top = (base.Height / 2) - (_tb.Height / 2);
                    }

                    // Same inset on both sides. On QVGA, width 200 gives 200 - 8 = 192.
                    _tb.Width = base.Width - (_tb.Left * 2);
                }

                base.Invalidate();
            }
            else
            {
                // Without a parent, a fixed 4,2 offset and a width 8 px smaller are used instead
                // of the resolution-based inset.
                if (_tb != null)
                {
                    _tb.Location = new Point(4, 2);
                    _tb.Width = base.Width - 8;
                }
            }
        }
        
        /// <summary>
        /// Explicitly handles background painting (no operation)
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // no op
        }

        /// <summary>
        /// <para>Handles OnPaint</para>
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (base.Parent != null)
            {
                // Drawn into an off-screen bitmap and copied in one call. Background painting is a
                // no-op, so this bitmap must cover every pixel.
                using (Bitmap farm = new Bitmap(base.Width, base.Height))
                {
                    using (Graphics barm = Graphics.FromImage(farm))
                    {
                        // Parent colour, so the area outside the rounded frame image matches the
                        // parent.
                        barm.Clear(base.Parent.BackColor);
                        if (_isDesignerHosted())
                        {
                            // Keeps the live box out of view in the designer.
                            _tb.Location = new Point(1000, 1000);
                            Rectangle ctrlRect = base.ClientRectangle;
                            // Text is inset 6 px on the left and right; multiline text is also
                            // inset 6 px at the top and bottom.
                            ctrlRect.Inflate(-6, 0);
                            // The frame uses the full client rectangle, not the inset one.
                            BribeRia.SenseSDK.DrawingCE.SenseAPIs.SenseImage.Control.Draw.Designer.TextboxImage(
                                barm,
                                base.ClientRectangle);
                            if (Multiline)
                            {
                                ctrlRect.Inflate(0, -6);
                                SenseAPIs.SenseFont.Control.Draw.MultilinedText(barm, this.Text, ctrlRect, this.Enabled);
                            }
                            else
                            {
                                SenseAPIs.SenseFont.Control.Draw.DefaultText(barm, this.Text, ctrlRect, this.Enabled);
                            }
                        }
                        else
                        {
                            // At runtime only the frame is painted; the inner TextBox child draws
                            // its own text.
                            SenseAPIs.SenseImage.Control.Draw.TextboxImage(
                                barm,
                                base.ClientRectangle);
                        }
                    }

                    e.Graphics.DrawImage(farm, 0, 0);
                }
            }
        }
        #endregion

        #region "   Textbox control event handlers  "

        /// <summary>
        /// Members whose names begin with an underscore are not CLS-compliant, hence the attribute
        /// on each handler.
        /// </summary>
        [CLSCompliant(false)]
        protected void _tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The event is null when nothing has subscribed.
            if (KeyPress != null)
            {
                KeyPress(sender, e);
            }
        }
        [CLSCompliant(false)]
        protected void _tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(sender, e);
            }
        }
        [CLSCompliant(false)]
        protected void _tb_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                KeyUp(sender, e);
            }
        }
        [CLSCompliant(false)]
        protected void _tb_GotFocus(object sender, EventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(sender, e);
            }

            // Runs after the subscribers, so any selection a GotFocus subscriber sets is replaced
            // by select-all.
            _tb.SelectAll();
        }
        [CLSCompliant(false)]
        protected void _tb_LostFocus(object sender, EventArgs e)
        {
            if (LostFocus != null)
            {
                LostFocus(sender, e);
            }
        }
        [CLSCompliant(false)]
        protected void _tb_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Validating != null)
            {
                // Subscribers get the same CancelEventArgs, so setting Cancel applies to the inner
                // TextBox's validation.
                Validating(sender, e);
            }
        }
        [CLSCompliant(false)]
        protected void _tb_Validated(object sender, EventArgs e)
        {
            if (Validated != null)
            {
                Validated(sender, e);
            }
        }
        [CLSCompliant(false)]
        protected void _tb_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(sender, e);
            }
        }

        #endregion
    }
}
