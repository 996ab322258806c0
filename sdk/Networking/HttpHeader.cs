/*
 * Request headers by name. Adding a name again replaces its value, and ToDictionary hands out a
 * copy.
 */
using System.Collections.Generic;

namespace Caldatra.VroidSdk.Networking
{
    public class HttpHeader : IHttpHeader
    {
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public void Add(string name, string value)
        {
            _headers[name] = value;
        }

        public Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>(_headers);
        }
    }
}
