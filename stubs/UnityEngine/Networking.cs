// Stand-in for the Unity engine's web requests (WWW, UnityEngine.Networking): real requests,
// http(s) through .NET on a worker thread, file:// from disk, and jar:file://APP!/ENTRY read from
// ENTRY inside the folder that stands for the app package. A local read is done when it returns.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityStandIn
{
    /// <summary>One request: the body, the status, the headers, and an error text when it failed.</summary>
    internal sealed class Fetch
    {
        public byte[] bytes = new byte[0];
        public string error;
        public long status;
        public bool networkError;
        public WebHeaderCollection headers = new WebHeaderCollection();
        Task task;
        public bool Done { get { return task == null || task.IsCompleted; } }
        static int pending;
        public static int Pending { get { return pending; } }

        public Fetch(string url, string method, int timeoutSec)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://")) {
                System.Threading.Interlocked.Increment(ref pending);
                task = Task.Run(() => { try { Http(url, method, timeoutSec); } finally { System.Threading.Interlocked.Decrement(ref pending); } });
            }
            else Local(url);
        }

        void Local(string url)
        {
            string path = url.StartsWith("jar:file://") ? url.Substring(11).Replace("!/", "/")
                : url.StartsWith("file://") ? url.Substring(7) : url;
            if (path.Contains("?")) path = path.Substring(0, path.IndexOf('?'));
            try { bytes = File.ReadAllBytes(Uri.UnescapeDataString(path)); status = 200; }
            catch (Exception e) { error = "Cannot read " + path + ": " + e.Message; networkError = true; }
        }

        void Http(string url, string method, int timeoutSec)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = method;
                if (timeoutSec > 0) req.Timeout = timeoutSec * 1000;
                using (var resp = (HttpWebResponse)req.GetResponse()) Read(resp);
            }
            catch (WebException e) when (e.Response is HttpWebResponse r)
            {
                using (r) Read(r);
                error = "HTTP/1.1 " + status + " " + r.StatusDescription;
            }
            catch (Exception e) { error = e.Message; networkError = true; }
        }

        void Read(HttpWebResponse resp)
        {
            status = (long)resp.StatusCode;
            headers = resp.Headers;
            using (var ms = new MemoryStream()) { resp.GetResponseStream().CopyTo(ms); bytes = ms.ToArray(); }
        }
    }
}

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityStandIn.Fetch fetch;
        public WWW(string url) { fetch = new UnityStandIn.Fetch(url, "GET", 0); }
        public override bool keepWaiting { get { return !fetch.Done; } }
        public bool isDone { get { return fetch.Done; } }
        public byte[] bytes { get { return fetch.bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(fetch.bytes); } }
        public string error { get { return fetch.error; } }
        /// <summary>
        /// The texture is always a new empty Texture2D whatever bytes came back, while Unity's WWW
        /// decodes the downloaded image into it.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(); } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal UnityStandIn.Fetch fetch;
        public string text { get { return System.Text.Encoding.UTF8.GetString(fetch.bytes); } }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get { return new Texture2D(); } }
        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url, method;
        UnityStandIn.Fetch fetch;
        readonly DownloadHandler handler;

        UnityWebRequest(string url, string method, DownloadHandler handler)
        {
            this.url = url; this.method = method; this.handler = handler;
        }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandler()); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, "HEAD", new DownloadHandler()); }
        internal static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture()); }

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get { return handler; } }
        public bool isDone { get { return fetch != null && fetch.Done; } }
        public string error { get { return isDone ? fetch.error : null; } }
        public bool isNetworkError { get { return isDone && fetch.networkError; } }
        public bool isHttpError { get { return isDone && fetch.status >= 400; } }
        public string GetResponseHeader(string name) { return isDone ? fetch.headers[name] : null; }

        public AsyncOperation Send() { return SendWebRequest(); }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            fetch = handler.fetch = new UnityStandIn.Fetch(url, method, timeout);
            UnityStandIn.Fetch f = fetch;
            return new UnityWebRequestAsyncOperation { done = () => f.Done };
        }
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return UnityWebRequest.GetTexture(uri); }
    }
}
