// Stands in for the outside Base64ForRedoFS helper (Base64Encoder and its nested Base64Decoder)
// used by GL_ServerCommunication and GL_WindowAD; hands on to System.Convert.
using System;

namespace Base64ForRedoFS
{
    public class Base64Encoder
    {
        public string GetEncoded(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        public class Base64Decoder
        {
            public byte[] GetDecoded(string text)
            {
                return Convert.FromBase64String(text);
            }
        }
    }
}
