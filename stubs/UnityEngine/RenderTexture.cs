// Stand-in for the game engine's RenderTexture: a render target's size and format (nothing is drawn).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;

        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public RenderBuffer colorBuffer
        {
            get { return new RenderBuffer(this); }
        }

        public RenderBuffer depthBuffer
        {
            get { return new RenderBuffer(this); }
        }

        public void DiscardContents()
        {
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        /// <summary>
        /// Unlike Unity, where IsCreated is false until the texture is created or first used, this
        /// stub reports true from construction on and after Release.
        /// </summary>
        public bool IsCreated()
        {
            return true;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public struct RenderBuffer
    {
        internal readonly RenderTexture m_Texture;

        internal RenderBuffer(RenderTexture texture)
        {
            m_Texture = texture;
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        Default = 7,
        R8 = 16
    }
}
