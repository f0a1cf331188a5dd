// Stand-in of the Unity engine: WWW, WWWForm and UnityWebRequest doing real HTTP with HttpClient; host names reach this machine through a host table.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>The host table: a host name the code names is sent to an address on this machine.</summary>
    public static class WebHosts
    {
        public static readonly Dictionary<string, string> Map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static int pending;
        /// <summary>Requests sent and not answered yet.</summary>
        public static int Pending { get { return pending; } }
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>Rewrites a URL through the table; a host that is neither mapped nor loopback gives null (no network here).</summary>
        public static string Resolve(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return null;
            if (Map.TryGetValue(uri.Host, out var target))
                return "http://" + target + uri.PathAndQuery;
            return uri.IsLoopback ? url : null;
        }

        /// <summary>The URL of the last request sent, as the code wrote it.</summary>
        public static string LastUrl { get; private set; }

        internal static void Send(HttpRequestMessage message, int timeoutSeconds, Action<int, byte[], string> done)
        {
            LastUrl = message.RequestUri.OriginalString;
            string url = Resolve(message.RequestUri.OriginalString);
            // A host that is neither in the table nor loopback fails at once, on the calling
            // thread, so the request is already done when SendWebRequest or the WWW constructor
            // returns. Unity would try the network and answer later.
            if (url == null)
            {
                done(0, null, "Cannot resolve destination host");
                return;
            }
            message.RequestUri = new Uri(url);
            Interlocked.Increment(ref pending);
            Task.Run(async () =>
            {
                try
                {
                    // A timeout of 0 or less waits 30 seconds here, where UnityWebRequest treats 0
                    // as no timeout at all.
                    using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 30)))
                    using (var response = await client.SendAsync(message, cts.Token))
                    {
                        var body = await response.Content.ReadAsByteArrayAsync();
                        done((int)response.StatusCode, body, response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
                catch (Exception e)
                {
                    done(0, null, e is TaskCanceledException ? "Request timeout" : e.Message);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            });
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { files.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
        /// <summary>
        /// The file name is dropped, and the part is sent with the field name as its file name,
        /// where Unity's form sends the given file name.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }

        internal HttpContent ToContent()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            var multi = new MultipartFormDataContent();
            foreach (var f in fields) multi.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files) multi.Add(new ByteArrayContent(f.Value), f.Key, f.Key);
            return multi;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done;
        byte[] body;
        public string url { get; private set; }
        public string error { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            var message = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) message.Content = form.ToContent();
            WebHosts.Send(message, 30, (code, bytes, err) => { body = bytes; error = err; done = true; });
        }

        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public byte[] bytes { get { return body ?? new byte[0]; } }
        public string text { get { return body == null ? "" : System.Text.Encoding.UTF8.GetString(body); } }
        public Texture2D texture
        {
            get
            {
                if (body == null) return null;
                var tex = new Texture2D(1, 1);
                tex.LoadImage(body);
                return tex;
            }
        }
        /// <summary>
        /// Gives a blank clip whatever was downloaded, where Unity decodes the response into audio.
        /// </summary>
        public AudioClip GetAudioClip() { return new AudioClip(); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data { get { return bytes; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get; internal set; }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        volatile bool done;
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return done; } internal set { done = value; } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly HttpRequestMessage message;
        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            message = new HttpRequestMessage(new HttpMethod(method), url);
        }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, "POST");
            r.message.Content = (formData ?? new WWWForm()).ToContent();
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, "POST");
            r.message.Content = new StringContent(postData ?? "", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            return r;
        }
        public void SetRequestHeader(string name, string value) { message.Headers.TryAddWithoutValidation(name, value); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            WebHosts.Send(message, timeout, (code, bytes, err) =>
            {
                responseCode = code;
                downloadHandler.bytes = bytes;
                downloadHandler.isDone = true;
                error = err;
                isNetworkError = code == 0;
                isHttpError = code >= 400;
                isDone = true;
                op.isDone = true;
            });
            return op;
        }
        public void Dispose() { message.Dispose(); }
    }
}
