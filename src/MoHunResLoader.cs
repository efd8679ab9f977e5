/*
 * Instantiates a model from the Decoration bundle for a parent object and reports once through the
 * callback, with null when the object or the parent is gone.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;
using Server.Data;

public class MoHunResLoader : BaseResLoader
{
    OnMoHunLoadComplete onComplete;
    MoHunLoaderData data;
    string URL;

    public MoHunResLoader(MoHunLoaderData data, OnMoHunLoadComplete completeCallback)
    {
        this.data = data;
        this.onComplete = completeCallback;
        // Without a parent no load starts and onComplete is never called.
        if (data.parent)
        {
            URL = MuAssetManager.GetBundleID("Decoration", data.ModelResName);
            MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
        }
    }

    void LoadComplete(UnityEngine.GameObject obj)
    {
        mActive = false;
        // A parent destroyed while loading compares equal to null, so the new instance goes to
        // RemoveObject instead of the caller.
        if (obj == null || data.parent == null)
        {
            ManagedObject.RemoveObject(obj);
            if (onComplete != null)
            {
                onComplete(data, null);
            }
            return;
        }

        if (onComplete != null)
        {
            onComplete(data, obj);
        }
    }

    public override void Stop()
    {
        // LoadComplete clears mActive first, so a Stop after completion does nothing.
        if (mActive)
        {
            mActive = false;
            MuAssetManager.Instance.StopInstantiate(URL, LoadComplete);
        }
    }
}
