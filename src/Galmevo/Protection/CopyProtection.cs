// Stand-in for the protection library: block text encoding, CRC-16 and the key checks; no activation validates.
using System;
using System.Text;
using Galmevo.Utils;

namespace Galmevo.Protection
{
    /// <summary>
    /// Helpers shared by the key blocks: a base-32 text form of a byte block in dash-separated
    /// groups, a CRC-16 (CCITT) and the base date from which day numbers count.
    /// </summary>
    public class CopyProtection
    {
        /// <summary>
        /// Base-32 alphabet without I, L, O and U, so that typed keys are not misread.
        /// </summary>
        private const string ALPHABET = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";

        /// <summary>
        /// Day 0 of every day number kept in a request or an activation block.
        /// </summary>
        public static readonly DateTime BaseDate = new DateTime(2000, 1, 1);

        /// <summary>
        /// Writes the first n bytes as base-32 text, most significant bit first, split into groups of
        /// the given number of characters joined by dashes (no grouping when group is 0 or less).
        /// </summary>
        public static void EncodeBlock(int n, int group, byte[] data, out string result)
        {
            StringBuilder sb = new StringBuilder();
            int chars = (n * 8 + 4) / 5;
            for (int c = 0; c < chars; c++)
            {
                if (group > 0 && c > 0 && c % group == 0)
                {
                    sb.Append('-');
                }
                int value = 0;
                for (int b = 0; b < 5; b++)
                {
                    int bit = c * 5 + b;
                    value <<= 1;
                    if (bit < n * 8 && bit / 8 < data.Length && (data[bit / 8] & (0x80 >> (bit % 8))) != 0)
                    {
                        value |= 1;
                    }
                }
                sb.Append(ALPHABET[value]);
            }
            result = sb.ToString();
        }

        /// <summary>
        /// Reads text written by EncodeBlock back into n bytes. Dashes and white space are ignored and
        /// case does not matter. Text of the wrong length or with a character outside the alphabet
        /// throws FormatException and leaves data unchanged.
        /// </summary>
        public static void DecodeBlock(int n, ref byte[] data, string text)
        {
            if (text == null)
            {
                throw new FormatException("No block text");
            }
            StringBuilder sb = new StringBuilder();
            foreach (char ch in text)
            {
                if (ch != '-' && !char.IsWhiteSpace(ch))
                {
                    sb.Append(char.ToUpperInvariant(ch));
                }
            }
            int chars = (n * 8 + 4) / 5;
            if (sb.Length != chars)
            {
                throw new FormatException(string.Format("Block text must hold {0} characters", chars));
            }
            byte[] result = new byte[n];
            for (int c = 0; c < chars; c++)
            {
                int value = ALPHABET.IndexOf(sb[c]);
                if (value < 0)
                {
                    throw new FormatException(string.Format("Invalid character '{0}' in block text", sb[c]));
                }
                for (int b = 0; b < 5; b++)
                {
                    int bit = c * 5 + b;
                    if ((value & (0x10 >> b)) != 0)
                    {
                        if (bit >= n * 8)
                        {
                            throw new FormatException("Invalid padding in block text");
                        }
                        result[bit / 8] |= (byte)(0x80 >> (bit % 8));
                    }
                }
            }
            data = result;
        }

        /// <summary>
        /// CRC-16/CCITT (polynomial 0x1021, start 0xFFFF) of the first n bytes.
        /// </summary>
        public static ushort CRC16Blk(byte[] data, int n)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < n; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// True when the first n bytes are all 0 (a null block counts as zero).
        /// </summary>
        public static bool CheckForZero(byte[] data, int n)
        {
            if (data == null)
            {
                return true;
            }
            for (int i = 0; i < n && i < data.Length; i++)
            {
                if (data[i] != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Encoded form of a text: base-64 of its UTF-8 bytes XORed with the key's bytes.
        /// </summary>
        public static string Protection_Encrypt(string text, string key)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            if (keyBytes.Length > 0)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] ^= keyBytes[i % keyBytes.Length];
                }
            }
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// True when the product's key file holds an activation valid for this installation.
        /// </summary>
        public bool CheckProductKey(string productID)
        {
            BDProductInstallKey key = new BDProductInstallKey(productID);
            return key.ValidActivation(new BDInstallationID().ID);
        }
    }
}
