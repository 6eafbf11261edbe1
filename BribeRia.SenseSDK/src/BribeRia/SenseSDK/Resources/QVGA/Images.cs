using System.IO;

namespace BribeRia.SenseSDK.Resources.QVGA
{
	/// <summary>
	/// The images of one screen resolution, embedded in this assembly as
	/// BribeRia.SenseSDK.Resources.{set}.{name}.png.
	/// </summary>
	public class Images
	{
		protected virtual string Set { get { return "QVGA"; } }

		public Stream GetImageFromResource(string name)
		{
			return typeof(Images).Assembly.GetManifestResourceStream("BribeRia.SenseSDK.Resources." + Set + "." + name + ".png");
		}

		public MemoryStream GetIImageFromResource(string name)
		{
			MemoryStream ms = new MemoryStream();
			using (Stream s = GetImageFromResource(name)) { s.CopyTo(ms); }
			return ms;
		}
	}
}
