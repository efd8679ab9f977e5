// Stand-in for the game engine's Cubemap: a six-faced texture's size (nothing is drawn).
namespace UnityEngine
{
    public sealed class Cubemap : Texture
    {
        public TextureFormat format;

        public Cubemap(int size, TextureFormat format, bool mipmap)
        {
            m_Width = m_Height = size;
            this.format = format;
        }
    }
}
