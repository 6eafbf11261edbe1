/*
 * Interpolation quality hints: default, nearest neighbor, bilinear, averaging or bicubic.
 */
namespace Microsoft.Drawing
{
	public enum InterpolationHint
	{
		InterpolationHintDefault,
		InterpolationHintNearestNeighbor,
		InterpolationHintBilinear,
		InterpolationHintAveraging,
		InterpolationHintBicubic
	}
}
