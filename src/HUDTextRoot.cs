/*
 * Acts as the scene-wide parent and object pool for NGUI labels, textures and UILifeBar widgets
 * used by floating HUD elements, and as a cache for images fetched by file name from the
 * streaming-assets folder. Awake publishes the component through the static go and Instance
 * fields, which ItemInfoManager.Instance relies on to parent itself, so Awake must run before
 * anything reads them. Get methods hand out a pooled widget reparented under the caller's root, or
 * instantiate the matching prefab when that pool is empty. Release methods reparent the widget
 * back here, deactivate it and queue it for reuse. RequestTexture and the LoadImage coroutine
 * share two dictionaries: finished textures, and callbacks waiting on a load in progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HUDTextRoot : MonoBehaviour
{
    public static GameObject go;
    public static HUDTextRoot Instance;

    Transform mTransform;
    public GameObject labelPrefab;
    public GameObject imgPrefab;
    public GameObject HPPrefab;

    Queue<UILabel> mLabelPool = new Queue<UILabel>();
    Queue<UITexture> mImgPool = new Queue<UITexture>();
    Queue<UILifeBar> mHPPool = new Queue<UILifeBar>();

	/// <summary>
	/// Path prefix built on first read; names passed to RequestTexture are appended to it exactly
	/// as given.
	/// </summary>
	static string chengHaoPath;
    static string ChengHaoPath
    {
        get
        {
            if (chengHaoPath == null)
                chengHaoPath = Application.streamingAssetsPath + "/NetImages/GameRes/MU2Images/Goods/";
            return chengHaoPath;
        }
    }
    Dictionary<string, Texture2D> mChengHaoTextures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Callbacks waiting on a load, keyed by file name; while a key is present, a LoadImage
    /// coroutine for that name is already running.
    /// </summary>
    Dictionary<string, Action<string, Texture>> mChengHaoRequest = new Dictionary<string, Action<string, Texture>>();

    void Awake()
    {
        go = gameObject;
        Instance = this;
        mTransform = transform;
        // Forces ItemInfoManager to be created now, after go has been set, because its Instance
        // getter parents the new object under HUDTextRoot.go.
        ItemInfoManager.Instance.Init();
    }

    public void SetVisible(bool b)
    {
        gameObject.SetActive(b);
    }

    public UILabel GetLabel(Transform root)
    {
        if (mLabelPool.Count > 0)
        {
            UILabel re = mLabelPool.Dequeue();
            re.gameObject.SetActive(true);
            // A reused label keeps its previous text and styling; only parent, position and active
            // state are reset here.
            re.cachedTransform.parent = root;
            re.cachedTransform.localPosition = Vector3.zero;
            return re;
        }

        GameObject labelObj= NGUITools.AddChild(root.gameObject, labelPrefab);     
        return labelObj.GetComponent<UILabel>();
    }
    public UILifeBar GetHP(Transform root)
    {
        if (mHPPool.Count > 0)
        {
            UILifeBar re = mHPPool.Dequeue();
            re.gameObject.SetActive(true);
            re.cachedTransform.parent = root;
            // Only life bars get their pivot reset when taken from the pool.
            re.pivot = UIWidget.Pivot.Center;
            re.cachedTransform.localPosition = Vector3.zero;
            return re;
        }
        GameObject hpBarObj = NGUITools.AddChild(root.gameObject, HPPrefab);
        return hpBarObj.GetComponent<UILifeBar>();
    }
   /// <summary>
   /// 请求图片纹理，请求成功之后会在回调函数中传后来的纹理
   /// </summary>
    public void RequestTexture(string name, Action<string, Texture> onTextureLoaded)
    {
        Texture2D t;
        if (mChengHaoTextures.TryGetValue(name, out t))
        {
            // Cached textures are delivered synchronously, before RequestTexture returns.
            onTextureLoaded(name, (Texture)t);
        }
        else 
        {
            Action<string, Texture> complete;
            if (mChengHaoRequest.TryGetValue(name, out complete))
            {
                // A repeat request for a name that is still loading only chains its callback, so
                // one download serves every caller. For example, three requests for one name start
                // one coroutine and fire three callbacks.
                complete += onTextureLoaded;
                mChengHaoRequest[name] = complete;
            }
            else
            {
                mChengHaoRequest.Add(name, onTextureLoaded);
                // The object is activated first because Unity cannot start a coroutine on an
                // inactive GameObject.
                gameObject.SetActive(true);
                StartCoroutine(LoadImage(name));
            }
        }
    }

    IEnumerator LoadImage(string name)
    {
        WWW www = new WWW(ChengHaoPath + name);
        yield return www;
        Action<string, Texture> complete;
        if (mChengHaoRequest.TryGetValue(name, out complete))
        {
            // The pending entry is removed before any callback runs, so a callback that requests
            // the same name again either hits the cache or starts a fresh load.
            mChengHaoRequest.Remove(name);
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            // On failure the waiting callbacks get a null texture and nothing is cached, so a
            // later request tries the download again.
            if (complete != null)
                complete(name, null);
            yield break;
        }
        mChengHaoTextures.Add(name, www.textureNonReadable);
        if (complete != null)
            complete(name, www.textureNonReadable);
    }

    public UITexture GetImg(Transform root)
    {
        if (mImgPool.Count > 0)
        {
            UITexture re = mImgPool.Dequeue();
            re.gameObject.SetActive(true);
            re.cachedTransform.parent = root;
            re.cachedTransform.localPosition = Vector3.zero;
            return re;
        }

        GameObject imageObj=NGUITools.AddChild(root.gameObject, imgPrefab);
        MonoBehaviour.DontDestroyOnLoad(imageObj);
        return imageObj.GetComponent<UITexture>();
    }

    public void ReleaseLabel(UILabel label)
    {
        // Reparenting to this root keeps pooled widgets alive when the caller's hierarchy is
        // destroyed.
        label.transform.parent = mTransform;
        label.RemoveFromPanel();
        label.gameObject.SetActive(false);
        mLabelPool.Enqueue(label);
    }
    public void ReleaseImg(UITexture img)
    {
        img.transform.parent = mTransform;
        img.RemoveFromPanel();
        img.gameObject.SetActive(false);
        mImgPool.Enqueue(img);
    }

    public void ReleaseUIProgressBar(UILifeBar bar)
    {
        bar.transform.parent = mTransform;
        bar.RemoveFromPanel();
        bar.gameObject.SetActive(false);
        mHPPool.Enqueue(bar);
    }

}
