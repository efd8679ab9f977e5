/*
 * Starts a texture load by adding an AsyncLoader component to a GameObject it creates on first use
 * and reuses after that, setting the loader's Url and AssetType and passing itself to the loader.
 * CancelRequest needs asyncLoader to have been set by an earlier GetResourceByVer call.
 */
using AldaRix.GameEngine;
using UnityEngine;
using System;
public class Downloader
{
    private UnityEngine.GameObject go;
    private AsyncLoader asyncLoader;
    public string Args;
    public AldaRix.GameEngine.DownloaderEventHander Completed;
    public IAsyncLoad target;
    public Downloader(IAsyncLoad _target = null)
    {
        target = _target;
    }

    public void CancelRequest(){
        asyncLoader.CompleteRequest(null);
    } 
    
    public void GetResourceByVer(string path,string ver,bool force)
    {
        // The casts use UnityEngine.Object equality, which also counts a destroyed object as null.
        // On a repeat call, a new AsyncLoader is added and the first one GetComponent finds gets a
        // null completion.
        if((UnityEngine.Object)go != (UnityEngine.Object)null)
        {
            asyncLoader = go.AddComponent<AsyncLoader>() as AsyncLoader;
            if((UnityEngine.Object)asyncLoader != (UnityEngine.Object)null)
            {
                go.GetComponent<AsyncLoader>().CompleteRequest(null);
            }
        }
        else
        {
            go = new UnityEngine.GameObject(string.Empty);
        }

        if ((UnityEngine.Object)null == (UnityEngine.Object)asyncLoader)
        {
            asyncLoader = go.AddComponent<AsyncLoader>();
        }
        asyncLoader.Url = path;
        asyncLoader.AssetType = typeof(Texture);
        asyncLoader.GetResourceByVer(this);
    }
    
}
