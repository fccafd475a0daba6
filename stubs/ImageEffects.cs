// Stand-in of a camera effect of the engine's standard assets: it only holds its intensity.
namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.Behaviour
    {
        public float intensity;
    }
}
