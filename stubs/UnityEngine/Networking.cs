// Stand-in for the Unity engine: UnityEngine.Networking (real requests; GAME_SERVER serves the game's *.example hosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends real HTTP requests through HttpClient or reads local files, and passes each result to
    /// EngineHost.Post so that Complete fills in the request and marks its AsyncOperation done
    /// through that callback rather than directly.
    /// </summary>
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

        public string url { get; set; }
        public bool isError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };
        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public Dictionary<string, string> GetResponseHeaders() => responseHeaders;
        public void Dispose() { }

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            var target = Resolve(url);
            if (target.StartsWith("http://") || target.StartsWith("https://")) Fetch(target, op);
            else
            {
                var path = target.StartsWith("file://") ? new Uri(target).LocalPath : target;
                var found = File.Exists(path);
                var body = found ? File.ReadAllBytes(path) : null;
                EngineHost.Post(() => Complete(op, found ? 200 : 404, body, null, new Dictionary<string, string>()));
            }
            return op;
        }

        async void Fetch(string target, AsyncOperation op)
        {
            try
            {
                using var message = new HttpRequestMessage(HttpMethod.Get, target);
                foreach (var h in requestHeaders) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = await client.SendAsync(message);
                var body = await response.Content.ReadAsByteArrayAsync();
                var headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
                EngineHost.Post(() => Complete(op, (long)response.StatusCode, body, null, headers));
            }
            catch (Exception e)
            {
                EngineHost.Post(() => Complete(op, 0, null, e.Message, new Dictionary<string, string>()));
            }
        }

        void Complete(AsyncOperation op, long code, byte[] body, string err, Dictionary<string, string> headers)
        {
            responseCode = code;
            downloadHandler.data = body;
            isError = err != null;
            error = err ?? (code >= 400 ? $"HTTP/1.1 {code}" : null);
            responseHeaders = headers;
            op.isDone = true;
        }

        // https://HOST/PATH?QUERY with HOST ending in ".example" goes to $GAME_SERVER/HOST/PATH (query kept for http servers).
        internal static string Resolve(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Host.EndsWith(".example")) return url;
            var server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) server = Path.Combine(AppContext.BaseDirectory, "server");
            if (server.StartsWith("http://") || server.StartsWith("https://"))
                return server.TrimEnd('/') + "/" + uri.Host + uri.AbsolutePath + uri.Query;
            return Path.Combine(server, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')));
        }
    }
}
