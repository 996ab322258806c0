using System;
using System.Threading.Tasks;

namespace Caldatra.VroidSdk.Networking.Connections
{
    /// <summary>
    /// One endpoint. Each method sends a request and answers either through the callbacks or
    /// through the Task, which faults with HttpRequestFailedException.
    /// </summary>
    public interface IHttpConnection
    {
        Action<float> OnDownloadProgressChanged { get; set; }
        Action<float> OnUploadProgressChanged { get; set; }
        IHttpUrl Url { get; }
        IHttpParam Param { get; set; }
        IHttpHeader Header { get; set; }

        string BuildUrl();
        void DeleteAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError);
        Task<IHttpResponse> DeleteAsync();
        void GetAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError);
        Task<IHttpResponse> GetAsync();
        void PostAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError);
        Task<IHttpResponse> PostAsync();
        void PutAsync(Action<IHttpResponse> onSuccess, Action<HttpRequestFailedException> onError);
        Task<IHttpResponse> PutAsync();
    }
}
