/*
 * Implementers get callbacks when a blend painter is selected or unselected.
 */
namespace Ferr
{
	public interface IBlendPaintable
	{
		void OnPainterSelected(IBlendPaintType aPainter);
		void OnPainterUnselected(IBlendPaintType aPainter);
	}
}
