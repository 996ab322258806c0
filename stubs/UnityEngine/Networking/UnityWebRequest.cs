// Stand-in for the game engine's UnityWebRequest: the request really goes out through HttpClient,
// on a task of its own, and the caller polls isDone as it would each frame in the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly HttpRequestMessage _request;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private Dictionary<string, string> _responseHeaders;
        private long _contentLength;
        private long _downloadedBytes;
        private volatile bool _isDone;

        public string method { get; }
        public Uri uri { get; }
        public DownloadHandler downloadHandler { get; set; }

        /// <summary>
        /// Seconds; 0 waits as long as the answer takes.
        /// </summary>
        public int timeout { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        /// <summary>
        /// No answer came: refused, unreachable or timed out.
        /// </summary>
        public bool isNetworkError { get; private set; }

        public bool isHttpError
        {
            get
            {
                return responseCode >= 400;
            }
        }

        public bool isDone
        {
            get
            {
                return _isDone;
            }
        }

        public ulong downloadedBytes
        {
            get
            {
                return (ulong)Interlocked.Read(ref _downloadedBytes);
            }
        }

        /// <summary>
        /// The body is all sent once the answer's headers are in.
        /// </summary>
        public float uploadProgress
        {
            get
            {
                // Unlike the engine, which reports the share of the body sent so far, this jumps
                // straight from 0 to 1.
                return _isDone || _responseHeaders != null ? 1f : 0f;
            }
        }

        public float downloadProgress
        {
            get
            {
                if (_isDone)
                {
                    return 1f;
                }
                return _contentLength > 0 ? (float)downloadedBytes / _contentLength : 0f;
            }
        }

        private UnityWebRequest(string url, HttpMethod method, HttpContent content, DownloadHandler downloadHandler)
        {
            uri = new Uri(url);
            this.method = method.Method;
            this.downloadHandler = downloadHandler;
            _request = new HttpRequestMessage(method, uri) { Content = content };
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, HttpMethod.Get, null, new DownloadHandlerBuffer());
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var request = new UnityWebRequest(uri, HttpMethod.Post, new ByteArrayContent(form.data), new DownloadHandlerBuffer());
            foreach (var header in form.headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
            return request;
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            var content = bodyData == null ? null : new ByteArrayContent(bodyData);
            return new UnityWebRequest(uri, HttpMethod.Put, content, new DownloadHandlerBuffer());
        }

        /// <summary>
        /// As in the engine, a DELETE comes with no download handler.
        /// </summary>
        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, HttpMethod.Delete, null, null);
        }

        /// <summary>
        /// Replaces a header of that name. Content headers such as Content-Type go on the body, and
        /// are dropped when there is none.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            HttpHeaders headers = _request.Headers;
            if (name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
            {
                if (_request.Content == null)
                {
                    return;
                }
                headers = _request.Content.Headers;
            }
            headers.Remove(name);
            headers.TryAddWithoutValidation(name, value);
        }

        /// <summary>
        /// Returns nothing, unlike the engine, which returns an async operation to yield on;
        /// callers here must poll isDone instead.
        /// </summary>
        public void SendWebRequest()
        {
            if (timeout > 0)
            {
                _cancellation.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            Task.Run(SendAsync);
        }

        /// <summary>
        /// Null until the answer's headers are in; the content headers are among them.
        /// </summary>
        public Dictionary<string, string> GetResponseHeaders()
        {
            return _responseHeaders;
        }

        public void Dispose()
        {
            _cancellation.Cancel();
            _request.Dispose();
        }

        private async Task SendAsync()
        {
            var token = _cancellation.Token;
            try
            {
                using (var response = await s_client.SendAsync(_request, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    responseCode = (long)response.StatusCode;
                    if (isHttpError)
                    {
                        error = $"HTTP/{response.Version} {responseCode} {response.ReasonPhrase}";
                    }
                    _contentLength = response.Content.Headers.ContentLength ?? 0;
                    _responseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(
                        header => header.Key, header => string.Join(", ", header.Value), StringComparer.OrdinalIgnoreCase);

                    var body = new MemoryStream();
                    var buffer = new byte[16384];
                    var stream = await response.Content.ReadAsStreamAsync(token);
                    int read;
                    while ((read = await stream.ReadAsync(buffer, token)) > 0)
                    {
                        body.Write(buffer, 0, read);
                        Interlocked.Add(ref _downloadedBytes, read);
                    }
                    if (downloadHandler != null)
                    {
                        downloadHandler.data = body.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                responseCode = 0;
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
            _isDone = true;
        }
    }
}
