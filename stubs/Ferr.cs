// Stand-in of an interface of an outside terrain library, named by src/Ferr/IBlendPaintable.cs.
namespace Ferr
{
    public interface IBlendPaintType
    {
    }
}
