using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK.Localization
{
	///<summary>
	///Resource manager class that loads the localized strings embedded in the assembly for the current culture. By default, en-US is the default culture.
	///</summary>
	public sealed class ResourceManager
	{
		CultureInfo _ci;

		///<summary>
		///Private constructor
		///</summary>
		ResourceManager()
		{ Culture = CultureInfo.CurrentCulture; }

		///<summary>
		///Nested class handles thread-safe singleton resource manager
		///</summary>
		class Nested
		{
			/// <summary>
			/// An explicit static constructor lets the instance be created only when Instance is
			/// first read.
			/// </summary>
			static Nested() { }

			internal static readonly ResourceManager instance = new ResourceManager();
		}

		///<summary>
		///Returns the single instance of the resource manager.
		///</summary>
		public static ResourceManager Instance
		{
			get
			{
				return Nested.instance;
			}
		}

		///<summary>
		///Retrieve the localized string values of all localized options. (culture, strings)
		///</summary>
		private void _setLocalizedStrings()
		{
			string file = string.Empty;

			// The resource name must match the embedded file's full manifest name, or no stream is
			// returned.
			using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("BribeRia.SenseSDK.Resources.LocalizedStrings.xml"))
			{ using (StreamReader sr = new StreamReader(s)) { file = sr.ReadToEnd(); } }

			if (file != string.Empty)
			{
				XmlDocument doc = new XmlDocument();
				// No external entities or DTDs are resolved while parsing the embedded XML.
				doc.XmlResolver = null;
				doc.LoadXml(file);
				IEnumerator ie = doc.DocumentElement.GetEnumerator();
				while (ie.MoveNext())
				{
					XmlElement xe = (XmlElement)ie.Current;
					// Children are matched on element name against the culture name, for example
					// "en-US"; only the first match is used. An attribute that is absent leaves
					// the string that SenseStrings already holds, including one set for a previous
					// culture.
					if (xe.Name == _ci.Name)
					{
						if (xe.HasAttribute("cancel")) { SenseStrings.Cancel = xe.GetAttribute("cancel"); }
						if (xe.HasAttribute("hour")) { SenseStrings.Hour = xe.GetAttribute("hour"); }
						if (xe.HasAttribute("ignore")) { SenseStrings.Ignore = xe.GetAttribute("ignore"); }
						if (xe.HasAttribute("minute")) { SenseStrings.Minute = xe.GetAttribute("minute"); }
						if (xe.HasAttribute("no")) { SenseStrings.No = xe.GetAttribute("no"); }
						if (xe.HasAttribute("off")) { SenseStrings.Off = xe.GetAttribute("off"); }
						if (xe.HasAttribute("ok")) { SenseStrings.Ok = xe.GetAttribute("ok"); }
						if (xe.HasAttribute("on")) { SenseStrings.On = xe.GetAttribute("on"); }
						if (xe.HasAttribute("retry")) { SenseStrings.Retry = xe.GetAttribute("retry"); }
						if(xe.HasAttribute("set")) { SenseStrings.Set = xe.GetAttribute("set"); }
						if (xe.HasAttribute("yes")) { SenseStrings.Yes = xe.GetAttribute("yes"); }
						break;
					}
				}
			}
		}

		///<summary>
		///The current CultureInfo object that string can be resources can be retrieved from
		///</summary>
		public CultureInfo Culture
		{
			get { return _ci; }
			set
			{
				// Strings are reloaded only when the culture actually changes.
				if (this._ci != value)
				{
					this._ci = value;
					_setLocalizedStrings();
				}
			}
		}

		///<summary>
		///Returns the culture-specific string value based on the name of the key in LocalizedStrings.xml
		///</summary>
		///<param name="name">The key of the string value in LocalizedStrings.xml</param>
		///<returns>A culture-specific string value for the key in LocalizedStrings.xml</returns>
		public string GetString(string name)
		{
			// Keys are case-insensitive in any culture. An unknown key returns an empty string
			// rather than throwing.
			switch (name.ToUpper(CultureInfo.InvariantCulture))
			{
				case "CANCEL":
					return SenseStrings.Cancel; 
				case "HOUR":
					 return SenseStrings.Hour;
				case "IGNORE":
					 return SenseStrings.Ignore;
				case "MINUTE":
					 return SenseStrings.Minute;
				case "NO":
					 return SenseStrings.No;
				case "OFF":
					 return SenseStrings.Off;
				case "OK":
						return SenseStrings.Ok;
				case "ON":
						return SenseStrings.On;
				case "RETRY":
						return SenseStrings.Retry;
				case "SET":
						return SenseStrings.Set;
				case "YES":
						return SenseStrings.Yes;
				default:
						return String.Empty;
			}
		}

	}
}
