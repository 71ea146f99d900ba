using RFIDReaderAPI.Models;
using RFIDReaderAPI.MyConnect;
using RFIDReaderAPI.MyHelper;
using RFIDReaderAPI.Protocol;
using System.IO;
using Xunit;

namespace RFIDReaderAPI.Tests
{
    /// <summary>
    /// The library's links against the reader stand-in.
    /// </summary>
    public class LinkTests
    {
        /// <summary>
        /// Reaches the protected Modbus SendParam, as a caller's own subclass does.
        /// </summary>
        private class ModbusOption : Base_Option
        {
            /// <summary>
            /// SendParam is protected, so this subclass exposes it; it gives the read data as hex,
            /// or a code|text result such as 0|OK.
            /// </summary>
            public string Send(string connID, BaseFrame basef)
            {
                return SendParam(connID, basef);
            }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so English texts are set before every test;
        /// the expected strings below are English.
        /// </summary>
        public LinkTests()
        {
            Base_Option.ChangeLanguage(1);
        }

        [Fact]
        public void CustomCommand_OverTcp()
        {
            using (StandIn standIn = new StandIn("reader"))
            {
                TcpConnect link = new TcpConnect(standIn.Link);
                try
                {
                    Assert.Equal("0A0B", Base_Option.SendCustomCommand(standIn.Link, "010100020A0B"));
                    // A command that is not hex gives an empty string.
                    Assert.Equal("", Base_Option.SendCustomCommand(standIn.Link, "01010002zz"));
                    Assert.Equal(Base_Option.S_TIMEOUT, Base_Option.SendCustomCommand(standIn.Link, "0101000A0A0B"));
                }
                finally
                {
                    link.Close();
                }
            }
        }

        [Fact]
        public void CustomCommand_OverRs485ByDeviceAddress()
        {
            using (StandIn standIn = new StandIn("reader", "3"))
            {
                SerialConnectFor485 link = new SerialConnectFor485("3:" + standIn.Link, 115200);
                // Both extra keys map to the one serial link, so the same port is driven with
                // device address 4 and with an address that is no number.
                RFIDReader.DIC_CONNECT["4:" + standIn.Link] = link;
                RFIDReader.DIC_CONNECT["x:" + standIn.Link] = link;
                try
                {
                    Assert.Equal("0A0B", Base_Option.SendCustomCommand("3:" + standIn.Link, "010100020A0B"));
                    Assert.Equal(Base_Option.S_TIMEOUT, Base_Option.SendCustomCommand("4:" + standIn.Link, "010100020A0B"));
                    // x does not parse as an address, which gives S_EXCPTION instead of a send.
                    Assert.Equal(Base_Option.S_EXCPTION, Base_Option.SendCustomCommand("x:" + standIn.Link, "010100020A0B"));
                }
                finally
                {
                    link.Close();
                    RFIDReader.DIC_CONNECT.Remove("4:" + standIn.Link);
                    RFIDReader.DIC_CONNECT.Remove("x:" + standIn.Link);
                }
            }
        }

        [Fact]
        public void Modbus_OverTcpWritesReadsAndReportsSlaveErrors()
        {
            using (StandIn standIn = new StandIn("modbus"))
            {
                TcpConnect link = new TcpConnect(standIn.Link);
                ModbusOption option = new ModbusOption();
                try
                {
                    Assert.Equal("0|OK", option.Send(standIn.Link, new BaseFrame { FunctionCode = 6, SlaveAddress = 1, RegisterAddress = 1, Value = 0x1234 }));
                    Assert.Equal("0|OK", option.Send(standIn.Link, new BaseFrame { FunctionCode = 0x10, SlaveAddress = 1, StartAddress = 2, List = new ushort[] { 5, 6 } }));
                    // Register 1 holds 0x1234 from function 6, and registers 2 and 3 hold 5 and 6
                    // from function 16, so reading three registers from 1 gives 1234 0005 0006.
                    Assert.Equal("123400050006", option.Send(standIn.Link, new BaseFrame { FunctionCode = 3, SlaveAddress = 1, StartAddress = 1, NumberOfPoints = 3 }));

                    // The marker limits the log search below to text written after it.
                    Base_Option.writeLog("before");
                    Assert.Equal("2|Illegal data address", option.Send(standIn.Link, new BaseFrame { FunctionCode = 3, SlaveAddress = 1, StartAddress = 99, NumberOfPoints = 2 }));
                    string log = File.ReadAllText(Path.Combine("ErrLog", "ErrLog.txt"));
                    Assert.Contains("Exception Code: 2 - ", log.Substring(log.LastIndexOf("before")));
                }
                finally
                {
                    link.Close();
                }
            }
        }

        [Fact]
        public void Modbus_OverRs485WritesAndReadsBack()
        {
            using (StandIn standIn = new StandIn("modbus", "3"))
            {
                SerialConnectFor485 link = new SerialConnectFor485("3:" + standIn.Link, 115200);
                ModbusOption option = new ModbusOption();
                try
                {
                    Assert.Equal("0|OK", option.Send(link.ConnectName, new BaseFrame { FunctionCode = 6, SlaveAddress = 3, RegisterAddress = 7, Value = 0xBEEF }));
                    Assert.Equal("BEEF", option.Send(link.ConnectName, new BaseFrame { FunctionCode = 3, SlaveAddress = 3, StartAddress = 7, NumberOfPoints = 1 }));
                }
                finally
                {
                    link.Close();
                }
            }
        }

        [Fact]
        public void TagModel_TakesTheLinkNameAsReaderName()
        {
            using (StandIn standIn = new StandIn("reader"))
            {
                TcpConnect link = new TcpConnect(standIn.Link);
                try
                {
                    // The bytes are EPC byte length 0002, EPC ABCD, PC 3000 and antenna 01;
                    // ReaderName is taken from the link's connection id.
                    Assert.Equal(standIn.Link, new Tag_Model(MyString.StringToByte("0002ABCD300001"), 0, link).ReaderName);
                }
                finally
                {
                    link.Close();
                }
            }
        }
    }
}
