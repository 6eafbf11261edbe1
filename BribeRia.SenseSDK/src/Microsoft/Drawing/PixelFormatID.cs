namespace Microsoft.Drawing
{
	/// <summary>
	/// Pixel format of the imaging API; a 4-byte value inside ImageInfo, BitmapData and
	/// IBitmapImage. No member is named by the callers.
	/// </summary>
	public enum PixelFormatID
	{
	}
}
