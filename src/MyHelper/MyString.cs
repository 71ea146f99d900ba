namespace RFIDReaderAPI.MyHelper
{
    using System;
    using System.Globalization;
    using System.Text;

    public class MyString
    {
        /// <summary>
        /// Hex digit pairs to bytes; any other text throws.
        /// </summary>
        public static byte[] StringToByte(string hex)
        {
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("Hex text needs an even number of digits: " + hex);
            }
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier);
            }
            return bytes;
        }

        /// <summary>
        /// Two upper-case hex digits a byte, no separators.
        /// </summary>
        public static string ByteToString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        /// Four upper-case hex digits a value, high byte first.
        /// </summary>
        public static string GetUshortToHexString(ushort[] values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ushort value in values)
            {
                sb.Append(value.ToString("X4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Four binary digits a hex digit, leading zeros kept.
        /// </summary>
        public static string HexString2BinString(string hex)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in hex)
            {
                sb.Append(Convert.ToString(Convert.ToInt32(c.ToString(), 16), 2).PadLeft(4, '0'));
            }
            return sb.ToString();
        }
    }
}
