/*
 * Implements a combo-box row for a SenseListControl: a label, an optional separator and a combo
 * image are drawn into a cached bitmap, and a drop-down list opens beneath the row. The public
 * Items BindingList holds the entries, and its ListChanged handler mirrors each add, delete,
 * replace and reset into the nested DropDown control, which hosts its own SenseListControl of
 * DropDownItem and DropDownDividerItem rows at the same indexes. The parent list drives the combo
 * through the OnMouse*, focus, resize and render callbacks. The combo answers by raising
 * RequestAction strings such as INVALIDATE, and it finds the parent through the target of the
 * RequestParent handler. A visual change discards the cached bitmap so the next OnRender redraws
 * it, and a tap on a drop-down row selects by text, raising the value-changed event and then the
 * index-changed event.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using BribeRia.SenseSDK;
using System.Drawing;
using System.Windows.Forms;
using BribeRia.SenseSDK.DrawingCE;
using System.Threading;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// A list row that owns its entries, its selection and a drop-down control. Coordinates passed
    /// to the mouse callbacks are in the same space as ClientRectangle, because hit tests shift the
    /// combo rectangle by _rect.Top before testing.
    /// </summary>
    public class SensePanelComboItem : SenseListControl.ISenseListItem, IDisposable
    {
        #region Event Declarations
        public delegate void SelectedIndexChangedEventHandler(object Sender, int Index);
        public delegate void SelectedValueChangedEventHandler(object Sender, object Value);
        #endregion

        #region Private Declarations
        /// <summary>
        /// Set by Dispose(bool) so that a second Dispose call does not release the drop-down or the
        /// buffer again.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Cached rendering of the whole row; null means OnRender must redraw it. Every state
        /// change that affects the look sets it back to null through _destroyBufferGraphics.
        /// </summary>
        private Bitmap _bitmap; // buffered image
        private Graphics _graphics; // buffered image graphics

        private DropDown _dropdown;
        /// <summary>
        /// Pixels the parent list was scrolled up so that the open drop-down fits below the combo;
        /// _hideDropdown(true) scrolls back by this amount.
        /// </summary>
        private int _dropdownOffset;
        /// <summary>
        /// True between _showDropdown and _hideDropdown; the mouse handlers branch on it, and
        /// OnRender uses it to choose the open or closed combo image.
        /// </summary>
        private bool _dropdownShowing;
        /// <summary>
        /// When true, the drop-down borrows the parent's list image as its background while the
        /// list is scrolled for it.
        /// </summary>
        private bool _dropdownTransparencyHelp;
        private bool _enabled;
        private bool _focused;
        private int _height;
        private int _index;
        private BindingList<Item> _items;
        private string _labelText;
        /// <summary>
        /// Point of the current press, or (-1, -1) when there is no press to complete; OnMouseUp
        /// only acts when a press point is set, and OnMouseMove clears it once the finger moves too
        /// far.
        /// </summary>
        private Point _mouseDown;
        /// <summary>
        /// Movement threshold in pixels, chosen by screen resolution; a move greater than this in
        /// either axis cancels the press.
        /// </summary>
        private int _mouseMin;
        private string _name;
        /// <summary>
        /// Row bounds in the parent list's coordinates; while it is Rectangle.Empty the row has not
        /// been laid out, and property setters store new values without invalidating.
        /// </summary>
        private Rectangle _rect;
        /// <summary>
        /// Combo box bounds relative to the row's own top-left corner, as returned by the combo
        /// drawing call in OnRender; it stays empty until the first render, so taps before then
        /// never hit the combo.
        /// </summary>
        private Rectangle _rectCombo;
        /// <summary>
        /// The selected entry, held by reference; SelectedIndex is derived from it with IndexOf, so
        /// it reports -1 once the entry leaves Items.
        /// </summary>
        private Item _selectedItem;
        /// <summary>
        /// Draws the combo in its pressed state while a press on it is in progress.
        /// </summary>
        private bool _showPressed;
        private bool _showSeparator;
        private object _tag; 
        private bool _visible;
        private int _width;
        /// <summary>
        /// Increases on each added entry and is never reduced, so each generated drop-down row name
        /// ("itm1", "itm2", ...) is unique for this combo even after deletions.
        /// </summary>
        private int _itmCounter;
        #endregion

        #region Events
        /// <summary>
        /// Raised with action strings such as INVALIDATE, INVALIDATE_VISIBILITY, FOCUS and
        /// NAME_CHANGE, for the hosting list to act on.
        /// </summary>
        public event SenseListControl.RequestActionHandler RequestAction;

        /// <summary>
        /// Never invoked here: the target object of the attached handler is taken as the parent
        /// list.
        /// </summary>
        public event SenseListControl.RequestParentHandler RequestParent;

        public event SelectedIndexChangedEventHandler OnSelectedIndexChanged;

        public event SelectedValueChangedEventHandler OnSelectedValueChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets resolution-dependent size and mouse threshold, starts with no selection, and wires
        /// the Items change handler that keeps the drop-down in step.
        /// </summary>
        public SensePanelComboItem()
        {
            // Base class
            //
            _enabled = true;
            // Row height depends on whether the screen is VGA or QVGA; the same test picks the
            // width and the mouse threshold below.
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Combo_Height_VGA : (int)SensePanels.Combo_Height_QVGA;
            _index = -1;
            _items = new BindingList<Item>();
            _labelText = string.Empty;
            // (-1, -1) marks "no press in progress"; every press check compares both coordinates
            // against -1.
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = string.Empty;
            _rect = Rectangle.Empty;
            _rectCombo = Rectangle.Empty;
            _showSeparator = true;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

            // Derived class
            //
            _dropdown = new DropDown();
            // From here on, every change to Items is mirrored into _dropdown by ItemsListChanged.
            _items.ListChanged += new ListChangedEventHandler(ItemsListChanged);
        }
        /// <summary>
        /// Same defaults as the parameterless constructor, after which the given name replaces the
        /// empty one.
        /// </summary>
        public SensePanelComboItem(string Name)
        {
            // Base class
            //
            _enabled = true;
            _height = Resolution.ScreenIsVGA ? (int)SensePanels.Combo_Height_VGA : (int)SensePanels.Combo_Height_QVGA;
            _index = -1;
            _items = new BindingList<Item>();
            _labelText = string.Empty;
            _mouseDown = new Point(-1, -1);
            _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _name = string.Empty;
            _rect = Rectangle.Empty;
            _rectCombo = Rectangle.Empty;
            _showSeparator = true;
            _visible = true;
            _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

            // Derived class
            //
            _name = Name;
            _dropdown = new DropDown();
            _items.ListChanged += new ListChangedEventHandler(ItemsListChanged);
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            // Releases managed resources now; SuppressFinalize tells the runtime that no finalizer
            // work remains for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path releases anything, and only on the first call; _disposed is set
        /// either way.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Derived class
                    //
                    _items.ListChanged -= new ListChangedEventHandler(ItemsListChanged);

                    if (_dropdown != null)
                    {
                        // The drop-down rows are cleared before the control itself is disposed,
                        // which resets its row counters as well.
                        _dropdown.ClearList();
                        _dropdown.Dispose();
                        _dropdown = null;
                    }

                    _destroyBufferGraphics();
                }
            }
            _disposed = true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Copies the event to a local first so that the null check and the call see the same
        /// handler list.
        /// </summary>
        private void _notifyRequestAction(string action)
        {
            SenseListControl.RequestActionHandler notify = RequestAction;
            if (notify != null)
            {
                notify(this, new SenseListControl.RequestActionEventArgs(action));
            }
        }
        /// <summary>
        /// Returns the target object of the RequestParent handler cast to SenseListControl, or null
        /// when no handler is attached or the target is another type. Callers here use the result
        /// directly, so the combo must be hosted by a list that has attached this handler.
        /// </summary>
        private SenseListControl _requestParent()
        {
            SenseListControl pc = null;
            SenseListControl.RequestParentHandler notify = RequestParent;
            if (notify != null)
            {
                pc = notify.Target as SenseListControl;
            }
            return pc;
        }
        /// <summary>
        /// Reports the value of the current selection, which is null when nothing is selected.
        /// </summary>
        private void _notifyValueChanged()
        {
            SelectedValueChangedEventHandler notify = OnSelectedValueChanged;
            if (notify != null)
            {
                notify(this, SelectedValue);
            }
        }
        /// <summary>
        /// Reports the current SelectedIndex, so -1 when nothing is selected.
        /// </summary>
        private void _notifyIndexChanged()
        {
            SelectedIndexChangedEventHandler notify = OnSelectedIndexChanged;
            if (notify != null)
            {
                notify(this, SelectedIndex);
            }
        }
        /// <summary>
        /// Sizes the drop-down if needed, scrolls the parent so the list fits below the combo,
        /// places the list under the combo and makes it visible. Requires a parent list, because
        /// parent.Height is read without a check.
        /// </summary>
        private void _showDropdown()
        {
            // Each opening computes the scroll offset from scratch; a previous offset is not
            // carried over.
            _dropdownOffset = 0;

            // A borrowed background from an earlier opening is released so that a stale image is
            // not shown.
            if (_dropdownTransparencyHelp)
                _dropdown.ListBitmap = null;
            
            SenseListControl parent = _requestParent();

            // A height of -1 marks the size as stale, which is the case after an entry is added,
            // removed or replaced, after ClearList and after OnResize.
            if (_dropdown.MaxListHeight.Equals(-1))
            {
                // The list height is capped to the space the parent has beside the combo row; see
                // SetMaxListHeight.
                _dropdown.Height = _dropdown.SetMaxListHeight(parent.Height, _rect.Height);
                // The list is narrower than the combo by 8 pixels on VGA or 4 on QVGA.
                _dropdown.Width = _rectCombo.Width - (Resolution.ScreenIsVGA ? 8 : 4);
            }

            // Example: a list 283 high, a parent 400 high and a row bottom at 250 leave 150 pixels
            // below, so the offset becomes 283 - 150 = 133 and the parent scrolls up by 133.
            if (_dropdown.Height > parent.Height - _rect.Bottom)
            {
                _dropdownOffset = _dropdown.Height - (parent.Height - _rect.Bottom);
            }
            // Called with zero when the list already fits, so the parent is always asked to
            // scroll.
            parent.ScrollList(-_dropdownOffset);

            // _rectCombo is relative to the row, so it is moved down by the row's top to get
            // parent coordinates before the drop-down is placed just below its bottom edge.
            Rectangle r = _rectCombo;
            r.Offset(0, _rect.Top);
            _dropdown.Location = new Point(r.Left, r.Top + r.Height);

            // The parent's list image is borrowed only when the list was scrolled for the
            // drop-down.
            if (_dropdownTransparencyHelp && (!_dropdownOffset.Equals(0)))
            {
                _dropdown.ListBitmap = parent.ListImage;
                _dropdown.Invalidate();
            }

            // Brings the focused drop-down row into view, or else the row of the current
            // selection.
            _dropdown.EnsureVisible(SelectedIndex);
            _dropdown.Visible = true;
            _dropdownShowing = true;
        }
        /// <summary>
        /// Closes the drop-down; with scroll set, the parent is scrolled back by the offset applied
        /// when it opened.
        /// </summary>
        private void _hideDropdown(bool scroll)
        {
            _dropdown.Visible = false;
            if (scroll)
            {
                _requestParent().ScrollList(_dropdownOffset);
            }
            _dropdownShowing = false;
        }
        /// <summary>
        /// Returns the first entry whose text matches exactly, so among entries with duplicate text
        /// the earliest one is found. A null argument throws from Equals only if an entry has null
        /// text; otherwise it finds nothing.
        /// </summary>
        private Item _findItemByText(string t)
        {
            foreach (Item item in _items)
            {
                if (item.Text.Equals(t))
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first entry whose Value equals v, so the comparison uses Equals on the
        /// entry's value. An entry with a null Value makes that call throw, and the catch then
        /// matches it only when v is null as well.
        /// </summary>
        private Item _findItemByValue(object v)
        {
            foreach (Item item in _items)
            {
                try
                {
                    if (item.Value.Equals(v))
                    {
                        return item;
                    }
                }
                catch
                {
                    if ((item.Value == null) && (v == null))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Buffer size follows the current row bounds, so a resized row gets a new buffer on its
        /// next render.
        /// </summary>
        private void _createBufferGraphics()
        {
            _bitmap = new Bitmap(_rect.Width, _rect.Height);
            _graphics = Graphics.FromImage(_bitmap);
        }
        /// <summary>
        /// Disposes the graphics before the bitmap it draws on, and nulls both so that OnRender
        /// knows to redraw.
        /// </summary>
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
        #endregion

        #region Public Properities
        public List<SenseListControl.ISenseListItem> Children
        {
            get { return null; }
            set { throw new NotImplementedException(); }
        }
        /// <summary>
        /// The hosting list assigns the row bounds here; the setter neither invalidates nor drops
        /// the buffer, and a new size is picked up only at the next buffer rebuild.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return _rect; }
            set { _rect = value; }
        }
        /// <summary>
        /// This setter, like several below, ignores unchanged values and redraws only once the row
        /// has bounds; before that, the first OnRender uses the stored value.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        public int Height
        {
            get { return _height; }
            set
            {
                if (value != _height)
                {
                    _height = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        /// <summary>
        /// Enables borrowing the parent list image as the drop-down background while the list is
        /// scrolled for it; see _showDropdown.
        /// </summary>
        public bool HelpDropdownTransparency
        {
            get { return _dropdownTransparencyHelp; }
            set { _dropdownTransparencyHelp = value; }
        }
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
        public BindingList<Item> Items
        {
            get { return _items; }
        }
        public string LabelText
        {
            get { return _labelText; }
            set
            {
                if (value != _labelText)
                {
                    _labelText = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                _notifyRequestAction("NAME_CHANGE");
            }
        }
        /// <summary>
        /// Computed from _selectedItem on each read, so removing or moving the selected entry in
        /// Items changes the result without any event.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (_selectedItem != null)
                {
                    return _items.IndexOf(_selectedItem);
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                // -1 clears the selection. Events and redraw follow only when the row has bounds,
                // and they fire even if nothing was selected before.
                if (value.Equals(-1))
                {
                    _selectedItem = null;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                    _notifyValueChanged();
                    _notifyIndexChanged();
                }
                else
                {
                    // An index from 0 up to Count - 1 selects that entry; an index at or past
                    // Count is ignored without any event.
                    if ((_items.Count > 0) && (value < _items.Count))
                    {
                        _selectedItem = _items[value];
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                        _notifyValueChanged();
                        _notifyIndexChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Takes the given object as the selection without checking that it belongs to Items; if it
        /// does not, SelectedIndex reports -1. The events fire even when the same item is set
        /// again.
        /// </summary>
        public Item SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (_rect.Equals(Rectangle.Empty))
                    return;
                _destroyBufferGraphics();
                _notifyRequestAction("INVALIDATE");
                _notifyValueChanged();
                _notifyIndexChanged();
            }
        }
        /// <summary>
        /// Returns an empty string when nothing is selected, which OnRender uses to skip drawing
        /// the combo text.
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (_selectedItem != null)
                {
                    return _selectedItem.Text;
                }
                return string.Empty;
            }
            // Selects the first entry with that text. Unknown text is ignored, and selecting the
            // entry that is already selected returns early with no events; this is the path taken
            // when a drop-down row is tapped.
            set
            {
                Item item = _findItemByText(value);
                if (item != null)
                {
                    if (_selectedItem != null
                        && _selectedItem.Equals(item))
                        return;
                    _selectedItem = item;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                    _notifyValueChanged();
                    _notifyIndexChanged();
                }
            }
        }
        /// <summary>
        /// Returns null both when nothing is selected and when the selected entry's value is null.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                if (_selectedItem != null)
                {
                    return _selectedItem.Value;
                }
                return null;
            }
            // Selects the first entry whose value matches, including a null value if an entry
            // holds null. Unmatched values are ignored, and unlike SelectedText the events fire
            // even if the entry was already selected.
            set
            {
                Item item = _findItemByValue(value);
                if (item != null)
                {
                    _selectedItem = item;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                    _notifyValueChanged();
                    _notifyIndexChanged();
                }
            }
        }
        public bool ShowSeparator
        {
            get { return _showSeparator; }
            set
            {
                if (value != _showSeparator)
                {
                    _showSeparator = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        /// <summary>
        /// Visibility changes send INVALIDATE_VISIBILITY instead of INVALIDATE, so the host can
        /// treat layout changes separately from a redraw.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value != _visible)
                {
                    _visible = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE_VISIBILITY");
                }
            }
        }
        public int Width
        {
            get { return _width; }
            set
            {
                if (value != _width)
                {
                    _width = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Force focus to show the dropdown.
        /// </summary>
        /// 
        /// <param name="ShowDropdown">Show the dropdown.</param>
        public void Focus(bool ShowDropdown)
        {
            // Asks the host to give this row focus before the focused look is drawn.
            _notifyRequestAction("FOCUS");

            // Application.DoEvents processes queued window messages, so work the host queued in
            // reply to FOCUS runs before _focused is set here.
            Application.DoEvents();

            _focused = true;
            _destroyBufferGraphics();
            _notifyRequestAction("INVALIDATE");
            
            // Lets the focused repaint take place before the drop-down opens.
            Application.DoEvents();

            // Opening the drop-down needs a parent list from RequestParent, as in _showDropdown.
            if (ShowDropdown)
                _showDropdown();

            // Repaints again so that the combo image reflects the drop-down state.
            _destroyBufferGraphics();
            _notifyRequestAction("INVALIDATE");
        }
        #endregion

        #region Private Event Handlers
        /// <summary>
        /// Keeps the drop-down rows at the same indexes as Items, using e.NewIndex for every
        /// change. The drop-down's list updates are wrapped in BeginUpdate and EndUpdate.
        /// </summary>
        private void ItemsListChanged(object sender, ListChangedEventArgs e)
        {
            _dropdown.BeginUpdate();

            switch (e.ListChangedType)
            {
                // Entries created with the one-string Item constructor become divider rows; all
                // others become tappable rows wired to DropdownItem_OnClick.
                case ListChangedType.ItemAdded:
                    Item i = _items[e.NewIndex];
                    // The counter goes up before use, so the first generated name is "itm1".
                    _itmCounter++;

                    if (i.IsDivider)
                    {
                        DropDownDividerItem dddi = new DropDownDividerItem();
                        dddi.Name = "itm" + _itmCounter.ToString();
                        dddi.Text = i.Text;
                        _dropdown.AddListItem(e.NewIndex, dddi);
                    }
                    else
                    {
                        DropDownItem ddi = new DropDownItem();
                        ddi.Name = "itm" + _itmCounter.ToString();
                        ddi.Text = i.Text;
                        ddi.ShowSeparator = true;
                        // An entry whose text is exactly MAKE_ME_INVISIBLE stays in the list at
                        // its index but is hidden in the drop-down.
                        ddi.Visible = !i.Text.Equals("MAKE_ME_INVISIBLE");
                        ddi.OnClick += new DropDownItem.ClickEventHandler(DropdownItem_OnClick);
                        _dropdown.AddListItem(e.NewIndex, ddi);
                    }
                    break;

                case ListChangedType.ItemDeleted:
                    // Deleting the selected item clears the selection; deleting another item keeps
                    // it. This raises the change events once the row is laid out.
                    if (_selectedItem != null)
                    {
                        if (SelectedIndex.Equals(-1))
                        {
                            SelectedIndex = -1;
                        }
                    }
                    // The row is removed at the same index after the selection check, keeping the
                    // two lists aligned.
                    _dropdown.RemoveListItem(e.NewIndex);
                    break;

                // BindingList raises ItemChanged when an entry is replaced, as in Items[i] =
                // newItem, or when ResetItem is called; the mirror row is updated in place rather
                // than recreated.
                case ListChangedType.ItemChanged:
                    Item item = _items[e.NewIndex];
                    DropDownItem ddl = _dropdown.GetListItem(e.NewIndex) as DropDownItem;
                    // A divider entry takes the new text only; dividers are never hidden.
                    if (ddl == null)
                    {
                        (_dropdown.GetListItem(e.NewIndex) as DropDownDividerItem).Text = item.Text;
                        break;
                    }
                    ddl.Text = item.Text;
                    ddl.Visible = !item.Text.Equals("MAKE_ME_INVISIBLE");
                    // Hiding or showing a row changes the needed list height, so the next opening
                    // recomputes it.
                    _dropdown.MaxListHeight = -1; // force recalculation
                    break;

                // A reset only empties the drop-down. _items is not mirrored again here, and a
                // selection no longer found in _items is cleared.
                case ListChangedType.Reset:
                    if (_selectedItem != null && SelectedIndex.Equals(-1))
                        SelectedIndex = -1;
                    _dropdown.ClearList();
                    break;
            }

            // Must pair with the BeginUpdate above on every path, including the divider break.
            _dropdown.EndUpdate();
        }
        #endregion

        #region ISenseCOntrol Members
        /// <summary>
        /// Adds the hidden drop-down to the parent list's controls so it can later be shown over
        /// the list; needs a parent from RequestParent.
        /// </summary>
        public void OnHandleCreated()
        {
            _dropdown.Visible = false;
            _requestParent().Controls.Add(_dropdown);
        }
        /// <summary>
        /// Detaches the drop-down from the parent and resets press, focus and open state, so a
        /// recreated handle starts closed and unpressed.
        /// </summary>
        public void OnHandleDisposed()
        {
            _requestParent().Controls.Remove(_dropdown);
            _dropdownShowing = false;
            _showPressed = false;
            _focused = false;
            _destroyBufferGraphics();
        }
        public void OnGotFocus(int x, int y)
        {
        }
        /// <summary>
        /// Closes the drop-down without scrolling the parent back, so any offset applied at opening
        /// is left in place.
        /// </summary>
        public void OnLostFocus(int x, int y)
        {
            _focused = false;
            if (_dropdownShowing)
            {
                _hideDropdown(false);
            }
            _destroyBufferGraphics();
            _notifyRequestAction("INVALIDATE");
        }
        /// <summary>
        /// With the drop-down open, a press on the combo is held in place (cancelScroll) and clears
        /// the press point, so OnMouseUp takes its "open" branch; a press elsewhere closes the list
        /// but keeps the press point. With the list closed, only a press on the combo records a
        /// press point.
        /// </summary>
        public void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            // The host may scroll the list for this press unless a branch below sets this to true.
            cancelScroll = false;

            if (_enabled)
            {
                // Moves the row-relative combo rectangle into the coordinates used by x and y.
                Rectangle scc = _rectCombo;
                scc.Offset(0, _rect.Top);

                if (_dropdownShowing)
                {
                    if (scc.Contains(x, y))
                    {
                        cancelScroll = true;
                        _mouseDown = new Point(-1, -1);
                        _showPressed = true;
                        _focused = true;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                    else
                    {
                        // This press point is kept so that OnMouseUp either reopens the list on
                        // the combo or scrolls the parent back by the old offset.
                        _mouseDown = new Point(x, y);
                        _showPressed = true;
                        _focused = false;
                        _hideDropdown(false);
                    }
                }
                else
                {
                    _focused = false;
                    if (scc.Contains(x, y))
                    {
                        _mouseDown = new Point(x, y);
                        _showPressed = true;

                        // Blocks the UI thread for 100 ms before showing the focused look; the
                        // press point is checked again afterwards, and only a press point that is
                        // still set leads to the redraw.
                        Thread.Sleep(100);

                        if ((!_mouseDown.X.Equals(-1))
                            && (!_mouseDown.Y.Equals(-1)))
                        {
                            _focused = true;
                            _destroyBufferGraphics();
                            _notifyRequestAction("INVALIDATE");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finishes the gesture started in OnMouseDown: a release on the combo closes an open list
        /// (scrolling back) or opens a closed one. A press that was cancelled by movement does
        /// nothing.
        /// </summary>
        public void OnMouseUp(int x, int y)
        {
            if (_enabled)
            {
                Rectangle scc = _rectCombo;
                scc.Offset(0, _rect.Top);

                // Releasing on the combo while the list is open closes it with scroll restore;
                // releasing elsewhere leaves it open, since drop-down rows handle their own taps.
                if (_dropdownShowing)
                {
                    _mouseDown = new Point(-1, -1);
                    _showPressed = false;
                    if (scc.Contains(x, y))
                    {
                        _hideDropdown(true);
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
                else
                {
                    if ((!_mouseDown.X.Equals(-1)) 
                        && (!_mouseDown.Y.Equals(-1)))
                    {
                        _mouseDown = new Point(-1, -1);
                        _showPressed = false;
                        if (scc.Contains(x, y))
                        {
                            _showDropdown();
                        }
                        else
                        {
                            // Release outside the combo after a press point was recorded, such as
                            // a tap outside that closed the list: the scroll applied at opening is
                            // undone here.
                            _requestParent().ScrollList(_dropdownOffset);
                        }
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
        }
        /// <summary>
        /// Treats movement past the threshold as a drag, which cancels the press and closes the
        /// list without scrolling back.
        /// </summary>
        public void OnMouseMove(int x, int y)
        {
            if (_enabled)
            {
                // Moves are compared against the press point only while one is set; the check is
                // strictly greater than _mouseMin, so a move of exactly that many pixels keeps the
                // press.
                if ((!_mouseDown.X.Equals(-1) && (Math.Abs(_mouseDown.X - x) > _mouseMin)) 
                    || (!_mouseDown.Y.Equals(-1) && (Math.Abs(_mouseDown.Y - y) > _mouseMin)))
                {
                    _focused = false;
                    _mouseDown = new Point(-1, -1);
                    _showPressed = false;
                    if (_dropdownShowing)
                    {
                        _hideDropdown(false);
                    }
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
        }
        /// <summary>
        /// Redraws into the cached bitmap only when it has been discarded, then draws that bitmap
        /// at the row position.
        /// </summary>
        public void OnRender(Graphics g)
        {
            if (_bitmap == null)
            {
                // Drawing uses row-local coordinates starting at 0,0; the bitmap is placed at
                // _rect later.
                Rectangle r = new Rectangle(0, 0, _rect.Width, _rect.Height);

                _createBufferGraphics();

                // The combo drawing call below also sets _rectCombo, so hit testing depends on at
                // least one render having taken place. The open-list combo image is used only when
                // the list is open and has rows.
                _graphics.Clear(SenseColors.List_Background);

                // Label Text
                //
                SenseAPIs.SenseFont.Panel.Draw.LabelText(_graphics, _labelText, StringAlignment.Near, r, _enabled);

                // Separator
                //
                if (_showSeparator)
                {
                    SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, r);
                }

                // Combo Box
                //
                _rectCombo = SenseAPIs.SenseImage.Panel.Draw.ComboImage(_graphics, r, _enabled, _focused, _showPressed, (_dropdownShowing & _dropdown.Count > 0));

                // Combo Text
                //
                if (!SelectedText.Equals(""))
                    SenseAPIs.SenseFont.Panel.Draw.ComboText(_graphics, SelectedText, _rectCombo, _enabled, _showPressed);
            }
            // This runs on every render, including the cached case; a new bitmap is built only
            // above.
            g.DrawImage(_bitmap, _rect.X, _rect.Y);
        }
        /// <summary>
        /// Closes the list with scroll restore and marks the list height stale so that it is
        /// resized for the new layout.
        /// </summary>
        public void OnResize()
        {
            _hideDropdown(true);
            _dropdown.MaxListHeight = -1;
        }
        #endregion

        #region Dropdown Event Handler
        /// <summary>
        /// Closes the list with scroll restore before changing the selection, so the parent is back
        /// in place when the change events fire.
        /// </summary>
        private void DropdownItem_OnClick(object Sender)
        {
            _hideDropdown(true);
            // Selection goes by text, so when entries share a text the first one is selected
            // whichever row was tapped.
            SelectedText = (Sender as DropDownItem).Text;
            _destroyBufferGraphics();
            _notifyRequestAction("INVALIDATE");
        }
        #endregion

        #region DropDown Class
        /// <summary>
        /// A hosted control with a SenseListControl inside, created with it, so calls that reach
        /// _slc, such as AddListItem, Count and BeginUpdate, work before it has a window.
        /// </summary>
        internal class DropDown : Control
        {
            /// <summary>
            /// Optional background image drawn under the list. The finalizer and the null path of
            /// ListBitmap dispose it.
            /// </summary>
            private Bitmap _bm;
            /// <summary>
            /// Number of tappable rows; it feeds SetMaxListHeight.
            /// </summary>
            private int _ddCount;
            /// <summary>
            /// Number of divider rows; it feeds SetMaxListHeight.
            /// </summary>
            private int _dddCount;
            /// <summary>
            /// Cached list height in pixels; -1 means it must be computed again before the next
            /// opening.
            /// </summary>
            private int _maxListHeight;
            private SenseListControl _slc;

            /// <summary>
            /// Class constructor.
            /// </summary>
            public DropDown()
            {
                // Starts stale so the first opening computes a height.
                _maxListHeight = -1;
                // The list exists from construction on, before the drop-down has a window.
                _slc = new SenseListControl();
                // The inner list is configured here but added as a child only once this control
                // gets a parent, in OnParentChanged.
                _slc.IsSecondaryScrollType = true;
                _slc.ShowScrollIndicator = false;
            }

            /// <summary>
            /// Class destructor.
            /// </summary>
            ~DropDown()
            {
                // Only the background bitmap is released here; the inner list is released in
                // OnHandleDestroyed.
                if (_bm != null)
                {
                    _bm.Dispose();
                    _bm = null;
                }
            }

            /// <summary>
            /// Setting null disposes the current image; a non-null value is stored for
            /// OnPaintBackground to draw.
            /// </summary>
            public Bitmap ListBitmap
            {
                set
                {
                    if (value == null)
                    {
                        if (_bm != null)
                        {
                            _bm.Dispose();
                            _bm = null;
                        }
                    }
                    _bm = value;
                }
            }
            public int Count
            {
                get { return _slc.Count; }
            }
            /// <summary>
            /// Set to -1 by callers to force SetMaxListHeight to recompute.
            /// </summary>
            public int MaxListHeight
            {
                get { return _maxListHeight; }
                set { _maxListHeight = value; }
            }
            public bool ShowScrollIndicator
            {
                set { _slc.ShowScrollIndicator = value; }
            }

            /// <summary>
            /// Inserts at the given index, so the rows stay in Items order. The matching counter is
            /// updated and the height is marked stale.
            /// </summary>
            public void AddListItem(int index, SenseListControl.ISenseListItem item)
            {
                _maxListHeight = -1; // force recalculation
                _slc.InsertItem(index, item);
                if (item is DropDownItem)
                {
                    _ddCount++;
                }
                if (item is DropDownDividerItem)
                {
                    _dddCount++;
                }
            }
            
            /// <summary>
            /// Be sure to use EndUpdate() method to restore list to it's default state.
            /// </summary>
            public void BeginUpdate()
            {
                _slc.BeginUpdate();
            }
            
            /// <summary>
            /// Resets counters and height, and checks _slc because it is null once the handle has
            /// been destroyed.
            /// </summary>
            public void ClearList()
            {
                _ddCount = 0;
                _dddCount = 0;
                _maxListHeight = -1; // force recalculation
                if (_slc != null)
                {
                    _slc.Clear();
                }
            }
            
            public void EndUpdate()
            {
                _slc.EndUpdate();
            }
            
            /// <summary>
            /// Scrolls the focused item into view if it exists.
            /// </summary>
            public void EnsureVisible()
            {
                if (_slc.FocusedItem != null)
                {
                    _slc.ScrollIntoView(_slc.FocusedItem);
                }
            }

            /// <summary>
            /// Scrolls the focused item, or the speificied item that corresponds to the index given, into view if they exists.
            /// </summary>
            /// <param name="index">The specified item to scroll into view.</param>
            public void EnsureVisible(int index)
            {
                // A focused row takes priority over the given index, and -1 scrolls nothing;
                // another index must be a valid row index of the inner list.
                if (_slc.FocusedItem != null)
                {
                    _slc.ScrollIntoView(_slc.FocusedItem);
                }
                else
                    if (index != -1)
                    {
                        _slc.ScrollIntoView(_slc[index]);
                    }
            }

            /// <summary>
            /// Returns the raw row at that index; callers cast it to the row type they expect.
            /// </summary>
            public SenseListControl.ISenseListItem GetListItem(int index)
            {
                return _slc[index];
            }
            
            /// <summary>
            /// The row type is read before removal so that the right counter is decreased.
            /// </summary>
            public void RemoveListItem(int index)
            {
                if (_slc[index] is DropDownItem)
                {
                    _ddCount--;
                }
                if (_slc[index] is DropDownDividerItem)
                {
                    _dddCount--;
                }
                _maxListHeight = -1; // force recalculation
                _slc.RemoveItem(index);
            }
            
            /// <summary>
            /// Computes the drop-down height from the row counts and caps it to whole rows of the
            /// space beside the combo; it returns the cached value while that is not -1.
            /// </summary>
            public int SetMaxListHeight(int parentHeight, int comboHeight)
            {
                if (_maxListHeight.Equals(-1))
                {
                    // Fixed pixel heights per resolution: divider rows, tappable rows and a
                    // partial strip at the top.
                    int dividerItemHeight = Resolution.ScreenIsVGA ? 31 : 15;
                    int dropdownItemHeight = Resolution.ScreenIsVGA ? 55 : 27;
                    int topPartialItemHeight = Resolution.ScreenIsVGA ? 8 : 4;

                    // Example on VGA with 3 rows and 1 divider: 3*55 + 1*31 + 8 = 204.
                    _maxListHeight = (_ddCount * dropdownItemHeight) + (_dddCount * dividerItemHeight) + topPartialItemHeight;
                    _slc.ShowScrollIndicator = false;

                    // The space compared against is the parent height minus the combo row height;
                    // the scroll indicator is shown only when the list is capped.
                    if (_maxListHeight > parentHeight - comboHeight)
                    {
                        // Example: parentHeight 400, comboHeight 100 and 10 rows on VGA need 558 >
                        // 300, so the height is (300 / 55) * 55 = 275, then 275 + 8 = 283. Integer
                        // division drops the partial row.
                        _maxListHeight = ((parentHeight - comboHeight) / dropdownItemHeight) * dropdownItemHeight;
                        _maxListHeight += topPartialItemHeight;
                        _slc.ShowScrollIndicator = true;
                    }
                }
                return _maxListHeight;
            }

            /// <summary>
            /// Removes and disposes the inner list with the window; _slc is null from here on.
            /// </summary>
            protected override void OnHandleDestroyed(EventArgs e)
            {
                // Garbage Collection...
                Controls.Remove(_slc);
                // After this, _slc is null, so ClearList, OnPaintBackground and OnResize check for
                // null; the other members use it directly.
                _slc.Dispose();
                _slc = null;

                base.OnHandleDestroyed(e);
            }

            protected override void OnParentChanged(EventArgs e)
            {
                base.OnParentChanged(e);

                // The inner list becomes a child only once this control has a parent, and it is
                // added on each later parent change that is not to null.
                if (Parent != null)
                {
                    Controls.Add(_slc);
                }
            }
            
            protected override void OnPaintBackground(PaintEventArgs e)
            {
                if (_bm != null)
                {
                        // The image is drawn shifted by this control's position, so the part of
                        // the parent's image that lies under the drop-down lines up with it.
                        e.Graphics.DrawImage(_bm, -Left, -Top);
                }
                if (_slc != null
                    && _slc.Count > 0)
                {
                    // The drop-down frame is drawn only when there are rows, so an empty list
                    // shows at most the background image.
                    SenseAPIs.SenseImage.Control.Draw.ComboDropdownImage(e.Graphics, ClientRectangle);
                }
            }
            
            /// <summary>
            /// Intentionally left empty; the inner list draws the rows itself, and the frame comes
            /// from OnPaintBackground.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
            }
            
            /// <summary>
            /// Keeps the inner list inset by the margin on both sides and offset from the top, and
            /// shrinks its height by a fixed amount for each resolution.
            /// </summary>
            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                if (_slc != null)
                {
                    _slc.Left = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Margin_VGA : (int)SenseControls.Combo_Dropdown_Margin_QVGA;
                    _slc.Top = Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Top_Offset_VGA : (int)SenseControls.Combo_Dropdown_Top_Offset_QVGA;
                    _slc.Width = Width - ((Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Margin_VGA : (int)SenseControls.Combo_Dropdown_Margin_QVGA) * 2);
                    _slc.Height = Height - (Resolution.ScreenIsVGA ? (int)SenseControls.Combo_Dropdown_Item_HeightOffset_VGA : (int)SenseControls.Combo_Dropdown_Item_HeightOffset_QVGA);
                }
            }
        }
        #endregion

        #region DropDownDividerItem Class
        /// <summary>
        /// A drop-down row that shows a divider image with caption text and ignores input; it is
        /// created in ItemsListChanged for entries marked as dividers.
        /// </summary>
        internal class DropDownDividerItem : SenseListControl.ISenseListItem, IDisposable
        {
            #region Private Declarations
            bool _disposed;
            private Bitmap _bitmap; // buffered image
            private Graphics _graphics; // buffered image graphics

            private bool _enabled;
            private int _height;
            private int _index;
            private string _name;
            private Rectangle _rect;
            private object _tag;
            private string _text;
            private bool _visible;
            private int _width;
            #endregion

            #region Events
            public event SenseListControl.RequestActionHandler RequestAction;

            public event SenseListControl.RequestParentHandler RequestParent;
            #endregion

            #region Constructors
            /// <summary>
            /// Defaults match the other rows except for the height, which is the panel divider
            /// height for the current resolution.
            /// </summary>
            public DropDownDividerItem()
            {
                _enabled = true;
                _height = Resolution.ScreenIsVGA ? (int)SensePanels.Divider_Height_VGA : (int)SensePanels.Divider_Height_QVGA;
                _index = -1;
                _name = string.Empty;
                _rect = Rectangle.Empty;
                _text = string.Empty;
                _visible = true;
                _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            }
            /// <summary>
            /// Applies the defaults, then takes the given name and caption.
            /// </summary>
            public DropDownDividerItem(string Name, string CaptionText)
            {
                _enabled = true;
                _height = Resolution.ScreenIsVGA ? (int)SensePanels.Divider_Height_VGA : (int)SensePanels.Divider_Height_QVGA;
                _index = -1;
                _name = string.Empty;
                _rect = Rectangle.Empty;
                _text = string.Empty;
                _visible = true;
                _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;

                _name = Name;
                _text = CaptionText;
            }
            #endregion

            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// Only the first call with disposing set releases the buffer; _disposed is set either
            /// way.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _destroyBufferGraphics();
                    }
                }
                _disposed = true;
            }
            #endregion

            #region Private Methods
            private void _notifyRequestAction(string action)
            {
                SenseListControl.RequestActionHandler notify = RequestAction;
                if (notify != null)
                {
                    notify(this, new SenseListControl.RequestActionEventArgs(action));
                }
            }
            /// <summary>
            /// Returns the target of the RequestParent handler as a SenseListControl, or null when
            /// none is attached.
            /// </summary>
            private SenseListControl _requestParent()
            {
                SenseListControl pc = null;
                SenseListControl.RequestParentHandler notify = RequestParent;
                if (notify != null)
                {
                    pc = notify.Target as SenseListControl;
                }
                return pc;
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
            #endregion

            #region Public Properities
            public List<SenseListControl.ISenseListItem> Children
            {
                get { return null; }
                set { throw new NotImplementedException(); }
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
                    if (value != _height)
                    {
                        _height = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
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
                set
                {
                    _name = value;
                    _notifyRequestAction("NAME_CHANGE");
                }
            }
            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }
            public string Text
            {
                get { return _text; }
                set
                {
                    if (value != _text)
                    {
                        _text = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
            public bool Visible
            {
                get { return _visible; }
                set
                {
                    if (value != _visible)
                    {
                        _visible = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE_VISIBILITY");
                    }
                }
            }
            public int Width
            {
                get { return _width; }
                set
                {
                    if (value != _width)
                    {
                        _width = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
            #endregion

            #region ISenseControl Members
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
            /// Divider rows never block scrolling of the list.
            /// </summary>
            public void OnMouseDown(int x, int y, ref bool cancelScroll)
            {
                cancelScroll = false;
            }
            public void OnMouseUp(int x, int y)
            {
            }
            public void OnMouseMove(int x, int y)
            {
            }
            /// <summary>
            /// Draws the divider image at the top-left of the buffer and the caption across the
            /// whole row, then places the buffer at the row position.
            /// </summary>
            public void OnRender(Graphics g)
            {
                if (_bitmap == null)
                {
                    _createBufferGraphics();
                    SenseAPIs.SenseImage.Panel.Draw.DividerImage(_graphics, 0, 0);
                    SenseAPIs.SenseFont.Panel.Draw.DividerText(_graphics,
                        _text,
                        new Rectangle(0, 0, _rect.Width, _rect.Height));
                }
                g.DrawImage(_bitmap, _rect.X, _rect.Y);
            }
            public void OnResize()
            {
            }
            #endregion
        }
        #endregion

        #region DropDownItem Class
        /// <summary>
        /// A tappable drop-down row. It draws a pressed highlight while pressed and raises OnClick
        /// when a press is released inside its bounds without being cancelled by movement.
        /// </summary>
        internal class DropDownItem : SenseListControl.ISenseListItem, IDisposable
        {
            #region Event Declarations
            public delegate void ClickEventHandler(object Sender);
            #endregion

            #region Private Declarations
            bool _disposed;
            private Bitmap _bitmap; // buffered image
            private Graphics _graphics; // buffered image graphics

            private bool _enabled;
            private int _height;
            private int _index;
            private Point _mouseDown;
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

            #region Events
            /// <summary>
            /// Raised with the row itself as sender; the combo reads its Text to select the
            /// matching entry.
            /// </summary>
            public event ClickEventHandler OnClick;

            public event SenseListControl.RequestActionHandler RequestAction;

            public event SenseListControl.RequestParentHandler RequestParent;
            #endregion

            #region Constructors
            /// <summary>
            /// The row height is fixed at 56 pixels on VGA or 28 on QVGA; the drop-down height
            /// calculation uses 55 and 27 per row for the same rows.
            /// </summary>
            public DropDownItem()
            {
                _enabled = true;
                _height = Resolution.ScreenIsVGA ? 56 : 28;
                _index = -1;
                _mouseDown = new Point(-1, -1);
                _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
                _name = string.Empty;
                _rect = Rectangle.Empty;
                _showSeparator = true;
                _text = string.Empty;
                _visible = true;
                _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
            }
            #endregion

            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            private void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _destroyBufferGraphics();
                    }
                }
                _disposed = true;
            }
            #endregion

            #region Private Methods
            /// <summary>
            /// Copies the event to a local before the null check and the call.
            /// </summary>
            private void _notifyClick()
            {
                ClickEventHandler notify = OnClick;
                if (notify != null)
                {
                    notify(this);
                }
            }
            private void _notifyRequestAction(string action)
            {
                SenseListControl.RequestActionHandler notify = RequestAction;
                if (notify != null)
                {
                    notify(this, new SenseListControl.RequestActionEventArgs(action));
                }
            }
            private SenseListControl _requestParent()
            {
                SenseListControl pc = null;
                SenseListControl.RequestParentHandler notify = RequestParent;
                if (notify != null)
                {
                    pc = notify.Target as SenseListControl;
                }
                return pc;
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
            #endregion

            #region Public Properities
            public List<SenseListControl.ISenseListItem> Children
            {
                get { return null; }
                set { throw new NotImplementedException(); }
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
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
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
                    if (value != _showSeparator)
                    {
                        _showSeparator = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }
            public string Text
            {
                get { return _text; }
                set
                {
                    if (value != _text)
                    {
                        _text = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE");
                    }
                }
            }
            public bool Visible
            {
                get { return _visible; }
                set
                {
                    if (value != _visible)
                    {
                        _visible = value;
                        if (_rect.Equals(Rectangle.Empty))
                            return;
                        _destroyBufferGraphics();
                        _notifyRequestAction("INVALIDATE_VISIBILITY");
                    }
                }
            }
            public int Width
            {
                get { return _width; }
                set
                {
                    _width = value;
                    if (_rect.Equals(Rectangle.Empty))
                        return;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
            #endregion

            #region ISenseControl Members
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
            /// Records the press, waits SenseMouse.ThreadSleep on the UI thread, then shows the
            /// pressed highlight if the press point is still set.
            /// </summary>
            public void OnMouseDown(int x, int y, ref bool cancelScroll)
            {
                // Rows never block the inner list from scrolling, so a drag can scroll the
                // drop-down.
                cancelScroll = false;

                _mouseDown = new Point(x, y);
                Thread.Sleep(SenseMouse.ThreadSleep);
                if ((!_mouseDown.X.Equals(-1))
                    && (!_mouseDown.Y.Equals(-1)))
                {
                    _showPressed = true;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
            /// <summary>
            /// A press point that is still set means no drag cancelled it; a click fires only when
            /// the release point is inside the row bounds.
            /// </summary>
            public void OnMouseUp(int x, int y)
            {
                if ((!_mouseDown.X.Equals(-1))
                    && (!_mouseDown.Y.Equals(-1)))
                {
                    // The buffer is discarded only if the pressed highlight was drawn; the
                    // invalidate is sent either way.
                    if (_showPressed)
                    {
                        _destroyBufferGraphics();
                    }
                    _notifyRequestAction("INVALIDATE");
                    if (_rect.Contains(x, y))
                    {
                        _notifyClick();
                    }
                }
                // Always resets the press state, even when no press was recorded.
                _mouseDown = new Point(-1, -1);
                _showPressed = false;
            }
            /// <summary>
            /// A move greater than _mouseMin in either axis from the press point cancels the press
            /// and removes the highlight, so the later release does not click.
            /// </summary>
            public void OnMouseMove(int x, int y)
            {
                if ((!_mouseDown.X.Equals(-1) && (Math.Abs(_mouseDown.X - x) > _mouseMin)) 
                    || (!_mouseDown.Y.Equals(-1) && (Math.Abs(_mouseDown.Y - y) > _mouseMin)))
                {
                    _mouseDown = new Point(-1, -1);
                    _showPressed = false;
                    _destroyBufferGraphics();
                    _notifyRequestAction("INVALIDATE");
                }
            }
            /// <summary>
            /// Rebuilds the buffer only after it has been discarded: a white background, the
            /// selection highlight while pressed, the separator, then the text.
            /// </summary>
            public void OnRender(Graphics g)
            {
                if (_bitmap == null)
                {
                    Rectangle r = new Rectangle(0, 0, _rect.Width, _rect.Height);

                    _createBufferGraphics();

                    _graphics.Clear(Color.White);

                    // Selected
                    //
                    if (_showPressed)
                    {
                        // The highlight is drawn before the separator and text, so both appear on
                        // top of it.
                        SenseAPIs.SenseImage.Panel.Draw.SelectedImage(_graphics, r);
                    }

                    // Separator
                    //
                    if (_showSeparator)
                    {
                        SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, r);
                    }

                    // Text
                    //
                    SenseAPIs.SenseFont.Control.Draw.ComboDropdownText(_graphics, _text, r, _showPressed);
                }
                g.DrawImage(_bitmap, _rect.X, _rect.Y);
            }
            public void OnResize()
            {
            }
            #endregion
        }
        #endregion

        #region Item Class
        /// <summary>
        /// Item container for ComboItems.
        /// </summary>
        public class Item
        {
            #region Private Declarations
            private object _tag;
            private string _text;
            private object _value;
            /// <summary>
            /// Set only by the single-string constructor and read-only afterwards, so an entry's
            /// divider status is fixed when it is created.
            /// </summary>
            private bool _isDivider;
            #endregion

            #region Constructors
            /// <summary>
            /// An entry with empty text and null value and tag; it is a normal, selectable entry.
            /// </summary>
            public Item()
            {
                _text = string.Empty;
            }
            /// <summary>
            /// The single-string form always creates a divider entry, shown in the drop-down as a
            /// non-tappable caption row.
            /// </summary>
            public Item(string Text)
            {
                _text = string.Empty;
                _text = Text;
                _isDivider = true;
            }
            /// <summary>
            /// A normal entry with text and value; the value is what SelectedValue returns and
            /// matches on.
            /// </summary>
            public Item(string Text, object Value)
            {
                _text = string.Empty;
                _text = Text;
                _value = Value;
            }
            public Item(string Text, object Value, object Tag)
            {
                _text = string.Empty;
                _text = Text;
                _value = Value;
                _tag = Tag;
            }
            #endregion

            #region Public Properities
            /// <summary>
            /// ItemsListChanged reads this when an entry is added, to choose between a divider row
            /// and a tappable row.
            /// </summary>
            public bool IsDivider
            {
                get { return _isDivider; }
            }
            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }
            public object Value
            {
                get { return _value; }
                set { _value = value; }
            }
            #endregion
        }
        #endregion
    }
}
