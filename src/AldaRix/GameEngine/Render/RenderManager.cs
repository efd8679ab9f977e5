/*
 * Keeps a static list of objects and calls their OnFrameRender from one hidden MonoBehaviour,
 * which is created on the first add and survives scene loads. Removing an object only takes it out
 * of the list.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Interface;
using UnityEngine;

namespace AldaRix.GameEngine.Render
{
    /// <summary>
    /// Calls OnFrameRender on every object added, once a frame, from its own driver object.
    /// </summary>
    public static class RenderManager
    {
        private static readonly List<IObject> s_Objects = new List<IObject>();
        private static Driver s_Driver;

        private class Driver : MonoBehaviour
        {
            private void Update()
            {
                // Copying the list first lets OnFrameRender add or remove objects without breaking
                // the loop. Those changes take effect next frame.
                IObject[] objects = s_Objects.ToArray();
                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].OnFrameRender();
                }
            }
        }

        public static void AddObject(IObject obj)
        {
            if (obj == null || s_Objects.Contains(obj))
            {
                return;
            }
            s_Objects.Add(obj);
            // Unity's null check also treats a destroyed driver as missing, so the next add
            // creates a new one.
            if (!s_Driver)
            {
                GameObject go = new GameObject("RenderManager");
                Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<Driver>();
            }
        }

        public static void RemoveObject(IObject obj)
        {
            s_Objects.Remove(obj);
        }
    }
}
