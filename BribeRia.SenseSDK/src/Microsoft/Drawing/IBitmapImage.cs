/*
 * COM interface, bound by its GUID, for reading a bitmap's size and pixel format and for locking
 * and unlocking its pixels; each method returns a uint status code, and declaration order must
 * follow the native vtable.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	[GuidAttribute("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
	[CLSCompliant(false)]
	public interface IBitmapImage
	{
		uint GetSize(out Size size);
		uint GetPixelFormatID(out PixelFormatID pixelFormat);
		uint LockBits(ref Rectangle rect, uint flags, PixelFormatID pixelFormat, out BitmapData lockedBitmapData);
		uint UnlockBits(ref BitmapData lockedBitmapData);
		uint GetPalette();
		uint SetPalette();
	}
}
