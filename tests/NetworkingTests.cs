/*
 * Runs UnityWebRequestDriver connections against a local HttpListener on a free port. A background
 * Serve loop stores the last request and its body in shared fields before answering, so a test can
 * read them once its response has arrived. Two helpers turn the callback-style and task-style send
 * methods into tasks that time out after ten seconds, so a hung request fails instead of blocking.
 * The tests cover query and form encoding, multipart posts, HTTP error statuses and a refused
 * connection.
 */
using Caldatra.VroidSdk.Networking;
using Caldatra.VroidSdk.Networking.Connections;
using Caldatra.VroidSdk.Unity.Networking.Drivers;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Caldatra.VroidSdk.Unity.Tests
{
    public class NetworkingTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own port and listener.
        /// </summary>
        private readonly string _hostUrl = $"http://127.0.0.1:{FreePort()}";
        /// <summary>
        /// Written by Serve on a pool thread and read by the test after awaiting; only the latest
        /// request is kept.
        /// </summary>
        private HttpListenerRequest _request;
        private string _body;

        public NetworkingTests()
        {
            _listener.Prefixes.Add(_hostUrl + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        [Fact]
        public async Task GetSendsQueryAndHeaderAndReportsProgress()
        {
            var header = new HttpHeader();
            header.Add("X-Token", "t1");
            var connection = Create("/items", header);
            connection.Param = Param();
            var progress = 0;
            // Both callbacks feed one counter; Interlocked keeps the count right if they run on
            // other threads.
            connection.OnDownloadProgressChanged = _ => Interlocked.Increment(ref progress);
            connection.OnUploadProgressChanged = _ => Interlocked.Increment(ref progress);

            var response = await Callbacks(connection.GetAsync);

            // In the query, "x y&z" becomes x%20y%26z, while the form body below encodes the space
            // as +.
            Assert.Equal("/items?a=1&b=x%20y%26z", _request.RawUrl);
            Assert.Equal("t1", _request.Headers["X-Token"]);
            Assert.Equal(200, response.StatusCode);
            Assert.Equal("GET answer", response.Text);
            Assert.Equal(Encoding.UTF8.GetBytes("GET answer"), response.Data);
            // Ten is the UTF-8 byte count of "GET answer".
            Assert.Equal("10", response.ResponseHeaders["Content-Length"]);
            Assert.True(progress >= 2);
        }

        [Fact]
        public async Task PostSendsAFormUrlEncodedOrMultipart()
        {
            var connection = Create("/items");
            var param = Param();
            connection.Param = param;

            Assert.Equal("POST answer", (await Within(connection.PostAsync())).Text);
            Assert.Equal("/items", _request.RawUrl);
            Assert.Equal("application/x-www-form-urlencoded", _request.ContentType);
            Assert.Equal("a=1&b=x+y%26z", _body);

            // Adding a byte-array value switches the post to multipart; quotes are stripped so
            // both name="b" and name=b match.
            param.Add("file", Encoding.UTF8.GetBytes("binary-bytes"));
            await Within(connection.PostAsync());
            Assert.StartsWith("multipart/form-data", _request.ContentType);
            Assert.Contains("name=b\r\n", _body.Replace("\"", ""));
            Assert.Contains("binary-bytes", _body);
        }

        [Fact]
        public async Task PutSendsTheFormBodyWithItsContentType()
        {
            var connection = Create("/items/1");
            connection.Param = Param();

            Assert.Equal("PUT answer", (await Callbacks(connection.PutAsync)).Text);
            Assert.Equal("application/x-www-form-urlencoded", _request.ContentType);
            Assert.Equal("a=1&b=x+y%26z", _body);
        }

        [Fact]
        public async Task DeleteReturnsTheServersBody()
        {
            Assert.Equal("DELETE answer", (await Within(Create("/items/1").DeleteAsync())).Text);
            Assert.Equal("DELETE", _request.HttpMethod);
        }

        [Fact]
        public async Task HttpAndNetworkErrorsFailTheRequest()
        {
            // Serve writes a body for every status, so a 404 still carries its text.
            var notFound = await Assert.ThrowsAsync<HttpRequestFailedException>(() => Callbacks(Create("/missing").GetAsync));
            Assert.Equal(404, notFound.Response.StatusCode);
            Assert.True(notFound.Response.IsHttpError);
            Assert.Equal("GET answer", notFound.Response.Text);

            await Assert.ThrowsAsync<HttpRequestFailedException>(() => Within(Create("/missing").GetAsync()));

            // This port was bound and released again with nothing listening, so the connection is
            // refused and no HTTP status exists.
            var connection = new UnityWebRequestDriver(new SynchronizationContext()).Create(new HttpUrl($"http://127.0.0.1:{FreePort()}", "/"));
            var refused = await Assert.ThrowsAsync<HttpRequestFailedException>(() => Within(connection.GetAsync()));
            Assert.True(refused.Response.IsNetworkError);
            Assert.Equal(0, refused.Response.StatusCode);
        }

        private IHttpConnection Create(string path, IHttpHeader header = null)
        {
            // A plain SynchronizationContext's Post queues work on the thread pool, so the driver
            // needs no Unity main thread here.
            return new UnityWebRequestDriver(new SynchronizationContext()).Create(new HttpUrl(_hostUrl, path), header);
        }

        private static HttpParam Param()
        {
            var param = new HttpParam();
            param.Add("a", "1");
            param.Add("b", "x y&z");
            return param;
        }

        private static Task<IHttpResponse> Callbacks(Action<Action<IHttpResponse>, Action<HttpRequestFailedException>> send)
        {
            // The completion source turns the success and failure callbacks into one task that
            // either returns the response or throws the exception.
            var result = new TaskCompletionSource<IHttpResponse>();
            send(response => result.SetResult(response), error => result.SetException(error));
            return Within(result.Task);
        }

        private static Task<IHttpResponse> Within(Task<IHttpResponse> request)
        {
            // WaitAsync throws TimeoutException after ten seconds but does not cancel the request
            // itself.
            return request.WaitAsync(TimeSpan.FromSeconds(10));
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port, and the listener is stopped so HttpListener
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Answers "&lt;method&gt; answer" after a short wait, so that a request runs for a few frames;
        /// with 404 for paths under /missing.
        /// </summary>
        private async Task Serve()
        {
            // Closing the listener in Dispose ends this loop.
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                // Latin1 maps each byte to exactly one char, so multipart bytes reach the string
                // unchanged.
                _body = new StreamReader(context.Request.InputStream, Encoding.Latin1).ReadToEnd();
                _request = context.Request;
                await Task.Delay(50);
                context.Response.StatusCode = _request.RawUrl.StartsWith("/missing") ? 404 : 200;
                var answer = Encoding.UTF8.GetBytes(_request.HttpMethod + " answer");
                // Setting the length before writing gives the Content-Length header that the GET
                // test checks.
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
            }
        }
    }
}
