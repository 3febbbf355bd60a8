// Stand-in for the protection library's activation key block; the licence server's algorithm is not here, so no activation validates.
using System;

namespace Galmevo.Protection
{
    /// <summary>
    /// 20-byte activation block as the server returns it: a 16-byte response (its last byte is the
    /// licence type), the expiry day number (ushort at 16, 0 for none) and a CRC-16 of the first 18
    /// bytes (ushort at 18), little-endian. All zero means not activated.
    /// </summary>
    public class ActivationKey
    {
        public const int SIZE = 20;

        public byte[] data = new byte[SIZE];

        /// <summary>
        /// Day number (from CopyProtection.BaseDate) of the request that was first activated.
        /// </summary>
        public ushort FirstActivation;

        public byte[] Response
        {
            get
            {
                byte[] response = new byte[16];
                Buffer.BlockCopy(data, 0, response, 0, Math.Min(16, data.Length));
                return response;
            }
        }

        public DateTime? ExpiryDate
        {
            get
            {
                if (data.Length < 18)
                {
                    return null;
                }
                ushort day = BitConverter.ToUInt16(data, 16);
                if (day == 0)
                {
                    return null;
                }
                return CopyProtection.BaseDate.AddDays(day);
            }
        }

        public int LicenceType()
        {
            return data.Length < 16 ? 0 : data[15];
        }

        public void Reset()
        {
            data = new byte[SIZE];
            FirstActivation = 0;
        }

        /// <summary>
        /// An empty block or one whose CRC matches its first 18 bytes.
        /// </summary>
        public bool Valid()
        {
            if (data == null || data.Length != SIZE)
            {
                return false;
            }
            return CopyProtection.CheckForZero(data, SIZE) || BitConverter.ToUInt16(data, 18) == CopyProtection.CRC16Blk(data, 18);
        }

        /// <summary>
        /// Whether this activation is good for the installation, product key and request on the
        /// given date. The check belongs to the licence server, which is not provided: no
        /// activation validates.
        /// </summary>
        public bool Valid(byte[] installID, ProductKey productKey, ActivationRequest request, DateTime date)
        {
            return false;
        }

        public string DebugMsg()
        {
            DateTime? expiry = ExpiryDate;
            return string.Format("licence type {0}, first activation day {1}, expiry {2}, activation {3}",
                LicenceType(), FirstActivation, expiry.HasValue ? expiry.Value.ToShortDateString() : "none", ToString());
        }

        public override string ToString()
        {
            string result;
            CopyProtection.EncodeBlock(SIZE, 4, data, out result);
            return result;
        }
    }
}
