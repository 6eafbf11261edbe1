using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Drawing;

namespace BribeRia.SenseSDK.DrawingCE
{
    /// <summary>
    /// Full screen form that shows the form behind it darkened and lets OnRender draw over it.
    /// Its mouse events are raised as the Sense events.
    /// </summary>
    public class ITranslucentForm : Form
    {
        public delegate void OnRenderEventHandler(Graphics g);
        public delegate void OnMouseClickEventHandler(object sender);
        public delegate void OnMouseDownEventHandler(object sender, int x, int y);
        public delegate void OnMouseUpEventHandler(object sender, int x, int y);
        public delegate void OnResizeEventHandler(object sender);

        public event OnRenderEventHandler OnRender;
        public event OnMouseClickEventHandler OnSenseClick;
        public event OnMouseDownEventHandler OnSenseMouseDown;
        public event OnMouseUpEventHandler OnSenseMouseUp;
        public event OnResizeEventHandler OnSenseResize;

        private Bitmap _background;

        /// <summary>
        /// The forms behind it are taken now, before it is shown.
        /// </summary>
        public ITranslucentForm()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            using (Bitmap behind = new Bitmap(screen.Width, screen.Height))
            {
                using (Graphics g = Graphics.FromImage(behind))
                {
                    g.Clear(Color.Black);
                    foreach (Form f in Application.OpenForms)
                        if (f.Visible)
                            using (Bitmap snapshot = PlatformAPIs.GetSnapshot(f))
                                g.DrawImage(snapshot, f.PointToScreen(Point.Empty));
                }
                _background = PlatformAPIs.Darken(behind, 50);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            Bounds = Screen.PrimaryScreen.Bounds;
            base.OnLoad(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// The darkened background and what OnRender draws are put together off screen and
        /// shown at once.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap frame = new Bitmap(ClientSize.Width, ClientSize.Height))
            {
                using (Graphics g = Graphics.FromImage(frame))
                {
                    g.Clear(Color.Black);
                    g.DrawImage(_background, PointToClient(Point.Empty));
                    if (OnRender != null) OnRender(g);
                }
                e.Graphics.DrawImage(frame, 0, 0);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// OnRender places the controls on it, so a change of their layout repaints it whole.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            if (OnSenseClick != null) OnSenseClick(this);
            base.OnClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (OnSenseMouseDown != null) OnSenseMouseDown(this, e.X, e.Y);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (OnSenseMouseUp != null) OnSenseMouseUp(this, e.X, e.Y);
            base.OnMouseUp(e);
        }

        protected override void OnResize(EventArgs e)
        {
            if (OnSenseResize != null) OnSenseResize(this);
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _background.Dispose();
            base.Dispose(disposing);
        }
    }
}
