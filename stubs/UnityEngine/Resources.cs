// Stand-in for the game engine's Resources: a prefab the project keeps as a view (ViewFolder/<path>.view,
// set by the host) is built from it once and kept; a text file kept there (<path>.csv, .txt, ...) loads as a
// TextAsset of its bytes; else a load gives what the host's maker of blank placeholders gives for it
// (Placeholder), or null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Resources
    {
        public static Func<string, Type, Object> Placeholder;

        public static string ViewFolder;

        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = LoadView(path);
            if (prefab != null && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                return prefab;
            }
            if (prefab != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return prefab.GetComponent(systemTypeInstance);
            }
            TextAsset text = LoadText(path);
            if (text != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return text;
            }
            return Placeholder != null ? Placeholder(path, systemTypeInstance) : null;
        }

        private static GameObject LoadView(string path)
        {
            GameObject prefab;
            if (!s_Prefabs.TryGetValue(path, out prefab))
            {
                string file = ViewFolder == null ? null : Path.Combine(ViewFolder, path + ".view");
                if (file == null || !File.Exists(file))
                {
                    return null;
                }
                prefab = ViewReader.Build(file);
                s_Prefabs[path] = prefab;
            }
            return prefab;
        }

        private static TextAsset LoadText(string path)
        {
            string folder = ViewFolder == null ? null : Path.GetDirectoryName(Path.Combine(ViewFolder, path));
            if (folder == null || !Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) && Path.GetExtension(file) != ".view")
                {
                    return new TextAsset(File.ReadAllBytes(file));
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return GameObject.FindAll(type, true).ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
        }
    }
}
