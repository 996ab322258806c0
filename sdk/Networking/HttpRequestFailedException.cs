using System;

namespace Caldatra.VroidSdk.Networking
{
    /// <summary>
    /// A request that ended in an HTTP error status or a network error.
    /// </summary>
    public class HttpRequestFailedException : Exception
    {
        public IHttpResponse Response { get; }

        public HttpRequestFailedException(IHttpResponse response)
            : base($"{response.Method} {response.Uri} failed: status {response.StatusCode}, {response.RawErrorMessage}")
        {
            Response = response;
        }
    }
}
