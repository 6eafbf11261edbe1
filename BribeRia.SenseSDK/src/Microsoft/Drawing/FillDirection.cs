/*
 * Direction of a fill, either left to right or top to bottom.
 */
namespace Microsoft.Drawing
{
	public enum FillDirection
	{
		LeftToRight,
		TopToBottom
	}
}
