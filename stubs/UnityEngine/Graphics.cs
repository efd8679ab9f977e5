// Stand-in for the game engine's Graphics and GL drawing calls: the stand-in draws nothing, so the calls have no effect.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Graphics
    {
        /// <summary>
        /// The Blit overloads draw nothing here; Unity draws the source into the target through the
        /// material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
        }

        public static void Blit(Texture source, Material mat, int pass = -1)
        {
        }

        public static void SetRenderTarget(RenderTexture rt)
        {
            RenderTexture.active = rt;
        }

        public static void SetRenderTarget(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
        {
            RenderTexture.active = colorBuffer.m_Texture;
        }

        public static void ExecuteCommandBuffer(CommandBuffer buffer)
        {
        }
    }

    public sealed class GL
    {
        public const int LINES = 1;

        public static Matrix4x4 modelview = Matrix4x4.identity;
        private static Matrix4x4 s_Saved = Matrix4x4.identity;

        /// <summary>
        /// One saved slot: a second PushMatrix overwrites the first, where Unity keeps a stack.
        /// </summary>
        public static void PushMatrix() => s_Saved = modelview;
        public static void PopMatrix() => modelview = s_Saved;
        public static void MultMatrix(Matrix4x4 m) => modelview = modelview * m;
        public static void LoadOrtho() => modelview = Matrix4x4.identity;
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void Color(Color c) { }
        public static void IssuePluginEvent(int eventID) { }
    }

    public class SystemInfo
    {
        /// <summary>
        /// Both checks always answer true; Unity answers for the actual graphics device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
        public static bool SupportsTextureFormat(TextureFormat format) => true;

        public static bool graphicsMultiThreaded => false;
        public static int processorFrequency => 0;
        public static string deviceModel => System.Environment.MachineName;
        /// <summary>
        /// The machine name, not a generated identifier as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier => System.Environment.MachineName;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static int systemMemorySize => (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string deviceName => System.Environment.MachineName;
    }

    public sealed class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color ambientLight = Color.gray;
        public static float ambientIntensity = 1f;
    }

    public sealed class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightmapsMode lightmapsMode;
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2
    }

    // The host has no system clipboard wired in; the copy buffer lives for the run.
    public class GUIUtility
    {
        internal static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
