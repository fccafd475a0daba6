/*
 * Declares a two-member enum naming a left and right side.
 */
namespace Ferr.Example
{
	public enum Side
	{
		Left, Right
	}
}
