/*
 * Implementers expose a single read-only integer edge override value.
 */
namespace Ferr
{
	public interface IEdgeOverride
	{
		int EdgeOverride { get; }
	}
}
