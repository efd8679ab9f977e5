/*
 * Callers queue loads through BeginInstantiate or PreLoadLeader and get back a request id. Update
 * drains the queue once a frame, and Complete runs each request, loading through LoadAsset and
 * building objects through Make. Loaded main assets stay in a dictionary by bundle id unless the
 * cache type is NotCache, so later requests and InstantiateLeaderGameObject reuse them without
 * reading the file again. A request can be withdrawn by id, or by bundle id and callback, only
 * while it is still queued; once it has run, its callback has already fired.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Object = UnityEngine.Object;

namespace AldaRix.GameEngine.AssetManagement
{
    /// <summary>
    /// Loads the game's bundles and makes objects of them. A request is served on the next frame:
    /// the bundle is read from the downloaded copy (persistent data) or the packed one (streaming
    /// assets), its main asset instantiated and marked with a ManagedObject; a bundle that can't be
    /// read gives null to the callback.
    /// </summary>
    public class MuAssetManager : MonoBehaviour
    {
        /// <summary>
        /// One queued load. m_Preload picks the keys-only callback and m_Many the array callback;
        /// m_CacheType decides whether the loaded assets stay in m_Assets.
        /// </summary>
        private class Request
        {
            public int m_ID;
            public string[] m_Keys;
            public bool m_Many;
            public bool m_Preload;
            public Delegate m_Callback;
            public CacheType m_CacheType;
        }

        private static MuAssetManager s_Instance;
        /// <summary>
        /// Requests waiting for the next Update; the whole list is taken and emptied each frame.
        /// </summary>
        private readonly List<Request> m_Pending = new List<Request>();
        /// <summary>
        /// Main assets by bundle id. An entry whose object has been destroyed counts as absent and
        /// is read again.
        /// </summary>
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        /// <summary>
        /// Pre-incremented, so request ids start at 1.
        /// </summary>
        private int m_NextID;

        public static MuAssetManager Instance
        {
            get
            {
                // Unity's bool test also treats a destroyed instance as absent, so a new host is
                // made then; DontDestroyOnLoad keeps it across scene loads.
                if (!s_Instance)
                {
                    GameObject go = new GameObject("MuAssetManager");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<MuAssetManager>();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// The id of a bundle in a group folder, without the file's extension: ("Monster",
        /// "Boss_01.unity3d") gives "Monster/boss_01".
        /// </summary>
        public static string GetBundleID(string folder, string name)
        {
            // An empty name gives an empty id, and LoadAsset returns null for that, so such a load
            // yields null.
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            // Only the last dot counts, and only when it is not the first character: "a.b.unity3d"
            // gives "a.b", while ".x" stays whole; the folder keeps its case.
            int dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                name = name.Substring(0, dot);
            }
            return folder + "/" + name.ToLowerInvariant();
        }

        public int BeginInstantiate(string bundleID, Action<GameObject> callback, CacheType bundleCache, CacheType assetCache, CacheType objectCache)
        {
            return BeginInstantiate<GameObject>(bundleID, callback, bundleCache, assetCache, objectCache);
        }

        /// <summary>
        /// Queues a single-key request; on the next Update the callback gets one object, or null
        /// when the asset is not a prefab.
        /// </summary>
        public int BeginInstantiate<T>(string bundleID, Action<T> callback, CacheType bundleCache, CacheType assetCache, CacheType objectCache)
        {
            return Add(new string[] { bundleID }, false, false, callback, bundleCache);
        }

        /// <summary>
        /// The array form: the callback gets one object per id in the same order, with null for
        /// each bundle that gave no prefab.
        /// </summary>
        public int BeginInstantiate<T>(string[] bundleIDs, Action<T> callback, CacheType bundleCache, CacheType assetCache, CacheType objectCache)
        {
            return Add(bundleIDs, true, false, callback, bundleCache);
        }

        public void StopInstantiate(string bundleID, Action<GameObject> callback)
        {
            StopInstantiate<GameObject>(bundleID, callback);
        }

        public void StopInstantiate<T>(string bundleID, Action<T> callback)
        {
            // Matches only single-key requests with the same id and an equal delegate. Delegate
            // equality compares type, target and method, so a fresh delegate to the same instance
            // method still matches.
            m_Pending.RemoveAll(r => !r.m_Many && r.m_Keys[0] == bundleID && Equals(r.m_Callback, callback));
        }

        public void StopInstantiate(int requestID)
        {
            // Only a still-queued request is removed; after it has run, this does nothing.
            m_Pending.RemoveAll(r => r.m_ID == requestID);
        }

        /// <summary>
        /// Loads the leader's part assets and keeps them for InstantiateLeaderGameObject, then
        /// calls back with the keys.
        /// </summary>
        public int PreLoadLeader(string[] keys, Action<string[]> callback)
        {
            // CacheNotRelease makes LoadAsset store each asset; the keys are loaded but not
            // instantiated.
            return Add(keys, true, true, callback, CacheType.CacheNotRelease);
        }

        public void StopPreLoadLeader(int requestID)
        {
            m_Pending.RemoveAll(r => r.m_ID == requestID);
        }

        public GameObject InstantiateLeaderGameObject(string key)
        {
            // Runs at once rather than on the next frame: it uses the cached asset or reads the
            // bundle now, and gives null if the asset is not a prefab.
            return Make(key, LoadAsset(key, CacheType.CacheNotRelease));
        }

        public void ReleaseResourceImmediately(string bundleID)
        {
            // Drops only the cached reference; objects already made from it stay.
            m_Assets.Remove(bundleID);
        }

        internal void ReleaseObject(ManagedObject managed)
        {
            // Destroys the whole GameObject the ManagedObject sits on.
            Destroy(managed.gameObject);
        }

        private int Add(string[] keys, bool many, bool preload, Delegate callback, CacheType cacheType)
        {
            // Complete checks m_Preload before m_Many, so preload wins when both are set.
            Request r = new Request { m_ID = ++m_NextID, m_Keys = keys, m_Many = many, m_Preload = preload, m_Callback = callback, m_CacheType = cacheType };
            m_Pending.Add(r);
            return r.m_ID;
        }

        private void Update()
        {
            if (m_Pending.Count == 0)
            {
                return;
            }
            // Copying, then clearing, lets callbacks queue new requests; those wait for the next
            // frame instead of changing the list being walked.
            Request[] due = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (Request r in due)
            {
                try
                {
                    Complete(r);
                }
                catch (Exception ex)
                {
                    // One load's callback failing does not lose the other loads due this frame.
                    MUDebug.LogException(ex);
                }
            }
        }

        private void Complete(Request r)
        {
            if (r.m_Preload)
            {
                foreach (string key in r.m_Keys)
                {
                    LoadAsset(key, r.m_CacheType);
                }
                // The preload callback always gets the same keys array, even when some assets
                // failed to load.
                r.m_Callback.DynamicInvoke(new object[] { r.m_Keys });
            }
            else if (r.m_Many)
            {
                GameObject[] objects = new GameObject[r.m_Keys.Length];
                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i] = Make(r.m_Keys[i], LoadAsset(r.m_Keys[i], r.m_CacheType));
                }
                // With no callback the objects are still made.
                if (r.m_Callback != null)
                {
                    r.m_Callback.DynamicInvoke(new object[] { objects });
                }
            }
            else
            {
                GameObject go = Make(r.m_Keys[0], LoadAsset(r.m_Keys[0], r.m_CacheType));
                if (r.m_Callback != null)
                {
                    r.m_Callback.DynamicInvoke(new object[] { go });
                }
            }
        }

        private Object LoadAsset(string bundleID, CacheType cacheType)
        {
            if (string.IsNullOrEmpty(bundleID))
            {
                return null;
            }
            Object asset;
            // The bool test on the Unity object also rejects an entry destroyed since it was
            // cached.
            if (m_Assets.TryGetValue(bundleID, out asset) && asset)
            {
                return asset;
            }
            string file = bundleID + ".unity3d";
            string path = PathUtils.GetPersistentPath(file);
            // The downloaded copy wins; the packed one is read only when no downloaded file
            // exists.
            if (!File.Exists(path))
            {
                path = PathUtils.SteamingAssetsPath_DontUseThis(file);
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            // A file that can't be loaded gives a null bundle, so the load gives null.
            if (bundle == null)
            {
                return null;
            }
            asset = bundle.mainAsset;
            // Unload(false) frees the bundle but leaves the loaded main asset usable, so no bundle
            // stays open after this method.
            bundle.Unload(false);
            // NotCache results are returned but not kept, so every such request reads the file
            // again.
            if (asset && cacheType != CacheType.NotCache)
            {
                m_Assets[bundleID] = asset;
            }
            return asset;
        }

        private static GameObject Make(string bundleID, Object asset)
        {
            GameObject prefab = asset as GameObject;
            // A null asset, or one that is not a prefab, gives null rather than throwing.
            if (!prefab)
            {
                return null;
            }
            GameObject go = (GameObject)Instantiate(prefab);
            // Reuses a ManagedObject already on the prefab's copy or adds one; resURL records the
            // bundle id it came from.
            ManagedObject managed = go.GetComponent<ManagedObject>();
            if (!managed)
            {
                managed = go.AddComponent<ManagedObject>();
            }
            managed.resURL = bundleID;
            return go;
        }
    }
}
