namespace RFIDReaderAPI.MyHelper
{
    public class Helper_Protocol
    {
        /// <summary>
        /// CRC-16 with polynomial 0x8005, initial value 0, not reflected and no final XOR, over the
        /// first length bytes; returned high byte first.
        /// </summary>
        public static byte[] CRC16_8005(byte[] data, int length)
        {
            int crc = 0;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i] << 8;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (crc << 1) ^ 0x8005 : crc << 1;
                }
                crc &= 0xFFFF;
            }
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }

        /// <summary>
        /// Reads a 16-bit value in network byte order (high byte first).
        /// </summary>
        public static ushort ReverseBytesToU16(byte[] data, int index)
        {
            return (ushort)((data[index] << 8) | data[index + 1]);
        }

        /// <summary>
        /// Reads a signed 32-bit value in network byte order (high byte first).
        /// </summary>
        public static int GetS32ByBytes(byte[] data, int index)
        {
            return (data[index] << 24) | (data[index + 1] << 16) | (data[index + 2] << 8) | data[index + 3];
        }

        /// <summary>
        /// Reads an unsigned 32-bit value in network byte order (high byte first).
        /// </summary>
        public static uint GetU32ByBytes(byte[] data, int index)
        {
            return (uint)GetS32ByBytes(data, index);
        }
    }
}
