/*
 * Creates connections that all share one synchronization context, so every connection posts its
 * Task-based requests to that same context. The default timeout of 30 is passed on as seconds.
 */
using Caldatra.VroidSdk.Networking;
using Caldatra.VroidSdk.Networking.Connections;
using Caldatra.VroidSdk.Networking.Drivers;
using System.Threading;

namespace Caldatra.VroidSdk.Unity.Networking.Drivers
{
    public sealed class UnityWebRequestDriver : IHttpConnectionDriver
    {
        private readonly SynchronizationContext _context;

        public UnityWebRequestDriver(SynchronizationContext context)
        {
            _context = context;
        }

        public IHttpConnection Create(IHttpUrl url, IHttpHeader header = null, long timeout = 30)
        {
            return new UnityWebRequestConnection(url, header, timeout, _context);
        }
    }
}
