/*
 * Two-way layout style for a textbox: Vertical or Horizontal.
 */
namespace BribeRia.SenseSDK
{
	public enum SenseTexboxLayoutStyle
	{
		Vertical,
		Horizontal
	}
}
