/*
 * Implementers return a T interpolated toward aWith by the float aLerp.
 */
namespace Ferr
{
	public interface ILerpable<T>
	{
		T Lerp(T aWith, float aLerp);
	}
}
