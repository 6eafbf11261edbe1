using System;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
	/// <summary>
	/// Member order must match the native interface's method order: CreateImageFromStream holds
	/// the first slot although nothing calls it.
	/// </summary>
	[ComImport]
	[CLSCompliant(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	[GuidAttribute("327ABDA7-072B-11D3-9D7B-0000F81EF32E")]
	public interface IImagingFactory
	{
		uint CreateImageFromStream();
		uint CreateImageFromFile(string filename, out IImage image);
		uint CreateImageFromBuffer(byte[] buffer, uint size, BufferDisposalFlag disposalFlag, out IImage image);
	}
}
