// Stand-in for the game engine's Renderer: materials and draw settings of a drawn object (nothing is drawn).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        public bool enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public Bounds bounds;

        public bool isVisible
        {
            // Unity reports whether any camera sees the renderer; this stub, which draws nothing,
            // only checks that the renderer is enabled and its object active in the hierarchy.
            get { return enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new[] { value }; m_Instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
        }

        // As in the engine, reading material gives this renderer its own copies.
        public Material material
        {
            get { return materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null)
                        {
                            m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                        }
                    }
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; m_Instanced = true; }
        }

        private MaterialPropertyBlock m_Block;

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block = properties == null ? null : new MaterialPropertyBlock { m_Values = new System.Collections.Generic.Dictionary<string, object>(properties.m_Values) };
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.m_Values = m_Block == null ? new System.Collections.Generic.Dictionary<string, object>() : new System.Collections.Generic.Dictionary<string, object>(m_Block.m_Values);
        }

        internal override Component CloneComponent(GameObject owner)
        {
            Renderer r = (Renderer)base.CloneComponent(owner);
            r.m_Materials = (Material[])m_Materials.Clone();
            r.m_Instanced = false;
            return r;
        }
    }
}
