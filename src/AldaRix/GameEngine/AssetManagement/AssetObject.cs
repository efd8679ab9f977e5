/*
 * Declares three asset caching modes numbered 0 to 2, and a callback type that takes one
 * GameObject.
 */
using UnityEngine;

namespace AldaRix.GameEngine.AssetManagement
{
	//缓存类型
	public enum CacheType
	{
		NotCache = 0,
		CacheAutoRelease = 1,
		CacheNotRelease = 2,
	}
	
	//当Instantiate从资源池中取一个资源的时候会调用这个
	public delegate void OnInstantiateNewPoolObject(GameObject go);
}
