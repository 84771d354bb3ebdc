// Stand-in for UnityEngine.Networking's UnityWebRequest and UnityEngine's WWWForm (Unity can't be had here): written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Fields sent as an url-encoded form body.</summary>
    public class WWWForm
    {
        readonly StringBuilder _body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (_body.Length > 0) _body.Append('&');
            _body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        }

        internal byte[] data { get { return Encoding.UTF8.GetBytes(_body.ToString()); } }
    }
}

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection { }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        internal readonly string name, data;

        public MultipartFormDataSection(string name, string data)
        {
            this.name = name;
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public byte[] data { get { return bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>Done when the .NET request behind it has ended, one way or the other.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone { get { return task.IsCompleted; } }
    }

    /// <summary>One HTTP request, sent by .NET's HttpClient on a worker thread.</summary>
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout;

        readonly string _method, _url;
        readonly byte[] _body;
        readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        readonly DownloadHandler _download = new DownloadHandler();
        long _code;
        string _error;
        bool _networkError;
        HttpRequestMessage _msg;

        UnityWebRequest(string method, string url, byte[] body, string contentType)
        {
            _method = method;
            _url = url;
            _body = body;
            if (contentType != null) SetRequestHeader("Content-Type", contentType);
        }

        public bool isNetworkError { get { return _networkError; } }
        public bool isHttpError { get { return _code >= 400; } }
        /// <summary>0 when no response came.</summary>
        public long responseCode { get { return _code; } }
        public string error { get { return _error; } }
        public DownloadHandler downloadHandler { get { return _download; } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest("GET", uri, null, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest("POST", uri, formData.data, "application/x-www-form-urlencoded");
        }

        /// <summary>Each section is a form-data part; parts are split by exactly the given boundary.</summary>
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            var b = Encoding.UTF8.GetString(boundary);
            var body = new StringBuilder();
            foreach (MultipartFormDataSection s in multipartFormSections)
            {
                body.Append("--").Append(b).Append("\r\n");
                body.Append("Content-Disposition: form-data; name=\"").Append(s.name).Append("\"\r\n\r\n");
                body.Append(s.data).Append("\r\n");
            }
            body.Append("--").Append(b).Append("--\r\n");
            return new UnityWebRequest("POST", uri, Encoding.UTF8.GetBytes(body.ToString()), "multipart/form-data; boundary=" + b);
        }

        /// <summary>A later value for the same name replaces the earlier one.</summary>
        public void SetRequestHeader(string name, string value)
        {
            // This stub accepts any header name at any time. Unity throws an
            // InvalidOperationException once the request has been sent, but here a header set
            // after SendWebRequest is only stored and never reaches the request already sent.
            _headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call builds and sends a new message, so calling it again sends the request a
            // second time, unlike Unity, which throws an InvalidOperationException.
            var msg = _msg = new HttpRequestMessage(new HttpMethod(_method), _url);
            if (_body != null) msg.Content = new ByteArrayContent(_body);
            foreach (var h in _headers)
            {
                // Content-Type describes a body; a request without one has nothing to carry it.
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else
                {
                    msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            var seconds = timeout;
            return new UnityWebRequestAsyncOperation { task = Task.Run(() => Run(msg, seconds)) };
        }

        async Task Run(HttpRequestMessage msg, int seconds)
        {
            using (var cts = seconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(seconds)) : new CancellationTokenSource())
            {
                try
                {
                    using (var res = await client.SendAsync(msg, cts.Token))
                    {
                        _download.bytes = await res.Content.ReadAsByteArrayAsync(cts.Token);
                        _code = (long)res.StatusCode;
                        if (_code >= 400) _error = "HTTP/" + res.Version + " " + _code + " " + res.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException)
                {
                    Fail("Request timeout");
                }
                catch (Exception e)
                {
                    Fail(e.Message);
                }
            }
        }

        /// <summary>Releases the message that was sent, with its body.</summary>
        public void Dispose() { _msg?.Dispose(); }

        void Fail(string error)
        {
            _code = 0;
            _networkError = true;
            _error = error;
            _download.bytes = new byte[0];
        }
    }
}
