using System;
using System.Drawing;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK.DrawingCE
{
	///<summary>
	///Class used to identify the fonts (per resolution) used by the SDK
	///</summary>
	public static class SenseFontNames
		{
			///<summary>
			///The thin font used for large text
			///</summary>
			public static string Large = "HelveticaNeue LT 35 Thin";

			///<summary>
			///The default regular font
			///</summary>
			public static string Medium = "Helvetica Neue OTS";

			///<summary>
			///Font used for controls and small messages.
			///</summary>
			public static string Small = Medium;

			///<summary>
			///Font used with the FS font size
			///</summary>
			public static string FS = Large;

			///<summary>
			///Text in SenseHeader
			///</summary>
			public static string Header = Large;

			///<summary>
			///Text in SenseDivider
			///</summary>
			public static string Divider = Medium;

			///<summary>
			///Text in SensePanel large list item (large list element)
			///</summary>
			public static string Panel_Large = Medium;

			///<summary>
			///Text in SensePanel small list item (small list element)
			///</summary>
			public static string Panel_Small = Medium;

			///<summary>
			///Text in SensePanel OnOff list item (medium list element with Boolean Value)
			///</summary>
			public static string Panel_OnOff = Medium;
		}
}
