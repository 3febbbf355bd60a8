// Stand-in for the protection library's activation request block (install ID, day number, CRC).
using System;

namespace Galmevo.Protection
{
    /// <summary>
    /// 20-byte request: 16 installation-ID bytes, the request day number (ushort at 16) and a CRC-16
    /// of the first 18 bytes (ushort at 18), both little-endian. All zero means no request.
    /// </summary>
    public class ActivationRequest
    {
        public const int SIZE = 20;

        public byte[] data = new byte[SIZE];

        public ushort RequestSeq
        {
            get { return BitConverter.ToUInt16(data, 16); }
            set { data[16] = (byte)value; data[17] = (byte)(value >> 8); }
        }

        public ushort CRC
        {
            get { return BitConverter.ToUInt16(data, 18); }
            set { data[18] = (byte)value; data[19] = (byte)(value >> 8); }
        }

        public void Reset()
        {
            data = new byte[SIZE];
        }

        public bool IsEmpty()
        {
            return CopyProtection.CheckForZero(data, SIZE);
        }

        /// <summary>
        /// An empty request or one whose CRC matches its first 18 bytes.
        /// </summary>
        public bool Valid()
        {
            if (data == null || data.Length != SIZE)
            {
                return false;
            }
            return IsEmpty() || CRC == CopyProtection.CRC16Blk(data, 18);
        }

        public override string ToString()
        {
            string result;
            CopyProtection.EncodeBlock(SIZE, 4, data, out result);
            return result;
        }
    }
}
