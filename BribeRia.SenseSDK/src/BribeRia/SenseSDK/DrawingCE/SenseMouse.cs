namespace BribeRia.SenseSDK.DrawingCE
{
	///<summary>
	///Sense mouse behavior when using touch screens.
	///</summary>
	public static class SenseMouse
		{
			///<summary>
			///Number of milliseconds to pause before executing code after touch
			///</summary>
			public static int ThreadSleep = 100;

			///<summary>
			///Minimum touch movement in pixels on a VGA screen
			///</summary>
			public static int MinimumMovement_VGA = 15;

			///<summary>
			///Minimum touch movement in pixels on a QVGA screen
			///</summary>
			public static int MinimumMovement_QVGA = 8;

	}
}
