/*
 * The full address a request is sent to, with host and path already joined.
 */
namespace Caldatra.VroidSdk.Networking
{
    public interface IHttpUrl
    {
        string FullPathUrl { get; }
    }
}
