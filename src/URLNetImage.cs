/*
 * Shows an image fetched from a URL on the base class's Texture, and shares fetched textures
 * between all instances. ShowImage first looks in a static URL-to-texture cache, then, when
 * auto-save is on, in a file under persistentDataPath/H5Image, and otherwise starts a WWW
 * download. The cache-hit, disk and successful download paths all end in SetTexture, which draws,
 * caches and clears the in-flight mark. A static list of in-flight URLs lets a second request for
 * the same URL wait for the first instead of downloading again. Each instance tracks the URLs it
 * added, so OnDestroy removes only its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class URLNetImage : ImageAS3
{
    /// <summary>
    /// The URL last asked for; results for any other URL are cached but not drawn.
    /// </summary>
    private string NetImageURL;

    public bool AutoResize;
    public bool AutoPerfect;

    public bool MakePixelPerfect;

    public bool isAutoSaveFile;//是否自动保存文件
    Texture2D textureAsset = null;
    /// <summary>
    /// Only the most recent InitImage coroutine is kept, so only that one can be stopped by
    /// ShowImage or OnDestroy.
    /// </summary>
    IEnumerator downloadCoroutine;
    /// <summary>
    /// URLs this instance put into listDownloading; removing them on destroy keeps WaitForDownload
    /// loops in other instances from polling forever once this instance's coroutines stop.
    /// </summary>
    List<string> listSelfDownloading = new List<string>();

    /// <summary>
    /// Static and shared by every instance; ShowImage creates it lazily and
    /// DestroyAllNetCacheTexture sets it back to null.
    /// </summary>
    static Dictionary<string, Texture2D> dictNetCacheTexture;
    /// <summary>
    /// URLs currently being fetched by any instance, from the network or from disk.
    /// </summary>
    static List<string> listDownloading;
    public delegate void ImageDownloadedEventHandler(object obj);
    /// <summary>
    /// ImageDownloaded fires from SetTexture for any non-null texture, cache hits included;
    /// ImageDownloadedErr fires only when a network download reports an error.
    /// </summary>
    public URLNetImage.ImageDownloadedEventHandler ImageDownloaded;
    public URLNetImage.ImageDownloadedEventHandler ImageDownloadedErr;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnDestroy()
    {
        // The textures themselves stay in the static cache; only this instance's in-flight marks
        // and coroutine are released.
        NetImageURL = null;

        textureAsset = null;
        if (listDownloading != null)
        {
            foreach (string url in listSelfDownloading)
                listDownloading.Remove(url);
        }
        listSelfDownloading.Clear();
        if (downloadCoroutine != null)
        {
            StopCoroutine(downloadCoroutine);
            downloadCoroutine = null;
        }
    }

    /// <summary>
    /// Empties and drops the static cache and in-flight list without destroying the textures they
    /// held; the next ShowImage creates both again.
    /// </summary>
    public static void DestroyAllNetCacheTexture()
    {
        if (dictNetCacheTexture != null)
        {
            dictNetCacheTexture.Clear();
            dictNetCacheTexture = null;
        }
        if (listDownloading != null)
        {
            listDownloading.Clear();
            listDownloading = null;
        }
    }

    public void ShowImage(string uriImage)
    {
        // A repeat call for the URL already drawn does nothing, but if the texture was cleared the
        // same URL loads again.
        if (NetImageURL == uriImage && Texture.mainTexture != null)
            return;

        // The URL is recorded before the enabled check, so a disabled component remembers it but
        // loads nothing until ShowImage is called again.
        NetImageURL = uriImage;

        if (string.IsNullOrEmpty(NetImageURL) || !AldaRix.GameEngine.Logic.U3DUtils.ComponentIsEnabled(this))
        {
            return;
        }

        // Cleared first so the previous image is not shown while the new one loads.
        Texture.mainTexture = null;
        if (dictNetCacheTexture == null)
        {
            dictNetCacheTexture = new Dictionary<string, Texture2D>();
        }
        if (dictNetCacheTexture.TryGetValue(NetImageURL, out textureAsset))
        {
            if (MUDebug.IsOpenDebug)
                MUDebug.LogError("NetImageURL:" + NetImageURL + " 缓存中已经存在了,从缓存中获取图片");
            SetTexture(textureAsset, NetImageURL, true);
            return;
        }

        if (listDownloading == null)
        {
            listDownloading = new List<string>();
        }
        if (!listDownloading.Contains(uriImage))
        {
            if (isAutoSaveFile && getLocalH5ImageIsExists(NetImageURL))
            {
                if (MUDebug.IsOpenDebug)
                    MUDebug.LogError("NetImageURL:" + NetImageURL + " 本地中已经存在了,从本地中获取图片");
                // The URL is marked in flight before the file load starts, and the lambda captures
                // it in _netImageUrl because NetImageURL may change before the load ends; a failed
                // load passes null, which only clears the mark.
                listDownloading.Add(NetImageURL);
                listSelfDownloading.Add(NetImageURL);
                string _netImageUrl = NetImageURL;
                loadLocalH5Image(NetImageURL, delegate (string imageUrl, Texture2D texture)
                {
                    SetTexture(texture, _netImageUrl);
                });
                return;
            }
            // The old coroutine is stopped only when no URL is in flight anywhere; otherwise it
            // keeps running, and its result is still cached but drawn only if its URL is current.
            if (listDownloading.Count == 0 && downloadCoroutine != null)
            {
                if (MUDebug.IsOpenDebug)
                    MUDebug.LogError("停止协程........");
                StopCoroutine(downloadCoroutine);
                downloadCoroutine = null;
            }
            // StartCoroutine runs InitImage up to its first yield at once, so the URL is already
            // in listDownloading before ShowImage returns and a second call in the same frame
            // takes the waiting branch.
            downloadCoroutine = InitImage();
            StartCoroutine(downloadCoroutine);
        }
        else
        {
            if (MUDebug.IsOpenDebug)
                MUDebug.LogError("正在下载中，就不下载了 uriImage:" + uriImage);
            // Some instance, possibly this one, is already fetching this URL, so this waits for
            // its result instead.
            StartCoroutine(WaitForDownload(uriImage));
        }
    }

    IEnumerator InitImage()
    {
        if (string.IsNullOrEmpty(NetImageURL))
        {
            yield break;
        }
        // endImageUrl pins the URL at start, so the result is filed under the URL requested even
        // if NetImageURL changes during the download.
        listDownloading.Add(NetImageURL);
        listSelfDownloading.Add(NetImageURL);
        string endImageUrl = NetImageURL;
        WWW www = new WWW(endImageUrl);
        yield return www;
        
        // On error SetTexture is not called, so the marks are removed here; waiters then find
        // nothing cached and stop without drawing.
        if (!string.IsNullOrEmpty(www.error))
        {
            listDownloading.Remove(endImageUrl);
            listSelfDownloading.Remove(endImageUrl);
            if (ImageDownloadedErr != null)
            {
                ImageDownloadedErr(this);
            }
            if (MUDebug.IsOpenDebug)
                MUDebug.LogError("endImageUrl:" + endImageUrl + " error:" + www.error);
        }
        else
        {
            // A response that is an asset bundle yields its main asset as the texture;
            // Unload(false) frees the bundle but keeps that loaded texture.
            if (null == www.assetBundle)
            {
                textureAsset = www.texture;
                SetTexture(textureAsset, endImageUrl);
            }
            else
            {
                textureAsset = www.assetBundle.mainAsset as Texture2D;
                SetTexture(textureAsset, endImageUrl);
                www.assetBundle.Unload(false);
            }
            if (isAutoSaveFile)
            {
                // The raw response bytes are saved, so a later ShowImage with auto-save on can
                // read them from disk.
                SaveH5ImageToLocal(endImageUrl, www.bytes);
            }
        }
        www.Dispose();
        www = null;

    }

    private IEnumerator WaitForDownload(string url)
    {
        // Polls once per frame until the URL leaves the in-flight list, whether the fetch
        // succeeded or failed.
        while (listDownloading != null && listDownloading.Contains(url))
            yield return null;
        Texture2D cached;
        // Draws only if this instance still wants the same URL and the fetch left a texture in the
        // cache.
        if (url == NetImageURL && dictNetCacheTexture != null && dictNetCacheTexture.TryGetValue(url, out cached))
            SetTexture(cached, url, true);
    }

    /// <summary>
    /// Whether or not the URL is still current, this caches the texture, clears the in-flight mark
    /// and raises ImageDownloaded. It draws only for the current URL. Nothing is cached once
    /// DestroyAllNetCacheTexture has run and no ShowImage has run since. A null texture (a failed
    /// load) only clears the in-flight mark.
    /// </summary>
    public void SetTexture(Texture2D texture, string netImageUrl, bool isFromCache = false)
    {
        // Unity's overloaded check, true once the component is destroyed, which a late download or
        // file-load callback can reach.
        if (!this)
            return;
        if (null == Texture)
            return;
        if (netImageUrl == NetImageURL && texture != null)
        {
            this.Texture.mainTexture = texture;
            // Filter and wrap modes are written onto the texture object itself, the same object
            // the cache hands to other instances showing that URL.
            this.Texture.mainTexture.filterMode = this.filter;
            this.Texture.mainTexture.wrapMode = wrapMode;

            this.Texture.ManualUpdate();
            if (this.AutoResize && this.Texture.mainTexture)
            {
                this.Texture.width = this.Texture.mainTexture.width;
                this.Texture.height = this.Texture.mainTexture.height;
            }
            if (this.AutoPerfect && this.Texture.mainTexture)
            {
                // Odd sizes get a half-unit offset: a 101 x 64 texture sets local x to 0.5 and
                // leaves y, while 64 x 101 sets y to -0.5; the other axis keeps its value.
                if (this.Texture.mainTexture.width % 2 != 0)
                {
                    transform.localPosition = new Vector3(0.5f, this.transform.localPosition.y, this.transform.localPosition.z);
                }
                if (this.Texture.mainTexture.height % 2 != 0)
                {
                    transform.localPosition = new Vector3(this.transform.localPosition.x, -0.5f, this.transform.localPosition.z);
                }
            }
            if (MakePixelPerfect)
            {
                UITexture uiTexture = GetComponent<UITexture>();
                if (uiTexture != null)
                {
                    uiTexture.MakePixelPerfect();
                }
            }
        }
        if (dictNetCacheTexture != null && texture != null)
        {
            // Keyed by netImageUrl rather than NetImageURL, so a result that arrives after the URL
            // changed still fills the cache.
            dictNetCacheTexture[netImageUrl] = texture;
        }

        if (listDownloading != null && listDownloading.Contains(netImageUrl))
        {
            listDownloading.Remove(netImageUrl);
        }
        listSelfDownloading.Remove(netImageUrl);
        if (ImageDownloaded != null && texture != null)
        {
            ImageDownloaded(this);
        }
        if (MUDebug.IsOpenDebug)
            MUDebug.LogError("SetTexture--->netImageUrl<" + netImageUrl + ">完毕");
    }

    /// <summary>
    ///  保存H5图片到本地 
    /// </summary>
    void SaveH5ImageToLocal(string netImageUrl, byte[] bytes)
    {
        if (string.IsNullOrEmpty(netImageUrl) || bytes == null)
        {
            return;
        }
        // Only the last path segment names the file: ".../icons/b.png" becomes H5Image/b.png, so
        // URLs ending in the same name share one file.
        string fileName = System.IO.Path.GetFileName(netImageUrl);
        string fullPath = string.Format("{0}/{1}/{2}", Application.persistentDataPath, "H5Image", fileName);
        Global.SaveBytesToFile(fullPath, bytes);
    }

    /// <summary>
    /// 加载本地H5图片
    /// </summary>
    void loadLocalH5Image(string netImageUrl, System.Action<string, Texture2D> actLoadEnd)
    {
        bool blnIsExists = getLocalH5ImageIsExists(netImageUrl);
        if (!blnIsExists)
        {
            if (actLoadEnd != null)
            {
                actLoadEnd(netImageUrl, null);
            }
            return;
        }
        string fileName = System.IO.Path.GetFileName(netImageUrl);
        string LocalPath = string.Format("{0}/{1}/{2}", Application.persistentDataPath, "H5Image", fileName);
        LocalPath = PathUtils.GetWWWPath(LocalPath);
        StartCoroutine(loadFile(LocalPath, actLoadEnd));
    }

    IEnumerator loadFile(string url, System.Action<string, Texture2D> actLoadEnd)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (MUDebug.IsOpenDebug)
                MUDebug.LogError("loadLocalFile url<" + url + ">通过本地加载完毕");
            if (actLoadEnd != null)
            {
                // The callback receives the converted local path, not the original URL;
                // ShowImage's callback ignores it and uses its own captured URL.
                actLoadEnd(url, www.texture);
            }
        }
        else
        {
            if (actLoadEnd != null)
            {
                actLoadEnd(url, null);
            }
        }
        www.Dispose();
        www = null;
    }

    bool getLocalH5ImageIsExists(string netImageUrl)
    {
        // Same file-name mapping as SaveH5ImageToLocal and loadLocalH5Image, so an existence check
        // here matches what those write and read.
        string fileName = System.IO.Path.GetFileName(netImageUrl);
        string fullPath = string.Format("{0}/{1}/{2}", Application.persistentDataPath, "H5Image", fileName);
        return File.Exists(fullPath);
    }
}
