using System.Drawing;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK.DrawingCE
{
	///<summary>
	///Class used to identify colors used in the SDK
	///</summary>
	public static class SenseColors
		{
			///<summary>
			///The background of the SenseListControl
			///</summary>
			public static Color List_Background = Color.FromArgb(239, 235, 239);		// Light gray

			///<summary>
			///The background of the SenseMsgBox form
			///</summary>
			public static Color MsgBox_Background = Color.FromArgb(248, 252, 248);		// White

			///<summary>
			///The background color of the Calendar 
			///</summary>
			public static Color Calendar_Background = Color.FromArgb(255, 255, 255);

			///<summary>
			///Border color of the Calendar
			///</summary>
			public static Color Calendar_Border = Color.FromArgb(165,162,165);

			///<summary>
			///A defined color for Black
			///</summary>
			public static Color Dark = Color.Black;

			///<summary>
			///A defined color for a lighter black color
			///</summary>
			public static Color MediumDark = Color.FromArgb(49, 48, 49);

			///<summary>
			///A defined color for a medium gray (disabled)
			///</summary>
			public static Color Disabled = Color.FromArgb(128, 128, 128);

			///<summary>
			///A defined color for a highlight bright color
			///</summary>
			public static Color HighLight = Color.White;

			///<summary>
			///The color of the list scroll indicator
			///</summary>
			public static Color List_Scroll_Indicator = Disabled;

			///<summary>
			///The color of text in a SenseHeader control
			///</summary>
			public static Color Header = Dark;

			///<summary>
			///The divider line in the SenseDivider control
			///</summary>
			public static Color Divider = HighLight;

			///<summary>
			///The text color when list item is large
			///</summary>
			public static Color Panel_Large = Dark;

			///<summary>
			///Color for large list item text when list item is disabled
			///</summary>
			public static Color Panel_Large_Disabled = Disabled;

			///<summary>
			///Color for large list item text when list item is pressed
			///</summary>
			public static Color Panel_Large_Pressed = HighLight;

			///<summary>
			///The text color when list item is small
			///</summary>
			public static Color Panel_Small = MediumDark;

			///<summary>
			///Color for small list item text when list item is disabled
			///</summary>
			public static Color Panel_Small_Disabled = Disabled;

			///<summary>
			///Color for small list item text when list item is pressed
			///</summary>
			public static Color Panel_Small_Pressed = HighLight;

			///<summary>
			///The text color when list item is OnOff type
			///</summary>
			public static Color Panel_OnOff = MediumDark;

			///<summary>
			///Color for OnOff list item text when list item is disabled
			///</summary>
			public static Color Panel_OnOff_Disabled = Disabled;

			///<summary>
			///Color for OnOff list item text when list item is pressed
			///</summary>
			public static Color Panel_OnOff_Pressed = HighLight;

	}
}
