// Stand-in for UnityEngine.WWW and WWWForm: real HTTP, finished before the next frame. Only hosts that the Host maps
// (to the server stand-in on 127.0.0.1) are reached; any other URL fails as on a phone with no network.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        // host -> "127.0.0.1:port"; the Host fills it.
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get { Texture2D t = new Texture2D(); t.name = url; t.LoadImage(bytes); return t; }
        }

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>();
            // The request runs to its end inside the constructor, so isDone is already true on
            // return, whereas Unity's WWW downloads in the background and sets isDone later.
            try { Send(postData); }
            catch (Exception e) { error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message; bytes = new byte[0]; }
            isDone = true;
        }

        private void Send(byte[] postData)
        {
            Uri uri = new Uri(url);
            string target;
            if (!HostMap.TryGetValue(uri.Host, out target))
            {
                error = "Could not resolve host: " + uri.Host;
                bytes = new byte[0];
                return;
            }
            UriBuilder b = new UriBuilder(uri) { Scheme = "http" };
            string[] hp = target.Split(':');
            b.Host = hp[0];
            b.Port = int.Parse(hp[1]);
            using HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, b.Uri);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            using (HttpResponseMessage res = _client.Send(req))
            {
                bytes = res.Content.ReadAsByteArrayAsync().Result;
                foreach (var h in res.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                responseHeaders["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
                if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
        public void Dispose() { }
    }

    public class WWWForm
    {
        private readonly StringBuilder _body = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            if (_body.Length > 0) _body.Append('&');
            _body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(_body.ToString()); } }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Looks the name up through Resources.Load rather than in the bundle's own contents, and
        /// Unload below does nothing, unlike Unity, which frees the bundle.
        /// </summary>
        public Object Load(string name, Type type) { return Resources.Load(name, type); }
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
