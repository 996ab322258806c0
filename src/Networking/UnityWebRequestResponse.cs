/*
 * Copies a finished UnityWebRequest's method, URI, status, headers, error flags and body into
 * plain properties. Callers can then read the result without the request, which the connection
 * disposes after the callbacks. For a network error, the body is replaced by the error message.
 */
using Caldatra.VroidSdk.Networking;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace Caldatra.VroidSdk.Unity.Networking
{
    public class UnityWebRequestResponse : IHttpResponse
    {
        public string RawErrorMessage { get; private set; }
        public int StatusCode { get; private set; }
        public Dictionary<string, string> ResponseHeaders { get; private set; }
        public string Method { get; private set; }
        public Uri Uri { get; private set; }
        public bool IsNetworkError { get; private set; }
        public bool IsHttpError { get; private set; }
        public bool IsDone { get; private set; }
        /// <summary>
        /// レスポンスボディを文字列で取得する
        /// </summary>
        public string Text { get; private set; }
        /// <summary>
        /// レスポンスボディをバイト列で取得する
        /// </summary>
        public byte[] Data { get; private set; }
        public UnityWebRequestResponse(UnityWebRequest request)
        {
            Method = request.method;
            Uri = request.uri;
            RawErrorMessage = request.error;
            ResponseHeaders = request.GetResponseHeaders();
            // responseCode is a long; it is narrowed to int here.
            StatusCode = (int)request.responseCode;
            IsNetworkError = request.isNetworkError;
            IsHttpError = request.isHttpError;
            IsDone = request.isDone;
            // A network error may leave no server body, so the error text stands in as Text and,
            // encoded as UTF-8, as Data. An HTTP error keeps the server's body.
            if (request.isNetworkError)
            {
                Data = Encoding.UTF8.GetBytes(request.error);
                Text = request.error;
                return;
            }

            // This needs a download handler. The connection attaches one for DELETE, and
            // UnityWebRequest's Get, Post and Put create one themselves.
            Data = request.downloadHandler.data;
            Text = request.downloadHandler.text;
        }
    }
}
