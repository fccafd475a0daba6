/*
 * Enumerates six path point kinds, such as free, locked, auto, and sharp.
 */
namespace Ferr
{
	public enum PointType
	{
		Free,
		Locked,
		Auto,
		AutoSymmetrical,
		Sharp,
		CircleCorner,
	}
}
