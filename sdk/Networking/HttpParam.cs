/*
 * Keeps text and binary request fields in two dictionaries keyed by name, and a repeated key
 * replaces the earlier value. ToQuery builds a query string from the text fields only.
 * HasBinaryFile tells whether any file was added, and the getters return copies of the stored
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caldatra.VroidSdk.Networking
{
    public class HttpParam : IHttpParam
    {
        private readonly Dictionary<string, string> _textFields = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> _binaryFields = new Dictionary<string, byte[]>();

        public bool HasBinaryFile
        {
            get
            {
                return _binaryFields.Count > 0;
            }
        }

        public void Add(string key, string value)
        {
            _textFields[key] = value;
        }

        public void Add(string key, byte[] file)
        {
            _binaryFields[key] = file;
        }

        /// <summary>
        /// Example: "?a=1&amp;b=x%20y". Empty when there are no text fields.
        /// </summary>
        public string ToQuery()
        {
            if (_textFields.Count == 0)
            {
                return "";
            }
            // Keys and values are both percent-escaped, so the value "x y" becomes "x%20y". Pairs
            // come in the dictionary's order, and a null value makes EscapeDataString throw.
            return "?" + string.Join("&", _textFields.Select(
                field => Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value)));
        }

        public Dictionary<string, byte[]> GetBinaryFields()
        {
            // The copy is shallow: the byte arrays themselves are shared with this object.
            return new Dictionary<string, byte[]>(_binaryFields);
        }

        public Dictionary<string, string> GetTextFields()
        {
            return new Dictionary<string, string>(_textFields);
        }
    }
}
