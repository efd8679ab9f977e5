// Stand-in for the game engine's Resources: the project holds no packed assets, so a load gives what the
// host's maker of blank placeholders gives for it (Placeholder), or null.
using System;

namespace UnityEngine
{
    public class Resources
    {
        public static Func<string, Type, Object> Placeholder;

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
            return Placeholder != null ? Placeholder(path, systemTypeInstance) : null;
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
