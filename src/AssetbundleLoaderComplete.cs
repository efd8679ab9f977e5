/*
 * Delegate type for a callback that receives one GameObject.
 */
using UnityEngine;

public delegate void AssetbundleLoaderComplete(GameObject go);
