/*
 * Shows a full-screen modal translucent form with a list of menu items and reports which item was
 * tapped. Show builds the form and list, then blocks in ShowDialog. OnMenuItemClick or
 * OnCloseClick records the result in static fields and closes the form, which ends ShowDialog.
 * Show then tears down the controls and copies the result out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BribeRia.SenseSDK.DrawingCE
{
    /// <summary>
    /// Shows a translucent full screen popup menu and returns the selected item
    /// </summary>
    internal sealed class _senseMenu
    {
        private static ITranslucentForm _f = null;
        private static SenseListControl _listCtrl;
        private static MainMenu _mnuMain;
        private static System.Windows.Forms.MenuItem _mnuClose;
        private static string _mnuItemString = null;
        private static DialogResult _dr = DialogResult.None;

        /// <summary>
        /// Shows the menu built from the given items
        /// </summary>
        /// <param name="menuItems">the items to show</param>
        /// <param name="menuItem">receives the name of the selected item</param>
        /// <returns>OK when an item was selected, Cancel when the menu was closed</returns>
        internal static DialogResult Show(SenseAPIs.SenseMenu.MenuItem[] menuItems, ref string menuItem)
        {
            // Row height for each item, chosen by resolution; the list's natural height is this
            // times the item count.
            int itemHeight = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Height_VGA : (int)SensePanels.Default_Height_QVGA;
            // A menu closed without either handler reports no earlier choice.
            _dr = DialogResult.None;
            _mnuItemString = null;

            // The form is stored in the static field so the click handlers can close it, and the
            // using block disposes it after ShowDialog returns.
            using (_f = new ITranslucentForm())
            {
                _f.SuspendLayout();
                _f.AutoScaleMode = AutoScaleMode.Inherit;
                _f.ClientSize = new Size(240, 320);
                _f.ControlBox = false;
                _f.FormBorderStyle = FormBorderStyle.None;
                _f.Location = new Point(0, 0);
                _f.MinimizeBox = false;
                _f.Name = "SenseMenu";
                _f.WindowState = FormWindowState.Maximized;
                // The list starts hidden, and OnRender reveals it once the form draws.
                _f.OnRender += new ITranslucentForm.OnRenderEventHandler(OnRender);
                _f.ResumeLayout(false);

                _mnuMain = new MainMenu();
                _mnuClose = new System.Windows.Forms.MenuItem();
                _mnuClose.Text = "Close";
                _mnuClose.Click += new EventHandler(OnCloseClick);
                _mnuMain.MenuItems.Add(_mnuClose);
                _f.Menu = _mnuMain;

                Rectangle screenBounds = Screen.PrimaryScreen.Bounds;
                // Caps the list at the screen height minus four top/bottom margins. For example,
                // on a 320-pixel screen with a margin of 5, maxHeight is 300, so ten 40-pixel
                // items (400) are cut to 300.
                int maxHeight = screenBounds.Height - (Resolution.TBMargin * 4);
                int listHeight = menuItems.Length * itemHeight;

                _listCtrl = new SenseListControl();
                _listCtrl.IsMenuScrollType = true;
                _listCtrl.Visible = false;
                _listCtrl.Width = screenBounds.Width - (Resolution.LRMargin * 4);
                _listCtrl.Height = (listHeight > maxHeight ? maxHeight : listHeight);
                // The list is centred horizontally and placed so its bottom edge sits directly
                // above the taskbar height read from the device.
                _listCtrl.Location = new Point(
                    (screenBounds.Width / 2) - (_listCtrl.Width / 2),
                    screenBounds.Height - _listCtrl.Height - FormState.GetTaskbarHeight());
                _f.Controls.Add(_listCtrl);

                _listCtrl.BeginUpdate();
                foreach (SenseAPIs.SenseMenu.MenuItem mi in menuItems)
                {
                    // The item's Name is what OnMenuItemClick hands back as the selected item.
                    SensePanelItem item = new SensePanelItem(mi.Name);
                    item.ButtonAnimation = true;
                    item.Enabled = mi.Enabled;
                    item.OnClick += new SensePanelItem.ClickEventHandler(OnMenuItemClick);
                    item.PrimaryText = mi.Caption;
                    item.ShowSeparator = mi.ShowSeparator;
                    _listCtrl.AddItem(item);
                }
                _listCtrl.EndUpdate();

                // Blocks until one of the handlers calls Close on _f.
                _f.ShowDialog();

                // Controls and menus are released inside the using block, before the form itself
                // is disposed.
                _listCtrl.Clear();
                _listCtrl.Dispose();
                _listCtrl = null;

                _mnuClose.Click -= new EventHandler(OnCloseClick);
                _mnuClose.Dispose();
                _mnuClose = null;

                _mnuMain.Dispose();
                _mnuMain = null;
            }

            _f = null;
            // Stays null when the menu was closed with Close instead of an item.
            menuItem = _mnuItemString;
            return _dr;
        }

        private static void OnRender(Graphics g)
        {
            _listCtrl.Visible = true;
        }

        private static void OnCloseClick(object sender, EventArgs e)
        {
            _dr = DialogResult.Cancel;
            _f.Close();
        }

        private static void OnMenuItemClick(object Sender)
        {
            // Name is the SensePanelItem name set from mi.Name when the list was filled.
            _mnuItemString = (Sender as SensePanelItem).Name;
            _dr = DialogResult.OK;
            _f.Close();
        }
    }
}
