// Stands in for a reader, which is a device: it answers the library's frames, or speaks Modbus
// as a slave, over TCP on 127.0.0.1 or over a serial line. It uses none of the library's code.
//   reader tcp:PORT | reader serial:DEVICE:ADDRESS | modbus tcp:PORT | modbus serial:DEVICE:ADDRESS
// It prints "ready" once it listens or has opened the port.
namespace ReaderStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Ports;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    public static class Program
    {
        private static readonly ushort[] Registers = new ushort[100];

        public static void Main(string[] args)
        {
            bool modbus = args[0] == "modbus";
            string[] link = args[1].Split(':');
            if (link[0] == "tcp")
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(link[1]));
                listener.Start();
                Ready();
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() =>
                    {
                        try
                        {
                            if (modbus)
                            {
                                ServeModbusTcp(client.GetStream());
                            }
                            else
                            {
                                EchoFrames(client.GetStream(), -1);
                            }
                        }
                        catch (IOException)
                        {
                        }
                        client.Close();
                    }) { IsBackground = true }.Start();
                }
            }
            SerialPort port = new SerialPort(link[1], 115200);
            port.Open();
            Ready();
            if (modbus)
            {
                ServeModbusRtu(port, int.Parse(link[2]));
            }
            else
            {
                EchoFrames(port.BaseStream, int.Parse(link[2]));
            }
        }

        private static void Ready()
        {
            Console.WriteLine("ready");
            Console.Out.Flush();
        }

        /// <summary>
        /// Answers each reader frame with a right CRC with the same control word, address and
        /// data. With an address (serial), only frames with the RS-485 bit and that address.
        /// </summary>
        private static void EchoFrames(Stream stream, int address)
        {
            List<byte> got = new List<byte>();
            byte[] buffer = new byte[1024];
            int count;
            while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    got.Add(buffer[i]);
                }
                while (got.Count > 0)
                {
                    int start = got.IndexOf(0xAA);
                    if (start < 0)
                    {
                        got.Clear();
                        break;
                    }
                    got.RemoveRange(0, start);
                    bool rs485 = got.Count > 1 && (got[1] & 0x20) != 0;
                    int lengthAt = rs485 ? 4 : 3;
                    if (got.Count < lengthAt + 2)
                    {
                        break;
                    }
                    int size = lengthAt + 2 + ((got[lengthAt] << 8) | got[lengthAt + 1]) + 2;
                    if (got.Count < size)
                    {
                        break;
                    }
                    byte[] frame = got.GetRange(0, size).ToArray();
                    if (ReaderCrc(frame, 1, size - 3) != ((frame[size - 2] << 8) | frame[size - 1]))
                    {
                        got.RemoveAt(0);
                        continue;
                    }
                    got.RemoveRange(0, size);
                    if (address < 0 || (rs485 && frame[3] == address))
                    {
                        stream.Write(frame, 0, frame.Length);
                    }
                }
            }
        }

        /// <summary>
        /// CRC-16, polynomial 0x8005, starting at 0, not reflected, no final XOR.
        /// </summary>
        private static int ReaderCrc(byte[] data, int from, int count)
        {
            int crc = 0;
            for (int i = from; i < from + count; i++)
            {
                for (int bit = 7; bit >= 0; bit--)
                {
                    bool top = ((crc >> 15) & 1) != ((data[i] >> bit) & 1);
                    crc = ((crc << 1) & 0xFFFF) ^ (top ? 0x8005 : 0);
                }
            }
            return crc;
        }

        private static void ServeModbusTcp(NetworkStream stream)
        {
            while (true)
            {
                byte[] header = ReadExactly(stream, 7);
                byte[] answer = Answer(ReadExactly(stream, ((header[4] << 8) | header[5]) - 1));
                header[4] = (byte)((answer.Length + 1) >> 8);
                header[5] = (byte)(answer.Length + 1);
                stream.Write(header, 0, header.Length);
                stream.Write(answer, 0, answer.Length);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return buffer;
        }

        /// <summary>
        /// Modbus RTU: a request ends at a silence on the line; only requests to this address,
        /// with a right CRC, are answered.
        /// </summary>
        private static void ServeModbusRtu(SerialPort port, int address)
        {
            while (true)
            {
                port.ReadTimeout = SerialPort.InfiniteTimeout;
                List<byte> request = new List<byte> { (byte)port.ReadByte() };
                // A request is taken as ended after 50 ms with no byte, far longer than the
                // 3.5-character gap of Modbus RTU (under 2 ms at 115200 baud), so requests sent
                // closer together than 50 ms run together into one.
                port.ReadTimeout = 50;
                try
                {
                    while (true)
                    {
                        request.Add((byte)port.ReadByte());
                    }
                }
                catch (TimeoutException)
                {
                }
                int size = request.Count;
                if (size < 4 || request[0] != address || ModbusCrc(request, size - 2) != (request[size - 2] | (request[size - 1] << 8)))
                {
                    continue;
                }
                List<byte> reply = new List<byte> { (byte)address };
                reply.AddRange(Answer(request.GetRange(1, size - 3).ToArray()));
                int crc = ModbusCrc(reply, reply.Count);
                reply.Add((byte)crc);
                reply.Add((byte)(crc >> 8));
                port.Write(reply.ToArray(), 0, reply.Count);
            }
        }

        /// <summary>
        /// CRC-16/MODBUS: reflected polynomial 0xA001, starting at 0xFFFF.
        /// </summary>
        private static int ModbusCrc(List<byte> data, int count)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc >> 1) ^ ((crc & 1) * 0xA001);
                }
            }
            return crc;
        }

        /// <summary>
        /// The reply PDU to a request PDU, over 100 holding registers from address 0.
        /// </summary>
        private static byte[] Answer(byte[] pdu)
        {
            byte function = pdu[0];
            if (function != 3 && function != 6 && function != 16)
            {
                return new byte[] { (byte)(function | 0x80), 1 };
            }
            int start = (pdu[1] << 8) | pdu[2];
            int word = (pdu[3] << 8) | pdu[4];
            // The quantity is not held to the 1 to 125 (read) or 1 to 123 (write multiple) range
            // that the Modbus spec answers with exception code 3, and the byte count of function
            // 16 is ignored; only start plus count past 100 is refused, with code 2.
            int count = function == 6 ? 1 : word;
            if (start + count > Registers.Length)
            {
                return new byte[] { (byte)(function | 0x80), 2 };
            }
            lock (Registers)
            {
                if (function == 3)
                {
                    byte[] reply = new byte[2 + count * 2];
                    reply[0] = 3;
                    reply[1] = (byte)(count * 2);
                    for (int i = 0; i < count; i++)
                    {
                        reply[2 + i * 2] = (byte)(Registers[start + i] >> 8);
                        reply[3 + i * 2] = (byte)Registers[start + i];
                    }
                    return reply;
                }
                for (int i = 0; i < count; i++)
                {
                    Registers[start + i] = function == 6 ? (ushort)word : (ushort)((pdu[6 + i * 2] << 8) | pdu[7 + i * 2]);
                }
                return new byte[] { function, pdu[1], pdu[2], pdu[3], pdu[4] };
            }
        }
    }
}
