using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// Scroll wheel of the time box: a SenseListControl whose rows are scroll items. It scrolls
    /// with the list's momentum and spring-back, and after a drag the wheel rests with TopIndex
    /// flush at the top.
    /// </summary>
    internal class _scrollControl : SenseListControl
    {
        internal interface ISenseScrollItem
        {
            void Dispose();
            void OnRender(Graphics g);
            Rectangle ClientRectangle { get; set; }
            int Height { get; set; }
            int Index { get; set; }
            int Width { get; set; }
            string Text { get; set; }
            bool ShowLargerText { get; set; }
        }

        public _scrollControl()
        {
            IsSecondaryScrollType = true;
            ShowScrollIndicator = false;
        }

        public void AddItem(ISenseScrollItem Item)
        {
            base.AddItem(new _scrollListItem(Item));
        }

        /// <summary>
        /// MouseUp listeners read TopIndex, the first row in view; the wheel then settles on it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            TopIndex = TopIndex;
        }

        /// <summary>
        /// Carries a scroll item in the list; a row takes no focus, clicks or children.
        /// </summary>
        private class _scrollListItem : ISenseListItem
        {
            private ISenseScrollItem _item;
            private string _name = "";
            private object _tag;

            public _scrollListItem(ISenseScrollItem item) { _item = item; }

            public event RequestActionHandler RequestAction { add { } remove { } }
            public event RequestParentHandler RequestParent { add { } remove { } }

            public void Dispose() { _item.Dispose(); }
            public void OnHandleCreated() { }
            public void OnHandleDisposed() { }
            public void OnMouseDown(int x, int y, ref bool cancel) { }
            public void OnMouseUp(int x, int y) { }
            public void OnMouseMove(int x, int y) { }
            public void OnRender(Graphics g) { _item.OnRender(g); }
            public void OnResize() { }
            public void OnGotFocus(int x, int y) { }
            public void OnLostFocus(int x, int y) { }
            public Rectangle ClientRectangle { get { return _item.ClientRectangle; } set { _item.ClientRectangle = value; } }
            public bool Enabled { get { return true; } set { } }
            public int Height { get { return _item.Height; } set { _item.Height = value; } }
            public int Width { get { return _item.Width; } set { _item.Width = value; } }
            public int Index { get { return _item.Index; } set { _item.Index = value; } }
            public string Name { get { return _name; } set { _name = value; } }
            public object Tag { get { return _tag; } set { _tag = value; } }
            public bool Visible { get { return true; } set { } }
            public List<ISenseListItem> Children { get { return null; } set { } }
        }
    }
}
