/*
 * Decodes a Base64 string into bytes and returns them read as UTF-8 text.
 */
using System;
using System.Text;
using UnityEngine;

namespace Midavex.Base
{
    internal class KGBase64
    {
        public static string FromBase64(string base64String)
        {
            byte[] decodedString = Convert.FromBase64String(base64String);
            return System.Text.Encoding.UTF8.GetString(decodedString);
        }
    }
}
