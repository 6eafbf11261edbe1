/*
 * Byte-sized blend flags enumeration whose single member has the value zero.
 */
namespace Microsoft.Drawing
{
	public enum BlendFlags : byte
	{
		Zero
	}
}
