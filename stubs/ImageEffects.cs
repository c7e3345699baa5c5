// Stand-in for Unity's standard image effects (UnityStandardAssets.ImageEffects): camera components that are only switched on and off; nothing is rendered.
namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.Behaviour
    {
        public bool extraBlur;
    }

    public class Grayscale : UnityEngine.Behaviour
    {
    }
}
