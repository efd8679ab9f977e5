// Stand-in for the game engine's MaterialPropertyBlock: per-renderer property values (kept, never drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void Clear() => m_Values.Clear();
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.IdName(nameID), value);
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.IdName(nameID), value);
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.IdName(nameID), value);
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.IdName(nameID), value);
        public void AddVector(string name, Vector4 value) => SetVector(name, value);

        private T Get<T>(string name)
        {
            object v;
            return m_Values.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public float GetFloat(string name) => Get<float>(name);
        public float GetFloat(int nameID) => GetFloat(Shader.IdName(nameID));
        public Color GetColor(string name) => Get<Color>(name);
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public Vector4 GetVector(int nameID) => GetVector(Shader.IdName(nameID));
        public Texture GetTexture(string name) => Get<Texture>(name);
    }
}
