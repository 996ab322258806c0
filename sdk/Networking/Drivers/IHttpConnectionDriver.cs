using Caldatra.VroidSdk.Networking.Connections;

namespace Caldatra.VroidSdk.Networking.Drivers
{
    public interface IHttpConnectionDriver
    {
        /// <summary>
        /// The timeout is in seconds.
        /// </summary>
        IHttpConnection Create(IHttpUrl url, IHttpHeader header = null, long timeout = 30);
    }
}
