// Stand-in for UnityEngine.WWW and WWWForm (Unity engine stand-in): real HTTP through HttpClient.
// Setting: GAME_SERVER_HOST=127.0.0.1:<port> sends every request to that address on this machine
// (the game server stand-in); a request for any other host than this machine fails with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task m_task;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return m_done; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(m_bytes); return t; } }
        public override bool keepWaiting { get { return !m_done; } }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_task = Task.Run(() => Send(url, postData, headers));
        }

        /// <summary>Where the request really goes: the GAME_SERVER_HOST setting, or this machine only.</summary>
        internal static Uri Route(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile) return uri;
            string target = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            if (!string.IsNullOrEmpty(target))
            {
                var b = new UriBuilder(uri) { Scheme = "http" };
                var parts = target.Split(':');
                b.Host = parts[0]; b.Port = parts.Length > 1 ? int.Parse(parts[1]) : 80;
                uri = b.Uri;
            }
            if (!uri.IsLoopback) throw new HttpRequestException("the engine stand-in reaches only this machine: " + uri.Host);
            return uri;
        }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = Route(url);
                if (uri.IsFile) { m_bytes = File.ReadAllBytes(uri.LocalPath); return; }
                var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", headers != null && headers.TryGetValue("Content-Type", out var ct) ? ct : "application/x-www-form-urlencoded");
                }
                if (headers != null) foreach (var h in headers.Where(h => h.Key != "Content-Type")) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var resp = await s_client.SendAsync(req).ConfigureAwait(false))
                {
                    m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception ex) { error = ex.Message; }
            finally { m_done = true; }
        }

        /// <summary>
        /// Does nothing in this stub: the request runs on and its bytes stay readable, while
        /// Unity's Dispose aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
    }

    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
    }
}
