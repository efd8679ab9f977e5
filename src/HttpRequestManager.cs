/*
 * Sends HTTP requests in two ways. HttpGet and HttpPost create Unity WWW requests and store them
 * in DownloadList. Update polls that list every frame and calls each callback once, either when
 * its request is done or when its timeout passes. HttpPostJsonAsyn uses HttpWebRequest instead,
 * chaining BeginGetRequestStream, RequestProceed and ResponesProceed, and passes an
 * HttpPostAnsiParam between the steps.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using System;
using System.Net;
using System.IO;

/// <summary>
/// Carries the request, the body text and the result callback through the asynchronous steps of
/// HttpPostJsonAsyn.
/// </summary>
public class HttpPostAnsiParam
{
    public HttpWebRequest _request;
    public string _data = string.Empty;
    public HttpRequestManager.HttpPostResult callback;
    public HttpPostAnsiParam() { }
    public HttpPostAnsiParam(HttpWebRequest req,string data,HttpRequestManager.HttpPostResult ret)
    {
        _request = req;
        _data = data;
        callback = ret;
    }
}

/// <summary>
/// http请求管理器
/// </summary>
public class HttpRequestManager : MonoBehaviour
{
    #region http请求
    /// <summary>
    /// http请求回调
    /// </summary>
    public delegate void HttpCallback(WWW wwwData);
    /// <summary>
    /// 便于拓展回调
    /// </summary>
    public class HttpRequestInfo
    {
        public string _url;
        public Dictionary<string, string> _formData;
        public byte[] _byteData;
        public HttpCallback callbackDel;
        public WWW _request;
        public float _startTime;
        public float _timeOut = 10.0f;
    }
    /// <summary>
    /// Keyed by URL, with a numbered suffix when the same URL is already pending.
    /// </summary>
    private DictionaryView<string, HttpRequestInfo> DownloadList = new DictionaryView<string, HttpRequestInfo>();
    /// <summary>
    /// Returns the component on DataObject.Instance's GameObject and adds it on first use, so later
    /// calls find the same component. Returns null when DataObject.Instance is null.
    /// </summary>
    public static HttpRequestManager Instance
    {
        get
        {
            if (null != DataObject.Instance)
            {
                HttpRequestManager httpRequestManager = DataObject.Instance.GetComponent<HttpRequestManager>();
                if (httpRequestManager == null)
                {
                    httpRequestManager = DataObject.Instance.gameObject.AddComponent<HttpRequestManager>();
                }
                return httpRequestManager;
            }
            return null;
        }
    }

    /// <summary>
    /// http get 请求
    /// </summary>
    public void HttpGet(string url, Dictionary<string, string> data, HttpCallback callback, float timeOut = 10)
    {
        var info = new HttpRequestInfo();
        info.callbackDel += callback;
        info._url = url;
        info._formData = data;
        info._timeOut = timeOut;
        info._startTime = Time.realtimeSinceStartup;
        info._request = DoHttpGet(info);
        string key = info._url;
        // The suffix makes each pending request to the same URL get its own key, for example "u",
        // then "u#1", then "u#2", so that Add does not throw on a duplicate key.
        for (int n = 1; DownloadList.ContainsKey(key); n++)
        {
            key = info._url + "#" + n;
        }
        DownloadList.Add(key, info);
    }
    /// <summary>
    /// http post 请求
    /// </summary>
    public void HttpPost(string url, Dictionary<string, string> data, byte[] byteData , HttpCallback callback, float timeOut = 10)
    {
        var info = new HttpRequestInfo();
        info.callbackDel += callback;
        info._url = url;
        info._formData = data;
        info._byteData = byteData;
        info._startTime = Time.realtimeSinceStartup;
        info._timeOut = timeOut;
        info._request = DoHttpPost(info);
        // DoHttpPost returns null when there is neither form data nor byte data. Such a call is
        // never registered and its callback never fires.
        if (info._request != null)
        {
            string key = info._url;
            for (int n = 1; DownloadList.ContainsKey(key); n++)
            {
                key = info._url + "#" + n;
            }
            DownloadList.Add(key, info);
        }
    }

    private WWW DoHttpGet(HttpRequestInfo info)
    {
        string url = info._url;
        // Pairs are appended as key=value and joined with '&'. The index check leaves no '&' after
        // the last pair. For example, {a:1, b:2} gives url?a=1&b=2.
        if (info._formData != null)
        {
            url += "?";
            int index = 0;
            foreach (var key in info._formData)
            {
                url += key.Key + "=" + key.Value;
                index++;
                if (index < info._formData.Count)
                {
                    url += "&";
                }
            };
        }
        WWW www = new WWW(url);
        return www;
    }

    private WWW DoHttpPost(HttpRequestInfo info)
    {
        WWWForm form = null;
        WWW www = null;
        if (info != null && info._formData != null)
        {
            form = new WWWForm();
            foreach (var key in info._formData)
            {
                form.AddField(key.Key, key.Value);
            }
            www = new WWW(info._url, form);
        }
        // When both form data and byte data are given, this byte-body request replaces the form
        // request as the returned value.
        if (info != null && info._byteData != null)
        {
            var head = new Dictionary<string, string>();
            head.Add("Content-Type", "application/x-www-form-urlencoded");
            head.Add("Content-Length", info._byteData.Length + string.Empty);
            www = new WWW(info._url, info._byteData, head);
        }
        return www;
    }
    #endregion
    /// <summary>
    /// 协同等待
    /// </summary>
    void Update()
    {
        // Finished keys are collected here and removed after the loop, because removing entries
        // from the dictionary while enumerating it would throw.
        List<string> remove = null;
        foreach (var info in DownloadList)
        {
            var data = info.Value;
            if (data._request.isDone)
            {
                if (!string.IsNullOrEmpty(data._request.error))
                {
                    MUDebug.LogWarning(this.name + " : " + data._request.error + " , " + data._url);
                }
                // A throwing callback is caught and logged, so the entry is still removed and the
                // other entries are still processed this frame.
                try
                {
                    if (data.callbackDel != null)
                    {
                        data.callbackDel(data._request);
                    }
                    data.callbackDel = null;
                }
                catch (Exception e)
                {
                    MUDebug.LogWarning(e);
                }
                if (remove == null)
                {
                    remove = new List<string>();
                }
                remove.Add(info.Key);
            }
            else
            {
                try
                {
                    // The timeout uses real time since startup, so it is not affected by
                    // Time.timeScale. For example, a request started at 5.0 with a 10-second
                    // timeout fires on the first frame after 15.0. Its callback then receives a
                    // WWW that has not finished.
                    if (Time.realtimeSinceStartup - data._startTime > data._timeOut)
                    {
                        MUDebug.LogWarning("[Http Service]" + data._url + ", TIMEOUT");
                        if (!string.IsNullOrEmpty(data._request.error))
                        {
                            MUDebug.LogWarning(this.name + " : " + data._request.error + " , " + data._url);
                        }
                        try
                        {
                            if (data.callbackDel != null)
                            {
                                data.callbackDel(data._request);
                            }
                            data.callbackDel = null;
                        }
                        catch (Exception e)
                        {
                            MUDebug.LogWarning(e);
                        }
                        if (remove == null)
                        {
                            remove = new List<string>();
                        }
                        remove.Add(info.Key);
                    }
                }
                catch (Exception e)
                {
                    MUDebug.LogException(e);
                }
            }
        }
        if (null != remove)
        {
            for (int i = 0; i < remove.Count; i++)
            {
                DownloadList.Remove(remove[i]);
            }
            remove.Clear();
            remove = null;
        }
    }

    public delegate void HttpPostResult(string data);
    public static void HttpPostJsonAsyn(string url,string jsdata,HttpPostResult callback)
    { 
         try
         {
             MUDebug.Log("url=" + url + " jsdata=" + jsdata);
                
             HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
             request.Method = "POST";

             request.ContentType = "application/x-www-form-urlencoded";
             // ContentLength is the UTF-8 byte count, not the character count. It matches what
             // RequestProceed writes, because StreamWriter encodes as UTF-8 by default.
             request.ContentLength = (long)System.Text.Encoding.UTF8.GetByteCount(jsdata);

             var postParam = new HttpPostAnsiParam(request, jsdata, callback);

             // The body is written later in RequestProceed, once the request stream is available.
             // Any exception up to this point is only logged, and the callback is not called.
             request.BeginGetRequestStream(new AsyncCallback(RequestProceed), postParam);
         }
         catch (Exception e)
         {
             MUDebug.Log(e.ToString());
         }
    }


    private static void RequestProceed(IAsyncResult asyncResult)
    {
        try
        {
            HttpPostAnsiParam postParam = (HttpPostAnsiParam)asyncResult.AsyncState;

            // Closing the writer also closes the request stream, which must happen before
            // BeginGetResponse.
            StreamWriter writer = new StreamWriter(postParam._request.EndGetRequestStream(asyncResult));
            writer.Write(postParam._data);

            writer.Flush();
            writer.Close();

            postParam._request.BeginGetResponse(new AsyncCallback(ResponesProceed), postParam);
        }
        catch (Exception e)
        {
            MUDebug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Runs on the thread that completes the response, not necessarily Unity's main thread. The
    /// callback receives the whole response body, but is not called if any step throws.
    /// </summary>
    private static void ResponesProceed(IAsyncResult asyncResult)
    {
        try
        {
            HttpPostAnsiParam postParam = (HttpPostAnsiParam)asyncResult.AsyncState;

            string returnText;
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)postParam._request.EndGetResponse(asyncResult))
            using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                returnText = reader.ReadToEnd();
            }
            postParam.callback(returnText);
        }
        catch (Exception e)
        {
            MUDebug.Log(e.ToString());
        }
    }
}
