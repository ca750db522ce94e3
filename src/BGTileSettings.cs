/*
 * Defines four named settings, valued from None as zero to Both as three.
 */
namespace Guppy_Collects
{
	public enum BGTileSettings
	{
		None,
		Horizontal,
		Vertical,
		Both
	}

}
