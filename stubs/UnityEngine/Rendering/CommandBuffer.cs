// Stand-in for the game engine's CommandBuffer: records the draw commands asked of it (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
        private readonly List<string> m_Commands = new List<string>();

        public string name = string.Empty;

        public void Clear() => m_Commands.Clear();
        public void Release() => m_Commands.Clear();
        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) => m_Commands.Add("ClearRenderTarget");
        /// <summary>
        /// Arguments are neither checked nor kept, only the command's name is recorded, where Unity
        /// throws ArgumentNullException for a null renderer.
        /// </summary>
        public void DrawRenderer(Renderer renderer, Material material) => m_Commands.Add("DrawRenderer");
        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex, int shaderPass = -1) => m_Commands.Add("DrawRenderer");
        public void SetRenderTarget(RenderTargetIdentifier rt) => m_Commands.Add("SetRenderTarget");
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) => m_Commands.Add("Blit");
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat) => m_Commands.Add("Blit");
    }

    public struct RenderTargetIdentifier
    {
        private readonly Texture m_Texture;
        private readonly int m_NameID;

        public RenderTargetIdentifier(Texture tex)
        {
            m_Texture = tex;
            m_NameID = -1;
        }

        public RenderTargetIdentifier(int nameID)
        {
            m_Texture = null;
            m_NameID = nameID;
        }

        public static implicit operator RenderTargetIdentifier(Texture tex) => new RenderTargetIdentifier(tex);
        public static implicit operator RenderTargetIdentifier(int nameID) => new RenderTargetIdentifier(nameID);
    }

    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        DstColor = 2,
        SrcColor = 3,
        OneMinusDstColor = 4,
        SrcAlpha = 5,
        OneMinusSrcColor = 6,
        DstAlpha = 7,
        OneMinusDstAlpha = 8,
        SrcAlphaSaturate = 9,
        OneMinusSrcAlpha = 10
    }

    public enum CullMode
    {
        Off = 0,
        Front = 1,
        Back = 2
    }
}
