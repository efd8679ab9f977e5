/*
 * Caches downloaded textures by URL with a reference count per URL. GetImage either returns a
 * cached texture at once, queues the callback behind a download in progress, or starts InitImage.
 * InitImage fetches the image, stores it in imagePoolDir and calls every queued callback. Each
 * successful GetImage should be paired with a RemovePool call. A texture whose count reaches zero
 * is destroyed either immediately or later by ManualUpdate after ten idle seconds. Both
 * dictionaries are static, so every manager instance shares one cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public class NetImagePool
{
    public string Url;
    public Texture TexAsset;
    public int RefCount;
    /// <summary>
    /// DeleteTime holds the Time.time at which the count last reached zero; ManualUpdate measures
    /// idle time from it.
    /// </summary>
    public float DeleteTime;
}
public class NetImageManager : ManualUpdateBehaviour
{
    public static NetImageManager instance;
    private float clearTime = 0.0f;

    void Awake()
    {
        instance = this;
    }

    static Dictionary<string, NetImagePool> imagePoolDir = new Dictionary<string, NetImagePool>();
    static Dictionary<string, List<OnLoadComplete>> DownLoadingDir = new Dictionary<string, List<OnLoadComplete>>();

    IEnumerator InitImage(string ImageURL)
    {
        // The request path is the URL with ".qj" appended, passed through PathUtils.WebPath.
        WWW www = new WWW(AldaRix.GameEngine.Logic.PathUtils.WebPath(ImageURL + ".qj"));
        yield return www;

        Texture textureAsset = null;
        // On error each queued non-null callback receives null and the pending entry is dropped;
        // nothing is cached, so a later GetImage tries again.
        if (!string.IsNullOrEmpty(www.error))
        {
            MUDebug.LogError("加载图片失败：" + www.error);
            List<OnLoadComplete> Completelst;
            if (DownLoadingDir.TryGetValue(ImageURL, out Completelst))
            {
                for (int i = 0; i < Completelst.Count; i++)
                {
                    if (Completelst[i] != null)
                    {
                        Completelst[i]( null );
                    }
                }
                Completelst.Clear();
                DownLoadingDir.Remove(ImageURL);
            }
            yield break;
        }
        // The response is either a bundle whose main asset is the texture, or a plain image.
        // Unload(false) frees the bundle but keeps the loaded texture.
        if (null == www.assetBundle)
        {
            textureAsset = www.textureNonReadable;
        }
        else
        {
            textureAsset = www.assetBundle.mainAsset as Texture2D;
            www.assetBundle.Unload(false);
        }


        NetImagePool pool = AddImagePool(ImageURL, textureAsset);

        List<OnLoadComplete> lst;
        if (DownLoadingDir.TryGetValue(ImageURL, out lst))
        {
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i] != null)
                {
                    // Each callback still queued when loading finishes counts as one reference.
                    pool.RefCount++;
                    lst[i](pool.TexAsset);

                }
            }
            lst.Clear();
            DownLoadingDir.Remove(ImageURL);
        }

        // If every callback was removed during the download, the idle timer starts now so the
        // texture can expire.
        if (pool.RefCount <= 0)
        {
            pool.DeleteTime = Time.time;
        }

        www.Dispose();
        www = null;
    }
    public void GetImage(string url, OnLoadComplete callback)
    {
        if (url == null)
        {
            callback(null);
            return;
        }

        NetImagePool pool = null;
        List<OnLoadComplete> lst = null;

        // While a download is running the callback is only queued; its reference is counted when
        // the texture arrives.
        if (DownLoadingDir.TryGetValue(url, out lst))
        {
            if (lst == null)
            {
                lst = new List<OnLoadComplete>();
            }
            lst.Add(callback);
            return;
        }

        //如果之前已经下载过了
        if (imagePoolDir.TryGetValue(url, out pool))
        {
            // A null callback on a cache hit adds no reference.
            if (callback != null)
            {
                pool.RefCount++;
                callback(pool.TexAsset);
            }
        }
        else
        {
            lst = new List<OnLoadComplete>();
            lst.Add(callback);
            DownLoadingDir.Add(url, lst);
            StartCoroutine(InitImage(url));
        }
    }

    private NetImagePool AddImagePool(string url, Texture tex)
    {
        NetImagePool pool = null;
        if (imagePoolDir.TryGetValue(url, out pool))
        {
            pool.TexAsset = tex;
        }
        else
        {
            pool = new NetImagePool();
            pool.Url = url;
            pool.TexAsset = tex;
            imagePoolDir.Add(url, pool);
        }

        return pool;
    }

    public void RemovePool(string url, OnLoadComplete callback, bool unloadImmediate=false)
    {
        if (url == null)
        {
            return;
        }

        NetImagePool pool = null;
        List<OnLoadComplete> lst;
        if (DownLoadingDir.TryGetValue(url, out lst))
        {
            // During a download, removing a callback only takes it out of the queue; no count
            // changes.
            lst.Remove(callback);
            return;
        }

        if (imagePoolDir.TryGetValue(url, out pool))
        {
            pool.RefCount--;
            if (pool.RefCount <= 0 )
            {   
                // With unloadImmediate the texture is destroyed and uncached now; otherwise it
                // waits for the idle timeout in ManualUpdate.
                if(unloadImmediate)
                {
                    UnityEngine.Object.DestroyImmediate(pool.TexAsset, true);
                    imagePoolDir.Remove(url);
                }
                else
                {
                    pool.DeleteTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// 清空所有的缓存
    /// </summary>
    public void ClearCache()
    {
        // Every unreferenced texture is destroyed regardless of idle time; entries are collected
        // first because removing from a dictionary while enumerating it throws.
        Dictionary<string, NetImagePool>.Enumerator enumerator = imagePoolDir.GetEnumerator();
        NetImagePool pool;
        while (enumerator.MoveNext())
        {
            pool = enumerator.Current.Value;
			if (pool.RefCount <= 0)
			{
                deletelst.Add(pool);
			}
        }

        int i;
        if (deletelst.Count > 0)
		{
			for (i = 0; i < deletelst.Count; i++)
			{
                if (deletelst[i].RefCount <= 0)
				{
                    UnityEngine.Object.DestroyImmediate(deletelst[i].TexAsset, true);
                    imagePoolDir.Remove(deletelst[i].Url);
				}
			}
			deletelst.Clear();
		}
    }

    List<NetImagePool> deletelst = new List<NetImagePool>(); 
    public override void ManualUpdate()
    {
        // The scan runs at most every 12 seconds and removes textures idle for more than 10; one
        // released at t=100 survives a scan at 108 and is removed at 120.
        if (Time.time - clearTime < 12)
        {
            return;
        }
        clearTime = Time.time;

        Dictionary<string, NetImagePool>.Enumerator enumerator = imagePoolDir.GetEnumerator();
        NetImagePool pool;
        while (enumerator.MoveNext())
        {          
			pool = enumerator.Current.Value;
			if (pool.RefCount <= 0 && Time.time - pool.DeleteTime > 10)
			{
				deletelst.Add(pool);
			}
        }
        int i;
        if (deletelst.Count > 0)
		{
			for (i = 0; i < deletelst.Count; i++)
			{
                if (deletelst[i].RefCount <= 0)
				{
                    UnityEngine.Object.DestroyImmediate(deletelst[i].TexAsset, true);
                    imagePoolDir.Remove(deletelst[i].Url);
				}
			}
			deletelst.Clear();
		}
    }
}
