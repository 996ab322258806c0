// Stand-in for the game engine's DownloadHandler and DownloadHandlerBuffer: the response body.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get
            {
                return data == null ? null : Encoding.UTF8.GetString(data);
            }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
