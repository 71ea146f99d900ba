namespace RFIDReaderAPI.MyConnect
{
    using Modbus.Device;
    using RFIDReaderAPI.MyHelper;
    using RFIDReaderAPI.Protocol;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// A link to a reader. A reader frame on the wire is AA, the control word (2 bytes), the
    /// RS-485 address (1 byte, only when bit 0x2000 of the control word is set), the data length
    /// (2 bytes), the data, and the CRC16_8005 of every byte after AA (2 bytes), high bytes first.
    /// </summary>
    public abstract class BaseConnect
    {
        /// <summary>
        /// How long a Modbus request waits for the slave, in milliseconds.
        /// </summary>
        protected const int ModbusReadTimeout = 1500;

        private readonly List<byte> received = new List<byte>();

        public string ConnectName { get; protected set; }
        public string ReaderSN { get; set; } = "";

        /// <summary>
        /// 1 serial, 2 TCP.
        /// </summary>
        public int ConnectType { get; protected set; }
        public byte _485Mac { get; set; }
        public ModbusSerialMaster _modbusSlave { get; protected set; }
        public ModbusIpMaster _modbusTcp { get; protected set; }

        protected abstract void Write(byte[] data);

        /// <summary>
        /// Reads what has come, waiting at most timeout milliseconds; 0 when nothing came.
        /// </summary>
        protected abstract int Read(byte[] buffer, int timeout);

        /// <summary>
        /// Whether a whole frame with a right CRC is an answer for this link.
        /// </summary>
        protected virtual bool IsAnswer(byte[] frame)
        {
            return true;
        }

        public virtual void SendSingleFrame(BaseFrame frame)
        {
            Write(frame.Frame);
        }

        /// <summary>
        /// Returns the data field of the next whole frame with a right CRC, or null when none comes
        /// within timeout milliseconds.
        /// </summary>
        public T WaitResponse<T>(int timeout) where T : BaseFrame, new()
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            byte[] buffer = new byte[1024];
            while (true)
            {
                byte[] data = TakeFrame();
                if (data != null)
                {
                    T frame = new T();
                    frame.Data = data;
                    return frame;
                }
                int left = (int)(end - DateTime.Now).TotalMilliseconds;
                if (left <= 0)
                {
                    return null;
                }
                int count = Read(buffer, left);
                for (int i = 0; i < count; i++)
                {
                    received.Add(buffer[i]);
                }
            }
        }

        /// <summary>
        /// Takes the first whole answer with a right CRC out of the bytes received and returns its
        /// data field, or null when none has come whole yet. A frame with a wrong CRC is skipped
        /// from its next byte on.
        /// </summary>
        private byte[] TakeFrame()
        {
            while (true)
            {
                int start = received.IndexOf(0xAA);
                if (start < 0)
                {
                    received.Clear();
                    return null;
                }
                received.RemoveRange(0, start);
                if (received.Count < 3)
                {
                    return null;
                }
                int head = (received[1] & 0x20) != 0 ? 4 : 3;
                if (received.Count < head + 2)
                {
                    return null;
                }
                int length = (received[head] << 8) | received[head + 1];
                int total = head + 2 + length + 2;
                if (received.Count < total)
                {
                    return null;
                }
                byte[] frame = received.GetRange(0, total).ToArray();
                byte[] crc = Helper_Protocol.CRC16_8005(received.GetRange(1, total - 3).ToArray(), total - 3);
                if (crc[0] != frame[total - 2] || crc[1] != frame[total - 1])
                {
                    received.RemoveAt(0);
                    continue;
                }
                received.RemoveRange(0, total);
                if (IsAnswer(frame))
                {
                    byte[] data = new byte[length];
                    Array.Copy(frame, head + 2, data, 0, length);
                    return data;
                }
            }
        }

        public void WriteDebugMsg(string msg)
        {
            Trace.WriteLine(ConnectName + " " + msg);
        }

        /// <summary>
        /// Closes the link and takes it out of RFIDReader.DIC_CONNECT.
        /// </summary>
        public virtual void Close()
        {
            RFIDReader.DIC_CONNECT.Remove(ConnectName);
        }
    }
}
