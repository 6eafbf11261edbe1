/*
 * A header strip that docks to the top of its parent and paints a header image with its text
 * through an offscreen bitmap. Resizing pins it to the origin and sets its height, and painting
 * picks a designer or runtime image; both rely on the same cached designer check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SDDC = BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	public class SenseHeaderControl : Control
	{
		/// <summary>
		/// -1 means not yet checked, 1 means designer-hosted and 0 means not; the first
		/// _isDesignerHosted call stores the result.
		/// </summary>
		private int _designerHosted;

		public SenseHeaderControl() : base()
		{
			_designerHosted = -1;
		}

		private bool _isDesignerHosted()
		{
			if (_designerHosted.Equals(-1))
				_designerHosted = SDDC.SenseAPIs.IsDesignerHosted(this) ? 1 : 0;
			return _designerHosted.Equals(1);
		}

		[EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
		public new string Text
		{
			get { return base.Text; }
			set
			{
				if (base.Text != value)
				{
					base.Text = value;
					// Repaints only when the text really changes.
					Invalidate();
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			if (Parent != null)
			{
				Location = new Point(0, 0);

				if (_isDesignerHosted())
				{
					ClientSize = new Size(Parent.Width, 25);
					Dock = DockStyle.Top;
				}
				else
				{
					// The runtime height is the VGA or QVGA header image height, and the current
					// width is kept.
					var _height = (SDDC.Resolution.ScreenIsVGA ? (int)SDDC.SenseControls.Header_Image_Height_VGA : (int)SDDC.SenseControls.Header_Image_Height_QVGA);
					ClientSize = new Size(Width, _height);
					Dock = DockStyle.Top;
				}

				Invalidate();
			}
		}

		/// <summary>
		/// Left empty so the background is not erased first; OnPaint covers the whole client area
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Parent != null)
			{
				// Everything is drawn off screen, then copied to the control in one DrawImage
				// call.
				using (var _bitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height))
				{
					using (var _g = Graphics.FromImage(_bitmap))
					{
						_g.Clear(BackColor);

						if (_isDesignerHosted())
							SDDC.SenseAPIs.SenseImage.Control.Draw.Designer.HeaderImage(_g, ClientRectangle);
						else
							SDDC.SenseAPIs.SenseImage.Control.Draw.HeaderImage(_g, 0, 0);

						SDDC.SenseAPIs.SenseFont.Control.Draw.HeaderText(_g, Text, new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height));
					}

					e.Graphics.DrawImage(_bitmap, 0, 0);
				}
			}
		}
	}
}
