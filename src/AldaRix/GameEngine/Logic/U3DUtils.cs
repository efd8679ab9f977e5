using System;
using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Interface;
using Object = UnityEngine.Object;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Helpers over the engine's objects: finding, parenting, layers, colliders, loading child
    /// resources and picking.
    /// </summary>
    public static class U3DUtils
    {
        private static readonly DateTime s_Start = DateTime.UtcNow;

        /// <summary>
        /// Milliseconds since the game started.
        /// </summary>
        public static int GetTimer()
        {
            return (int)(DateTime.UtcNow - s_Start).TotalMilliseconds;
        }

        /// <summary>
        /// With no root, a scene path such as "/Sprites/Monster_chenbaomen"; under a root, a path
        /// below it or the first descendant of that name.
        /// </summary>
        public static GameObject FindGameObjectByName(GameObject root, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (!root)
            {
                return GameObject.Find(name);
            }
            if (name.IndexOf('/') >= 0)
            {
                Transform t = root.transform.Find(name);
                return t ? t.gameObject : null;
            }
            Transform found = FindChild(root.transform, name);
            return found ? found.gameObject : null;
        }

        private static Transform FindChild(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindChild(child, name);
                if (found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts child under parent; with resetTransform it sits at the parent's origin with no
        /// rotation and, unless keepScale, unit scale.
        /// </summary>
        public static void AddChild(GameObject parent, GameObject child, bool resetTransform = true, bool keepScale = false)
        {
            if (!parent || !child)
            {
                return;
            }
            Transform t = child.transform;
            t.parent = parent.transform;
            if (resetTransform)
            {
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                if (!keepScale)
                {
                    t.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Sets the layer of go and all below it, leaving the objects named in ignoreList (and
        /// what is below them) as they are.
        /// </summary>
        public static void ReplaceLayerInChildren(GameObject go, int layer, string[] ignoreList = null)
        {
            if (!go || layer < 0)
            {
                return;
            }
            if (ignoreList != null && Array.IndexOf(ignoreList, go.name) >= 0)
            {
                return;
            }
            go.layer = layer;
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; ++i)
            {
                ReplaceLayerInChildren(t.GetChild(i).gameObject, layer, ignoreList);
            }
        }

        /// <summary>
        /// Makes a UI item from its prefab under MU2Prefabs/UI (named after T when no path is
        /// given) and returns its T; null when the prefab is missing.
        /// </summary>
        public static T NEW<T>(string path = "", bool active = true) where T : class
        {
            if (string.IsNullOrEmpty(path))
            {
                path = typeof(T).ToString();
            }
            GameObject prefab = Resources.Load(string.Format("MU2Prefabs/UI/{0}", path)) as GameObject;
            if (!prefab)
            {
                return null;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.SetActive(active);
            return go.GetComponent(typeof(T)) as T;
        }

        public static T AS<T>(GameObject go) where T : Component
        {
            return go ? go.GetComponent<T>() : null;
        }

        public static GameObject Clone(GameObject parent, GameObject template)
        {
            if (!template)
            {
                return null;
            }
            GameObject go = (GameObject)Object.Instantiate(template);
            if (parent)
            {
                Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = template.transform.localPosition;
                t.localRotation = template.transform.localRotation;
                t.localScale = template.transform.localScale;
                go.layer = parent.layer;
            }
            go.SetActive(true);
            return go;
        }

        public static BoxCollider AddBoxCollider(GameObject go, Vector3 center, Vector3 size, bool isTrigger = false)
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (!box)
            {
                box = go.AddComponent<BoxCollider>();
            }
            box.center = center;
            box.size = size;
            box.isTrigger = isTrigger;
            return box;
        }

        public static ChildResLoader LoadChildRes(string assetName, string bundleID, GameObject parent, Vector3 localPosition, float scale = 1f, int layer = -1, OnLoadChildResComplete callback = null)
        {
            ChildResLoaderData data = new ChildResLoaderData();
            data.assetName = assetName;
            data.bundleID = bundleID;
            data.parent = parent;
            data.localPosition = localPosition;
            data.scale = scale;
            data.layer = layer;
            return new ChildResLoader(data, callback);
        }

        /// <summary>
        /// Loads a flag model through a JunQiLoader on go (which goes away once done) and hands it
        /// over with its load data.
        /// </summary>
        public static void LoadJunQiRes(GameObject go, string resName, OnLoadJunQiComplete callback)
        {
            JunQiLoaderData data = new JunQiLoaderData();
            data.name = resName;
            data.Parent = go;
            JunQiLoader loader = go.AddComponent<JunQiLoader>();
            loader.ResName = resName;
            loader.Complete = delegate (JunQiLoader l, GameObject junqi)
            {
                if (callback != null)
                {
                    callback(data, junqi);
                }
            };
        }

        /// <summary>
        /// A bare body part (an Equip model such as "ZS_head_00") made from the preloaded parts.
        /// </summary>
        public static GameObject LoadNudeModelByName(string name)
        {
            return MuAssetManager.Instance.InstantiateLeaderGameObject(MuAssetManager.GetBundleID("Equip", name));
        }

        /// <summary>
        /// Points the materials of a model loaded from a bundle at the shaders of the same name
        /// the game holds.
        /// </summary>
        public static void LoadRoleShaderAgain(GameObject go)
        {
            if (!go)
            {
                return;
            }
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material m in r.sharedMaterials)
                {
                    if (m && m.shader)
                    {
                        Shader s = Shader.Find(m.shader.name);
                        if (s)
                        {
                            m.shader = s;
                        }
                    }
                }
            }
        }

        public static void SetWingColor(GameObject go, Color color)
        {
            if (!go)
            {
                return;
            }
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material m in r.materials)
                {
                    if (m && m.HasProperty("_Color"))
                    {
                        m.SetColor("_Color", color);
                    }
                }
            }
        }

        /// <summary>
        /// The size of the model's renderers together.
        /// </summary>
        public static Vector3 GetMeshSize(Transform t)
        {
            Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return Vector3.zero;
            }
            Bounds b = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; ++i)
            {
                b.Encapsulate(renderers[i].bounds);
            }
            return b.size;
        }

        /// <summary>
        /// The point of the ground (the Non-Barrier layer) under x, z, found by a ray down from
        /// height 200; y stays when there is no ground there.
        /// </summary>
        public static Vector3 GetGroundPosition(float x, float z, float y = 0f)
        {
            RaycastHit hit;
            if (Physics.Raycast(new Ray(new Vector3(x, 200f, z), Vector3.down), out hit, 300f, 1 << LayerMask.NameToLayer("Non-Barrier")))
            {
                y = hit.point.y;
            }
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// The object under a screen position on the given layers, seen through the main camera.
        /// </summary>
        public static GameObject HitTest(Vector3 screenPosition, int layerMask)
        {
            Camera cam = Global.MainCamera ? Global.MainCamera : Camera.main;
            if (!cam)
            {
                return null;
            }
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, layerMask))
            {
                return hit.collider.gameObject;
            }
            return null;
        }

        public static IObject GetGameObjectOwnerObject(GameObject go)
        {
            OwnerTypeManager owner = go ? go.GetComponentInParent<OwnerTypeManager>() : null;
            return owner ? owner.OwnerObject : null;
        }

        /// <summary>
        /// An ARGB colour as the rrggbb text NGUI colour codes use, e.g. 0xFFFFA500 gives "ffa500".
        /// </summary>
        public static string ConvertToNguiColor(uint argb)
        {
            return (argb & 0xFFFFFF).ToString("x6");
        }

        /// <summary>
        /// Hangs a goods model's configured effects on it: GoodVO.GuaJieTeXiao names the effects
        /// and GuaJieDian their hang points, '|'-separated and paired in order.
        /// </summary>
        public static void AddSpecialGameObjects4Goods(GameObject go, int goodsID, int layer, float scale)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsID);
            if (!go || vo == null || string.IsNullOrEmpty(vo.GuaJieTeXiao) || string.IsNullOrEmpty(vo.GuaJieDian))
            {
                return;
            }
            string[] effects = vo.GuaJieTeXiao.Split('|');
            string[] points = vo.GuaJieDian.Split('|');
            for (int i = 0; i < effects.Length && i < points.Length; ++i)
            {
                GameObject hang = FindGameObjectByName(go, points[i]);
                if (hang && !string.IsNullOrEmpty(effects[i]))
                {
                    LoadChildRes(effects[i], MuAssetManager.GetBundleID("Decoration", effects[i]), hang, Vector3.zero, scale, layer);
                }
            }
        }

        /// <summary>
        /// The tables of the project give monsters no extra hang effects, so a monster model is
        /// shown as it is loaded.
        /// </summary>
        public static void AddSpecialGameObjects4Monster(GameObject go, int monsterID)
        {
        }

        /// <summary>
        /// Swaps a model's materials for the ones of a shader id (a goods' forge or star look), slot
        /// by slot as RoleModelMergeHelper does: a slot MaterialManager has a replacement for takes
        /// it, the others keep theirs, and a shader id of 0 or less keeps them all.
        /// sharedMaterials sets the renderers' shared materials, else each renderer's own.
        /// </summary>
        public static void ReplaceMaterials(GameObject go, int shaderID, bool includeInactive = true, bool sharedMaterials = false)
        {
            if (!go || shaderID <= 0)
            {
                return;
            }
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>(includeInactive);
            for (int i = 0; i < renderers.Length; ++i)
            {
                Material[] mats = renderers[i].sharedMaterials;
                bool replaced = false;
                for (int j = 0; j < mats.Length; ++j)
                {
                    Material newMat;
                    if (MaterialManager.GetReplacedMaterial(mats[j], shaderID, out newMat) && newMat)
                    {
                        mats[j] = newMat;
                        replaced = true;
                    }
                }
                if (!replaced)
                {
                    continue;
                }
                if (sharedMaterials)
                {
                    renderers[i].sharedMaterials = mats;
                }
                else
                {
                    renderers[i].materials = mats;
                }
            }
        }

        /// <summary>
        /// The monster table of the project gives a monster no shader id, so a monster keeps the
        /// materials of its model.
        /// </summary>
        public static void ReplaceMaterials4Monster(GameObject go, int monsterID)
        {
        }

        /// <summary>
        /// The NPC table of the project gives an NPC no shader id, so an NPC keeps the materials of
        /// its model.
        /// </summary>
        public static void ReplaceMaterials4NPC(GameObject go, int npcID)
        {
        }

        public static bool ComponentIsEnabled(Behaviour component)
        {
            return component && component.enabled && component.gameObject.activeInHierarchy;
        }
    }
}
