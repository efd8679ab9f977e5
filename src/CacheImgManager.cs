/*
 * Loads images by id and URL into an in-memory cache, fetching them one at a time and keeping a
 * copy on disk. LoadImgItem returns a cached entry under a day old straight away. Otherwise it
 * adds the callback to a download already running or queued for that id, or queues a new
 * ImgDownloadInfo. When the saved file is under a day old, that new entry's URL points at the file
 * instead. ManualUpdate starts the head of m_AllNeedDownload only while m_CurDownload is null, and
 * the LoadIcon coroutine clears it again, so downloads run strictly in sequence.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;


public class CacheImgManager : ManualUpdateBehaviour
{
    public delegate void OnImgDownloadCallBack(CacheImgItem item);
    public delegate void OnImgDownloadCallBack2(HeadIconTexture uiTexture, CacheImgItem item);
    /// <summary>
    /// Cache entry for one id; texture, bytes and image type change only through SetNewTxture,
    /// while createTime is public and drives the one-day age check in LoadImgItem.
    /// </summary>
    public class CacheImgItem
    {
        public enum ImgType
        {
            NONE,
            JPG,
            PNG,
            GIF,
        }
        public string id;
        private Texture2D _texture;
        private byte[] _bytes;
        private ImgType _imgType;
        public DateTime createTime;

        public Texture2D texture
        {
            get { return _texture; }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public ImgType imgType
        {
            get { return _imgType; }
        }

        public void SetNewTxture(CacheImgItem item)
        {
            if (null != item)
                this.SetNewTxture(item.texture, item.bytes);
        }

        /// <summary>
        /// Resets createTime, so a refreshed entry counts as fresh for another day. The type is
        /// read from the byte content, testing GIF, then PNG, then JPG; bytes matching none of them
        /// give NONE.
        /// </summary>
        public void SetNewTxture(Texture2D tex, byte[] bytesData)
        {
            _texture = tex;
            _bytes = bytesData;
            createTime = DateTime.Now;
            if (ImageUtils.IsGif(bytesData))
            {
                _imgType = ImgType.GIF;
            }
            else if (ImageUtils.IsPng(bytesData))
            {
                _imgType = ImgType.PNG;
            }
            else if (ImageUtils.IsJpg(bytesData))
            {
                _imgType = ImgType.JPG;
            }
            else { _imgType = ImgType.NONE; }
        }


    }

    /// <summary>
    /// Pending download for one id: callBack holds every caller waiting on it, and isLocal marks a
    /// URL that reads the saved file rather than the network.
    /// </summary>
    public class ImgDownloadInfo
    {
        public string id;
        public string url;
        public ListView<OnImgDownloadCallBack> callBack;
        public bool isLocal;
        public ImgDownloadInfo() { }

        public ImgDownloadInfo(string id, string url, HeadIconTexture headIconTexture, OnImgDownloadCallBack _callBack)
        {
            this.id = id;
            this.url = url;
            this.callBack = new ListView<OnImgDownloadCallBack>();
            if (null != _callBack)
                this.callBack.Add(_callBack);
        }

        /// <summary>
        /// Builds a new list with this object's callbacks followed by b's, then swaps it in; either
        /// list may be null or empty, and a null b leaves this unchanged.
        /// </summary>
        public void Combine(ImgDownloadInfo b)
        {
            if (null == b)
                return;
            ListView<OnImgDownloadCallBack> TempList = new ListView<OnImgDownloadCallBack>();
            if (null != this.callBack && this.callBack.Count > 0)
            {
                TempList.AddRange(this.callBack);
            }
            if (null != b.callBack && b.callBack.Count > 0)
            {
                TempList.AddRange(b.callBack);
            }
            this.callBack = TempList;
        }
    }

    private static CacheImgManager m_Inst;

    private static readonly string EXTENTION_PNG_STR = ".qj";
    private static readonly string EXTENTION_GIF_STR = ".gif";
    private static readonly string SAVEPATH_STR = "platform";


    /// <summary>
    /// Entry whose coroutine is running; while it is non-null ManualUpdate will not start another
    /// download.
    /// </summary>
    private ImgDownloadInfo m_CurDownload;
    /// <summary>
    /// Keyed by id; entries are refreshed in place on re-download and are only removed in
    /// OnDestroy, even when older than a day.
    /// </summary>
    private DictionaryView<string, CacheImgItem> m_CacheImg = new DictionaryView<string, CacheImgItem>();
    private bool m_InitDone = false;
    private ListView<ImgDownloadInfo> m_AllNeedDownload = new ListView<ImgDownloadInfo>();

    /// <summary>
    /// Creates a GameObject kept across scene loads on first use; OnDestroy resets m_Inst, so the
    /// next access builds a fresh manager.
    /// </summary>
    public static CacheImgManager Instance
    {
        get
        {
            if (null == m_Inst)
            {
                GameObject go = new GameObject("CacheImgManager");
                DontDestroyOnLoad(go);
                m_Inst = NGUITools.AddMissingComponent<CacheImgManager>(go);
            }

            if (!m_Inst.m_InitDone)
                m_Inst.Init();

            return m_Inst;
        }
    }

    private void Init()
    {
        m_InitDone = true;
    }


    void OnDestroy()
    {
        m_CurDownload = null;
        m_CacheImg.Clear();
        m_AllNeedDownload.Clear();
        StopAllCoroutines();
        m_Inst = null;
    }

    /// <summary>
    /// Starts at most one download per call, taking entries from the head of the queue in the order
    /// they were added.
    /// </summary>
    public override void ManualUpdate()
    {
        if (null != m_AllNeedDownload && m_AllNeedDownload.Count > 0 && null == m_CurDownload)
        {
            m_CurDownload = m_AllNeedDownload[0];
            m_AllNeedDownload.RemoveAt(0);
            StartCoroutine(LoadIcon());
        }
    }

    public void LoadImgItem(string _openid, string _url, HeadIconTexture uiTexture, OnImgDownloadCallBack2 _callBack)
    {
        this.LoadImgItem(_openid, _url, o =>
        {
            if (null != _callBack)
                _callBack.Invoke(uiTexture, o);
        });
    }

    /// <summary>
    /// An empty id or url returns without calling the callback. Example: an entry cached 20 hours
    /// ago (TotalDays about 0.83) is handed back at once, while one cached 30 hours ago (1.25)
    /// falls through and is fetched again.
    /// </summary>
    public void LoadImgItem(string _openid, string _url, OnImgDownloadCallBack _callBack)
    {
        if (string.IsNullOrEmpty(_openid) || string.IsNullOrEmpty(_url))
            return;

        CacheImgItem cache = null;
        if (this.m_CacheImg.TryGetValue(_openid, out cache))
        {
            var nowTick = DateTime.Now - cache.createTime;
            if (nowTick.TotalDays < 1)
            {
                try
                {
                    // Exceptions from the callback are logged here so they do not reach the
                    // caller.
                    if (null != _callBack)
                        _callBack(cache);
                }
                catch (Exception ex)
                {
                    MUDebug.LogException(ex);
                }
                return;
            }
        }

        // A request for an id already running or queued joins that entry's callback list; the url
        // passed in this call is not used then.
        if (null != this.m_CurDownload && this.m_CurDownload.id == _openid)
        {
            m_CurDownload.callBack.Add(_callBack);
            return;
        }

        for (int i = 0; i < this.m_AllNeedDownload.Count; i++)
        {
            if (this.m_AllNeedDownload[i].id == _openid)
            {
                m_AllNeedDownload[i].callBack.Add(_callBack);
                return;
            }
        }
        var downloadInfo = new ImgDownloadInfo
        {
            id = _openid,
            url = _url,
            callBack = new ListView<OnImgDownloadCallBack>
            {
                    _callBack,
            }
        };
        var localPath = GetLocalSavePath(_openid, EXTENTION_PNG_STR);//gif和png都保存成png格式
        //是否存在本地?
        if (File.Exists(localPath))
        {
            // The saved file's age comes from its creation time; a file a day old or more is
            // ignored and the network URL is kept.
            if ((DateTime.Now - File.GetCreationTime(localPath)).TotalDays < 1)
            {
                downloadInfo.isLocal = true;
                //为了通过获取到完整的图像格式
                downloadInfo.url = PathUtils.GetWWWPath(localPath);
            }
        }
        // Added at the tail; ManualUpdate picks it up once the downloads ahead of it finish.
        this.m_AllNeedDownload.Add(downloadInfo);
    }

    /// <summary>
    /// Runs for m_CurDownload; every exit path sets m_CurDownload to null so the next queued entry
    /// can start. On an empty id or url, or a request error, it exits without running the entry's
    /// callbacks.
    /// </summary>
    IEnumerator LoadIcon()
    {
        if (string.IsNullOrEmpty(this.m_CurDownload.id) || string.IsNullOrEmpty(this.m_CurDownload.url))
        {
            m_CurDownload = null;
            yield break;
        }

        var www = new WWW(this.m_CurDownload.url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            m_CurDownload = null;
            yield break;
        }

        var openid = this.m_CurDownload.id;
        string url = this.m_CurDownload.url;
        var isLocal = this.m_CurDownload.isLocal;
        var callbacks = this.m_CurDownload.callBack;

        // Cleared before the callbacks run, so a callback that asks for this same id again queues
        // a new request instead of joining this finished list.
        this.m_CurDownload = null;

        Texture2D tex = www.texture;
        byte[] bytes = www.bytes;
        www = null;

        CacheImgItem cachedItem;
        // An existing entry is updated in place, so holders of that object see the new texture.
        if (this.m_CacheImg.TryGetValue(openid, out cachedItem))
        {
            cachedItem.SetNewTxture(tex, bytes);
        }
        else
        {
            cachedItem = new CacheImgItem
            {
                id = openid,
                createTime = DateTime.Now,
            };
            cachedItem.SetNewTxture(tex, bytes);
            this.m_CacheImg.Add(cachedItem.id, cachedItem);
        }


        //保存到本地
        if (!isLocal && null != bytes)
        {
            // Only network results are written back; a load from the saved file is not written
            // again.
            var filePath = GetLocalSavePath(cachedItem.id, EXTENTION_PNG_STR);
            try
            {
                Global.SaveBytesToFile(filePath, bytes);
            }
            catch (Exception e)
            {
                MUDebug.Log(string.Format("Save img Error Path:{0}  ~~~~~  Error:{1}", filePath, e.ToString()));
            }
        }

        if (null == callbacks)
            yield break;

        // Each callback runs in its own try block so one failure does not stop the rest; null
        // entries are skipped.
        for (int i = 0; i < callbacks.Count; i++)
        {
            if (null == callbacks[i])
                continue;
            try
            {
                callbacks[i](cachedItem);
            }
            catch (Exception e)
            {
                MUDebug.LogError(string.Format("下载资源成功，处理图像资源失败!!! OpenId:{0}  ~~~~~  URL:{1} ~~~~~ Error:{2} ~~~~~ Step:{3}", openid, url, e.ToString(), callbacks[i].ToString()));
            }
        }
    }

    /// <summary>
    /// Example: fileName "abc" with EXTENTION_PNG_STR gives persistentDataPath followed by
    /// "/platform/abc.qj".
    /// </summary>
    string GetLocalSavePath(string fileName, string postfix)
    {
        return new StringBuilder(Application.persistentDataPath).Append("/").Append(SAVEPATH_STR)
            .Append("/")
            .Append(fileName).Append(postfix).ToString();
    }
}
