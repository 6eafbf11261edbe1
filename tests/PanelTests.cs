/*
 * Checks SenseListControl and its panel items on a 480x600 form, with the list docked to fill it.
 * Add appends an item, then calls Ui.Show and Refresh, so the item has its ClientRectangle before
 * a test taps or renders it. Tap forwards x and y to Ui.TapItem for the shared list, with y
 * defaulting to -1. Rendered lets a test compare what an item draws before and after a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The panel items, each in a SenseListControl on a caller's form, tapped through the
	/// list as the form's message loop drives it.
	/// </summary>
	public class PanelTests : IDisposable
	{
		readonly Form _form = new Form { ClientSize = new Size(480, 600) };
		readonly SenseListControl _list = new SenseListControl { Dock = DockStyle.Fill };

		public PanelTests()
		{
			_form.Controls.Add(_list);
		}

		public void Dispose() { _form.Dispose(); }

		T Add<T>(T item) where T : SenseListControl.ISenseListItem
		{
			_list.AddItem(item);
			Ui.Show(_form);
			_list.Refresh();
			return item;
		}

		void Tap(SenseListControl.ISenseListItem item, int x, int y = -1) { Ui.TapItem(_list, item, x, y); }

		/// <summary>What the item draws where the list placed it.</summary>
		static Bitmap Rendered(SenseListControl.ISenseListItem item)
		{
			Rectangle r = item.ClientRectangle;
			// Sized to the item's right and bottom edges rather than its size, because OnRender
			// draws at the item's own position.
			var b = new Bitmap(r.Right, r.Bottom);
			using (Graphics g = Graphics.FromImage(b)) item.OnRender(g);
			return b;
		}

		[Fact]
		public void ListAddsScrollsAndFocuses()
		{
			var focused = new List<SenseListControl.ISenseListItem>();
			_list.OnItemFocused += i => focused.Add(i);
			for (int i = 0; i < 20; i++) Add(new SensePanelItem("row" + i) { PrimaryText = "row " + i });
			Assert.Equal(20, _list.Count);
			// Lookup by name and lookup by index must return the same object.
			Assert.Same(_list["row3"], _list[3]);
			Rectangle r = _list["row2"].ClientRectangle;
			Ui.Tap(_list, 100, r.Y + 10);
			// A press inside row2's rectangle must focus exactly that item, reported once.
			Assert.Equal(new[] { _list["row2"] }, focused);
			Ui.Down(_list, 100, 500);
			// Moves up in 20-pixel steps from 480 to 100, a drag that must scroll the list past
			// its first item.
			for (int y = 480; y >= 100; y -= 20) Ui.Move(_list, 100, y);
			Ui.Up(_list, 100, 100);
			Assert.True(_list.TopIndex > 0);
			_list.FocusedItem = _list["row10"];
			// Setting FocusedItem to row10 must bring that item to the top.
			Assert.Equal(10, _list.TopIndex);
			Assert.Same(_list["row10"], _list.FocusedItem);
		}

		[Fact]
		public void AHiddenItemTakesNoScrollAndRemovingTheTopLastItemKeepsTheListDrawable()
		{
			// row0 is hidden, so it must take no space and row1 leads the list.
			for (int i = 0; i < 20; i++) Add(new SensePanelItem("row" + i) { PrimaryText = "row " + i, Visible = i != 0 });
			Ui.Down(_list, 100, 500);
			Ui.Move(_list, 100, 480);
			Ui.Move(_list, 100, 420);
			_list.Refresh();
			// After the finger moves from 500 to 420, row2 must start at y -5.
			Assert.Equal(-5, _list["row2"].ClientRectangle.Y);
			Ui.Move(_list, 100, 505);
			_list.Refresh();
			// Moving back past the start, to 505, must put row1 at y 5, so the drag is followed
			// beyond the first item while the press lasts.
			Assert.Equal(5, _list["row1"].ClientRectangle.Y);
			Ui.Up(_list, 100, 505);
			_list.TopIndex = 19;
			_list.RemoveItem(19);
			_list.Refresh();
			// Removing the last item while it sits at the top must move TopIndex back to 18, with
			// row18 drawn from y 0.
			Assert.Equal(18, _list.TopIndex);
			Assert.Equal(0, _list["row18"].ClientRectangle.Y);
		}

		[Fact]
		public void DuplicateNamesAreRefusedAndBlankNamesNumbered()
		{
			Add(new SensePanelItem("same"));
			var said = new List<string>();
			using (Ui.CloseEach(said)) Add(new SensePanelItem("same"));
			// Adding a second "same" must produce exactly this one message, and the item must not
			// be added.
			Assert.Equal(new[] { "All list items must have a unique name!" }, said);
			var blank = Add(new SensePanelItem());
			// A blank name is replaced by a generated one, numbered from 00.
			Assert.Equal("SenseListItem00", blank.Name);
			Assert.True(_list.ItemExists("same"));
			_list.RemoveItem("same");
			Assert.False(_list.ItemExists("same"));
			// Only the numbered item remains, because the duplicate was never added.
			Assert.Equal(1, _list.Count);
		}

		[Fact]
		public void ItemRaisesClick()
		{
			var item = Add(new SensePanelItem("a") { PrimaryText = "Item", SecondaryText = "text" });
			int clicks = 0;
			item.OnClick += s => clicks++;
			Tap(item, 100);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void DividerDrawsItsCaptionAndTakesNoClick()
		{
			var above = Add(new SensePanelItem("a") { PrimaryText = "Above" });
			var d = Add(new SensePanelDividerItem("d", "Divider"));
			int clicks = 0;
			above.OnClick += s => clicks++;
			Tap(d, 100);
			// A tap on the divider must not fall through to the item above it.
			Assert.Equal(0, clicks);
			using (Bitmap captioned = Rendered(d)) {
				// Clearing the caption drops the divider's cached bitmap, so the next render draws
				// something different.
				d.Text = "";
				using (Bitmap blank = Rendered(d)) Assert.True(Ui.Differs(captioned, blank));
			}
		}

		[Fact]
		public void ButtonItemClicksOnlyOnItsButton()
		{
			var b = Add(new SensePanelButtonItem("b") { Text = "Press" });
			int clicks = 0;
			b.OnClick += s => clicks++;
			Tap(b, 100);
			Assert.Equal(1, clicks);
			// y 1 is on the row but outside its button, so no second click follows.
			Tap(b, 100, 1);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void NumericItemArrowsAndDialog()
		{
			var n = Add(new SensePanelNumericItem("n") { Minimum = 0, Maximum = 10, Value = 10, AutoShowDialog = true, AutoShowDialogText = "Pick" });
			int seen = -1;
			n.OnValueChanged += (s, v) => seen = v;
			Rectangle r = n.ClientRectangle;
			// The arrow at the right, 2 pixels from the top, steps 10 up past Maximum, and it
			// wraps to 0.
			Tap(n, r.Right - 20, 2);
			Assert.Equal(0, seen);
			Func<ITranslucentForm> dialog = Ui.OnDialog(d => {
				Ui.Tap(d.Controls.OfType<SenseNumericFSControl>().Single(), 5, 5);
				Ui.Click(Ui.Button(d, "OK"));
			});
			// AutoShowDialog makes a tap at x 10 open the numeric box; stepping up there and
			// pressing OK gives 1.
			Tap(n, 10);
			Assert.NotNull(dialog());
			Assert.Equal(1, n.Value);
			using (Bitmap before = Rendered(n)) {
				Ui.OnDialog(d => Ui.Click(Ui.Button(d, "Cancel")));
				Tap(n, 10);
				// After Cancel the item must draw exactly as before.
				using (Bitmap after = Rendered(n)) Assert.False(Ui.Differs(before, after));
			}
			n.Value = 99;
			// 99 lies outside 0 to 10, and Value must end at Maximum 10.
			Assert.Equal(10, n.Value);
		}

		[Fact]
		public void CheckboxItemToggles()
		{
			var c = Add(new SensePanelCheckboxItem("c") { PrimaryText = "Check" });
			ItemStatus seen = ItemStatus.Off;
			c.OnStatusChanged += (s, st) => seen = st;
			Tap(c, 450);
			Assert.Equal(ItemStatus.On, seen);
			Tap(c, 450);
			Assert.Equal(ItemStatus.Off, c.Status);
		}

		[Fact]
		public void OnOffItemToggles()
		{
			var o = Add(new SensePanelOnOffItem("o") { PrimaryText = "Switch" });
			ItemStatus seen = ItemStatus.Off;
			o.OnStatusChanged += (s, st) => seen = st;
			Tap(o, 440);
			Assert.Equal(ItemStatus.On, seen);
		}

		[Fact]
		public void RadioItemRefusesWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => new SensePanelRadioItem("r"));
		}

		[Fact]
		public void ComboItemDropsDownOnScreenSelectsAndFollowsItsItems()
		{
			var c = new SensePanelComboItem("c");
			c.Items.Add(new SensePanelComboItem.Item("one", 1));
			c.Items.Add(new SensePanelComboItem.Item("two", 2));
			Add(c);
			object value = null;
			c.OnSelectedValueChanged += (s, v) => value = v;
			Tap(c, 100);
			// The dropdown must be added to the list itself, as its only child control.
			Control dropdown = _list.Controls.Cast<Control>().Single();
			Assert.True(dropdown.Visible);
			// The dropdown's screen position must match its location converted through the list,
			// so it is placed in the list's coordinates.
			Assert.Equal(_list.PointToScreen(dropdown.Location), dropdown.PointToScreen(Point.Empty));
			var entries = (SenseListControl)dropdown.Controls[0];
			entries.Refresh();
			Ui.TapItem(entries, entries[1]);
			Assert.Equal(2, value);
			Assert.Equal(1, c.SelectedIndex);
			Assert.False(dropdown.Visible);

			c.Items.Insert(0, new SensePanelComboItem.Item("Numbers"));
			c.Items.Insert(1, new SensePanelComboItem.Item("zero", 0));
			c.Items[0].Text = "Digits";
			c.Items.ResetItem(0);
			c.Items.RemoveAt(1);
			// Trace: after the two inserts the items are Numbers, zero, one, two; the rename and
			// RemoveAt(1) leave Digits, one, two, with "two" still selected.
			Assert.Equal("two", c.SelectedText);
			Tap(c, 100);
			Assert.Equal("Digits", Ui.Get<string>(entries[0], "_text"));
			entries.Refresh();
			Ui.TapItem(entries, entries[1]);
			// Entry 1 is now "one", so its value is 1.
			Assert.Equal(1, value);
			c.Items.RemoveAt(1);
			// Removing the selected entry must clear the selection and its text.
			Assert.Equal(-1, c.SelectedIndex);
			Assert.Equal("", c.SelectedText);
		}

		[Fact]
		public void DateItemTakesTheDateFromTheCalendarBox()
		{
			var d = Add(new SensePanelDateTimeItem("d") { DisplayStyle = SensePanelDateTimeItem.Style.Date, DateTime = new DateTime(2020, 5, 17, 8, 30, 0) });
			DateTime seen = DateTime.MinValue;
			d.OnDateTimeChanged += (s, v) => seen = v;
			Func<ITranslucentForm> dialog = Ui.OnDialog(f => Ui.Click(Ui.Button(f, "Set")));
			Tap(d, 240);
			Assert.NotNull(dialog());
			// Set without picking a new day must still raise the event, carrying the same date and
			// time.
			Assert.Equal(new DateTime(2020, 5, 17, 8, 30, 0), seen);
		}

		[Fact]
		public void TimePartRefusesWithoutALicence()
		{
			var d = Add(new SensePanelDateTimeItem("t") { DisplayStyle = SensePanelDateTimeItem.Style.Time });
			// The licence check must come with the tap that opens the time part, not at
			// construction.
			Assert.Throws<LicenseException>(() => Tap(d, 240));
		}

		[Fact]
		public void TimeItemRefusesWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => new SensePanelTimeItem("t"));
		}

		[Fact]
		public void TrackbarItemTakesTheTappedValue()
		{
			var t = Add(new SensePanelTrackbarItem("t") { Text = "Level" });
			int seen = -1;
			t.OnValueChanged += (s, v) => seen = v;
			Rectangle r = t.ClientRectangle;
			// Three quarters down the row at x 400 of 480 lands on the track, and the value must
			// fall from 70 to 100.
			Tap(t, 400, r.Height * 3 / 4);
			Assert.Equal(seen, t.Value);
			Assert.InRange(t.Value, 70, 100);
		}

		[Fact]
		public void TrackbarItemDraggedOffTheRowGoesBackToItsExactValue()
		{
			var t = Add(new SensePanelTrackbarItem("t") { Text = "Level" });
			t.Value = 12;
			_list.Refresh();
			Rectangle r = t.ClientRectangle;
			int y = r.Y + r.Height * 3 / 4;
			Ui.Down(_list, 100, y);
			Ui.Move(_list, 300, y);
			Assert.NotEqual(12, t.Value);
			Ui.Move(_list, 200, r.Bottom + 40);
			Ui.Up(_list, 200, r.Bottom + 40);
			// Dragging right changes the value, but a release 40 pixels below the row must restore
			// exactly 12.
			Assert.Equal(12, t.Value);
		}

		[Fact]
		public void MoreItemShowsItsChildrenAndComesBack()
		{
			var more = Add(new SensePanelMoreItem("m") { PrimaryText = "More" });
			more.Children.Add(new SensePanelItem("child") { PrimaryText = "Child" });
			Tap(more, 460);
			Assert.Same(more, _list.ParentFocusedItem);
			// A tap at x 460 must swap the list to the children and keep the More item as
			// ParentFocusedItem, and ShowParent must restore the original list.
			Assert.Equal("child", _list[0].Name);
			_list.ShowParent();
			Assert.Equal("m", _list[0].Name);
		}
	}
}
