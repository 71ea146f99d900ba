/*
 * Sends commands to RFID readers over connections registered in RFIDReader.DIC_CONNECT and turns
 * each reply into a "code|message" string. Raw frames go through the generic SendParam, which
 * locks the connection, sends one frame and waits for a typed reply. Modbus connections use the
 * non-generic SendParam, which maps function codes 3, 6 and 0x10 to register read and write calls.
 * Modbus failures pass through ResultMessage and MidStrEx to a text from DIC_RESPONSE_CODE, whose
 * language ChangeLanguage picks; that table and the timeout and parameter-error strings are static
 * and shared by every instance.
 */
namespace RFIDReaderAPI
{
    using RFIDReaderAPI.MyConnect;
    using RFIDReaderAPI.MyHelper;
    using RFIDReaderAPI.Protocol;
    using RFIDReaderAPI.Models.ReaderModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows.Forms;

    public class Base_Option
    {
        /// <summary>
        /// Static, so it holds the id last passed to the Modbus SendParam, whichever instance made
        /// the call.
        /// </summary>
        public static string ConnID = "";
        /// <summary>
        /// Keys are decimal status codes as strings, matching what MidStrEx extracts; the table
        /// stays empty until ChangeLanguage fills it.
        /// </summary>
        public static Dictionary<string, string> DIC_RESPONSE_CODE = new Dictionary<string, string>();
        public static string S_EXCPTION = "-3|Parameters error!";
        public static string S_TIMEOUT = "-2|Timeout!";
        /// <summary>
        /// Per instance, so it only serializes calls on the same object; it is used when connID is
        /// null or not registered.
        /// </summary>
        protected object writeLock = new object();

        public static void ChangeLanguage(int typeCode)
        {
            try
            {
                // 0 selects the Chinese texts and any other value the English ones; both sets use
                // the same keys, so lookups work either way.
                if (typeCode == 0)
                {
                    S_TIMEOUT = "-2|通信超时！";
                    S_EXCPTION = "-3|参数错误！";
                    DIC_RESPONSE_CODE = new Dictionary<string, string> { { "0", "0|OK" }, { "1", "1|非法功能" }, { "2", "2|非法数据地址" }, { "3", "3|非法数据值" }, { "129", "129|CRC校验错误" }, { "130", "130|错误的MID" }, { "131", "131|协议控制字其他错误" }, { "132", "132|当前状态无法执行该指令" }, { "133", "133|指令队列已满" }, { "134", "134|消息参数不完整" }, { "135", "135|帧长度超过限制" }, { "136", "136|命令执行失败" }, { "137", "137|其他错误" }, { "138", "138|授权失败" }, { "255", "255|其他错误" } };
                }
                else
                {
                    S_TIMEOUT = "-2|Timeout!";
                    S_EXCPTION = "-3|Parameters error!";
                    DIC_RESPONSE_CODE = new Dictionary<string, string> { { "0", "0|OK" }, { "1", "1|Illegal function" }, { "2", "2|Illegal data address" }, { "3", "3|Illegal data value" }, { "129", "129|CRC check error" }, { "130", "130|Wrong MID" }, { "131", "131|Protocol control word other errors" }, { "132", "132|The instruction cannot be executed in the current state" }, { "133", "133|The instruction queue is full" }, { "134", "134|Incomplete message parameters" }, { "135", "135|Frame length exceeds limit" }, { "136", "136|Command execution failed" }, { "137", "137|Other errors" }, { "138", "138|privilege grant failed" }, { "255", "255|Other errors" } };
                }
            }
            catch
            {
            }
        }

        public byte CheckSlaveAddress(string connID)
        {
            // For "5:COM3" the part before the first colon, "5", becomes byte 5; byte.Parse throws
            // on non-numeric text or values above 255.
            string[] strArray = connID.Split(new char[] { ':' });
            return byte.Parse(strArray[0]);
        }

        /// <summary>
        /// 自定义指令发送
        /// ***调用示例***
        /// string cmdByHex = "0100ff";
        /// byte[] tmp = MyString.StringToByte(cmdByHex);
        /// string str = Base_Option.SendCustomCommand(ConnID, cmdByHex);
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string SendCustomCommand(string connID, string param)
        {
            string result;
            try
            {
                var tmpLst = new List<byte>();
                tmpLst.Add(0xAA);
                byte[] tmp = MyString.StringToByte(param);
                tmpLst.AddRange(tmp);
                // The CRC covers only the payload bytes, not the 0xAA header added above, and is
                // appended after them.
                byte[] crcTmp = Helper_Protocol.CRC16_8005(tmp, tmp.Length);
                tmpLst.AddRange(crcTmp);

                BaseFrame baseF = new BaseFrame(tmpLst.ToArray());
                // For "0100ff" the frame is AA 01 00 FF followed by the two CRC bytes, sent with a
                // 2000 ms wait instead of the 1500 ms default.
                result = new Base_Option().SendParam(baseF, connID, 2000);
            }
            catch (Exception)
            {
                // Any failure, such as invalid hex or an unknown connID, gives an empty string,
                // not one of the coded messages.
                result = "";
            }
            return result;
        }

        /// <summary>
        /// 发送并获取结果
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="basef"></param>
        /// <param name="connID"></param>
        /// <param name="timout"></param>
        /// <returns></returns>
        protected string SendParam<T>(T basef, string connID, int timout = 1500) where T : BaseFrame, new()
        {
            // Left as the timeout text when WaitResponse returns null.
            string str = S_TIMEOUT;
            // The lock is the connection itself, as SendCustomCommand creates a new Base_Option on
            // every call, so sends and response waits on one link are not interleaved.
            BaseConnect lockConnect;
            lock (connID != null && RFIDReader.DIC_CONNECT.TryGetValue(connID, out lockConnect) ? lockConnect : writeLock)
            {
                try
                {
                    // An unknown connID throws here and ends up as S_EXCPTION.
                    BaseConnect connect = RFIDReader.DIC_CONNECT[connID];
                    if (connect is SerialConnectFor485)
                    {
                        // On RS-485 links the address prefix of connID, as in CheckSlaveAddress,
                        // is stored before sending so the frame reaches that device.
                        string s = connID.Split(new[] { ':' })[0];
                        connect._485Mac = Convert.ToByte(s);
                    }
                    connect.SendSingleFrame(basef);
                    // Send and wait both run inside the lock, so a reply cannot be taken by
                    // another caller sending on the same connection.
                    BaseFrame frame = connect.WaitResponse<T>(timout);
                    if (frame != null)
                    {
                        str = frame.GetReturnData();
                    }
                    return str;
                }
                catch (Exception)
                {
                    str = S_EXCPTION;
                    return str;
                }
            }
        }

        protected string SendParam(string connID, BaseFrame basef)
        {
            string str = S_TIMEOUT;
            // Looked up outside the try, so an unknown connID throws to the caller instead of
            // becoming a coded message.
            BaseConnect bc = RFIDReader.DIC_CONNECT[connID];
            try
            {
                ConnID = connID;
                // Type 1 uses _modbusSlave and type 2 uses _modbusTcp; type 3, other types and
                // other function codes return S_TIMEOUT without sending.
                switch (bc.ConnectType)
                {
                    case 1:
                        switch (basef.FunctionCode)
                        {
                            case 3:
                                {

                                    // The registers are turned into a hex string and then bytes
                                    // and stored in basef.Data, so GetReturnData builds the result
                                    // from them.
                                    ushort[] registers = bc._modbusSlave.ReadHoldingRegisters(basef.SlaveAddress, basef.StartAddress, basef.NumberOfPoints);
                                    string hexString = MyString.GetUshortToHexString(registers);
                                    byte[] data = MyString.StringToByte(hexString);
                                    basef.Data = data;
                                    str = basef.GetReturnData();
                                    break;
                                }
                            case 6:
                                {
                                    bc._modbusSlave.WriteSingleRegisterWithResponse(basef.SlaveAddress, basef.RegisterAddress, basef.Value);
                                    // Writes return a fixed "0|OK" whenever the call finishes
                                    // without throwing.
                                    str = "0|OK";
                                    break;
                                }
                            case 0x10:
                                {
                                    bc._modbusSlave.WriteMultipleRegistersWithResponse(basef.SlaveAddress, basef.StartAddress, basef.List);
                                    str = "0|OK";
                                    break;
                                }
                        }
                        break;
                    case 2:
                        switch (basef.FunctionCode)
                        {
                            case 3:
                                {
                                    ushort[] registers = bc._modbusTcp.ReadHoldingRegisters(basef.SlaveAddress, basef.StartAddress, basef.NumberOfPoints);
                                    string hexString = MyString.GetUshortToHexString(registers);
                                    byte[] data = MyString.StringToByte(hexString);
                                    basef.Data = data;
                                    str = basef.GetReturnData();
                                    break;
                                }
                            case 6:
                                {
                                    bc._modbusTcp.WriteSingleRegisterWithResponse(basef.SlaveAddress, basef.RegisterAddress, basef.Value);
                                    str = "0|OK";
                                    break;
                                }
                            case 0x10:
                                {
                                    bc._modbusTcp.WriteMultipleRegistersWithResponse(basef.SlaveAddress, basef.StartAddress, basef.List);
                                    str = "0|OK";
                                    break;
                                }
                        }
                        break;
                    case 3:
                        break;
                }
            }
            catch (Exception e)
            {
                // Every Modbus exception is logged to file and console and then mapped by
                // ResultMessage to a coded string.
                writeLog("NModbus4内部异常：" + e.Message);
                Console.WriteLine("SendParam发生错误：" + e.Message);
                str = ResultMessage(e.Message, bc, basef);
            }
            return str;
        }

        public static void writeLog(string str)
        {
            // The folder and file are relative to the current working directory, and each entry is
            // appended after the existing ones, followed by a separator line.
            if (!Directory.Exists("ErrLog"))
            {
                Directory.CreateDirectory("ErrLog");
            }
            using (StreamWriter writer = new StreamWriter(@"ErrLog\ErrLog.txt", true))
            {
                writer.WriteLine(str);
                writer.WriteLine("---------------------------------------------------------");
                writer.Close();
            }
        }

        private static void ReceiveMessage(byte code, ushort[] data, BaseConnect bc, BaseFrame basef, bool isError)
        {
            // Builds the reply bytes for the function code and error flag and writes them as hex
            // to the console and the connection's debug output.
            byte[] buffer = basef.GetResData(code, data, isError);
            string str = MyString.ByteToString(buffer);
            Console.WriteLine("Receive：" + str);
            bc.WriteDebugMsg("Receive：" + str);
        }

        private static string ResultMessage(string msg, BaseConnect bc, BaseFrame basef)
        {
            string str = "";
            // A message such as "... Exception Code: 2 - ..." yields "2", which maps to "2|Illegal
            // data address" in the English table.
            string data = MidStrEx(msg, "Exception Code: ", " -");
            if (data != "")
            {
                try
                {
                    str = DIC_RESPONSE_CODE[data];
                }
                catch (Exception exception)
                {
                    // A code missing from the table falls back to the "255" entry.
                    str = DIC_RESPONSE_CODE["255"];
                    Console.WriteLine(exception.Message);
                }
                // Array.CopyTo widens each byte to a ushort, giving a one-element array holding
                // the code for ReceiveMessage.
                byte[] src = new byte[] { Convert.ToByte(data) };
                ushort[] dst = new ushort[src.Length];
                src.CopyTo(dst, 0);
                ReceiveMessage((byte)basef.FunctionCode, dst, bc, basef, true);
                return str;
            }
            // Without an exception code, a message containing this text returns a fixed timeout
            // string and writes no debug line.
            if (msg.Contains("操作已超时"))
            {
                return "-2|Timeout Error";
            }
            // Any other failure is reported as code 255.
            str = DIC_RESPONSE_CODE["255"];
            byte[] codeBytes = new byte[] { 255 };
            ushort[] codeWords = new ushort[codeBytes.Length];
            codeBytes.CopyTo(codeWords, 0);
            ReceiveMessage((byte)basef.FunctionCode, codeWords, bc, basef, true);
            return str;
        }

        /// <summary>
        /// 截取两个字符串中间的字符串
        /// </summary>
        /// <param name="sourse"></param>
        /// <param name="startstr"></param>
        /// <param name="endstr"></param>
        /// <returns></returns>
        private static string MidStrEx(string sourse, string startstr, string endstr)
        {
            string str = string.Empty;
            try
            {
                // For "a [x] b" with "[" and "]" this yields "x"; a missing start or end marker
                // returns an empty string.
                int index = sourse.IndexOf(startstr);
                if (index == -1)
                {
                    return str;
                }
                string str2 = sourse.Substring(index + startstr.Length);
                int length = str2.IndexOf(endstr);
                if (length == -1)
                {
                    return str;
                }
                // Remove keeps only the text before the first end marker after the start marker.
                str = str2.Remove(length);
            }
            catch (Exception e)
            {
                // A null source throws inside the try, so an empty string is returned.
                Console.WriteLine("MidStrEx Err:" + e.Message);
            }
            return str;
        }
    }
}
