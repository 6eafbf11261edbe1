using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Microsoft.Drawing
{
	/// <summary>
	/// Drawing helpers for images with an alpha channel or a transparent colour.
	/// </summary>
	[CLSCompliant(false)]
	public static class GraphicsExtension
	{
		/// <summary>
		/// Draws an imaging-API image with its alpha channel through the device context.
		/// IImage.Draw reads the Rectangle as left, top, right, bottom.
		/// </summary>
		public static void DrawImageAlphaChannel(this Graphics gx, IImage image, Rectangle dest)
		{
			Rectangle rc = new Rectangle(dest.X, dest.Y, dest.Right, dest.Bottom);
			IntPtr hdc = gx.GetHdc();
			try { image.Draw(hdc, ref rc, IntPtr.Zero); }
			finally { gx.ReleaseHdc(hdc); }
		}

		/// <summary>
		/// Draws the image stretched into dest with its own transparency.
		/// </summary>
		public static void DrawImageTransparent(this Graphics gx, Image image, Rectangle dest)
		{
			gx.DrawImage(image, dest, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the image stretched into dest, leaving the pixels of the key colour out.
		/// </summary>
		public static void DrawImageTransparent(this Graphics gx, Image image, Rectangle dest, Color key)
		{
			using (ImageAttributes ia = new ImageAttributes())
			{
				ia.SetColorKey(key, key);
				gx.DrawImage(image, dest, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
			}
		}
	}
}
