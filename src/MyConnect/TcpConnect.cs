/*
 * Connects to a reader over TCP, splitting the connection id at its last colon into host and port.
 * One TcpClient carries both the reader frames written and read here and the Modbus TCP master
 * built on it. The link registers itself in RFIDReader.DIC_CONNECT under that id.
 */
namespace RFIDReaderAPI.MyConnect
{
    using Modbus.Device;
    using System.IO;
    using System.Net.Sockets;

    /// <summary>
    /// A link to a reader over TCP, opened with "host:port" as its connection id.
    /// </summary>
    public class TcpConnect : BaseConnect
    {
        private readonly TcpClient client;

        public TcpConnect(string connID)
        {
            int colon = connID.LastIndexOf(':');
            client = new TcpClient(connID.Substring(0, colon), int.Parse(connID.Substring(colon + 1)));
            client.ReceiveTimeout = ModbusReadTimeout;
            ConnectName = connID;
            ConnectType = 2;
            _modbusTcp = ModbusIpMaster.CreateIp(client);
            RFIDReader.DIC_CONNECT[connID] = this;
        }

        protected override void Write(byte[] data)
        {
            client.GetStream().Write(data, 0, data.Length);
        }

        protected override int Read(byte[] buffer, int timeout)
        {
            // Poll takes microseconds, hence timeout times 1000. A result of 0 means no data
            // arrived in time, while a socket that polls readable and then reads 0 bytes means the
            // reader closed the connection.
            if (!client.Client.Poll(timeout * 1000, SelectMode.SelectRead))
            {
                return 0;
            }
            int count = client.GetStream().Read(buffer, 0, buffer.Length);
            if (count == 0)
            {
                throw new IOException("The reader closed the connection.");
            }
            return count;
        }

        public override void Close()
        {
            client.Close();
            base.Close();
        }
    }
}
