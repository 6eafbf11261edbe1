/*
 * Byte-sized blend operation; its single member, value zero, is source-over blending.
 */
namespace Microsoft.Drawing
{
	public enum BlendOperation : byte
	{
		AC_SRC_OVER
	}
}
