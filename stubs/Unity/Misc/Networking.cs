// Stand-in for the Unity engine: WWW and WWWForm, real HTTP with System.Net.Http (file:// read from disk);
// a request starts in the constructor and completes in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields) { if (sb.Length > 0) sb.Append('&'); sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value)); }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] result = new byte[0];
        string err;
        Dictionary<string, string> respHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            startFrame = Time.frameCount;
            task = Task.Run(() => Run(postData, headers));
        }

        // The simulated clock runs frames faster than real time: a request is answered by the
        // frame after it was made, so runs repeat exactly (up to a minute's wait for the peer).
        readonly Task task;
        readonly int startFrame;
        bool Done() { if (!done && Time.frameCount > startFrame) task.Wait(TimeSpan.FromSeconds(60)); return done; }

        public string url { get; private set; }
        public bool isDone { get { return Done(); } }
        public float progress { get { return Done() ? 1f : 0f; } }
        public override bool keepWaiting { get { return !Done(); } }
        public string error { get { return Done() ? err : null; } }
        public byte[] bytes { get { return Done() ? result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get { return Done() ? respHeaders : new Dictionary<string, string>(); } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return new AudioClip { name = Path.GetFileNameWithoutExtension(new Uri(url).LocalPath) };
        }

        async Task Run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath)) result = File.ReadAllBytes(uri.LocalPath);
                    else err = "Couldn't open file " + uri.LocalPath;
                    return;
                }
                var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (var resp = await client.SendAsync(req, cancel.Token).ConfigureAwait(false))
                {
                    result = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var hs = new Dictionary<string, string>();
                    hs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var h in resp.Headers) hs[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) hs[h.Key] = string.Join(", ", h.Value);
                    respHeaders = hs;
                    if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) { err = "Request aborted"; }
            catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; }
            finally { done = true; }
        }

        public void Dispose() { if (!done) cancel.Cancel(); }
    }
}
