// Stand-in for the game engine's Sprite: a rectangle of a texture with its pivot and border (nothing is drawn).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private Vector4 m_Border;
        private float m_PixelsPerUnit = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit,
                m_Border = border,
                name = texture == null ? string.Empty : texture.name
            };
        }

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 pivot => m_Pivot;
        public Vector4 border => m_Border;
        public float pixelsPerUnit => m_PixelsPerUnit;
        public bool packed => false;
        public Texture2D associatedAlphaSplitTexture => null;
        public Bounds bounds => new Bounds((m_Rect.size / 2f - m_Pivot) / m_PixelsPerUnit, m_Rect.size / m_PixelsPerUnit);
        public Vector2 textureRectOffset => Vector2.zero;
        public SpritePackingMode packingMode => SpritePackingMode.Rectangle;
        public SpritePackingRotation packingRotation => SpritePackingRotation.None;

        // The sprite's mesh: its rectangle as two triangles until OverrideGeometry gives another, in pixels from the rect's corner.
        private Vector2[] m_Vertices;
        private ushort[] m_Triangles = { 0, 1, 2, 2, 1, 3 };

        /// <summary>
        /// Unity builds a tight outline of the texture's opaque pixels for SpriteMeshType.Tight;
        /// this stub ignores meshType and extrude and uses the full rectangle as two triangles
        /// until OverrideGeometry.
        /// </summary>
        private Vector2[] PixelVertices => m_Vertices ?? new[] { Vector2.zero, new Vector2(m_Rect.width, 0f), new Vector2(0f, m_Rect.height), m_Rect.size };

        public Vector2[] vertices => System.Array.ConvertAll(PixelVertices, v => (v - m_Pivot) / m_PixelsPerUnit);
        public ushort[] triangles => (ushort[])m_Triangles.Clone();

        public Vector2[] uv
        {
            get
            {
                float w = m_Texture == null || m_Texture.width == 0 ? 1f : m_Texture.width, h = m_Texture == null || m_Texture.height == 0 ? 1f : m_Texture.height;
                return System.Array.ConvertAll(PixelVertices, v => new Vector2((m_Rect.x + v.x) / w, (m_Rect.y + v.y) / h));
            }
        }

        public void OverrideGeometry(Vector2[] vertices, ushort[] triangles)
        {
            m_Vertices = (Vector2[])vertices.Clone();
            m_Triangles = (ushort[])triangles.Clone();
        }
    }

    public enum SpritePackingMode
    {
        Tight = 0,
        Rectangle = 1
    }

    public enum SpritePackingRotation
    {
        None = 0,
        Any = 15
    }

    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }
}
