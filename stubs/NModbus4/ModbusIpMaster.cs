// Stand-in for the NModbus4 package: a Modbus TCP master over a TcpClient (MBAP header, unit id =
// slave address). A slave that does not answer within the client's ReceiveTimeout makes it throw
// TimeoutException.
namespace Modbus.Device
{
    using System;
    using System.IO;
    using System.Net.Sockets;

    public class ModbusIpMaster : ModbusMaster
    {
        private readonly TcpClient client;
        private ushort transactionId;

        private ModbusIpMaster(TcpClient client)
        {
            this.client = client;
        }

        public static ModbusIpMaster CreateIp(TcpClient client)
        {
            return new ModbusIpMaster(client);
        }

        protected override byte[] Transact(byte slaveAddress, byte[] pdu)
        {
            transactionId++;
            byte[] request = new byte[pdu.Length + 7];
            request[0] = (byte)(transactionId >> 8);
            request[1] = (byte)transactionId;
            request[4] = (byte)((pdu.Length + 1) >> 8);
            request[5] = (byte)(pdu.Length + 1);
            request[6] = slaveAddress;
            pdu.CopyTo(request, 7);
            client.GetStream().Write(request, 0, request.Length);

            // The reply's transaction id is never compared with the request's here, whereas
            // NModbus4 rejects a reply that carries a different transaction id.
            byte[] header = ReadBytes(7);
            return ReadBytes(((header[4] << 8) | header[5]) - 1);
        }

        private byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            int wait = client.ReceiveTimeout > 0 ? client.ReceiveTimeout * 1000 : -1;
            for (int read = 0; read < count;)
            {
                if (!client.Client.Poll(wait, SelectMode.SelectRead))
                {
                    throw new TimeoutException("The slave did not answer within the read timeout.");
                }
                int n = client.GetStream().Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new IOException("The slave closed the connection.");
                }
                read += n;
            }
            return buffer;
        }
    }
}
