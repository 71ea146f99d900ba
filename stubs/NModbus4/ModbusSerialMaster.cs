// Stand-in for the NModbus4 package: a Modbus RTU master over a SerialPort (slave address, PDU,
// CRC-16/MODBUS low byte first). A slave that does not answer within the port's ReadTimeout
// makes the SerialPort throw TimeoutException.
namespace Modbus.Device
{
    using System.IO;
    using System.IO.Ports;

    public class ModbusSerialMaster : ModbusMaster
    {
        private readonly SerialPort port;

        private ModbusSerialMaster(SerialPort port)
        {
            this.port = port;
        }

        public static ModbusSerialMaster CreateRtu(SerialPort port)
        {
            return new ModbusSerialMaster(port);
        }

        protected override byte[] Transact(byte slaveAddress, byte[] pdu)
        {
            byte[] request = new byte[pdu.Length + 3];
            request[0] = slaveAddress;
            pdu.CopyTo(request, 1);
            AddCrc(request);
            port.Write(request, 0, request.Length);

            // Address, function code and the byte after them (exception code, byte count or the
            // address's high byte), then the rest of the reply, whose length follows from those.
            byte[] head = ReadBytes(3);
            int rest = (head[1] & 0x80) != 0 ? 2 : head[1] == 3 ? head[2] + 2 : 5;
            byte[] reply = new byte[3 + rest];
            head.CopyTo(reply, 0);
            ReadBytes(rest).CopyTo(reply, 3);
            byte[] check = (byte[])reply.Clone();
            AddCrc(check);
            if (check[check.Length - 2] != reply[reply.Length - 2] || check[check.Length - 1] != reply[reply.Length - 1])
            {
                throw new IOException("The slave's reply has a wrong CRC.");
            }
            byte[] replyPdu = new byte[reply.Length - 3];
            System.Array.Copy(reply, 1, replyPdu, 0, replyPdu.Length);
            return replyPdu;
        }

        private byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                read += port.Read(buffer, read, count - read);
            }
            return buffer;
        }

        /// <summary>
        /// Writes the CRC-16/MODBUS of all but the last two bytes into those two, low byte first.
        /// </summary>
        private static void AddCrc(byte[] frame)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < frame.Length - 2; i++)
            {
                crc ^= frame[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
        }
    }
}
