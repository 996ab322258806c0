/*
 * Runs HTTP requests with UnityWebRequest behind the SDK's connection interface. Each verb has a
 * callback form, which builds and sends the request on the caller's thread, and a Task form, which
 * posts that work to the stored synchronization context and completes a TaskCompletionSource. In
 * both forms, a coroutine on the shared HttpConnectionBehavior polls the request each frame,
 * reports download and upload progress, wraps the result in a UnityWebRequestResponse, routes it
 * to success or error, and disposes the request. Url, Param and Header are read when each request
 * is built.
 */
using Caldatra.VroidSdk.Networking;
using Caldatra.VroidSdk.Networking.Connections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace Caldatra.VroidSdk.Unity.Networking.Drivers
{
    public sealed class UnityWebRequestConnection : IHttpConnection
    {
        /// <summary>
        /// The Task forms create requests and start coroutines through this context, because
        /// UnityWebRequest and coroutines are meant to be used from Unity's main thread.
        /// </summary>
        private readonly SynchronizationContext _context;

        public Action<float> OnDownloadProgressChanged
        {
            get;
            set;
        }

        public Action<float> OnUploadProgressChanged
        {
            get;
            set;
        }

        public IHttpUrl Url { get; private set; }
        public IHttpParam Param { get; set; }
        public IHttpHeader Header { get; set; }

        /// <summary>
        /// Applied as UnityWebRequest.timeout, which counts seconds, after narrowing to int.
        /// </summary>
        private long Timeout { get; }

        public UnityWebRequestConnection(IHttpUrl url, IHttpHeader header, long timeout, SynchronizationContext context)
        {
            Url = url;
            Header = header;
            Timeout = timeout;
            _context = context;
        }

        public string BuildUrl()
        {
            // A null Param appends nothing, since a null string concatenates as empty. Only GET
            // and DELETE use this; POST and PUT send Param in the body and post to the bare
            // FullPathUrl.
            return Url.FullPathUrl + Param?.ToQuery();
        }

        public void DeleteAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError)
        {
            var webRequest = UnityWebRequest.Delete(BuildUrl());
            // UnityWebRequest.Delete attaches no download handler, and the response wrapper reads
            // downloadHandler, so a buffer is attached here.
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            SetHeaders(webRequest);
            webRequest.timeout = (int)Timeout;
            // The request is sent before the coroutine starts; the coroutine only polls isDone and
            // does not send it.
            webRequest.SendWebRequest();
            HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, onSuccess, onError));
        }

        public Task<IHttpResponse> DeleteAsync()
        {
            var tcs = new TaskCompletionSource<IHttpResponse>();
            // Building, sending and starting the coroutine all happen inside the posted callback.
            // BuildUrl and Header are therefore read when the context runs it, not when this
            // method is called.
            _context.Post(_ =>
            {
                var webRequest = UnityWebRequest.Delete(BuildUrl());
                webRequest.downloadHandler = new DownloadHandlerBuffer();
                SetHeaders(webRequest);
                webRequest.timeout = (int)Timeout;
                webRequest.SendWebRequest();
                HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, tcs));
            }, null);
            return tcs.Task;
        }

        public void GetAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError)
        {
            var webRequest = UnityWebRequest.Get(BuildUrl());
            SetHeaders(webRequest);
            webRequest.timeout = (int)Timeout;
            webRequest.SendWebRequest();
            HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, onSuccess, onError));
        }

        public Task<IHttpResponse> GetAsync()
        {
            var tcs = new TaskCompletionSource<IHttpResponse>();
            _context.Post(_ =>
            {
                var webRequest = UnityWebRequest.Get(BuildUrl());
                SetHeaders(webRequest);
                webRequest.timeout = (int)Timeout;
                webRequest.SendWebRequest();
                HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, tcs));
            }, null);

            return tcs.Task;
        }

        public void PostAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError)
        {
            // Without Param, an empty form is posted.
            var form = Param != null ? GetWWWForm() : new WWWForm();
            var webRequest = UnityWebRequest.Post(Url.FullPathUrl, form);
            SetHeaders(webRequest);
            webRequest.timeout = (int)Timeout;
            webRequest.SendWebRequest();
            HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, onSuccess, onError));
        }


        public Task<IHttpResponse> PostAsync()
        {
            var tcs = new TaskCompletionSource<IHttpResponse>();
            _context.Post(_ =>
            {
                var form = Param != null ? GetWWWForm() : new WWWForm();
                var webRequest = UnityWebRequest.Post(Url.FullPathUrl, form);
                SetHeaders(webRequest);
                webRequest.timeout = (int)Timeout;
                webRequest.SendWebRequest();
                HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, tcs));
            }, null);

            return tcs.Task;
        }

        public void PutAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError)
        {
            // The body bytes and form headers come from the form built from Param. With no Param,
            // the body is null and no form headers are added.
            byte[] bodyData = null;
            Dictionary<string, string> formHeaders = null;
            if (Param != null)
            {
                var form = GetWWWForm();
                bodyData = form.data;
                formHeaders = form.headers;
            }

            var webRequest = UnityWebRequest.Put(Url.FullPathUrl, bodyData);
            // Form headers, such as the form's content type, are set before SetHeaders, so a
            // same-named entry in Header replaces them.
            if (formHeaders != null)
            {
                foreach (var keyValue in formHeaders)
                {
                    webRequest.SetRequestHeader(keyValue.Key, keyValue.Value);
                }
            }

            SetHeaders(webRequest);
            webRequest.timeout = (int)Timeout;
            webRequest.SendWebRequest();
            HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, onSuccess, onError));
        }

        public Task<IHttpResponse> PutAsync()
        {
            // Unlike POST, the Task form builds the form on the calling thread before posting, so
            // Param is read at call time.
            byte[] bodyData = null;
            Dictionary<string, string> formHeaders = null;
            if (Param != null)
            {
                var form = GetWWWForm();
                bodyData = form.data;
                formHeaders = form.headers;
            }

            var tcs = new TaskCompletionSource<IHttpResponse>();
            _context.Post(_ =>
            {
                var webRequest = UnityWebRequest.Put(Url.FullPathUrl, bodyData);
                if (formHeaders != null)
                {
                    foreach (var keyValue in formHeaders)
                    {
                        webRequest.SetRequestHeader(keyValue.Key, keyValue.Value);
                    }
                }

                SetHeaders(webRequest);
                webRequest.timeout = (int)Timeout;
                webRequest.SendWebRequest();
                HttpConnectionBehavior.Instance.StartCoroutine(InternalRequest(webRequest, tcs));
            }, null);

            return tcs.Task;
        }

        private IEnumerator InternalRequest(UnityWebRequest webRequest, Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError)
        {
            // Yielding null resumes this loop once per frame until isDone. Progress handlers are
            // read each frame, so a handler assigned after sending still receives updates.
            while (!webRequest.isDone)
            {
                OnDownloadProgressChanged?.Invoke(GetDownloadProgression(webRequest));
                OnUploadProgressChanged?.Invoke(webRequest.uploadProgress);
                yield return null;
            }

            var response = new UnityWebRequestResponse(webRequest);
            // Both an HTTP error status and a network error go to onError, with the wrapped
            // response carried inside the exception.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                onError?.Invoke(new HttpRequestFailedException(response));
            }
            else
            {
                onSuccess?.Invoke(response);
            }
            // Disposal follows the callbacks, so they see the request before it is released.
            webRequest.Dispose();
        }

        private IEnumerator InternalRequest(UnityWebRequest webRequest, TaskCompletionSource<IHttpResponse> tcs)
        {
            // Adapts the callback coroutine to a task: success sets the result, and failure faults
            // the task with the HttpRequestFailedException.
            return InternalRequest(webRequest, response => tcs.TrySetResult(response), error => tcs.TrySetException(error));
        }

        /// <summary>
        /// IHttpParamの内容からWWWFormを生成する
        /// </summary>
        private WWWForm GetWWWForm()
        {
            var form = new WWWForm();
            // Binary fields are added only when HasBinaryFile is true; text fields are always
            // added after them.
            if (Param.HasBinaryFile)
            {
                foreach(var binaryData in Param.GetBinaryFields())
                {
                    form.AddBinaryData(binaryData.Key, binaryData.Value);
                }
            }

            foreach(var textData in Param.GetTextFields())
            {
                form.AddField(textData.Key, textData.Value);
            }
            return form;
        }
        /// <summary>
        /// IHttpHeaderのヘッダをUnityWebRequestに適用する
        /// </summary>
        private void SetHeaders(UnityWebRequest webRequest)
        {
            if(Header != null)
            {
                foreach (var header in Header.ToDictionary())
                {
                    webRequest.SetRequestHeader(header.Key, header.Value);
                }
            }
        }

        //ダウンロード進捗を取得する。Content-Lengthが取れない場合はUnityWebRequestの進捗を返す
        private float GetDownloadProgression(UnityWebRequest webRequest)
        {
            var headers = webRequest.GetResponseHeaders();
            if (headers != null && headers.ContainsKey("Content-Length"))
            {
                // For example, 512 bytes downloaded of a Content-Length of "2048" gives 0.25. Any
                // value that is not below 1, including Infinity or NaN from a zero length, returns
                // 1.0.
                var percent = webRequest.downloadedBytes / float.Parse(headers["Content-Length"]); 
                if (percent < 1.0f)
                {
                    return percent;
                }
                return 1.0f;
            }
            // Without a Content-Length header, UnityWebRequest's own downloadProgress is returned.
            return webRequest.downloadProgress;
        }
    }
}
