using System;

namespace BribeRia.SenseSDK.Localization
{
	///<summary>
	///String resource class used to access string resources (per culture file)
	///</summary>
	public static class SenseStrings
	  {
			///<summary>
			///Denotes an Cancel option
			///</summary>
			public static string Cancel = "Cancel";

			///<summary>
			///Denotes a Hour identifier
			///</summary>
			public static string Hour = "Hour";

			///<summary>
			///Denotes an Ignore option
			///</summary>
			public static string Ignore = "Ignore";

			///<summary>
			///Denotes a Minute identifier
			///</summary>
			public static string Minute = "Minute";

			///<summary>
			///Denotes a No option
			///</summary>
			public static string No = "No";

			///<summary>
			///Denotes an Off option
			///</summary>
			public static string Off = "Off";

			///<summary>
			///Denotes an OK option
			///</summary>
			public static string Ok = "OK";

			///<summary>
			///Denotes an On option
			///</summary>
			public static string On = "On";

			///<summary>
			///Denotes a Retry option
			///</summary>
			public static string Retry = "Retry";

			///<summary>
			///Denotes a Set identifier
			///</summary>
			public static string Set = "Set";

			///<summary>
			///Denotes a Yes option
			///</summary>
			public static string Yes = "Yes";

		}
}
