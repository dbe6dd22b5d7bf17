// Stand-in for UnityWebRequest (UnityEngine.Networking), WWW and WWWForm: real HTTP through
// System.Net.Http. A request runs in the background; a coroutine that yields it resumes once the
// reply is in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
    }

    // The HTTP exchange that both request types make.
    internal sealed class HttpExchange
    {
        /// <summary>
        /// Every request here gives up after 60 seconds and reports the failure through
        /// networkError, while Unity's UnityWebRequest waits without limit unless its timeout is
        /// set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public volatile bool done;
        public byte[] body = new byte[0];
        public long status;
        public string reason, networkError;
        public Dictionary<string, string> headers = new Dictionary<string, string>();

        public HttpExchange(string method, string url, byte[] data, Action completed = null)
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (data != null)
            {
                request.Content = new ByteArrayContent(data);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        status = (long)response.StatusCode;
                        reason = response.ReasonPhrase;
                        foreach (var h in response.Headers.Concat(response.Content.Headers)) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        body = await response.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e) { networkError = e.InnerException?.Message ?? e.Message; }
                finally { done = true; completed?.Invoke(); }
            });
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpExchange exchange;

        public WWW(string url) { this.url = url; exchange = new HttpExchange("GET", url, null); }

        public string url { get; }
        public bool isDone { get { return exchange.done; } }
        public override bool keepWaiting { get { return !exchange.done; } }
        public string error
        {
            get
            {
                if (!exchange.done) return null;
                if (exchange.networkError != null) return exchange.networkError;
                return exchange.status >= 400 ? exchange.status + " " + exchange.reason : null;
            }
        }
        public Dictionary<string, string> responseHeaders { get { return exchange.headers; } }
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; }
        }
        public void LoadImageIntoTexture(Texture2D tex) { if (exchange.done) tex.LoadImage(exchange.body); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal HttpExchange exchange;
        public string text { get { return exchange == null ? null : Encoding.UTF8.GetString(exchange.body); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        byte[] data;
        HttpExchange exchange;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST") { data = formData.data };
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var f in formFields) form.AddField(f.Key, f.Value);
            return Post(uri, form);
        }

        public string GetResponseHeader(string name)
        {
            return exchange != null && exchange.headers.TryGetValue(name.ToUpperInvariant(), out string v) ? v : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send hands back the same operation here, whereas Unity throws when a
            // request that was already sent is sent again.
            if (operation != null) return operation;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            operation = op;
            exchange = new HttpExchange(method, url, data, () => { op.progress = 1f; op.isDone = true; });
            if (downloadHandler != null) downloadHandler.exchange = exchange;
            return op;
        }
        public AsyncOperation Send() { return SendWebRequest(); }

        public bool isDone { get { return exchange != null && exchange.done; } }
        public bool isNetworkError { get { return isDone && exchange.networkError != null; } }
        public bool isHttpError { get { return isDone && exchange.networkError == null && exchange.status >= 400; } }
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (exchange.networkError != null) return exchange.networkError;
                return exchange.status >= 400 ? "HTTP/1.1 " + exchange.status + " " + exchange.reason : null;
            }
        }
        /// <summary>
        /// Dispose does nothing in this stub, so a request still running goes on to its end, while
        /// Unity's Dispose frees the request's resources.
        /// </summary>
        public void Dispose() { }
    }
}
