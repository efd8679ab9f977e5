// Stand-in for the game engine's WWW: reads file:// and http(s):// addresses for real; done once the read ends.
// An address without a scheme is taken as http://, as the engine does. http:// requests go through the standard HTTP
// proxy setting: what the host sets in WWW.proxy, else the http_proxy environment variable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { Proxy = new HostProxy(), UseProxy = true });

        /// <summary>
        /// The HTTP proxy (host:port or a URL) that the host sets; null takes the http_proxy environment variable.
        /// </summary>
        public static string proxy;

        private readonly string m_Url;
        private readonly Task m_Task;
        private byte[] m_Bytes;
        private string m_Error;
        private AssetBundle m_Bundle;
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (!string.IsNullOrEmpty(url) && !url.Contains("://"))
            {
                url = "http://" + url;
            }
            m_Url = url;
            m_Task = Task.Run(() => Fetch(url, postData, headers));
        }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    if (Directory.Exists(new Uri(url).LocalPath))
                    {
                        m_Bundle = AssetBundle.LoadFromFile(new Uri(url).LocalPath);
                        return;
                    }
                    m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    foreach (var h in response.Headers)
                    {
                        m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return m_Task.IsCompleted; }
        }

        /// <summary>
        /// The engine reports how far a download has got, but here progress jumps from 0 to 1 only
        /// when the whole read has finished.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get { return isDone ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// The engine gives a texture that cannot be read back on the CPU, but this returns the
        /// same readable texture as texture, a new one on each read.
        /// </summary>
        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        /// <summary>
        /// The bundle read: a file:// folder, or the zip archive of the bytes (see AssetBundle); else null.
        /// </summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (isDone && m_Bundle == null)
                {
                    m_Bundle = AssetBundle.LoadFromMemory(m_Bytes);
                }
                return isDone ? m_Bundle : null;
            }
        }

        /// <summary>
        /// The engine's Dispose aborts a running request and frees it, but this does nothing, so
        /// the read keeps running to its end and its results stay readable.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The engine keeps downloaded bundles in a cache keyed by version, but here version is
        /// ignored and nothing is cached, so each call starts a fresh read of url.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }

    internal class HostProxy : IWebProxy
    {
        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination)
        {
            return ProxyUri();
        }

        public bool IsBypassed(Uri host)
        {
            return host.Scheme != Uri.UriSchemeHttp || ProxyUri() == null;
        }

        private static Uri ProxyUri()
        {
            string setting = WWW.proxy ?? Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            if (string.IsNullOrEmpty(setting))
            {
                return null;
            }
            return new Uri(setting.Contains("://") ? setting : "http://" + setting);
        }
    }

    public class WWWForm
    {
        private readonly StringBuilder m_Data = new StringBuilder();

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(m_Data.ToString()); }
        }

        public void AddField(string fieldName, string value)
        {
            if (m_Data.Length > 0)
            {
                m_Data.Append('&');
            }
            m_Data.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }
}
