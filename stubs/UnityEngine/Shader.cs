// Stand-in for the game engine's Shader: a shader by name, with numbered property names and global values (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly List<string> s_PropertyNames = new List<string>();
        private static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        public static int globalMaximumLOD = int.MaxValue;

        /// <summary>
        /// Unlike Unity, where Find gives null for a shader that does not exist, this stub makes
        /// and keeps a shader for any name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s_Shaders[name] = s = new Shader { name = name };
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id = s_PropertyNames.IndexOf(name);
            if (id < 0)
            {
                id = s_PropertyNames.Count;
                s_PropertyNames.Add(name);
            }
            return id;
        }

        internal static string IdName(int id)
        {
            return s_PropertyNames[id];
        }

        public static void SetGlobalFloat(string name, float value) => s_Globals[name] = value;
        public static void SetGlobalVector(string name, Vector4 value) => s_Globals[name] = value;
        public static void SetGlobalTexture(string name, Texture value) => s_Globals[name] = value;
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => s_Globals[name] = value;
        public static void SetGlobalFloat(int nameID, float value) => SetGlobalFloat(IdName(nameID), value);
        public static void SetGlobalVector(int nameID, Vector4 value) => SetGlobalVector(IdName(nameID), value);
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) => SetGlobalMatrix(IdName(nameID), value);
        public static void EnableKeyword(string keyword) => s_Globals["#" + keyword] = true;
        public static void DisableKeyword(string keyword) => s_Globals.Remove("#" + keyword);
        public static bool IsKeywordEnabled(string keyword) => s_Globals.ContainsKey("#" + keyword);
    }
}
