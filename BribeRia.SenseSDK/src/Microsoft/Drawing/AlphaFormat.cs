/*
 * Byte-sized alpha format flag; its single member selects per-pixel source alpha.
 */
namespace Microsoft.Drawing
{
	public enum AlphaFormat : byte
	{
		AC_SRC_ALPHA = 1
	}
}
