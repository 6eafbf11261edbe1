using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// Defines the complete implementation of a member of the Sense combo family of controls.
    /// </summary>
    public class SenseComboControl : Control
    {
        #region Exposed Structures, Delegates, Enum and Types

        /// <summary>
        /// Delegate to handle the index change event of the SenseComboControl class.
        /// </summary>
        /// <param name="Sender">The object from where this event was raised.</param>
        /// <param name="Index">The index of selected value.</param>
        public delegate void SelectedIndexChangedEventHandler(object Sender, int Index);

        /// <summary>
        /// Delegate to handle the value change event of the SenseComboControl class.
        /// </summary>
        /// <param name="Sender">The object from where this event was raised.</param>
        /// <param name="Value">The value of selected index.</param>
        public delegate void SelectedValueChangedEventHandler(object Sender, object Value);
        #endregion

        #region Events

        /// <summary>
        /// Raised on every selection change made through the Selected* setters, including
        /// deselection to -1. Delivery is synchronous and value first, then index.
        /// </summary>
        public event SelectedIndexChangedEventHandler OnSelectedIndexChanged;
        public event SelectedValueChangedEventHandler OnSelectedValueChanged;
        #endregion

        #region Private Variables

        /// <summary>
        /// Tri-state cache: -1 means not yet checked, 1 means hosted in the designer, 0 means
        /// running on the device.
        /// </summary>
        private int _designerHosted;
        private bool _mouseDown;
        private bool _dropdownShowing;
        private int _maxDropdowns;
        private Item _selectedItem;
        private bool _enabled;

        /// <summary>
        /// Counts up for every added item and never decreases, so each dropdown row gets a distinct
        /// name.
        /// </summary>
        private int _itmCounter;

        private BindingList<Item> _items;
        private DropDown _dropdown;
        #endregion

        #region Constructors

        public SenseComboControl()
        {
            // initalize local variables...
            _designerHosted = -1;
            _maxDropdowns = 4;
            _enabled = true;

            // Items and dropdown rows are kept in step through ListChanged. Each added Item gets
            // one DropDownItem at the same index.
            _items = new BindingList<Item>();
            _dropdown = new DropDown();

            // initialize handlers...
            _items.ListChanged += new ListChangedEventHandler(ItemsListChanged);
        }
        #endregion

        #region Destructor

        /// <summary>
        /// Disposing the combo disposes its dropdown too, also while the dropdown has no parent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && _dropdown != null)
            {
                _dropdown.Dispose();
            }
        }

        /// <summary>
        /// The finalizer detaches the handler and disposes the dropdown.
        /// </summary>
        ~SenseComboControl()
        {
            // destroy handlers...
            _items.ListChanged -= new ListChangedEventHandler(ItemsListChanged);

            if (_dropdown != null)
            {
                _dropdown.Dispose();
                _dropdown = null;
            }
        }
        #endregion

        #region Private Methods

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

        private void _notifyValueChanged()
        {
            if (this.OnSelectedValueChanged != null)
            {
                this.OnSelectedValueChanged(this, this.SelectedValue);
            }
        }

        private void _notifyIndexChanged()
        {
            if (this.OnSelectedIndexChanged != null)
            {
                this.OnSelectedIndexChanged(this, this.SelectedIndex);
            }
        }

        /// <summary>
        /// The dropdown is made tall enough for min(item count, MaxDropdowns) rows plus padding at
        /// the top and bottom. On VGA with 6 items and MaxDropdowns 4, that is 4*56+8 = 232.
        /// </summary>
        private void _showDropdown()
        {
            int height;
            // These row heights must match DropDownItem's row height, or rows will be clipped.
            int itemHeight = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Item_Height_VGA : (int)SenseControls.Combo_Dropdown_Item_Height_QVGA;
            int iPadding = Resolution.ScreenIsVGA ? 4 : 2;

            // apply the desired maximum height...
            height = Math.Min(this._items.Count, this._maxDropdowns) * itemHeight + (iPadding * 2);

            // cap the height of the combo list on the space available to the combo list
            // calc a good height, possibly less items can be shown...
            if (height > (this.Parent.Height - (this.Top + this.Height)))
            {
                height = ((this.Parent.Height - (this.Top + this.Height)) / itemHeight) * itemHeight;
                height += (iPadding * 2);
            }

            // cap the height on a minimum of 1 item
            this._dropdown.Height = Math.Max(height, itemHeight + (iPadding * 2));

            // placed under the combo here too, since a combo sized before it had a parent was
            // never placed by OnResize...
            this._dropdown.Location = new Point(base.Left, this.Top + base.Height);
            this._dropdown.Width = base.Width;

            // add the dropdown to the controls collection of the parent and bring it to front...
            this.Parent.Controls.Add(_dropdown);
            // The dropdown is brought to the front, and then the combo itself, so both sit above
            // the other controls of the parent.
            this._dropdown.BringToFront();
            this.BringToFront();

            // ensure the dropdown is focused on the selected index, if applicalbe off course...
            this._dropdown.EnsureVisible(this.SelectedIndex);

            // make it visible and tell se control it is visible...
            this._dropdown.Visible = true;
            this._dropdownShowing = true;
        }

        /// <summary>
        /// Requires a parent, because the dropdown is removed from the parent's Controls
        /// collection.
        /// </summary>
        private void _hideDropdown()
        {
            this._dropdown.Visible = false;
            this.Parent.Controls.Remove(_dropdown);

            this._dropdownShowing = false;
        }

        /// <summary>
        /// Uses an exact text match and returns the first hit, so when texts repeat the later items
        /// can't be picked by text.
        /// </summary>
        private Item _findItemByText(string t)
        {
            foreach (Item itm in this._items)
            {
                if (itm.Text.Equals(t))
                {
                    return itm;
                }
            }

            return null;
        }

        /// <summary>
        /// Calls Equals on each stored Value, so an item whose Value is null throws here.
        /// </summary>
        private Item _findItemByValue(object v)
        {
            foreach (Item itm in this._items)
            {
                if (itm.Value.Equals(v))
                {
                    return itm;
                }
            }

            return null;
        }
        #endregion

        #region Exposed Structures, Delegates, Enum and Types

        /// <summary>
        /// Defines an item of a (Sense) combo control.
        /// </summary>
        public class Item
        {
            #region Private Variables

            private object _tag;
            private string _text;
            private object _value;
            #endregion

            #region Constructors

            public Item()
            {
                _text = string.Empty;
            }

            /// <summary>
            /// The text can be null if a null Text is passed in.
            /// </summary>
            public Item(string Text, object Value)
            {
                _text = string.Empty;

                _text = Text;
                _value = Value;
            }
            #endregion

            #region Properties

            /// <summary>
            /// Allows to store extra information with a Item instance, the stored information will be of type object.
            /// </summary>
            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            /// <summary>
            /// Gets or sets the displayed text.
            /// </summary>
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            /// <summary>
            /// Gets or sets the value associated with this Item instance.
            /// </summary>
            public object Value
            {
                get { return _value; }
                set { _value = value; }
            }
            #endregion
        }

        /// <summary>
        /// Defines the dropdown of the (Sense) combo control.
        /// </summary>
        internal class DropDown : Control
        {
            #region Private Variables

            /// <summary>
            /// Created only when the handle is created. The list methods below need the handle, or
            /// _slc is still null.
            /// </summary>
            private SenseListControl _slc;
            #endregion

            public DropDown()
            {
                // The handle, and with it the list, exists from construction on, so items can be
                // added before the dropdown is first shown.
                CreateHandle();
            }

            public void AddListItem(int index, SenseListControl.ISenseListItem item)
            {
                this._slc.InsertItem(index, item);
            }

            public void BeginUpdate()
            {
                this._slc.BeginUpdate();
            }

            public void ClearList()
            {
                this._slc.Clear();
            }

            public void EndUpdate()
            {
                this._slc.EndUpdate();
            }

            public void EnsureVisible()
            {
                // make sure the focused item is in view...
                if (this._slc.FocusedItem != null)
                {
                    this._slc.ScrollIntoView(this._slc.FocusedItem);
                }
            }

            /// <summary>
            /// The focused item in the list wins over the index that is passed. The index is used
            /// only when nothing is focused, and -1 scrolls nowhere.
            /// </summary>
            public void EnsureVisible(int index)
            {
                // ensure the dropdown is focused on the selected index whatever is set, off course...
                if (this._slc.FocusedItem != null)
                {
                    this._slc.ScrollIntoView(this._slc.FocusedItem);
                }
                else
                {
                    if (index != -1)
                    {
                        this._slc.ScrollIntoView(this._slc[index]);
                    }
                }
            }

            public void RemoveListItem(int index)
            {
                this._slc.RemoveItem(index);
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);

                this._slc = new SenseListControl();
                this._slc.IsSecondaryScrollType = true;
            }

            /// <summary>
            /// The list is removed and disposed before the base handler runs. After this, _slc is
            /// null until a new handle creates a fresh one.
            /// </summary>
            protected override void OnHandleDestroyed(EventArgs e)
            {
                base.Controls.Remove(this._slc);

                this._slc.Dispose();
                this._slc = null;

                base.OnHandleDestroyed(e);
            }

            /// <summary>
            /// The list becomes the only child once there is a parent, because the dropdown gets a
            /// parent only when it is shown.
            /// </summary>
            protected override void OnParentChanged(EventArgs e)
            {
                base.OnParentChanged(e);

                // if we have a parent, add the listcontrol to the collection of controls, it is the only child we'll ever allow...
                if (this.Parent != null)
                {
                    base.Controls.Add(this._slc);
                }
            }

            protected override void OnPaintBackground(PaintEventArgs e)
            {
                DrawingCE.SenseAPIs.SenseImage.Control.Draw.ComboDropdownImage(e.Graphics, this.ClientRectangle);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
            }

            /// <summary>
            /// Leaves a side border of 5px on VGA and 3px on QVGA. The list sits slightly above the
            /// top edge: 3px on VGA and 1px on QVGA. With a width of 240 on QVGA, the list is 234
            /// wide.
            /// </summary>
            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);

                // position the list control within the control boundarys...
                if (this._slc != null)
                {
                    this._slc.Left = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Margin_VGA : (int)SenseControls.Combo_Dropdown_Margin_QVGA;
                    this._slc.Top = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Top_Offset_VGA : (int)SenseControls.Combo_Dropdown_Top_Offset_QVGA;

                    this._slc.Width = this.Width - (Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Margin_VGA : (int)SenseControls.Combo_Dropdown_Margin_QVGA) * 2;
                    this._slc.Height = this.Height - (Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Item_HeightOffset_VGA : (int)SenseControls.Combo_Dropdown_Item_HeightOffset_QVGA);
                }
            }
        }

        /// <summary>
        /// Defines a dropdown item (row) of the Sense combo dropdown.
        /// </summary>
        internal class DropDownItem : SenseListControl.ISenseListItem, IDisposable
        {
            #region Exposed Structures, Delegates, Enum and Types

            public delegate void ClickEventHandler(object Sender);
            #endregion

            #region Events

            /// <summary>
            /// Define an event for an dropdown item click.
            /// </summary>
            public event ClickEventHandler OnClick;

            /// <summary>
            /// Defines the event declaraion with a SenseScrollEventArgs as parameter to handle a request for action on a detail item
            /// as defined by a detail control instance.
            /// </summary>
            public event SenseListControl.RequestActionHandler RequestAction;

            /// <summary>
            /// Defines an event handeler that requests a ScrollItem its parent (the container).
            /// </summary>
            public event SenseListControl.RequestParentHandler RequestParent;
            #endregion

            #region Private Variables

            private bool _disposed;

            private Bitmap _bitmap;
            private Graphics _graphics;
            private bool _enabled;
            private int _height;
            private int _index;
            /// <summary>
            /// (-1,-1) means no press is being tracked.
            /// </summary>
            private Point _mouseDown;
            /// <summary>
            /// Threshold in pixels that a drag must exceed before it is treated as a scroll rather
            /// than a tap.
            /// </summary>
            private int _mouseMin;
            private string _name;
            private Rectangle _rect;
            private bool _showPressed;
            private bool _showSeparator;
            private string _text;
            private object _tag;
            private bool _visible;
            private int _width;
            #endregion

            #region Constructors

            public DropDownItem()
            {
                // initialize local variables...
                _enabled = true;
                _height = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Item_Height_VGA : (int)SenseControls.Combo_Dropdown_Item_Height_QVGA;
                _index = -1;
                _mouseDown = new Point(-1, -1);
                // Defaults are 480 by 56 on VGA and 240 by 28 on QVGA.
                _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
                _name = string.Empty;
                _rect = Rectangle.Empty;
                _showSeparator = true;
                _text = string.Empty;
                _visible = true;
                _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            }
            #endregion

            #region Destructor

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
            #endregion

            #region Private Methods

            /// <summary>
            /// Notify the owner of this control instance the item was clicked...
            /// </summary>
            private void _notifyClick()
            {
                ClickEventHandler evHandler = this.OnClick;

                if (evHandler != null)
                {
                    evHandler(this);
                }
            }

            /// <summary>
            /// Request from its parent to Invalidate of set its visible state and invalidate on visible state change.
            /// </summary>
            private void _notifyRequestAction(string action)
            {
                SenseListControl.RequestActionHandler requestActionHandler = this.RequestAction;

                if (requestActionHandler != null)
                {
                    requestActionHandler(this, new SenseListControl.RequestActionEventArgs(action));
                }
            }

            /// <summary>
            /// Request from the SenseListControl hosting this control instance.
            /// </summary>
            private SenseListControl _requestParent()
            {
                SenseListControl slc = null;

                // The handler's Target is used as the parent list. This returns null when no
                // handler is attached or when the target is not a SenseListControl.
                SenseListControl.RequestParentHandler requestParentHandler = this.RequestParent;

                // the receiver is guaranteed to be of type SenseListControl...
                if (requestParentHandler != null)
                {
                    slc = requestParentHandler.Target as SenseListControl;
                }

                return slc;
            }

            private void _createBufferGraphics()
            {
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

            /// <summary>
            /// Determines wheter or not this control is sited in another control and thus is ready to handle offscreen events...
            /// </summary>
            private bool _ctrlIsSited()
            {
                return !this._rect.Equals(Rectangle.Empty);
            }
            #endregion

            #region Interface Properties

            public List<SenseListControl.ISenseListItem> Children
            {
                get
                {
                    return null;
                }

                set
                {
                    throw new NotSupportedException();
                }
            }

            public Rectangle ClientRectangle
            {
                get { return _rect; }
                set { _rect = value; }
            }

            public bool Enabled
            {
                get { return _enabled; }
                set { _enabled = value; }
            }

            public int Height
            {
                get { return _height; }
                set
                {
                    _height = value;

                    // be carefull, the control can be sited in the Sense list control, if so do not try to repaint this
                    // control but do an invalidate on the container instead...
                    if (this._ctrlIsSited())
                    {
                        this._destroyBufferGraphics();
                        this._notifyRequestAction("INVALIDATE");
                    }
                }
            }

            public int Index
            {
                get { return _index; }
                set { _index = value; }
            }

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public bool ShowSeparator
            {
                get { return _showSeparator; }
                set
                {
                    // only if state is changed...
                    if (value != _showSeparator)
                    {
                        _showSeparator = value;

                        // be carefull, the control can be sited in the Sense list control, if so do not try to repaint this
                        // control but do an invalidate on the container instead...
                        if (this._ctrlIsSited())
                        {
                            this._destroyBufferGraphics();
                            this._notifyRequestAction("INVALIDATE");
                        }
                    }
                }
            }

            public string Text
            {
                get { return _text; }
                set
                {
                    // only if its a different value, we do not want flicker!
                    if (value != _text)
                    {
                        _text = value;

                        // be carefull, the control can be sited in the Sense list control, if so do not try to repaint this
                        // control but do an invalidate on the container instead...
                        if (this._ctrlIsSited())
                        {
                            this._destroyBufferGraphics();
                            this._notifyRequestAction("INVALIDATE");
                        }
                    }
                }
            }

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            public bool Visible
            {
                get { return _visible; }
                set
                {
                    // only if state is changed...
                    if (value != _visible)
                    {
                        _visible = value;

                        // be carefull, the control can be sited in the Sense list control, if so do not try to repaint this
                        // control but do an invalidate on the container instead...
                        if (this._ctrlIsSited())
                        {
                            this._destroyBufferGraphics();
                            this._notifyRequestAction("INVALIDATE_VISIBILITY");
                        }
                    }
                }
            }

            public int Width
            {
                get { return _width; }
                set
                {
                    _width = value;

                    // be carefull, the control can be sited in the Sense list control, if so do not try to repaint this
                    // control but do an invalidate on the container instead...
                    if (this._ctrlIsSited())
                    {
                        this._destroyBufferGraphics();
                        this._notifyRequestAction("INVALIDATE");
                    }
                }
            }
            #endregion

            #region Methods

            public void OnHandleCreated()
            {
            }

            public void OnHandleDisposed()
            {
            }

            public void OnGotFocus(int x, int y)
            {
            }

            public void OnLostFocus(int x, int y)
            {
            }

            /// <summary>
            /// The row is shown pressed immediately. Scrolling is never cancelled, so the list can
            /// still start dragging.
            /// </summary>
            public void OnMouseDown(int x, int y, ref bool cancelScroll)
            {
                cancelScroll = false;

                // in the least possible amount of time do eXtreme Drawing, not that anybody will notice it, but skinning
                // is probably more often exercised from this combo...
                this._mouseDown = new Point(x, y);
                // Blocks the UI thread for SenseMouse.ThreadSleep milliseconds while the press is
                // being handled.
                Thread.Sleep(SenseMouse.ThreadSleep);

                if (!this._mouseDown.X.Equals(-1))
                {
                    if (!this._mouseDown.Y.Equals(-1))
                    {
                        this._showPressed = true;

                        this._destroyBufferGraphics();
                        this._notifyRequestAction("INVALIDATE");
                    }
                }
            }

            /// <summary>
            /// A click fires only if the press was still being tracked and the release lands inside
            /// the row. A drag that moved past the threshold leaves _mouseDown at (-1,-1), so no
            /// click is raised.
            /// </summary>
            public void OnMouseUp(int x, int y)
            {
                if (!this._mouseDown.X.Equals(-1))
                {
                    if (!this._mouseDown.Y.Equals(-1))
                    {
                        if (this._showPressed)
                        {
                            this._destroyBufferGraphics();
                        }

                        this._notifyRequestAction("INVALIDATE");

                        if (this._rect.Contains(x, y))
                        {
                            this._notifyClick();
                        }
                    }
                }

                // Tracking is reset whatever happened, so the next press starts clean.
                this._mouseDown = new Point(-1, -1);
                this._showPressed = false;
            }

            public void OnMouseMove(int x, int y)
            {
                // only when mouse moved considerably we must cancel the visual effect...
                if (!this._mouseDown.X.Equals(-1) && Math.Abs(this._mouseDown.X - x) > this._mouseMin || !this._mouseDown.Y.Equals(-1) && Math.Abs(this._mouseDown.Y - y) > this._mouseMin)
                {
                    this._mouseDown = new Point(-1, -1);
                    this._showPressed = false;

                    this._destroyBufferGraphics();
                    this._notifyRequestAction("INVALIDATE");
                }
            }

            /// <summary>
            /// The bitmap is rebuilt only after a change has destroyed it. Otherwise the cached
            /// image is blitted as it is.
            /// </summary>
            public void OnRender(Graphics g)
            {
                if (this._bitmap == null)
                {
                    Rectangle rect = new Rectangle(0, 0, _rect.Width, _rect.Height);

                    this._createBufferGraphics();

                    this._graphics.Clear(Color.White);

                    if (this._showPressed)
                    {
                        DrawingCE.SenseAPIs.SenseImage.Panel.Draw.SelectedImage(this._graphics, rect);
                    }

                    if (_showSeparator)
                    {
                        DrawingCE.SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, rect);
                    }

                    DrawingCE.SenseAPIs.SenseFont.Control.Draw.ComboDropdownText(_graphics, this._text, rect, this._showPressed);
                }

                g.DrawImage(this._bitmap, this._rect.X, this._rect.Y);
            }

            public void OnResize()
            {
            }
            #endregion
        }
        #endregion

        #region Properties

        /// <summary>
        /// Repaints only when the value changes. Clicks and focus are still gated by _enabled,
        /// which this setter never updates.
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
        /// Gets an ever-expanding collection of Item instances to load into the combo dropdown.
        /// </summary>
        public BindingList<Item> Items
        {
            get { return this._items; }
        }

        /// <summary>
        /// Gets or sets the maximum amount of dropdown list rows this control has to show.
        /// </summary>
        public int MaxDropdowns
        {
            get { return this._maxDropdowns; }
            set { this._maxDropdowns = value; }
        }

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        public int SelectedIndex
        {
            // Computed from the item's current position, so it follows inserts and deletes. It is
            // -1 when nothing is selected or the selected item is no longer in the list.
            get
            {
                if (this._selectedItem != null)
                {
                    return this._items.IndexOf(this._selectedItem);
                }

                return -1;
            }

            set
            {
                // detect if we must deselect...
                if (value.Equals(-1))
                {
                    this._selectedItem = null;
                    base.Invalidate();

                    this._notifyValueChanged();
                    this._notifyIndexChanged();
                }
                else
                {
                    // detect if there is something added and if so select it if it exists...
                    if (this._items.Count > 0 && value < this._items.Count)
                    {
                        this._selectedItem = this._items[value];
                        base.Invalidate();

                        this._notifyValueChanged();
                        this._notifyIndexChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public Item SelectedItem
        {
            get { return this._selectedItem; }
            // Does not check that the item belongs to Items. An outside item makes SelectedIndex
            // read as -1.
            set
            {
                this._selectedItem = value;
                base.Invalidate();

                this._notifyValueChanged();
                this._notifyIndexChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected text.
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (this._selectedItem != null)
                {
                    return this._selectedItem.Text;
                }

                return string.Empty;
            }

            set
            {
                Item itm = this._findItemByText(value);

                if (itm != null)
                {
                    // only continue if the new item is not the same as the old one...
                    if (this._selectedItem != null && this._selectedItem.Equals(itm))
                    {
                        return;
                    }

                    this._selectedItem = itm;
                    base.Invalidate();

                    this._notifyValueChanged();
                    this._notifyIndexChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                if (this._selectedItem != null)
                {
                    return this._selectedItem.Value;
                }

                // Returns an empty string, not null, when nothing is selected.
                return string.Empty;
            }

            set
            {
                Item itm = this._findItemByValue(value);

                if (itm != null)
                {
                    this._selectedItem = itm;
                    base.Invalidate();

                    this._notifyValueChanged();
                    this._notifyIndexChanged();
                }
            }
        }
        #endregion

        #region Event Handlers

        private void ItemsListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // The new row is given only the text, at the item's own index. Value and Tag
                    // stay on Item, and a click is resolved back through SelectedText.
                    Item itm = this._items[e.NewIndex];

                    DropDownItem dditm = new DropDownItem();
                    this._itmCounter++;
                    dditm.Name = "itm" + this._itmCounter.ToString();
                    dditm.Text = itm.Text;
                    dditm.ShowSeparator = true;
                    dditm.OnClick += new DropDownItem.ClickEventHandler(DropdownItem_OnClick);
                    this._dropdown.AddListItem(e.NewIndex, dditm);
                    break;

                case ListChangedType.ItemDeleted:
                    // The deselect runs only when the selected item is no longer found in Items.
                    if (this._selectedItem != null)
                    {
                        if (this.SelectedIndex.Equals(-1))
                        {
                            this.SelectedIndex = -1;            // deselect...
                        }
                    }

                    this._dropdown.RemoveListItem(e.NewIndex);
                    break;

                // Items are emptied only on Reset. The selected item is left as it is, so
                // SelectedIndex then reads -1.
                case ListChangedType.Reset:
                    this._dropdown.ClearList();
                    break;
            }
        }

        /// <summary>
        /// The dropdown is hidden before the selection is applied, so the change events fire with
        /// the list already closed.
        /// </summary>
        private void DropdownItem_OnClick(object Sender)
        {
            // clear the list, kill it...
            this._hideDropdown();

            // set the selected text, the user might be interested in it...
            this.SelectedText = (Sender as DropDownItem).Text;
        }
        #endregion

        #region Virtual Overrides

        protected override void OnResize(EventArgs e)
        {
            // set a fixed height !!!
            if (this.Parent != null)
            {
                int defaultheight;
                int defaultwidth;
                int height;
                int width;

                if (this._isDesignerHosted())
                {
                    defaultheight = 28;
                    defaultwidth = 20;
                    this.ClientSize = new Size(defaultwidth > base.Width ? defaultwidth : base.Width, defaultheight);
                }
                else
                {
                    height = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Image_Height_VGA : (int)SenseControls.Combo_Image_Height_QVGA;
                    width = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Image_Width_VGA : (int)SenseControls.Combo_Image_Width_QVGA;
                    this.ClientSize = new Size(width > base.Width ? width : base.Width, height);
                    // Keeps the dropdown directly below the combo and exactly as wide as the
                    // combo. This is redone on every resize.
                    this._dropdown.Location = new Point(base.Left, this.Top + base.Height);
                    this._dropdown.Width = base.Width; // !!! we can never have a control that is larger than the combo !!!
                }

                this.Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // only paint something if we really have a parent...
            if (this.Parent != null)
            {
                using (Bitmap bitmap = new Bitmap(this.Width, this.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // Corners take the parent's BackColor so the combo looks transparent.
                        g.Clear(this.Parent.BackColor);

                        // do the right painting, depending on whether or not the control is hosted within the formdesigner...
                        if (this._isDesignerHosted())
                        {
                            DrawingCE.SenseAPIs.SenseImage.Control.Draw.Designer.ComboImage(g, this.ClientRectangle);
                        }
                        else
                        {
                            DrawingCE.SenseAPIs.SenseImage.Control.Draw.ComboImage(g, this.ClientRectangle, this.Enabled, this.Focused, _mouseDown, this._dropdownShowing);

                            if (!this.SelectedText.Equals(""))
                            {
                                DrawingCE.SenseAPIs.SenseFont.Control.Draw.ComboText(g, this.SelectedText, this.ClientRectangle, this.Enabled, this._mouseDown);
                            }
                        }
                    }

                    e.Graphics.DrawImage(bitmap, 0, 0);
                }
            }
        }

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

                // Only a release inside the control toggles the dropdown and raises Click. A
                // release outside just clears the pressed look.
                if (this.ClientRectangle.Contains(e.X, e.Y))
                {
                    // toggle the drop down depending on the state it was, in...
                    if (this._dropdownShowing)
                    {
                        this._hideDropdown();
                    }
                    else
                    {
                        this._showDropdown();
                    }

                    this.Invalidate();
                    base.OnClick(e);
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

        /// <summary>
        /// Losing focus closes an open dropdown, which includes the case where focus moves into
        /// another control, but not into the dropdown's own list, where the tap picks an item.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            // only do something if the control is enabled...
            if (this._enabled)
            {
                base.OnLostFocus(e);

                // when losing focus, if the dropdown is shown, hide it...
                if (this._dropdownShowing && !this._dropdown.ContainsFocus)
                {
                    this._hideDropdown();
                }

                this.Invalidate();
            }
        }
        #endregion
    }
}
