/*
 * Byte constant alpha values, where 0 is fully transparent and 255 fully opaque.
 */
namespace Microsoft.Drawing
{
	public enum SourceConstantAlpha : byte
	{
		Transparent,
		Opaque = 255
	}
}
