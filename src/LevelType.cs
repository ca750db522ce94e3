/*
 * Defines four level kinds, Junkyard through Supermarket, valued zero to three.
 */
namespace Guppy_Collects
{
	public enum LevelType
	{
		Junkyard,
		Snow,
		Graveyard,
		Supermarket
	}
}
