/*
 * COM interface for a decoded image, used to read its size and ImageInfo, draw it to a device
 * context, or make a thumbnail; calls return uint status codes, and member order must follow the
 * native vtable.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
	[ComImport]
	[CLSCompliant(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	[GuidAttribute("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
	public interface IImage
	{
		uint GetPhysicalDimension(out Size size);
		uint GetImageInfo(out ImageInfo info);
		uint SetImageFlags(uint flags);
		uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL);
		uint PushIntoSink();
		uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
	}
}
