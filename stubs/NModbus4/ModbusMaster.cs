// Stand-in for the NModbus4 package, which no registry here serves: the holding-register calls
// of a Modbus master, sent through ModbusSerialMaster (RTU) or ModbusIpMaster (TCP).
namespace Modbus.Device
{
    using System.Collections.Generic;

    public abstract class ModbusMaster
    {
        /// <summary>
        /// Function 3: reads numberOfPoints registers from startAddress.
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] reply = Request(slaveAddress, 3, startAddress, numberOfPoints, null);
            ushort[] values = new ushort[reply[1] / 2];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (ushort)((reply[2 + i * 2] << 8) | reply[3 + i * 2]);
            }
            return values;
        }

        /// <summary>
        /// Function 6: writes one register.
        /// </summary>
        public void WriteSingleRegisterWithResponse(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Request(slaveAddress, 6, registerAddress, value, null);
        }

        /// <summary>
        /// Function 16: writes data into the registers from startAddress.
        /// </summary>
        public void WriteMultipleRegistersWithResponse(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            Request(slaveAddress, 16, startAddress, (ushort)data.Length, data);
        }

        /// <summary>
        /// Sends the request PDU and returns the PDU of the slave's reply; an exception reply
        /// throws a SlaveException.
        /// </summary>
        private byte[] Request(byte slaveAddress, byte functionCode, ushort address, ushort word, ushort[] values)
        {
            List<byte> pdu = new List<byte> { functionCode, (byte)(address >> 8), (byte)address, (byte)(word >> 8), (byte)word };
            if (values != null)
            {
                pdu.Add((byte)(values.Length * 2));
                foreach (ushort value in values)
                {
                    pdu.Add((byte)(value >> 8));
                    pdu.Add((byte)value);
                }
            }
            byte[] reply = Transact(slaveAddress, pdu.ToArray());
            if (reply[0] == (functionCode | 0x80))
            {
                throw new SlaveException(functionCode, reply[1]);
            }
            return reply;
        }

        /// <summary>
        /// Sends one request PDU to the slave and returns the PDU of its reply.
        /// </summary>
        protected abstract byte[] Transact(byte slaveAddress, byte[] pdu);
    }
}
