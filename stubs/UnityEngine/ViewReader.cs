// Stand-in for the engine's prefab assets: the project keeps each prefab the code loads as a plain-text view
// (<folder>/<path>.view: the GameObject tree by name, the components on each object and the fields the
// prefab wires), and this builds the prefab from it, as the engine builds a prefab from its asset. The
// prefab is an asset: it is in no scene, nothing on it wakes or ticks, and Instantiate copies it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class ViewReader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        private class Setting
        {
            public GameObject m_Object;
            public string m_Key;
            public string m_Value;
            public int m_Line;
        }

        public static GameObject Build(string file)
        {
            string[] lines = File.ReadAllLines(file);
            List<GameObject> stack = new List<GameObject>();
            List<Setting> settings = new List<Setting>();
            GameObject root = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd();
                string text = line.TrimStart(' ');
                if (text.Length == 0 || text[0] == '#')
                {
                    continue;
                }
                int depth = (line.Length - text.Length) / 2;
                string where = file + ":" + (n + 1);
                int eq = text.IndexOf('=');
                if (eq >= 0)
                {
                    if (depth < 1 || depth != stack.Count)
                    {
                        throw new FormatException(where + ": a setting goes one level under its object, before its children");
                    }
                    settings.Add(new Setting { m_Object = stack[depth - 1], m_Key = text.Substring(0, eq).Trim(), m_Value = text.Substring(eq + 1).Trim(), m_Line = n + 1 });
                    continue;
                }
                if (depth > stack.Count || (depth == 0 && root != null))
                {
                    throw new FormatException(where + ": an object line out of place");
                }
                // A name in double quotes is taken as written (spaces at its ends, '/').
                int quote = text[0] == '"' ? text.IndexOf('"', 1) : -1;
                int colon = text.IndexOf(':', quote + 1);
                GameObject go = new GameObject(quote > 0 ? text.Substring(1, quote - 1) : colon < 0 ? text.Trim() : text.Substring(0, colon).Trim());
                if (depth == 0)
                {
                    root = go;
                    root.m_Asset = true;
                }
                else
                {
                    go.transform.SetParent(stack[depth - 1].transform, false);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                if (colon >= 0)
                {
                    AddComponents(go, text.Substring(colon + 1), where);
                }
            }
            if (root == null)
            {
                throw new FormatException(file + ": no object");
            }
            foreach (Setting s in settings)
            {
                Apply(root, s, file + ":" + s.m_Line);
            }
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                GameObject.s_All.Remove(t.gameObject);
            }
            return root;
        }

        // Components named on the line, in order; one that an earlier one's RequireComponent already added is
        // taken instead of added twice.
        private static void AddComponents(GameObject go, string names, string where)
        {
            List<Component> implicitOnes = new List<Component>();
            foreach (string name in names.Split(','))
            {
                Type type = FindType(name.Trim(), where);
                Component taken = implicitOnes.Find(c => c.GetType() == type);
                if (taken != null)
                {
                    implicitOnes.Remove(taken);
                    continue;
                }
                int before = go.m_Components.Count;
                Component added = go.AddComponent(type);
                for (int i = before; i < go.m_Components.Count; i++)
                {
                    if (go.m_Components[i] != added)
                    {
                        implicitOnes.Add(go.m_Components[i]);
                    }
                }
            }
        }

        private static Type FindType(string name, string where)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found))
            {
                return found;
            }
            found = Search(name, where);
            if (found == null && !s_AllLoaded)
            {
                LoadReferences();
                found = Search(name, where);
            }
            if (found == null)
            {
                throw new FormatException(where + ": no component " + name);
            }
            s_Types[name] = found;
            return found;
        }

        private static bool s_AllLoaded;

        // Loads the assemblies the loaded ones refer to, as the engine has every script assembly loaded.
        private static void LoadReferences()
        {
            s_AllLoaded = true;
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                if (!seen.Add(asm.GetName().Name))
                {
                    continue;
                }
                foreach (AssemblyName reference in asm.GetReferencedAssemblies())
                {
                    if (!seen.Contains(reference.Name))
                    {
                        try
                        {
                            queue.Enqueue(Assembly.Load(reference));
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
        }

        private static Type Search(string name, string where)
        {
            Type found = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    if (typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName.Replace('+', '.') == name))
                    {
                        if (found != null && found != t)
                        {
                            throw new FormatException(where + ": two components are named " + name + "; give the full name");
                        }
                        found = t;
                    }
                }
            }
            return found;
        }

        private static void Apply(GameObject root, Setting s, string where)
        {
            if (s.m_Key == "active")
            {
                s.m_Object.SetActive(bool.Parse(s.m_Value));
                return;
            }
            int dot = s.m_Key.LastIndexOf('.');
            if (dot < 0)
            {
                throw new FormatException(where + ": a setting is active or Comp.member");
            }
            Type type = FindType(s.m_Key.Substring(0, dot), where);
            Component comp = s.m_Object.m_Components.Find(c => c.GetType() == type);
            if (comp == null)
            {
                throw new FormatException(where + ": " + s.m_Object.name + " has no " + type.Name);
            }
            SetMember(comp, s.m_Key.Substring(dot + 1), s.m_Value, root, where);
        }

        /// <summary>
        /// Unlike the engine's serializer, which fills only public or [SerializeField] fields and
        /// never calls property setters, this sets any instance field of any access found on the
        /// type or its bases (nearest type first) and, failing that, runs the setter of a writable
        /// property.
        /// </summary>
        private static void SetMember(object target, string member, string value, GameObject root, string where)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null)
                {
                    f.SetValue(target, Parse(f.FieldType, value, root, where));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Parse(p.PropertyType, value, root, where));
                    return;
                }
            }
            throw new FormatException(where + ": " + target.GetType().Name + " has no member " + member);
        }

        private static object Parse(Type type, string value, GameObject root, string where)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<string> parts = Split(value, ',');
                IList list = type.IsArray ? (IList)Array.CreateInstance(item, parts.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Count; i++)
                {
                    object v = Parse(item, parts[i], root, where);
                    if (type.IsArray)
                    {
                        list[i] = v;
                    }
                    else
                    {
                        list.Add(v);
                    }
                }
                return list;
            }
            // A material asset in the engine keeps its own property values, but the one built here
            // holds nothing from the view except the shader it names.
            if (type == typeof(Material))
            {
                // A material (art the prefab carries) is named by its shader.
                return new Material(Shader.Find(value));
            }
            // A prefab in the engine can also point at other assets outside its own tree, but here
            // a reference can only name an object inside this prefab: "." for the root, a quoted
            // exact name found depth first, or else a path given to Transform.Find. Any other
            // reference makes the build throw.
            if (typeof(Object).IsAssignableFrom(type) && !(value.StartsWith("{") && value.EndsWith("}")))
            {
                Transform t = value == "." ? root.transform : value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"' ? FindNamed(root.transform, value.Substring(1, value.Length - 2)) : root.transform.Find(value);
                if (t == null)
                {
                    throw new FormatException(where + ": no object " + value);
                }
                if (type == typeof(GameObject))
                {
                    return t.gameObject;
                }
                Component c = t.gameObject.GetComponent(type);
                if (c == null)
                {
                    throw new FormatException(where + ": " + value + " has no " + type.Name);
                }
                return c;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color))
            {
                float[] n = Array.ConvertAll(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), x => float.Parse(x, CultureInfo.InvariantCulture));
                float w = n.Length > 3 ? n[3] : (type == typeof(Color) ? 1f : 0f);
                if (type == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
                }
                return type == typeof(Vector4) ? (object)new Vector4(n[0], n[1], n[2], w) : new Color(n[0], n[1], n[2], w);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            if (value.StartsWith("{") && value.EndsWith("}"))
            {
                // The engine writes such a nested value only for a class marked [Serializable],
                // but here any type is built through its parameterless constructor, public or not.
                // Its fields are then set through SetMember under the same rules as a component's.
                object nested = Activator.CreateInstance(type, true);
                foreach (string pair in Split(value.Substring(1, value.Length - 2), ';'))
                {
                    int colon = pair.IndexOf(':');
                    if (colon < 0)
                    {
                        throw new FormatException(where + ": a nested field is field: value");
                    }
                    SetMember(nested, pair.Substring(0, colon).Trim(), pair.Substring(colon + 1).Trim(), root, where);
                }
                return nested;
            }
            throw new FormatException(where + ": no value of " + type.Name + " reads " + value);
        }

        // The items between separators outside braces, trimmed; an empty value has none.
        // The first object in the tree, depth first, whose name is exactly this one.
        private static Transform FindNamed(Transform t, string name)
        {
            if (t.name == name)
            {
                return t;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform found = FindNamed(t.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static List<string> Split(string value, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i <= value.Length; i++)
            {
                if (i == value.Length || (value[i] == separator && depth == 0))
                {
                    string part = value.Substring(start, i - start).Trim();
                    if (part.Length > 0 || i < value.Length)
                    {
                        parts.Add(part);
                    }
                    start = i + 1;
                }
                else if (value[i] == '{')
                {
                    depth++;
                }
                else if (value[i] == '}')
                {
                    depth--;
                }
            }
            return parts;
        }
    }
}
