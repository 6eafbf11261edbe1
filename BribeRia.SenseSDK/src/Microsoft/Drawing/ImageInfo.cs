/*
 * Image description filled by IImage.GetImageInfo; SensePanelCheckboxItem takes its thumbnail size
 * from Width and Height.
 */
using System;

namespace Microsoft.Drawing
{
	[CLSCompliant(false)]
	public struct ImageInfo
	{
		public uint GuidPart1;
		public uint GuidPart2;
		public uint GuidPart3;
		public uint GuidPart4;
		public PixelFormatID pixelFormat;
		public uint Width;
		public uint Height;
		public uint TileWidth;
		public uint TileHeight;
		public double Xdpi;
		public double Ydpi;
		public uint Flags;
	}
}
