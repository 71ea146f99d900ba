namespace RFIDReaderAPI.Protocol
{
    using RFIDReaderAPI.MyHelper;
    using System.Collections.Generic;

    /// <summary>
    /// A frame for the reader: the whole frame to send, a reply's data field, and the fields of a
    /// Modbus request.
    /// </summary>
    public class BaseFrame
    {
        internal byte[] Frame;

        public BaseFrame()
        {
        }

        public BaseFrame(byte[] frame)
        {
            this.Frame = frame;
        }

        /// <summary>
        /// A reply's data field; on the Modbus path, the register bytes.
        /// </summary>
        public byte[] Data { get; set; }

        public int FunctionCode { get; set; }
        public byte SlaveAddress { get; set; }
        public ushort StartAddress { get; set; }
        public ushort NumberOfPoints { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort Value { get; set; }
        public ushort[] List { get; set; }

        public string GetReturnData()
        {
            return MyString.ByteToString(Data);
        }

        /// <summary>
        /// The bytes a Modbus slave sends back for this request: the slave address, the function
        /// code (with 0x80 set for an error), then the exception code, or the byte count and each
        /// value high byte first.
        /// </summary>
        public byte[] GetResData(byte code, ushort[] data, bool isError)
        {
            List<byte> res = new List<byte> { SlaveAddress };
            if (isError)
            {
                res.Add((byte)(code | 0x80));
                res.Add((byte)data[0]);
                return res.ToArray();
            }
            res.Add(code);
            res.Add((byte)(data.Length * 2));
            foreach (ushort value in data)
            {
                res.Add((byte)(value >> 8));
                res.Add((byte)value);
            }
            return res.ToArray();
        }
    }
}
