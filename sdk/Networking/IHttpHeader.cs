/*
 * Exposes request headers as a dictionary from name to value.
 */
using System.Collections.Generic;

namespace Caldatra.VroidSdk.Networking
{
    public interface IHttpHeader
    {
        Dictionary<string, string> ToDictionary();
    }
}
