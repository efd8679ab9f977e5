// Stand-in for the game engine's GameObject: name, active state, layer, tag, components and place in the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_DontDestroyOnLoad;
        // The root of a prefab asset: in no scene, never active in a hierarchy (ViewReader).
        internal bool m_Asset;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";

        /// <summary>
        /// A plain field: any int is kept, while Unity accepts only layers 0 to 31 and logs an
        /// error for others.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            s_All.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_Asset)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is taken and null becomes Untagged; Unity takes only tags defined in the
            // project's Tag Manager and reports an error otherwise.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Plain string equality: an undefined tag just gives false here, where Unity reports that
        /// the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        /// <summary>
        /// A destroyed object is silently ignored here; Unity throws for a call on a destroyed
        /// GameObject.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                HierarchyActiveChanged(!was);
            }
        }

        // Runs Awake/OnEnable (or OnDisable) on this object and the descendants whose own state lets the change through.
        internal void HierarchyActiveChanged(bool nowActive)
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    if (nowActive)
                    {
                        mb.Activated();
                    }
                    else
                    {
                        mb.Deactivated();
                    }
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    child.m_GameObject.HierarchyActiveChanged(nowActive);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (!m_Transform.root.m_GameObject.m_Asset)
                {
                    FrameLoop.Register(mb);
                }
                if (activeInHierarchy)
                {
                    mb.Activated();
                }
            }
            return c;
        }

        private static bool Matches(Component c, Type type)
        {
            return !c.m_Destroyed && type.IsInstanceOfType(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (Matches(c, type))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(typeof(T), false, true, list);
            return list.ToArray();
        }

        private void Collect<T>(Type type, bool children, bool includeInactive, List<T> results)
        {
            if (includeInactive || activeInHierarchy || !children)
            {
                foreach (Component c in m_Components)
                {
                    if (Matches(c, type))
                    {
                        results.Add((T)(object)c);
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in m_Transform.m_Children)
                {
                    child.m_GameObject.Collect(type, true, includeInactive, results);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        private Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(type, true, includeInactive, list);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(typeof(T), true, includeInactive, list);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(type, true, includeInactive, list);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        /// <summary>
        /// Inactive parents are searched too; Unity's overload without includeInactive returns only
        /// components on active GameObjects.
        /// </summary>
        private Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private bool Broadcast(string methodName, object parameter)
        {
            bool found = Deliver(methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy)
                {
                    found |= child.m_GameObject.Broadcast(methodName, parameter);
                }
            }
            return found;
        }

        private bool Deliver(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    found |= Messages.Call(mb, methodName, value, true);
                }
            }
            return found;
        }

        // Only the quad is built with its geometry; the other shapes get an empty mesh.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = new Mesh { name = type.ToString() };
            if (type == PrimitiveType.Quad)
            {
                mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
                mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
                mesh.triangles = new[] { 0, 3, 1, 3, 0, 2 };
                mesh.RecalculateNormals();
                mesh.RecalculateBounds();
            }
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
            // Every shape gets a MeshCollider here; Unity gives a Cube a BoxCollider, a Sphere a
            // SphereCollider and a Capsule or Cylinder a CapsuleCollider.
            go.AddComponent<MeshCollider>().sharedMesh = mesh;
            return go;
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in s_All)
            {
                if (go.name == path[path.Length - 1] && go.activeInHierarchy && PathMatches(go.m_Transform, path, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool PathMatches(Transform t, string[] path, bool rooted)
        {
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (path[i].Length == 0 && i == 0)
                {
                    break;
                }
                if (t == null || t.m_GameObject.name != path[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !rooted || t == null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, so FindGameObjectWithTag gives null, while
        /// Unity throws for a tag the project does not define.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return s_All.FindAll(go => go.m_Tag == tag && go.activeInHierarchy).ToArray();
        }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_All)
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (Matches(c, type))
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        internal override Object CloneObject()
        {
            GameObject c = (GameObject)base.CloneObject();
            c.m_Components = new List<Component>();
            c.m_DontDestroyOnLoad = false;
            c.m_Asset = false;
            return c;
        }

        // Copies this object with its components and children; map gets every original -> copy.
        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)CloneObject();
            map[this] = copy;
            foreach (Component c in m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                Component cc = c.CloneComponent(copy);
                map[c] = cc;
                copy.m_Components.Add(cc);
                if (c == m_Transform)
                {
                    copy.m_Transform = (Transform)cc;
                }
                if (cc is MonoBehaviour)
                {
                    FrameLoop.Register((MonoBehaviour)cc);
                }
            }
            s_All.Add(copy);
            foreach (Transform child in m_Transform.m_Children)
            {
                GameObject childCopy = child.m_GameObject.CloneTree(map);
                childCopy.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        // Points the copies' fields that held an original of the copied hierarchy at its copy; the serializable
        // nested classes of serialized fields (and arrays and lists of them) are copied by value, as the
        // engine's copy is.
        internal static void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (Object o in map.Values)
            {
                if (o is MonoBehaviour)
                {
                    RemapFields(o, typeof(MonoBehaviour), map, 0);
                }
            }
        }

        private static void RemapFields(object o, Type stop, Dictionary<Object, Object> map, int depth)
        {
            object made = null;
            for (Type t = o.GetType(); t != stop && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized;
                    if (!serialized && depth == 0 && v is IEnumerable && !(v is string) && !f.IsInitOnly)
                    {
                        // A collection the engine does not serialize is the copy's own, as the class makes it.
                        made = made ?? Activator.CreateInstance(o.GetType(), true);
                        f.SetValue(o, f.GetValue(made));
                        continue;
                    }
                    object copy = Remap(v, map, serialized, depth);
                    if (!ReferenceEquals(copy, v) && !f.IsInitOnly)
                    {
                        f.SetValue(o, copy);
                    }
                }
            }
        }

        private static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static bool ByValue(Type t)
        {
            return t.IsSerializable && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t)
                && t.Namespace != "UnityEngine" && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        private static object Remap(object v, Dictionary<Object, Object> map, bool serialized, int depth)
        {
            Object mapped;
            // Past depth ten the original object is returned and stays shared between original and
            // copy, unlike Unity's Instantiate, which never shares a nested serializable instance
            // between the two.
            if (v == null || depth > 10)
            {
                return v;
            }
            if (v is Object)
            {
                return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            }
            Type type = v.GetType();
            if (v is IList && (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (serialized && !typeof(Object).IsAssignableFrom(item) && !item.IsSerializable)
                {
                    // Items the engine cannot serialize (callbacks added at run time) are not copied: the copy starts
                    // with none.
                    return type.IsArray ? Array.CreateInstance(item, 0) : Activator.CreateInstance(type);
                }
                if (!typeof(Object).IsAssignableFrom(item) && !(serialized && ByValue(item)))
                {
                    return v;
                }
                IList copy = type.IsArray ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(type, v);
                for (int i = 0; i < copy.Count; i++)
                {
                    copy[i] = Remap(copy[i], map, serialized, depth + 1);
                }
                return copy;
            }
            if (serialized && ByValue(type))
            {
                object copy = s_Clone.Invoke(v, null);
                RemapFields(copy, typeof(object), map, depth + 1);
                return copy;
            }
            return v;
        }

        internal void ActivateNew()
        {
            if (activeInHierarchy)
            {
                HierarchyActiveChanged(true);
            }
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                HierarchyActiveChanged(false);
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.m_GameObject.DestroyNow();
            }
            foreach (Component c in m_Components.ToArray())
            {
                c.Destroyed();
            }
            Transform parent = m_Transform.m_Parent;
            if (parent != null)
            {
                // By reference: a destroyed object equals no live one (nor itself, to Equals).
                parent.m_Children.RemoveAll(t => ReferenceEquals(t, m_Transform));
                m_Transform.m_Parent = null;
            }
            s_All.Remove(this);
            m_Destroyed = true;
        }
    }
}
