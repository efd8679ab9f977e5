/*
 * JunQiLoader is a temporary component that, on Start, instantiates the model named by ResName
 * from the Monster bundle group. If ReplaceChildLayer is set, it moves the model and its children
 * to Layer. It then hands the object to Complete and destroys its own GameObject. JunQiLoaderData
 * holds just a name, a layer option, a parent and a layer.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameEngine.AssetManagement;

public delegate void JunQiLoaderComplete(JunQiLoader loader, GameObject junqi);

/// <summary>
/// 军旗资源加载
/// </summary>
public class JunQiLoader : TTMonoBehaviour {

    public string ResName;
    public GSpriteTypes SpriteType;
    public object TagEx;
    public bool ReplaceChildLayer = false;
    public int Layer = -1;
    public float Scale = 1.0f;
    public bool HideGameEffect = false;

    public JunQiLoaderComplete Complete;

	void Start ()
    {
        string URLName = MuAssetManager.GetBundleID("Monster", ResName);

        // ResName and the other fields must be assigned before Unity calls Start.
        MuAssetManager.Instance.BeginInstantiate(URLName, LoadComplete, CacheType.NotCache, CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    void LoadComplete(GameObject sprite)
    {
        // On failure Complete receives the null object, and the loader's GameObject is not
        // destroyed.
        if (!sprite)
        {
            if (Complete != null)
                Complete(this, sprite);
            return;
        }
        if (ReplaceChildLayer)
        {
            U3DUtils.ReplaceLayerInChildren(sprite, Layer);
        }
   
      
        if (Complete != null)
        {
            Complete(this, sprite);
        }

        // Destroyed only after success and after Complete has run, so the callback can still use
        // this loader.
        Destroy(gameObject);
    }
}
/// <summary>
/// 军旗加载数据
/// </summary>
public class JunQiLoaderData
{
    public string name;
    public bool ReplaceChildLayer = false;
    
    public GameObject     Parent;
    public int Layer = -1;
    
}
