using System.Collections.Generic;

namespace Caldatra.VroidSdk.Networking
{
    /// <summary>
    /// Request parameters: text fields, sent as a query or a form, and binary files, sent in a
    /// form only.
    /// </summary>
    public interface IHttpParam
    {
        bool HasBinaryFile { get; }
        string ToQuery();
        Dictionary<string, byte[]> GetBinaryFields();
        Dictionary<string, string> GetTextFields();
    }
}
