using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK.DrawingCE
{
	///<summary>
	///Class used to specify the size of any text used in the SDK
	///</summary>
	public static class SenseFontSizes
		{
			///<summary>
			///The largest font size
			///</summary>
			public static float FS = 30F;

			///<summary>
			///A medium font size used with the FS font
			///</summary>
			public static float FS_Medium = 12F;

			///<summary>
			///A double extra large font size
			///</summary>
			public static float XXLarge = 23F;

			///<summary>
			///An extra large font size
			///</summary>
			public static float XLarge = 20F;

			///<summary>
			///A font size between the extra large and the large size
			///</summary>
			public static float Large_Plus = 15F;

			///<summary>
			///A large font size
			///</summary>
			public static float Large = 13F;

			///<summary>
			///A medium-large font size
			///</summary>
			public static float Medium_Plus = 11F;

			///<summary>
			///A medium font size
			///</summary>
			public static float Medium = 9F;

			///<summary>
			///A small font size
			///</summary>
			public static float Small = 7F;

			///<summary>
			///A smaller font size
			///</summary>
			public static float XSmall = 6F;

			///<summary>
			///An extra small font size
			///</summary>
			public static float XXSmall = 5F;

			///<summary>
			///SenseHeader size of text
			///</summary>
			public static float Header = Large;

			///<summary>
			///SenseDivider size of text
			///</summary>
			public static float Divider = 8F;

			///<summary>
			///Text contained within SenseMenu
			///</summary>
			public static float Panel_Menu = 10F;

			///<summary>
			///SensePanel size of text when list item has large height
			///</summary>
			public static float Panel_Large = Medium;

			///<summary>
			///SensePanel size of text when list item has small height
			///</summary>
			public static float Panel_Small = Small;

			///<summary>
			///SensePanel size of text when item is OnOff control
			///</summary>
			public static float Panel_OnOff = Small;
		}
}
