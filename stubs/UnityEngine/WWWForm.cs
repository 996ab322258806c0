// Stand-in for the game engine's WWWForm: url-encoded with text fields only, multipart once a
// binary field is added.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, byte[]>> _binaryFields = new List<KeyValuePair<string, byte[]>>();
        private readonly string _boundary = Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            _binaryFields.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
        }

        public byte[] data
        {
            get
            {
                return CreateContent().ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", CreateContent().Headers.ContentType.ToString() } };
            }
        }

        private HttpContent CreateContent()
        {
            if (_binaryFields.Count == 0)
            {
                return new FormUrlEncodedContent(_fields);
            }

            var content = new MultipartFormDataContent(_boundary);
            foreach (var field in _fields)
            {
                content.Add(new StringContent(field.Value), field.Key);
            }
            foreach (var field in _binaryFields)
            {
                // Unlike Unity, the file part carries no application/octet-stream Content-Type.
                content.Add(new ByteArrayContent(field.Value), field.Key, "file.dat");
            }
            return content;
        }
    }
}
