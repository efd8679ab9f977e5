/*
 * Pools role skeleton objects by original occupation. LoadSkeleton maps the occupation, reuses a
 * pooled skeleton when a live one is available, and otherwise instantiates the cached prefab.
 * ManualReleaseSkeleton hides a skeleton and pushes it onto the stack for its id. Prefabs are
 * loaded once and kept in s_Prefabs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The role skeletons, one prefab an original occupation under Resources
    /// "Prefabs/Skeleton/Skeleton_{occupation}". A skeleton given back is kept hidden and handed
    /// out again before a new one is made.
    /// </summary>
    public static class RoleSkeletonManager
    {
        private const string SkeletonPath = "Prefabs/Skeleton/Skeleton_";

        private static Dictionary<int, GameObject> s_Prefabs = new Dictionary<int, GameObject>();
        private static Dictionary<int, Stack<ManagedSkeleton>> s_Free = new Dictionary<int, Stack<ManagedSkeleton>>();

        /// <summary>
        /// Loads every occupation's skeleton prefab, one a frame.
        /// </summary>
        public static IEnumerator PreLoadSkeleton()
        {
            // Assumes the occupation values run without gaps from Warrior up to MaxOccupation,
            // which itself is not loaded; yielding after each load spreads the loads over frames
            // when this runs as a coroutine.
            for (int occ = (int)Occupation.Warrior; occ < (int)Occupation.MaxOccupation; occ++)
            {
                GetPrefab(occ);
                yield return null;
            }
        }

        public static ManagedSkeleton LoadSkeleton(int occupation)
        {
            int occ = (int)Global.CalcOriginalOccupationID(occupation);
            Stack<ManagedSkeleton> free;
            if (s_Free.TryGetValue(occ, out free))
            {
                // Pooled skeletons that Unity has destroyed since their release test false and are
                // dropped, so the loop keeps popping until it finds a live one or empties the
                // stack.
                while (free.Count > 0)
                {
                    ManagedSkeleton pooled = free.Pop();
                    if (pooled)
                    {
                        pooled.skeletonRelease = false;
                        pooled.gameObject.SetActive(true);
                        if (pooled.animator)
                        {
                            pooled.animator.enabled = true;
                        }
                        return pooled;
                    }
                }
            }

            GameObject prefab = GetPrefab(occ);
            if (!prefab)
            {
                return null;
            }
            GameObject go = Object.Instantiate(prefab) as GameObject;
            ManagedSkeleton skeleton = go.GetComponent<ManagedSkeleton>();
            if (!skeleton)
            {
                skeleton = go.AddComponent<ManagedSkeleton>();
            }
            // skeletonOcc records the mapped id, which is the key the skeleton should be released
            // under so it can be found again.
            skeleton.skeletonOcc = occ;
            skeleton.skeletonRelease = false;
            if (!skeleton.smr)
            {
                skeleton.smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            return skeleton;
        }

        /// <summary>
        /// Takes a skeleton back for later use; one being destroyed is not kept.
        /// </summary>
        public static void ManualReleaseSkeleton(int occupation, ManagedSkeleton skeleton)
        {
            // A skeleton that is already hidden is ignored, so releasing it twice does not put it
            // on the stack twice.
            if (!skeleton || !skeleton.gameObject.activeSelf)
            {
                return;
            }
            skeleton.gameObject.SetActive(false);
            Stack<ManagedSkeleton> free;
            // The stack is keyed by the occupation as given, with no mapping, while LoadSkeleton
            // looks up the original occupation.
            if (!s_Free.TryGetValue(occupation, out free))
            {
                free = new Stack<ManagedSkeleton>();
                s_Free.Add(occupation, free);
            }
            free.Push(skeleton);
        }

        private static GameObject GetPrefab(int occ)
        {
            GameObject prefab;
            // A cached entry that is null or destroyed is loaded again, so a failed load is
            // retried on the next call.
            if (!s_Prefabs.TryGetValue(occ, out prefab) || !prefab)
            {
                prefab = Resources.Load<GameObject>(SkeletonPath + occ);
                s_Prefabs[occ] = prefab;
            }
            return prefab;
        }
    }
}
