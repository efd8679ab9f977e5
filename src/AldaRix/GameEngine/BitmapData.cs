using UnityEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Image data whose texture arrives later through an asynchronous load.
    /// </summary>
    public class BitmapData : IAsyncLoad
    {
        public BitmapData(int width, int height, bool transparent, uint fillColor)
        {
        }

        public Texture TextureData { get; private set; }

        public UnityEngine.Object target
        {
            set { TextureData = value as Texture; }
        }
    }
}
