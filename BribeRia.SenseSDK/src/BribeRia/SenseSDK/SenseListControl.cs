/*
 * Implements an owner-drawn, finger-scrolled list that draws its items into an offscreen bitmap
 * and copies that bitmap to the screen in OnPaint. Items are wrapped in SenseListItemEx and kept
 * in a ListEx of parallel name and wrapper lists. The scroll position is the pair _topIndex/_top:
 * mouse moves past a threshold drag the list, and release starts a blocking inertia and
 * edge-correction loop. Showing an item's children pushes the current level onto _itemStack and
 * slides the new level in; showing the parent pops it and slides back. Items call back through
 * RequestAction with action strings, and BeginUpdate/EndUpdate hold layout and painting while
 * calls are nested.
 */
namespace BribeRia.SenseSDK {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Microsoft.Drawing;
    using BribeRia.SenseSDK.DrawingCE;
    
    /// <summary>
    /// The drawn bottom _bottom and each item's ClientRectangle are refreshed only by
    /// _renderGraphics, so hit tests and spring-back read values from the last render.
    /// </summary>
    public class SenseListControl : Control {

        private bool _disposed;
        /// <summary>
        /// Starts at -1 for not yet asked; _isDesignerHosted then caches 1 or 0.
        /// </summary>
        private int _designerHosted;
        /// <summary>
        /// Signed pixel speed: the last drag delta, later decayed by _springBack. A positive value
        /// moves the content down.
        /// </summary>
        private int _accelerator;
        /// <summary>
        /// Vertical distance a press must travel before dragging starts.
        /// </summary>
        private int _minimumMovement;
        private bool _performScroll;
        private bool _isSpringingBack;
        /// <summary>
        /// Per-step decay for _accelerator; 0.9 keeps 90% of the speed each step.
        /// </summary>
        private float _velocity;
        /// <summary>
        /// Extra multiplier used while the list is pulled past an edge, so an overshooting fling
        /// slows faster.
        /// </summary>
        private float _springback;
        private bool _isSecondaryScrollType;
        private bool _isMenuScrollType;
        /// <summary>
        /// Sum of the heights of visible items, set by _getViewportHeight.
        /// </summary>
        private int _listHeight;
        /// <summary>
        /// Smaller of the control height and _listHeight; _springBack compares _bottom with it.
        /// </summary>
        private int _viewportHeight;
        /// <summary>
        /// BeginUpdate nesting depth; layout and painting are held while it is above 0.
        /// </summary>
        private int _updateCounter;
        /// <summary>
        /// Last mouse position; Y advances with every drag move.
        /// </summary>
        private Point _mouseDownPosition;
        /// <summary>
        /// Y of item _topIndex relative to the control: normally 0 or negative, and positive when
        /// the list is pulled down past its first item.
        /// </summary>
        private int _top;
        /// <summary>
        /// Y just below the last item drawn by _renderGraphics.
        /// </summary>
        private int _bottom;
        /// <summary>
        /// Counter for generated item names.
        /// </summary>
        private int _nameCounter;
        private Graphics _listGraphics;
        private Bitmap _listBitmap;
        /// <summary>
        /// True while a slide runs, so OnPaint shows the frame without re-rendering.
        /// </summary>
        private bool _slideAnimation;
        /// <summary>
        /// Copy of the newly rendered screen during a slide.
        /// </summary>
        private Bitmap _slideBitmap;
        /// <summary>
        /// Snapshot of the screen being left, taken before a level change and used by the slide
        /// animations.
        /// </summary>
        private Bitmap _listBitmapSave;
        private bool _showScrollIndicator;
        /// <summary>
        /// Index of the first item drawn.
        /// </summary>
        private int _topIndex;
        private SenseListItemEx _focusedItem;
        private ListEx _items;
        /// <summary>
        /// One entry per level entered through ShowChildren; the last entry is the most recent.
        /// </summary>
        private List<SenseListItemStack> _itemStack;
        /// <summary>
        /// _top before the last negative ScrollList call; a positive ScrollList is applied only if
        /// it returns _top to this value.
        /// </summary>
        private int _oldTop;
        /// <summary>
        /// Set when an item handled the press, or by ScrollList; blocks drag scrolling.
        /// </summary>
        private bool _cancelScroll;
        /// <summary>
        /// Y of the press while waiting for the drag threshold; -1 when no drag can start.
        /// </summary>
        private int _mouseStartY;

        public event ItemFocusedHandler OnItemFocused;

        public event BeforeShowItemChildrenHandler OnBeforeShowItemChildren;

        public event ShowItemChildrenHandler OnShowItemChildren;

        public event HideItemChildrenHandler OnHideItemChildren;

        /// <summary>
        /// When the control has no size yet, _createGraphicObjects makes no bitmaps, and OnResize
        /// creates them once a size is set.
        /// </summary>
        public SenseListControl() {
            _designerHosted = -1;
            _minimumMovement = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
            _velocity = 0.9f;
            _springback = 0.35f;
            _mouseDownPosition = new Point(0, 0);
            _showScrollIndicator = true;
            _items = new ListEx();
            _itemStack = new List<SenseListItemStack>();
            _oldTop = -1;
            _mouseStartY = -1;
            _createGraphicObjects();
        }

        protected override void Dispose(bool disposing) {
            if (!_disposed) {
                if (disposing) {
                    _destroyGraphicObjects();
                    if (_items != null) {
                        if (_items.Count != 0) {
                            // The counter is raised before Clear so Clear disposes the items
                            // without recomputing layout or invalidating the control being torn
                            // down.
                            _updateCounter = 1000;
                            this.Clear();
                        }
                        _items = null;
                    }
                    if (_itemStack.Count != 0) {
                        _itemStack.Clear();
                    }
                    _itemStack = null;
                }
            }
            _disposed = true;
            base.Dispose(disposing);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks SenseAPIs only once and caches the answer in _designerHosted.
        /// </summary>
        private bool _isDesignerHosted() {
            if (_designerHosted.Equals(-1)) {
                _designerHosted = SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
            }
            return _designerHosted.Equals(1);
        }

        /// <summary>
        /// Old bitmaps are released first because their size follows the control size. With a zero
        /// width or height all of them stay null, and rendering and painting are skipped.
        /// </summary>
        private void _createGraphicObjects() {
            this._destroyGraphicObjects();
            if ((base.Width > 0) && (base.Height > 0)) {
                _listBitmap = new Bitmap(base.Width, base.Height);
                _slideBitmap = new Bitmap(base.Width, base.Height);
                _listBitmapSave = new Bitmap(base.Width, base.Height);
                _listGraphics = Graphics.FromImage(_listBitmap);
            }
        }

        private void _destroyGraphicObjects() {
            if (_listGraphics != null) {
                _listGraphics.Dispose();
                _listGraphics = null;
            }
            if (_listBitmap != null) {
                _listBitmap.Dispose();
                _listBitmap = null;
            }
            if (_slideBitmap != null) {
                _slideBitmap.Dispose();
                _slideBitmap = null;
            }
            if (_listBitmapSave != null) {
                _listBitmapSave.Dispose();
                _listBitmapSave = null;
            }
        }

        /// <summary>
        /// Renumbers every item's Index, sets its Width and records ActualClientRectangleTop, its
        /// top within the whole list. A hidden item gets the same top as the next item and adds no
        /// height. Example: heights 40 visible, 40 hidden, 40 visible give tops 0, 40, 40 and
        /// _listHeight 80; with a 300-pixel control the result is 80. With isResize each item also
        /// gets OnResize for the new width.
        /// </summary>
        private int _getViewportHeight(bool isResize) {
            _listHeight = 0;
            if (_items.Count.Equals(0)) {
                return _listHeight;
            }
            for (int i = 0; i < _items.Count; i++) {
                _items[i].Item.Index = i;
                _items[i].Item.Width = base.Width;
                _items[i].ActualClientRectangleTop = _listHeight;
                if (_items[i].Item.Visible) {
                    _listHeight += _items[i].Height;
                }
                if (isResize) {
                    _items[i].Item.OnResize();
                }
            }
            return Math.Min(base.Equals(null) ? 0 : base.Height, _listHeight);
        }

        /// <summary>
        /// Hit test against the rectangles set by the last render. The search starts at _topIndex
        /// because earlier items are not drawn, and the result is -1 when nothing matches.
        /// </summary>
        private int _findItemIndex(int x, int y) {
            int index = -1;
            if (!_items.Count.Equals(0)) {
                for (int i = _topIndex; i < _items.Count; i++) {
                    if (_items[i].Item.Visible) {
                        if (_items[i].ClientRectangle.Contains(x, y)) {
                            index = i;
                            break;
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Uses the item's Index for a direct lookup, then checks by reference that the same item
        /// sits in that slot. An item from another level, or one with a stale Index, gives null.
        /// </summary>
        private SenseListItemEx _findItemEx(ISenseListItem item) {
            if (item == null) {
                return null;
            }
            int i = item.Index;
            if (i.Equals(-1)) {
                return null;
            }
            if (_items.Count.Equals(0)) {
                return null;
            }
            if (item.Index > (_items.Count - 1)) {
                return null;
            }
            if ((object)_items[item.Index].Item == (object)item) {
                return _items[item.Index];
            }
            return null;
        }

        /// <summary>
        /// Name lookup through ListEx, which returns null for unknown names.
        /// </summary>
        private SenseListItemEx _findItemEx(string name) {
            if (name.Equals("")) {
                return null;
            }
            if (_items.Count.Equals(0)) {
                return null;
            }
            return _items[name];
        }

        /// <summary>
        /// Repeats the hit test, stores the focus, raises OnItemFocused with the item and repaints.
        /// </summary>
        private void _itemFocused(int x, int y) {
            int i = this._findItemIndex(x, y);
            if (i != -1) {
                _focusedItem = _items[i];
                if (_focusedItem != null) {
                    ItemFocusedHandler handler = OnItemFocused;
                    if (handler != null) {
                        handler(_focusedItem.Item);
                    }
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Builds the ListEx for one child level and wires each child the same way AddItem does, so
        /// its RequestAction calls reach this control.
        /// </summary>
        private ListEx _convertChildItems(List<ISenseListItem> list) {
            ListEx converted = new ListEx();
            foreach (ISenseListItem item in list) {
                item.RequestAction += new RequestActionHandler(this.OnItemRequestAction);
                item.RequestParent += new RequestParentHandler(this.OnItemRequestParent);
                SenseListItemEx itemEx = new SenseListItemEx(item);
                if (item is SensePanelRadioItem) {
                    itemEx.GroupName = (item as SensePanelRadioItem).GroupName;
                }
                converted.Add(item.Name, itemEx);
                item.OnHandleCreated();
            }
            return converted;
        }

        /// <summary>
        /// Order matters here. The current screen is copied into _listBitmapSave before _items
        /// changes, so _animateLeft can slide the old picture out. FocusedItem must be set, since
        /// its Children become the new list. Scroll state then restarts at the top with no focus.
        /// </summary>
        private void _addStackItem() {
            using (Graphics g = Graphics.FromImage(_listBitmapSave)) {
                g.DrawImage(_listBitmap, 0, 0);
            }
            SenseListItemStack stack = new SenseListItemStack {
                Bottom = _bottom,
                Top = _top,
                TopIndex = _topIndex,
                Items = _items,
                FocusedIndex = _items.IndexOf(_focusedItem)
            };
            _itemStack.Add(stack);
            _items = _convertChildItems(FocusedItem.Children);
            _topIndex = 0;
            _top = 0;
            _bottom = 0;
            _viewportHeight = _getViewportHeight(false);
            _focusedItem = null;
        }

        /// <summary>
        /// Reverses _addStackItem: it snapshots the child screen, then restores the saved list,
        /// scroll position and focus. Through the restored parent item's Children it calls
        /// OnHandleDisposed on each child that was on screen and unwires it.
        /// </summary>
        private void _removeStackItem() {
            if (_itemStack.Count > 0) {
                using (Graphics g = Graphics.FromImage(_listBitmapSave)) {
                    g.DrawImage(_listBitmap, 0, 0);
                }
                SenseListItemStack stack = _itemStack[_itemStack.Count - 1];
                _items = stack.Items;
                _topIndex = stack.TopIndex;
                _top = stack.Top;
                _bottom = stack.Bottom;
                _viewportHeight = _getViewportHeight(false);
                _focusedItem = stack.Items[stack.FocusedIndex];
                foreach (ISenseListItem item in FocusedItem.Children) {
                    item.OnHandleDisposed();
                    item.RequestAction -= new RequestActionHandler(this.OnItemRequestAction);
                    item.RequestParent -= new RequestParentHandler(this.OnItemRequestParent);
                }
                _itemStack.Remove(stack);
            }
        }

        /// <summary>
        /// Moves the list by i pixels and keeps _topIndex on the first item that reaches into the
        /// viewport. For example, with 40-pixel items, _topIndex 3, _top -10 and i = 30, _top
        /// becomes 20. That is above 0, so item 2 becomes the top and _top becomes -20. A hidden
        /// item adds no height, as in rendering.
        /// </summary>
        private void _scroll(int i) {
            _top += i;
            if (i >= 0) {
                while ((_topIndex > 0) && (_top > 0)) {
                    _top -= _items[_topIndex - 1].Visible ? _items[_topIndex - 1].Height : 0;
                    _topIndex--;
                }
            } else {
                // Downward drag: this skips items whose bottom is above the control. Example:
                // 40-pixel items, _topIndex 0, _top 0, i = -50 gives _top -50; -50 + 40 < 0, so
                // _top becomes -10 and _topIndex becomes 1. The loop never moves past the last
                // item.
                while ((_topIndex < (_items.Count - 1)) && ((_top + (_items[_topIndex].Visible ? _items[_topIndex].Height : 0)) < 0)) {
                    _top += _items[_topIndex].Visible ? _items[_topIndex].Height : 0;
                    _topIndex++;
                }
            }
            base.Invalidate();
        }

        /// <summary>
        /// Runs the fling and then the edge correction in one blocking loop. DoEvents repaints
        /// after each step and lets OnMouseDown end the first loop by clearing _isSpringingBack.
        /// </summary>
        private void _springBack() {
            double factor;
            _isSpringingBack = true;
            while (_isSpringingBack) {
                factor = ((_top > 0) || (_bottom < _viewportHeight)) ? _springback : 1f;
                // The product is truncated to int each step. Example with the defaults inside the
                // list: 20 becomes 18, 16, 14, 12, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0. Past an edge
                // the multiplier is 0.9 × 0.35, so 20 becomes 6, then 1, then 0.
                _accelerator = (int)(_accelerator * (_velocity * factor));
                _scroll(_accelerator);
                _isSpringingBack = Math.Abs(_accelerator) > 0;
                System.Windows.Forms.Application.DoEvents();
            }
            // Any gap left above the first item or below the last one is then closed, first with
            // halving steps and then with single pixels.
            bool top = _top > 0;
            bool bottom = _bottom < _viewportHeight;
            if (top) {
                // Example: _top 20 scrolls by -10, -5, -2 and -1, which leaves 2; the next loop
                // removes those one pixel at a time.
                for (int j = _top / 2; (j != 0) && (_top > 0); j /= 2) {
                    _scroll(-j);
                    System.Windows.Forms.Application.DoEvents();
                }
                for (int k = _top; k > 0; k--) {
                    _scroll(-1);
                    System.Windows.Forms.Application.DoEvents();
                }
            } else if (bottom) {
                // _bottom changes only when _renderGraphics runs. The single-pixel loop takes its
                // count from _bottom at its start: with _viewportHeight 300 and _bottom 297 it
                // scrolls down three times.
                for (int l = (_viewportHeight - _bottom) / 2; (l != 0) && (_bottom < _viewportHeight); l /= 2) {
                    _scroll(l);
                    System.Windows.Forms.Application.DoEvents();
                }
                for (int m = _bottom; m <= (_viewportHeight - 1); m++) {
                    _scroll(1);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Slides the new level in from the right while the old snapshot leaves to the left. The
        /// new list is rendered once into _listBitmap and copied to _slideBitmap, because each
        /// frame then paints over _listBitmap.
        /// </summary>
        private void _animateLeft() {
            _slideAnimation = true;
            _renderGraphics();
            using (Graphics g = Graphics.FromImage(_slideBitmap)) {
                g.DrawImage(_listBitmap, 0, 0);
            }
            int offset = _listBitmap.Width;
            int step = 1;
            // offset is the x of the new screen. The step grows by 1 per frame while more than
            // half the width remains, then shrinks back toward 1. Example at width 240: offsets
            // 239, 237, 234, 230 and so on, then smaller steps near the end, with the last frame
            // clamped to 0.
            while (offset > 0) {
                offset -= step;
                if (offset > (_listBitmap.Width / 2)) {
                    step++;
                } else if (step > 1) {
                    step--;
                }
                if (offset < 0) {
                    offset = 0;
                }
                _listGraphics.DrawImage(_listBitmapSave, offset - _listBitmap.Width, 0);
                _listGraphics.DrawImage(_slideBitmap, offset, 0);
                base.Invalidate();
                System.Windows.Forms.Application.DoEvents();
            }
            _slideAnimation = false;
            base.Invalidate();
        }

        /// <summary>
        /// Mirrors _animateLeft for going back. The restored parent screen enters from the left and
        /// the saved child snapshot leaves to the right, while offset rises from 0 to the width
        /// with the same speed-up and slow-down.
        /// </summary>
        private void _animateRight() {
            _slideAnimation = true;
            _renderGraphics();
            using (Graphics g = Graphics.FromImage(_slideBitmap)) {
                g.DrawImage(_listBitmap, 0, 0);
            }
            int offset = 0;
            int step = 1;
            while (offset < _listBitmap.Width) {
                offset += step;
                if (offset < (_listBitmap.Width / 2)) {
                    step++;
                } else if (step > 1) {
                    step--;
                }
                if (offset > _listBitmap.Width) {
                    offset = _listBitmap.Width;
                }
                _listGraphics.DrawImage(_slideBitmap, offset - _listBitmap.Width, 0);
                _listGraphics.DrawImage(_listBitmapSave, offset, 0);
                base.Invalidate();
                System.Windows.Forms.Application.DoEvents();
            }
            _slideAnimation = false;
            base.Invalidate();
        }

        /// <summary>
        /// Draws into _listBitmap only. Starting at item _topIndex at y = _top, each visible item
        /// gets its ClientRectangle and draws itself, until y reaches the control height or the
        /// items run out. _bottom ends just below the last item drawn. The secondary scroll type
        /// uses a white background.
        /// </summary>
        private void _renderGraphics() {
            if (_listBitmap != null) {
                _listGraphics.Clear(_isSecondaryScrollType ? Color.White : SenseColors.List_Background);
                if (_items.Count != 0) {
                    _bottom = _top;
                    int i = _topIndex;
                    do {
                        if (_items[i].Visible) {
                            _items[i].ClientRectangle = new Rectangle(0, _bottom, base.Width, _items[i].Height);
                            _items[i].Item.OnRender(_listGraphics);
                            _bottom += _items[i].Height;
                        }
                        i++;
                    } while ((_bottom < base.Height) && (i < _items.Count));
                    // The indicator is drawn only when the list is taller than the control; offset
                    // is how many list pixels lie above the view. Example: height 300, _listHeight
                    // 600, top item at 200 in the list, _top -20 give offset 220, ratio 0.5, and
                    // an indicator 150 high at y 110.
                    if (_showScrollIndicator && (_listHeight > base.Height)) {
                        int offset = _items[_topIndex].ActualClientRectangleTop - _top;
                        float ratio = ((float)base.Height) / ((float)_listHeight);
                        int indicatorHeight = (int)Math.Round(ratio * base.Height, 0);
                        int indicatorTop = (int)Math.Round(ratio * offset, 0);
                        SenseAPIs.SenseImage.Control.Draw.ScrollIndicator(_listGraphics, new Rectangle((base.Width - (Resolution.ScreenIsVGA ? (int)SenseControls.Scroll_Indicator_Width_VGA : (int)SenseControls.Scroll_Indicator_Width_QVGA)), indicatorTop, (Resolution.ScreenIsVGA ? (int)SenseControls.Scroll_Indicator_Width_VGA : (int)SenseControls.Scroll_Indicator_Width_QVGA) - 1, indicatorHeight));
                    }
                }
            }
        }

        public int Count {
            get {
                return _items.Count;
            }
        }

        /// <summary>
        /// An out-of-range index gives null, since ListEx returns null instead of throwing.
        /// </summary>
        public ISenseListItem this[int index] {
            get {
                SenseListItemEx itemEx = _items[index];
                if (itemEx == null) {
                    return null;
                }
                return itemEx.Item;
            }
        }

        /// <summary>
        /// An unknown name gives null.
        /// </summary>
        public ISenseListItem this[string name] {
            get {
                SenseListItemEx itemEx = _items[name];
                if (itemEx == null) {
                    return null;
                }
                return itemEx.Item;
            }
        }

        public ISenseListItem FocusedItem {
            get {
                if (_focusedItem == null) {
                    return null;
                }
                return _focusedItem.Item;
            }
            // Looks the item up by name. A found item becomes the top item with no pixel offset,
            // and any fling speed is dropped; this relies on its Index being current, which
            // _getViewportHeight maintains. An unknown item changes nothing, and null only clears
            // the focus.
            set {
                if (value != null) {
                    SenseListItemEx itemEx = _items[value.Name];
                    if (itemEx != null) {
                        _focusedItem = itemEx;
                        _topIndex = itemEx.Item.Index;
                        _top = 0;
                        _accelerator = 0;
                        base.Invalidate();
                    }
                } else {
                    _focusedItem = null;
                }
            }
        }

        public int MinimumMovement {
            get {
                return _minimumMovement;
            }
            set {
                _minimumMovement = value;
            }
        }

        /// <summary>
        /// The item whose children are on screen, read from the most recent stack entry; null at
        /// the root level.
        /// </summary>
        public ISenseListItem ParentFocusedItem {
            get {
                if (_itemStack.Count > 0) {
                    int i = _itemStack.Count - 1;
                    return _itemStack[i].Items[_itemStack[i].FocusedIndex].Item;
                }
                return null;
            }
        }

        public bool ShowScrollIndicator {
            get {
                return _showScrollIndicator;
            }
            set {
                _showScrollIndicator = value;
            }
        }

        public bool IsSecondaryScrollType {
            get {
                return _isSecondaryScrollType;
            }
            set {
                _isSecondaryScrollType = value;
            }
        }

        public bool IsMenuScrollType {
            get {
                return _isMenuScrollType;
            }
            set {
                _isMenuScrollType = value;
            }
        }

        public float Springback {
            get {
                return _springback;
            }
            set {
                // Values above 1 are clamped to 1; smaller values, including negative ones, are
                // kept as given.
                _springback = value > 1f ? 1f : value;
            }
        }

        /// <summary>
        /// Reads and writes SenseMouse.ThreadSleep rather than anything held by this control.
        /// </summary>
        public int ThreadSleep {
            get {
                return SenseMouse.ThreadSleep;
            }
            set {
                SenseMouse.ThreadSleep = value;
            }
        }

        public int TopIndex {
            get {
                return _topIndex;
            }
            set {
                // There is no range check. The pixel offset and fling speed reset, and the next
                // paint renders from this item.
                _topIndex = value;
                _accelerator = 0;
                _top = 0;
                base.Invalidate();
            }
        }

        public float Velocity {
            get {
                return _velocity;
            }
            set {
                _velocity = value > 1f ? 1f : value;
            }
        }

        /// <summary>
        /// Returns a copy, so the caller owns it and later renders do not change it.
        /// </summary>
        public Bitmap ListImage {
            get {
                return (Bitmap)_listBitmap.Clone();
            }
        }

        /// <summary>
        /// An empty name gets a generated one from _nameCounter formatted with "0#": 0 gives
        /// SenseListItem00 and 12 gives SenseListItem12. A duplicate name shows a message, and the
        /// item is neither added nor wired. Inside BeginUpdate the layout is left for EndUpdate.
        /// </summary>
        public void AddItem(ISenseListItem Item) {
            if (Item.Name.Equals("")) {
                Item.Name = string.Format("SenseListItem{0}", (_nameCounter++).ToString("0#"));
            }
            if (_items.Contains(Item.Name)) {
                System.Windows.Forms.MessageBox.Show("All list items must have a unique name!");
                return;
            }
            Item.RequestAction += new RequestActionHandler(OnItemRequestAction);
            Item.RequestParent += new RequestParentHandler(OnItemRequestParent);
            SenseListItemEx itemEx = new SenseListItemEx(Item);
            if (Item is SensePanelRadioItem) {
                itemEx.GroupName = (Item as SensePanelRadioItem).GroupName;
            }
            this._items.Add(Item.Name, itemEx);
            Item.OnHandleCreated();
            if (this._updateCounter <= 0) {
                _viewportHeight = _getViewportHeight(false);
                base.Invalidate();
            }
        }

        /// <summary>
        /// Same steps as AddItem but at position Index; later items get their new Index only when
        /// _getViewportHeight runs.
        /// </summary>
        internal void InsertItem(int Index, ISenseListItem Item) {
            if (Item.Name.Equals("")) {
                Item.Name = string.Format("SenseListItem{0}", (_nameCounter++).ToString("0#"));
            }
            if (_items.Contains(Item.Name)) {
                System.Windows.Forms.MessageBox.Show("All list items must have a unique name!");
                return;
            }
            Item.RequestAction += new RequestActionHandler(OnItemRequestAction);
            Item.RequestParent += new RequestParentHandler(OnItemRequestParent);
            SenseListItemEx itemEx = new SenseListItemEx(Item);
            if (Item is SensePanelRadioItem) {
                itemEx.GroupName = (Item as SensePanelRadioItem).GroupName;
            }
            _items.Insert(Index, Item.Name, itemEx);
            Item.OnHandleCreated();
            if (_updateCounter <= 0) {
                _viewportHeight = _getViewportHeight(false);
                base.Invalidate();
            }
        }

        /// <summary>
        /// Uses the item's stored Index, so the item must be in the current list with an up-to-date
        /// Index.
        /// </summary>
        public void RemoveItem(ISenseListItem Item) {
            try {
                RemoveItem(Item.Index);
            } catch (Exception e) {
                System.Windows.Forms.MessageBox.Show(string.Format("Error removing SenseList element! [{0}]", e.Message));
            }
        }

        /// <summary>
        /// Teardown order: focus is dropped, the item is told its handle is gone and is unwired,
        /// its Children are cleared, and it is disposed before its slot is removed. An invalid
        /// Index makes ListEx return null, and the exception that follows is shown as a message.
        /// </summary>
        public void RemoveItem(int Index) {
            try {
                if (_items[Index].Equals(_focusedItem)) {
                    _focusedItem = null;
                }
                _items[Index].Item.OnHandleDisposed();
                _items[Index].Item.RequestAction -= new RequestActionHandler(this.OnItemRequestAction);
                _items[Index].Item.RequestParent -= new RequestParentHandler(this.OnItemRequestParent);
                if (_items[Index].Children != null) {
                    _items[Index].Children.Clear();
                    _items[Index].Children = null;
                }
                _items[Index].Item.Dispose();
                _items[Index].Item = null;
                _items.RemoveAt(Index);
                // Removing the last item while it was the top one leaves the new last item on top.
                if (_topIndex >= _items.Count) {
                    _topIndex = Math.Max(_items.Count - 1, 0);
                    _top = 0;
                }
                if (_updateCounter <= 0) {
                    _viewportHeight = _getViewportHeight(false);
                    base.Invalidate();
                }
            } catch (Exception e) {
                System.Windows.Forms.MessageBox.Show(string.Format("Error removing SenseList element! [{0}]", e.Message));
            }
        }

        /// <summary>
        /// An unknown name gives IndexOf -1, which ends in the same message.
        /// </summary>
        public void RemoveItem(string Name) {
            try {
                RemoveItem(_items.IndexOf(Name));
            } catch (Exception e) {
                System.Windows.Forms.MessageBox.Show(string.Format("Error removing SenseList element! [{0}]", e.Message));
            }
        }

        /// <summary>
        /// Disposes and unwires every item in the current list and resets _topIndex. _top and the
        /// stacked levels are left as they are.
        /// </summary>
        public void Clear() {
            _topIndex = 0;
            _focusedItem = null;
            if ((_items != null) && (_items.Values.Count != 0)) {
                foreach (SenseListItemEx j in _items.Values) {
                    j.Item.OnHandleDisposed();
                    j.Item.RequestAction -= new RequestActionHandler(this.OnItemRequestAction);
                    j.Item.RequestParent -= new RequestParentHandler(this.OnItemRequestParent);
                    j.Item.Dispose();
                    j.Item = null;
                }
                _items.Clear();
            }
            if (_updateCounter <= 0) {
                _viewportHeight = _getViewportHeight(false);
                base.Invalidate();
            }
        }

        public bool ItemExists(string Name) {
            return _items.Contains(Name);
        }

        /// <summary>
        /// Calls nest: every BeginUpdate needs one EndUpdate before AddItem, InsertItem, RemoveItem
        /// and Clear recompute layout and before OnPaint draws again.
        /// </summary>
        public void BeginUpdate() {
            _updateCounter++;
        }

        /// <summary>
        /// Recomputes layout on every call, even one that leaves the counter above 0.
        /// </summary>
        public void EndUpdate() {
            _updateCounter--;
            _viewportHeight = _getViewportHeight(false);
            base.Invalidate();
        }

        /// <summary>
        /// Focuses the item and, when the list is taller than the control, chooses the top so the
        /// item sits at the top. If too few items follow it to fill the view, the last items fill
        /// the view instead. The heights summed here include hidden items.
        /// </summary>
        public void ScrollIntoView(ISenseListItem Item) {
            _focusedItem = _findItemEx(Item);
            if (_listHeight > base.Height) {
                int height = 0;
                bool move = false;
                int i = _items.IndexOf(_focusedItem);
                // Example: five 100-pixel items, control height 250, item 4. Sums from item 4 give
                // 100, from 3 give 200, and from 2 give 300 ≥ 250, so _topIndex is 2 and _top is
                // -50, which puts the list end at the control bottom. For item 1 the first sum is
                // 400, so _topIndex is 1 and _top is 0.
                while (i > 0) {
                    for (int j = i; j < _items.Count; j++) {
                        height += _items[j].Height;
                    }
                    if (height >= base.Height) {
                        break;
                    }
                    i--;
                    move = true;
                    height = 0;
                }
                _topIndex = i;
                _top = i.Equals(0) ? 0 : move ? -(height - base.Height) : 0;
                _accelerator = 0;
                base.Invalidate();
            }
        }

        /// <summary>
        /// Programmatic shift that changes _top directly without moving _topIndex, and ends any
        /// drag. A negative shift records the old _top; a positive one is applied only when it
        /// returns _top to that recorded value. Example: _top 0, ScrollList(-30) gives -30;
        /// ScrollList(30) gives 0 again; a further ScrollList(20) does nothing.
        /// </summary>
        public void ScrollList(int Pixels) {
            _cancelScroll = true;
            _performScroll = false;
            if (Pixels.Equals(0)) {
                return;
            }
            if (Pixels < 0) {
                _oldTop = _top;
            }
            if ((Pixels < 0) || (_top + Pixels).Equals(_oldTop)) {
                _top += Pixels;
                _accelerator = 0;
                _renderGraphics();
                base.Invalidate();
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// The item is captured before _addStackItem clears the focus, so OnShowItemChildren still
        /// receives the parent. OnBeforeShowItemChildren handlers can set Cancel to stay on the
        /// current level. Clearing _isSpringingBack ends any running spring-back loop, so it does
        /// not keep scrolling the old list.
        /// </summary>
        public void ShowChildren() {
            if ((_focusedItem != null) && (_focusedItem.Item.Children != null)) {
                bool cancel = false;
                ISenseListItem item = _focusedItem.Item;
                BeforeShowItemChildrenHandler handler = OnBeforeShowItemChildren;
                if (handler != null) {
                    handler(item, ref cancel);
                }
                if (!cancel) {
                    _isSpringingBack = false;
                    _accelerator = 0;
                    _addStackItem();
                    _animateLeft();
                    ShowItemChildrenHandler showHandler = OnShowItemChildren;
                    if (showHandler != null) {
                        showHandler(item);
                    }
                }
            }
        }

        /// <summary>
        /// The focused item is told it lost focus, with -1, -1 as the position, even at the root
        /// level. After the pop, _focusedItem is the restored parent item, and OnHideItemChildren
        /// receives it.
        /// </summary>
        public void ShowParent() {
            if (_focusedItem != null) {
                _focusedItem.Item.OnLostFocus(-1, -1);
            }
            if (_itemStack.Count != 0) {
                _isSpringingBack = false;
                _accelerator = 0;
                _removeStackItem();
                _animateRight();
                HideItemChildrenHandler handler = this.OnHideItemChildren;
                if (handler != null) {
                    handler(_focusedItem.Item);
                }
            }
        }

        private void OnItemRequestParent(object sender) {
        }

        /// <summary>
        /// Items drive the control through action strings; a sender not found in the current list
        /// is ignored.
        /// </summary>
        private void OnItemRequestAction(object sender, RequestActionEventArgs e) {
            SenseListItemEx item = _findItemEx(sender as ISenseListItem);
            if (item != null) {
                switch (e.Action) {
                    // Moves focus without raising OnItemFocused or repainting.
                    case "FOCUS":
                        if ((_focusedItem != null) && !item.Equals(_focusedItem)) {
                            _focusedItem.Item.OnLostFocus(0, 0);
                        }
                        _focusedItem = item;
                        return;

                    case "INVALIDATE":
                        base.Invalidate(item.ClientRectangle);
                        return;

                    // A visibility change alters the heights, so layout is recomputed and
                    // _springBack closes any gap left at an edge.
                    case "INVALIDATE_VISIBILITY":
                        _viewportHeight = _getViewportHeight(false);
                        base.Invalidate();
                        _springBack();
                        return;

                    // DoEvents lets the repaint happen before the item carries on.
                    case "INVALIDATE_WAIT":
                        base.Invalidate(item.ClientRectangle);
                        System.Windows.Forms.Application.DoEvents();
                        return;

                    // Radio behaviour: the first other radio item in the same group that is not
                    // Off is switched Off. Items still at the default NOT_SET group take no part.
                    case "INVALIDATE_STATUS_CHANGED":
                        if ((item.GroupName != null) && !(item.GroupName).Equals("NOT_SET")) {
                            foreach (SenseListItemEx itemEx2 in this._items.Values) {
                                if (!itemEx2.Equals(item) && (itemEx2.Item is SensePanelRadioItem) && ((itemEx2.GroupName != null) && !(itemEx2.GroupName).Equals("NOT_SET")) && ((itemEx2.GroupName).Equals(item.GroupName) && (((itemEx2.Item as SensePanelRadioItem).Status != ItemStatus.Off)))) {
                                    (itemEx2.Item as SensePanelRadioItem).Status = ItemStatus.Off;
                                    base.Invalidate(itemEx2.ClientRectangle);
                                    break;
                                }
                            }
                        }
                        base.Invalidate(item.ClientRectangle);
                        return;

                    case "MORE":
                        ShowChildren();
                        return;

                    // Keeps the ListEx key equal to the item's new name, so name lookups still
                    // find it.
                    case "NAME_CHANGE":
                        _items.ChangeKey(item);
                        break;
                }
            }
        }

        /// <summary>
        /// A press stops dragging and ends a running _springBack loop. The item under the finger
        /// gets OnMouseDown, and if it reports handled the press cannot scroll. A newly touched
        /// item gets OnGotFocus and becomes the focus, which raises OnItemFocused.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            _performScroll = false;
            _isSpringingBack = false;
            if (e.Button.Equals(MouseButtons.Left)) {
                SenseListItemEx itemEx;
                int index = _findItemIndex(e.X, e.Y);
                if (index != -1) {
                    itemEx = _items[index];
                    if (_focusedItem != null && !itemEx.Equals(_focusedItem)) {
                        _focusedItem.Item.OnLostFocus(e.X, e.Y);
                    }
                    if (itemEx != null) {
                        bool handled = false;
                        itemEx.Item.OnMouseDown(e.X, e.Y, ref handled);
                        _cancelScroll = handled;
                        if (!itemEx.Equals(_focusedItem)) {
                            itemEx.Item.OnGotFocus(e.X, e.Y);
                            _itemFocused(e.X, e.Y);
                        }
                    }
                }
                // _mouseStartY arms the drag threshold that OnMouseMove checks.
                if (_cancelScroll) {
                    _mouseStartY = -1;
                } else {
                    _mouseStartY = e.Y;
                }
                _mouseDownPosition.Y = e.Y;
                _mouseDownPosition.X = e.X;
                _accelerator = 0;
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Once dragging, each move scrolls by the change since the last move and stores that
        /// change in _accelerator as the fling speed. Before that, a move farther than
        /// _minimumMovement from the press starts the drag. Example: threshold 10, press at y 100,
        /// move to 111 starts dragging, and the next move to 115 scrolls by 15 from the stored 100.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (e.Button.Equals(MouseButtons.Left) && _performScroll && !_cancelScroll) {
                this._accelerator = e.Y - this._mouseDownPosition.Y;
                this._mouseDownPosition.Y = e.Y;
                this._scroll(_accelerator);
                if (_focusedItem != null) {
                    _focusedItem.Item.OnMouseMove(e.X, e.Y);
                }
            } else {
                if ((_mouseStartY != -1) && (Math.Abs(this._mouseStartY - e.Y) > this._minimumMovement)) {
                    _mouseStartY = -1;
                    _performScroll = !_cancelScroll;
                }
                if (_focusedItem != null) {
                    _focusedItem.Item.OnMouseMove(e.X, e.Y);
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// A horizontal swipe longer than a third of the width changes level. Leftward opens the
        /// focused item's children if it is enabled and has some; rightward returns to the parent
        /// when a level is stacked. Example: width 240, press at x 200, release at x 100 gives 100
        /// &gt; 80, a left swipe. Any other release that ends a drag flings through _springBack,
        /// using the speed of the last move.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (e.Button.Equals(MouseButtons.Left)) {
                bool handled = false;
                bool tookOver = false;
                if (_mouseDownPosition.X - e.X > base.Width / 3) {
                    if (_focusedItem != null) {
                        _focusedItem.Item.OnMouseUp(e.X, e.Y);
                        if (_focusedItem.Item.Enabled && (_focusedItem.Item.Children != null)) {
                            tookOver = true;
                            ShowChildren();
                        }
                    }
                    handled = true;
                    if (!tookOver && (_accelerator != 0)) {
                        _springBack();
                    }
                } else if ((((e.X - _mouseDownPosition.X) > (base.Width / 3)) && (_itemStack.Count > 0))) {
                    if (_focusedItem != null) {
                        _focusedItem.Item.OnMouseUp(e.X, e.Y);
                    }
                    if (_itemStack.Count != 0) {
                        tookOver = true;
                        ShowParent();
                    }
                    if (!tookOver && (_accelerator != 0)) {
                        _springBack();
                    }
                    handled = true;
                } else if (!handled) {
                    if (_performScroll && !_cancelScroll) {
                        if (_focusedItem != null) {
                            _focusedItem.Item.OnMouseUp(e.X, e.Y);
                        }
                        if (_accelerator != 0) {
                            _springBack();
                        }
                    } else if (_focusedItem != null) {
                        _focusedItem.Item.OnMouseUp(e.X, e.Y);
                    }
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// In the designer only the background is drawn. Nothing is drawn while updates are pending
        /// or before the bitmaps exist. During a slide the bitmap already holds the frame, so it is
        /// not re-rendered.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            if (this._isDesignerHosted()) {
                e.Graphics.Clear(SenseColors.List_Background);
            } else {
                if ((this._updateCounter <= 0) && (this._listBitmap != null)) {
                    if (!_slideAnimation) {
                        this._renderGraphics();
                    }
                    // The menu type paints magenta into both top corners of the bitmap. It then
                    // draws the bitmap with magenta passed as the transparent colour, which cuts
                    // those corner pixels out.
                    if (this._isMenuScrollType) {
                        using (Pen p = new Pen(Color.Magenta)) {
                            _listGraphics.DrawLine(p, -1, 0, 3, 0);
                            _listGraphics.DrawLine(p, -1, 1, 1, 1);
                            _listGraphics.DrawLine(p, -1, 2, 0, 2);
                            _listGraphics.DrawLine(p, -1, 3, 0, 3);
                            _listGraphics.DrawLine(p, (base.Width - 4), 0, base.Width, 0);
                            _listGraphics.DrawLine(p, (base.Width - 2), 1, base.Width, 1);
                            _listGraphics.DrawLine(p, (base.Width - 1), 2, base.Width, 2);
                            _listGraphics.DrawLine(p, (base.Width - 1), 3, base.Width, 3);
                        }
                        GraphicsExtension.DrawImageTransparent(e.Graphics, _listBitmap, new Rectangle(0, 0, base.Width, base.Height), Color.Magenta);
                    } else {
                        e.Graphics.DrawImage(_listBitmap, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is erased here; the control area shows only what OnPaint draws.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }

        /// <summary>
        /// Removing the handler before adding it keeps it from being attached twice when the same
        /// parent is set again.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e) {
            base.OnParentChanged(e);
            if (this.Parent != null) {
                this.Parent.LostFocus -= new System.EventHandler(this.OnParentLostFocus);
                this.Parent.LostFocus += new System.EventHandler(this.OnParentLostFocus);
            }
        }

        /// <summary>
        /// Passes the last press position as the point where focus was lost.
        /// </summary>
        private void OnParentLostFocus(object sender, System.EventArgs e) {
            if (_focusedItem != null) {
                _focusedItem.Item.OnLostFocus(_mouseDownPosition.X, _mouseDownPosition.Y);
            }
        }

        /// <summary>
        /// The bitmaps are sized to the control, so they are rebuilt. Layout is recomputed with
        /// isResize, so each item also gets OnResize.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            _createGraphicObjects();
            _viewportHeight = _getViewportHeight(true);
            base.Invalidate();
        }

        /// <summary>
        /// Handlers may set Cancel to true to stop ShowChildren from opening the level.
        /// </summary>
        public delegate void BeforeShowItemChildrenHandler(ISenseListItem Sender, ref bool Cancel);

        public delegate void HideItemChildrenHandler(ISenseListItem Sender);

        public delegate void ItemFocusedHandler(ISenseListItem Sender);

        public delegate void RequestActionHandler(ISenseListItem sender, RequestActionEventArgs e);

        public delegate void RequestParentHandler(ISenseListItem sender);

        public delegate void ShowItemChildrenHandler(ISenseListItem Sender);

        /// <summary>
        /// Carries the action string that OnItemRequestAction switches on, such as FOCUS or MORE.
        /// </summary>
        public class RequestActionEventArgs : EventArgs {
            public string Action;

            public RequestActionEventArgs() {
            }

            public RequestActionEventArgs(string action) {
                Action = action;
            }
        }

        /// <summary>
        /// Contract between the control and an item: the control sets Index, Width and
        /// ClientRectangle during layout and rendering, calls the On methods, and listens to
        /// RequestAction.
        /// </summary>
        public interface ISenseListItem {
            void Dispose();
            void OnHandleCreated();
            void OnHandleDisposed();
            void OnMouseDown(int x, int y, ref bool cancel);
            void OnMouseUp(int x, int y);
            void OnMouseMove(int x, int y);
            void OnRender(Graphics g);
            void OnResize();
            void OnGotFocus(int x, int y);
            void OnLostFocus(int x, int y);
            Rectangle ClientRectangle { get; set; }
            bool Enabled { get; set; }
            int Height { get; set; }
            int Width { get; set; }
            int Index { get; set; }
            string Name { get; set; }
            object Tag { get; set; }
            bool Visible { get; set; }
            List<ISenseListItem> Children { get; set; }
            event RequestActionHandler RequestAction;
            event RequestParentHandler RequestParent;
        }

        /// <summary>
        /// Wrapper held in ListEx. It adds the item's top within the whole list and its radio group
        /// name, and forwards the other properties to the item. GroupName starts as NOT_SET, which
        /// means no group.
        /// </summary>
        internal class SenseListItemEx {
            private int _actualRectTop;
            private string _groupName;
            private ISenseListItem _item;

            public SenseListItemEx(ISenseListItem itm) {
                _groupName = "NOT_SET";
                _item = itm;
            }

            public int ActualClientRectangleTop {
                get {
                    return _actualRectTop;
                }
                set {
                    _actualRectTop = value;
                }
            }

            public Rectangle ClientRectangle {
                get {
                    return _item.ClientRectangle;
                }
                set {
                    _item.ClientRectangle = value;
                }
            }

            public string GroupName {
                get {
                    return _groupName;
                }
                set {
                    _groupName = value;
                }
            }

            public int Height {
                get {
                    return _item.Height;
                }
                set {
                    _item.Height = value;
                }
            }

            public string Name {
                get {
                    return _item.Name;
                }
                set {
                    _item.Name = value;
                }
            }

            public bool Visible {
                get {
                    return _item.Visible;
                }
                set {
                    _item.Visible = value;
                }
            }

            public int Width {
                get {
                    return _item.Width;
                }
                set {
                    _item.Width = value;
                }
            }

            public List<ISenseListItem> Children {
                get {
                    return _item.Children;
                }
                set {
                    _item.Children = value;
                }
            }

            public ISenseListItem Item {
                get {
                    return _item;
                }
                set {
                    _item = value;
                }
            }
        }

        /// <summary>
        /// Saved state of one level: its list, its scroll position, and the index of the item whose
        /// children were opened.
        /// </summary>
        internal class SenseListItemStack {
            public int TopIndex;
            public int FocusedIndex;
            public ListEx Items;
            public int Top;
            public int Bottom;
        }

        /// <summary>
        /// Ordered name-to-wrapper map kept as two parallel lists. Every method here updates both
        /// lists at the same index. Lookups are linear, and the indexers return null rather than
        /// throwing.
        /// </summary>
        internal class ListEx {
            private List<string> _itemKeys;
            private List<SenseListItemEx> _itemValues;

            public ListEx() {
                this._itemKeys = new List<string>();
                this._itemValues = new List<SenseListItemEx>();
            }

            ~ListEx() {
                this._itemKeys.Clear();
                this._itemKeys = null;
                this._itemValues.Clear();
                this._itemValues = null;
            }

            public int Count {
                get {
                    return this._itemKeys.Count;
                }
            }

            /// <summary>
            /// The live lists are returned, not copies.
            /// </summary>
            public List<string> Keys {
                get {
                    return this._itemKeys;
                }
            }

            public SenseListItemEx this[int index] {
                get {
                    if ((index > -1) && (index < this._itemValues.Count)) {
                        return this._itemValues[index];
                    }
                    return null;
                }
            }

            public SenseListItemEx this[string name] {
                get {
                    if (this._itemKeys.Contains(name)) {
                        return this._itemValues[this._itemKeys.IndexOf(name)];
                    }
                    return null;
                }
            }

            public List<SenseListItemEx> Values {
                get {
                    return this._itemValues;
                }
            }

            public void Add(string key, SenseListItemEx itemEx) {
                this._itemKeys.Add(key);
                this._itemValues.Add(itemEx);
            }

            public void Clear() {
                if (this._itemKeys.Count != 0) {
                    this._itemKeys.Clear();
                }
                if (this._itemValues.Count != 0) {
                    this._itemValues.Clear();
                }
            }

            /// <summary>
            /// Finds the entry by wrapper reference and sets its key to the item's current name.
            /// </summary>
            public void ChangeKey(SenseListItemEx value) {
                int index = this._itemValues.IndexOf(value);
                this._itemKeys[index] = value.Item.Name;
            }

            public bool Contains(string key) {
                return this._itemKeys.Contains(key);
            }

            public bool Contains(SenseListItemEx value) {
                return this._itemValues.Contains(value);
            }

            public int IndexOf(string key) {
                return this._itemKeys.IndexOf(key);
            }

            public int IndexOf(SenseListItemEx value) {
                return this._itemValues.IndexOf(value);
            }

            /// <summary>
            /// Inserts at the same position in both lists, so keys and wrappers stay paired.
            /// </summary>
            public void Insert(int index, string key, SenseListItemEx itemEx) {
                this._itemKeys.Insert(index, key);
                this._itemValues.Insert(index, itemEx);
            }

            public void RemoveAt(int index) {
                this._itemKeys.RemoveAt(index);
                this._itemValues.RemoveAt(index);
            }
        }
    }
}
