// Stand-in for the Standard Assets bloom image effect: only the blur kinds that src names.
namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized
    {
        public enum BlurType
        {
            Standard,
        }
    }
}
