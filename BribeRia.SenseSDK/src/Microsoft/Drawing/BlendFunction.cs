/*
 * Four one-byte blend settings, in order: operation, flags, constant alpha, alpha format.
 */
namespace Microsoft.Drawing
{
	public struct BlendFunction
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}
}
