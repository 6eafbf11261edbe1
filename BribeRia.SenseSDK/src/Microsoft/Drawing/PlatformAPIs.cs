using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Drawing
{
	///<summary>
	///Class contains Microsoft's unsupported Platform invokes that provide code snapshots and alpha channel blending support
	///</summary>
		public class PlatformAPIs
		{
			/// <summary>
			/// Performs bit-block transfers of color data corresponding to a rectangle of pixels from the specified 
			/// source device into a destination device.
			/// </summary>
			[DllImport("coredll.dll", EntryPoint = "BitBlt")]
			[CLSCompliant(false)]
			public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

			/// <summary>
			/// Displays bitmaps that have transparent or semitransparent pixels.
			/// </summary>
			[DllImport("coredll.dll", EntryPoint = "AlphaBlend")]
			public static extern int AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int cxDest, int cyDest, IntPtr hdcSrc, int xSrc, int ySrc, int cxSrc, int cySrc, BlendFunction blendFunction);

			///<summary>
			///Copies a portion of the image to another image. Alpha is optional.
			///</summary>
			///<param name="gx">Graphics context to copy image to</param>
			///<param name="image">The image to copy to the new context</param>
			///<param name="transp">An alpha channel value</param>
			///<param name="x">The top left x-position of the image copy</param>
			///<param name="y">The top-left y-position of the image copy</param>
			public static void DrawAlpha(Graphics gx, Bitmap image, byte transp, int x, int y)
			{
				using (Graphics gm = Graphics.FromImage(image))
				{
					IntPtr hgx = gx.GetHdc();
					IntPtr hgm = gm.GetHdc();

					BlendFunction blendFunction = new BlendFunction();
					// BlendOp 0 is source-over. AlphaFormat 0 applies the single constant alpha to
					// the whole image and ignores per-pixel alpha, so transp 255 is opaque and 0
					// is invisible.
					blendFunction.BlendOp = 0;
					blendFunction.BlendFlags = 0;
					blendFunction.SourceConstantAlpha = transp;
					blendFunction.AlphaFormat = 0;

					AlphaBlend(hgx, x, y, image.Width, image.Height, hgm, 0, 0, image.Width, image.Height, blendFunction);

					// Both device contexts must be released before the Graphics objects are used
					// again or disposed.
					gx.ReleaseHdc(hgx);
					gm.ReleaseHdc(hgm);
				}
			}

			///<summary>
			///Obtains a snapshot of the form with any graphical output in it.
			///</summary>
			///<param name="form">Form to produce a bitmap output of</param>
		public static Bitmap GetSnapshot(Form form)
		{
			// The capture is one pixel shorter than the form.
			Rectangle srcRect = new Rectangle(0, 0, form.Width, form.Height - 1);
			Graphics srcGraph = form.CreateGraphics();

			Bitmap destBitmap = new Bitmap(srcRect.Width, srcRect.Height);
			Graphics destGraph = Graphics.FromImage(destBitmap);

			IntPtr hdcDest = destGraph.GetHdc(), hdcSrc = srcGraph.GetHdc();
			BitBlt(hdcDest, 0, 0, srcRect.Width, srcRect.Height, hdcSrc, srcRect.Left, srcRect.Top, TernaryRasterOperations.SRCCOPY);
			// Both device contexts are released before the Graphics objects are disposed.
			destGraph.ReleaseHdc(hdcDest);
			srcGraph.ReleaseHdc(hdcSrc);

			destGraph.Dispose();
			srcGraph.Dispose();

			return destBitmap;
		}

		///<summary>
			///Obtains a snapshot of the control with any graphical output in it.
			///</summary>
			///<param name="ctrl">Control to produce a bitmap output of</param>
		public static Bitmap GetSnapshot(Control ctrl)
		{
			Rectangle srcRect = new Rectangle(0, 0, ctrl.Width, ctrl.Height - 1);
			Graphics srcGraph = ctrl.CreateGraphics();

			Bitmap destBitmap = new Bitmap(srcRect.Width, srcRect.Height);
			Graphics destGraph = Graphics.FromImage(destBitmap);

			IntPtr hdcDest = destGraph.GetHdc(), hdcSrc = srcGraph.GetHdc();
			BitBlt(hdcDest, 0, 0, srcRect.Width, srcRect.Height, hdcSrc, srcRect.Left, srcRect.Top, TernaryRasterOperations.SRCCOPY);
			// Both device contexts are released before the Graphics objects are disposed.
			destGraph.ReleaseHdc(hdcDest);
			srcGraph.ReleaseHdc(hdcSrc);

			destGraph.Dispose();
			srcGraph.Dispose();
			
			return destBitmap;
		}



		///<summary>
		///Brightens or darkens an image by a percent
		///</summary>
		///<param name="original">Original image to start with</param>
		///<param name="Percent">The amonut the image is to be brightend (more than 100%) or darkened (less than 100%)</param>
		public static Bitmap AdjustBrightness(Bitmap original, decimal Percent)
		{
			// Converts the percent to a factor, for example 150 to 1.5.
			Percent = Percent / 100;

			byte[] data = new byte[256];

			// A lookup table maps each channel value once. For example, at 1.5, 200 becomes 300,
			// clamped to 255. Any result of 0 is raised to 10.
			for (int x = 0; x < 256; x++)
			{
				data[x] = (byte)Math.Round(Math.Min(x * Percent, 255));
				if (data[x] == 0) { data[x] = 10; }
			}

			//we will store our manipulated image into newBitmap, and manipulate the original
			Bitmap newBitmap = new Bitmap(original);

			//get the image attributes from the bitmap, which also
			//gives us our pixel information. This is done by calling the bitmaps
			//LockBits method
			System.Drawing.Imaging.BitmapData bitmapData = newBitmap.LockBits(new Rectangle(0, 0, newBitmap.Width, newBitmap.Height),
																	  System.Drawing.Imaging.ImageLockMode.ReadWrite,
																	  System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			int scanline = bitmapData.Stride;

			System.IntPtr Scan0 = bitmapData.Scan0;


			//walk the pixel bytes with a pointer
			unsafe
			{
				byte* p = (byte*)(void*)Scan0;

				// Stride can exceed width*3 because of row padding. The pointer skips the padding
				// bytes at the end of each row.
				int nOffset = scanline - newBitmap.Width * 3;
				int nWidth = newBitmap.Width * 3;

				for (int y = 0; y < newBitmap.Height; ++y)
				{
					for (int x = 0; x < nWidth; ++x)
					{
						// Blue, green and red bytes are each mapped through the same table
						// independently.
						p[0] = data[p[0]];
						++p;
					}
					p += nOffset;
				}

			}

			newBitmap.UnlockBits(bitmapData);

			return newBitmap;
		}

		///<summary>
		///Brightens an image by the pecentage defined in the PercentChange parameter passed in.
		///</summary>
		///<param name="bm">Image to brighten</param>
		///<param name="PercentChange">Amount to brighten</param>
			public static Bitmap Brighten(Bitmap bm, decimal PercentChange)
			{
				// A change of 20 gives 120 percent, a factor of 1.2.
				return AdjustBrightness(bm, 100 + PercentChange);
			}

		///<summary>
		///Darkens an image by the pecentage defined in the PercentChange parameter passed in.
		///</summary>
		///<param name="bm">Image to darken</param>
		///<param name="PercentChange">Amount to darken</param>
			public static Bitmap Darken(Bitmap bm, decimal PercentChange)
			{
				// A change of 20 gives 80 percent, a factor of 0.8.
				return AdjustBrightness(bm, 100 - PercentChange);
			}
		}
}
