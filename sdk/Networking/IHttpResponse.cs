/*
 * The answer to one request. HttpRequestFailedException builds its message from the method, URI,
 * status code and raw error text.
 */
using System;
using System.Collections.Generic;

namespace Caldatra.VroidSdk.Networking
{
    public interface IHttpResponse
    {
        string RawErrorMessage { get; }
        int StatusCode { get; }
        Dictionary<string, string> ResponseHeaders { get; }
        string Method { get; }
        Uri Uri { get; }
        bool IsNetworkError { get; }
        bool IsHttpError { get; }
        bool IsDone { get; }
        string Text { get; }
        byte[] Data { get; }
    }
}
