using System;
using System.Collections;
using UnityEngine;
using AldaRix.GameEngine;

/// <summary>
/// Downloads one texture for a Downloader; hands it to the downloader's target, tells its
/// Completed handler, then removes itself.
/// </summary>
public class AsyncLoader : MonoBehaviour
{
    public string Url;
    public Type AssetType;
    private Downloader mDownloader;
    private bool mDone;

    public void GetResourceByVer(Downloader downloader)
    {
        mDownloader = downloader;
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        WWW www = new WWW(Url);
        yield return www;
        if (mDone)
        {
            yield break;
        }
        CompleteRequest(string.IsNullOrEmpty(www.error) && typeof(Texture).IsAssignableFrom(AssetType) ? www.texture : null);
    }

    /// <summary>
    /// Ends the request with the given result (null: failed or cancelled); later results of the
    /// same request are dropped.
    /// </summary>
    public void CompleteRequest(UnityEngine.Object asset)
    {
        if (mDone)
        {
            return;
        }
        mDone = true;
        StopAllCoroutines();
        if (mDownloader != null)
        {
            if (mDownloader.target != null)
            {
                mDownloader.target.target = asset;
            }
            if (mDownloader.Completed != null)
            {
                mDownloader.Completed(mDownloader, DownloadEventArgs.Empty);
            }
        }
        Destroy(this);
    }
}
