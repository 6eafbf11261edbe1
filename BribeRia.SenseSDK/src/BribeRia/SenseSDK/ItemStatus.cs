/*
 * Two-state status for items such as the checkbox row, which toggles between On and Off.
 */
namespace BribeRia.SenseSDK
{
	public enum ItemStatus
	{
		On,
		Off
	}
}
