// Stand-in for the configuration cache encoding: base-64 of the UTF-8 text.
using System;
using System.Text;

namespace GalmevoProt
{
    public static class PrefValidator
    {
        /// <summary>
        /// Encodes a configuration text for the cache file or a command signature.
        /// </summary>
        public static string Confige(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Decodes text written by Confige; throws FormatException for anything else.
        /// </summary>
        public static string Configd(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text.Trim()));
        }
    }
}
