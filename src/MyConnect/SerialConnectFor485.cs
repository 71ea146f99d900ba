namespace RFIDReaderAPI.MyConnect
{
    using Modbus.Device;
    using RFIDReaderAPI.MyHelper;
    using RFIDReaderAPI.Protocol;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    /// <summary>
    /// A link to readers on an RS-485 serial line, opened with "address:port" as its connection id,
    /// as in "3:/dev/ttyUSB0". Frames carry bit 0x2000 in the control word and the device address
    /// (_485Mac) after it.
    /// </summary>
    public class SerialConnectFor485 : BaseConnect
    {
        private readonly SerialPort port;

        public SerialConnectFor485(string connID, int baudRate)
        {
            port = new SerialPort(connID.Substring(connID.IndexOf(':') + 1), baudRate);
            port.ReadTimeout = ModbusReadTimeout;
            port.Open();
            ConnectName = connID;
            ConnectType = 1;
            _modbusSlave = ModbusSerialMaster.CreateRtu(port);
            RFIDReader.DIC_CONNECT[connID] = this;
        }

        /// <summary>
        /// Sends the frame with bit 0x2000 set in the control word and _485Mac after it, CRC
        /// computed anew.
        /// </summary>
        public override void SendSingleFrame(BaseFrame frame)
        {
            byte[] sent = frame.Frame;
            List<byte> body = new List<byte> { (byte)(sent[1] | 0x20), sent[2], _485Mac };
            body.AddRange(new List<byte>(sent).GetRange(3, sent.Length - 5));
            body.AddRange(Helper_Protocol.CRC16_8005(body.ToArray(), body.Count));
            body.Insert(0, 0xAA);
            Write(body.ToArray());
        }

        protected override bool IsAnswer(byte[] frame)
        {
            return (frame[1] & 0x20) != 0 && frame[3] == _485Mac;
        }

        protected override void Write(byte[] data)
        {
            port.Write(data, 0, data.Length);
        }

        protected override int Read(byte[] buffer, int timeout)
        {
            port.ReadTimeout = timeout;
            try
            {
                return port.Read(buffer, 0, buffer.Length);
            }
            catch (TimeoutException)
            {
                return 0;
            }
            finally
            {
                port.ReadTimeout = ModbusReadTimeout;
            }
        }

        public override void Close()
        {
            port.Close();
            base.Close();
        }
    }
}
