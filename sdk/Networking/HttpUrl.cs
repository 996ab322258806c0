/*
 * Joins host and path by plain concatenation and adds no slash between them.
 */
namespace Caldatra.VroidSdk.Networking
{
    public class HttpUrl : IHttpUrl
    {
        public string FullPathUrl { get; }

        public HttpUrl(string hostUrl, string path)
        {
            FullPathUrl = hostUrl + path;
        }
    }
}
