using BribeRia.SenseSDK.DrawingCE;

namespace BribeRia.SenseSDK
{
	/// <summary>
	/// Specifies the kind of items to display in a
	/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> when users select
	/// dates and times to notify the parent SensePanel control.
	/// </summary>
	public partial class SensePanelDateTimeItem
	{
		/// <summary>
		/// The <see cref="Style">Style</see> specifies the kind of items to display in a
		/// <see cref="SensePanelDateTimeItem">SensePanelDateTimeItem</see> when
		/// notifying the parent SensePanel control.
		/// </summary>
		public enum Style
		{
			/// <summary>
			/// Presents a date only.
			/// </summary>
			Date,

			/// <summary>
			/// Presents a time only.
			/// </summary>
			Time,

			/// <summary>
			/// Presents a date and time.
			/// </summary>
			DateTime
		}
	}
}
