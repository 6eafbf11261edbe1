namespace BribeRia.SenseSDK.Resources.VGA
{
	/// <summary>
	/// The images of VGA screens, embedded as BribeRia.SenseSDK.Resources.VGA.{name}.png.
	/// </summary>
	public class Images : QVGA.Images
	{
		protected override string Set { get { return "VGA"; } }
	}
}
