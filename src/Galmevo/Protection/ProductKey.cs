// Stand-in for the protection library's product key: parses and prints "<product ID>-XXXXX-XXXXX".
using System;
using System.Text;

namespace Galmevo.Protection
{
    /// <summary>
    /// 14-byte product key: the product ID in ASCII (bytes 0-7, zero padded), a serial number (bytes
    /// 8-11) and a CRC-16 of bytes 0-11 (ushort at 12, little-endian). Its text is the product ID, a
    /// dash, then bytes 8-13 in base 32 as two dash-separated groups of five.
    /// </summary>
    public class ProductKey
    {
        public const int SIZE = 14;
        private const int ID_LENGTH = 8;

        public byte[] data = new byte[SIZE];

        public ProductKey()
        {
        }

        /// <summary>
        /// Parses a key text; throws FormatException when it is not a well-formed key.
        /// </summary>
        public ProductKey(string key)
        {
            if (key == null)
            {
                throw new FormatException("No product key");
            }
            key = key.Trim().ToUpperInvariant();
            int dash = key.IndexOf('-');
            if (dash < 1 || dash > ID_LENGTH || !ValidID(key.Substring(0, dash)))
            {
                throw new FormatException("Invalid product ID in key " + key);
            }
            byte[] tail = new byte[6];
            CopyProtection.DecodeBlock(6, ref tail, key.Substring(dash + 1));
            byte[] block = new byte[SIZE];
            Encoding.ASCII.GetBytes(key, 0, dash, block, 0);
            Buffer.BlockCopy(tail, 0, block, 8, 6);
            if (BitConverter.ToUInt16(block, 12) != CopyProtection.CRC16Blk(block, 12))
            {
                throw new FormatException("Invalid product key " + key);
            }
            data = block;
        }

        public string ProductID
        {
            get
            {
                if (data == null || data.Length < ID_LENGTH)
                {
                    return "";
                }
                int len = 0;
                while (len < ID_LENGTH && data[len] != 0)
                {
                    len++;
                }
                return Encoding.ASCII.GetString(data, 0, len);
            }
        }

        public void Reset()
        {
            data = new byte[SIZE];
        }

        /// <summary>
        /// A non-empty key whose product ID is well formed and whose CRC matches.
        /// </summary>
        public bool Valid()
        {
            if (data == null || data.Length != SIZE || CopyProtection.CheckForZero(data, SIZE))
            {
                return false;
            }
            for (int i = ProductID.Length; i < ID_LENGTH; i++)
            {
                if (data[i] != 0)
                {
                    return false;
                }
            }
            return ValidID(ProductID) && BitConverter.ToUInt16(data, 12) == CopyProtection.CRC16Blk(data, 12);
        }

        /// <summary>
        /// The key text, or "" for an empty key.
        /// </summary>
        public override string ToString()
        {
            if (data == null || data.Length != SIZE || CopyProtection.CheckForZero(data, SIZE))
            {
                return "";
            }
            byte[] tail = new byte[6];
            Buffer.BlockCopy(data, 8, tail, 0, 6);
            string text;
            CopyProtection.EncodeBlock(6, 5, tail, out text);
            return ProductID + "-" + text;
        }

        private static bool ValidID(string id)
        {
            if (id.Length == 0 || id.Length > ID_LENGTH)
            {
                return false;
            }
            foreach (char ch in id)
            {
                if (!((ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9')))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
