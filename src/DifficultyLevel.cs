/*
 * Defines three difficulty levels, Easy, Normal and Hard, valued zero to two.
 */
namespace Guppy_Collects
{
	public enum DifficultyLevel
	{
		Easy,
		Normal,
		Hard
	}
}
