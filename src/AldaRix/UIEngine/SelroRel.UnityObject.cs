/*
 * Static pass-throughs to UnityEngine.Object creation and destruction, so SelroRel subclasses can
 * call these methods by their plain names.
 */
using UnityEngine;

namespace AldaRix.UIEngine
{
    public abstract partial class SelroRel
    {
        protected static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Object.Instantiate(original, position, rotation);
        }

        /// <summary>
        /// Unity defers Destroy until the end of the current frame, while DestroyImmediate removes
        /// the object at once.
        /// </summary>
        protected static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }

        protected static void DestroyImmediate(Object obj)
        {
            Object.DestroyImmediate(obj);
        }

        protected static void DestroyObject(Object obj)
        {
            Object.DestroyObject(obj);
        }
    }
}
