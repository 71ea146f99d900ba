/*
 * Holds one tag read reported by a reader and decodes the raw byte frame for it. The constructor
 * that takes a frame and a type number picks one of five parsers. Each parser fills the public
 * properties from a fixed header; the 6C, 6B and GB parsers then run a loop of optional fields,
 * each opened by an identifier byte. The parsers write the same private backing fields that the
 * computed properties read, so the EM, RFMicron, CAB and RSSI dB values are derived on every read
 * from whatever parsing stored. A parse failure inside any parser is rethrown with the whole frame
 * in hex, and the Johar temperature step runs after the 6C field loop only when a static reader
 * flag is set.
 */
namespace RFIDReaderAPI.Models
{
    using System;
    using RFIDReaderAPI.MyConnect;
    using RFIDReaderAPI.MyHelper;
    /// <summary>
    /// Besides the computed read-only properties, every property has a public setter, so callers
    /// can also build an instance with the parameterless constructor and fill it by hand.
    /// </summary>
    public class Tag_Model
    {
        #region 私有属性
        private string _ReaderName = "";
        private string _ReaderSN = "";
        /// <summary>
        /// Defaults to 6C. Among the parsers, only the 6B, GB, ISO14443A and ISO15693 ones
        /// overwrite it, so a 6C frame or an unknown type number keeps this value.
        /// </summary>
        private string _TagType = "6C";
        private string _EPC = "";
        /// <summary>
        /// Default PC text for instances built without a frame; Init6C and InitGB replace it with
        /// the frame's two PC bytes as hex.
        /// </summary>
        private string _PC = "00";

        /// <summary>
        /// Antenna byte taken straight from the frame by the 6C, 6B and GB parsers; ISO14443A and
        /// ISO15693 frames leave it at 0.
        /// </summary>
        private int _ANT_NUM;

        /// <summary>
        /// Per-antenna hit counters. Init6C sets at most one of them to 1, chosen by the antenna
        /// byte, and the ISO14443A and ISO15693 parsers set ANT1 to 1. Nothing in this class raises
        /// any of them above 1.
        /// </summary>
        private long _ANT1_COUNT;
        private long _ANT2_COUNT;
        private long _ANT3_COUNT;
        private long _ANT4_COUNT;
        private long _ANT5_COUNT;
        private long _ANT6_COUNT;
        private long _ANT7_COUNT;
        private long _ANT8_COUNT;
        private long _ANT9_COUNT;
        private long _ANT10_COUNT;
        private long _ANT11_COUNT;
        private long _ANT12_COUNT;
        private long _ANT13_COUNT;
        private long _ANT14_COUNT;
        private long _ANT15_COUNT;
        private long _ANT16_COUNT;
        private long _ANT17_COUNT;
        private long _ANT18_COUNT;
        private long _ANT19_COUNT;
        private long _ANT20_COUNT;
        private long _ANT21_COUNT;
        private long _ANT22_COUNT;
        private long _ANT23_COUNT;
        private long _ANT24_COUNT;

        /// <summary>
        /// Starts at 1 so a freshly parsed read counts as one sighting; no parser changes it.
        /// </summary>
        private long _TotalCount = 1;

        /// <summary>
        /// Raw one-byte RSSI from field 0x01; RSSI_dB converts it when no signed dB value was
        /// stored.
        /// </summary>
        private byte _RSSI;
        /// <summary>
        /// 0 means success. A non-zero result byte stops field parsing, and Init6C writes 8 when
        /// the Johar temperature cannot be decoded.
        /// </summary>
        private byte _Result;
        private string _TID = "";
        private string _UserData = "";
        private string _TagetData = "";
        private string _Bag = "";
        /// <summary>
        /// Set to 1 by the serial-number field in the 6C and GB parsers; nothing here resets it to
        /// 0.
        /// </summary>
        private int _IsContinue;
       

        /// <summary>
        /// The eight UTC bytes kept exactly as received, alongside the formatted ReadTime.
        /// </summary>
        private byte[] _UTC;
        //ISO18000-6C 序列号
        private byte[] _SerialNo;
        private uint _Frequency;
        private byte _Phase;
        private string _ReadTime = "";
        private int _EASFlag;
        /// <summary>
        /// Signed dB reading from the dedicated RSSI dB field. The RSSI_dB getter treats 0 here as
        /// not set and falls back to the raw byte.
        /// </summary>
        private double _RSSI_dB;
        /// <summary>
        /// Hex text of the 8-byte EM field; EM_Temperature decodes it on each read.
        /// </summary>
        private string _EM_SensorData = "";
        /// <summary>
        /// First four hex characters of the 6C target data, filled only when that data has at least
        /// eight characters.
        /// </summary>
        private string _RFMicron_SensorCode = "";
        /// <summary>
        /// Next four hex characters of the target data. RFMicron_Temperature returns empty unless
        /// this parses in base 16 to a value above zero.
        /// </summary>
        private string _RFMicron_OnChipRSSICode = "";
        private string _CAB_SensorData = "";
        private string _LTU_SensorData = "";
        private string _G2V2Challenge = "";
        private string _G2V2Data="";
        private string _EpcData = "";
        private string _NXPBrandIdentify = "";



        /// <summary>
        /// These three ISO14443A values are set only by InitISO14443A and stay empty for every
        /// other tag type.
        /// </summary>
        private string _Length = "";
        private string _ATQ = "";
        private string _SAK = "";


        #endregion

        #region 属性

        public string ReaderName { get { return _ReaderName; } set { _ReaderName = value; } }

        public string ReaderSN { get { return _ReaderSN; } set { _ReaderSN = value; } }

        public string TagType { get { return _TagType; } set { _TagType = value; } }


        /// <summary>
        /// Hex text of the EPC bytes. For ISO tags it holds the serial number, and after the Johar
        /// split it keeps only its first 8 characters.
        /// </summary>
        public string EPC { get { return _EPC; } set { _EPC = value; } }

        public string PC { get { return _PC; } set { _PC = value; } }


        public int ANT_NUM { get { return _ANT_NUM; } set { _ANT_NUM = value; } }

        public long ANT1_COUNT { get { return _ANT1_COUNT; } set { _ANT1_COUNT = value; } }

        public long ANT2_COUNT { get { return _ANT2_COUNT; } set { _ANT2_COUNT = value; } }

        public long ANT3_COUNT { get { return _ANT3_COUNT; } set { _ANT3_COUNT = value; } }

        public long ANT4_COUNT { get { return _ANT4_COUNT; } set { _ANT4_COUNT = value; } }

        public long ANT5_COUNT { get { return _ANT5_COUNT; } set { _ANT5_COUNT = value; } }

        public long ANT6_COUNT { get { return _ANT6_COUNT; } set { _ANT6_COUNT = value; } }

        public long ANT7_COUNT { get { return _ANT7_COUNT; } set { _ANT7_COUNT = value; } }

        public long ANT8_COUNT { get { return _ANT8_COUNT; } set { _ANT8_COUNT = value; } }

        public long ANT9_COUNT { get { return _ANT9_COUNT; } set { _ANT9_COUNT = value; } }

        public long ANT10_COUNT { get { return _ANT10_COUNT; } set { _ANT10_COUNT = value; } }

        public long ANT11_COUNT { get { return _ANT11_COUNT; } set { _ANT11_COUNT = value; } }

        public long ANT12_COUNT { get { return _ANT12_COUNT; } set { _ANT12_COUNT = value; } }

        public long ANT13_COUNT { get { return _ANT13_COUNT; } set { _ANT13_COUNT = value; } }

        public long ANT14_COUNT { get { return _ANT14_COUNT; } set { _ANT14_COUNT = value; } }

        public long ANT15_COUNT { get { return _ANT15_COUNT; } set { _ANT15_COUNT = value; } }

        public long ANT16_COUNT { get { return _ANT16_COUNT; } set { _ANT16_COUNT = value; } }

        public long ANT17_COUNT { get { return _ANT17_COUNT; } set { _ANT17_COUNT = value; } }

        public long ANT18_COUNT { get { return _ANT18_COUNT; } set { _ANT18_COUNT = value; } }

        public long ANT19_COUNT { get { return _ANT19_COUNT; } set { _ANT19_COUNT = value; } }

        public long ANT20_COUNT { get { return _ANT20_COUNT; } set { _ANT20_COUNT = value; } }

        public long ANT21_COUNT { get { return _ANT21_COUNT; } set { _ANT21_COUNT = value; } }

        public long ANT22_COUNT { get { return _ANT22_COUNT; } set { _ANT22_COUNT = value; } }

        public long ANT23_COUNT { get { return _ANT23_COUNT; } set { _ANT23_COUNT = value; } }

        public long ANT24_COUNT { get { return _ANT24_COUNT; } set { _ANT24_COUNT = value; } }

        /// <summary>
        /// 总次数
        /// </summary>
        public long TotalCount { get { return _TotalCount; } set { _TotalCount = value; } }

        public byte RSSI { get { return _RSSI; } set { _RSSI = value; } }
        public byte Result { get { return _Result; } set { _Result = value; } }
        /// <summary>
        /// Filled from the 6C or GB TID field, from the fixed 8 bytes of a 6B frame, or from the
        /// serial number of ISO tags.
        /// </summary>
        public string TID { get { return _TID; } set { _TID = value; } }
        public string UserData { get { return _UserData; } set { _UserData = value; } }
        /// <summary>
        /// Hex text of 6C field 0x05; RFMicron_Temperature needs it to be non-empty.
        /// </summary>
        public string TagetData { get { return _TagetData; } set { _TagetData = value; } }
        public string Bag { get { return _Bag; } set { _Bag = value; } }
        public int IsContinue { get { return _IsContinue; } set { _IsContinue = value; } }
        public byte[] UTC { get { return _UTC; } set { _UTC = value; } }
        public byte[] SerialNo { get { return _SerialNo; } set { _SerialNo = value; } }
        public uint Frequency { get { return _Frequency; } set { _Frequency = value; } }
        public byte Phase { get { return _Phase; } set { _Phase = value; } }
        /// <summary>
        /// Uses the pattern yyyy.MM.dd HH:mm:ss.fff. It comes from the UTC field for 6C and GB,
        /// from the local clock for ISO tags, and stays empty for 6B.
        /// </summary>
        public string ReadTime { get { return _ReadTime; } set { _ReadTime = value; } }


        public string EM_SensorData { get { return _EM_SensorData; } set { _EM_SensorData = value; } }
        public string CAB_SensorData { get { return _CAB_SensorData; } set { _CAB_SensorData = value; } }
        /// <summary>
        /// Set from 6C field 0x12, or taken from the EPC tail by the Johar step when that field is
        /// absent.
        /// </summary>
        public string LTU_SensorData { get { return _LTU_SensorData; } set { _LTU_SensorData = value; } }

        public string NXPBrandIdentify { get { return _NXPBrandIdentify; } set { _NXPBrandIdentify = value; } }

        /// <summary>
        /// 约翰温度
        /// </summary>
        public double JoharTemp { get; set; }

        /// <summary>
        /// 缓存次数
        /// </summary>
        public int CatchCount { get; set; }

        /// <summary>
        /// 转换后的温度 EM
        /// </summary>
        public string EM_Temperature
        {
            // After the hex is turned into a binary string, character 7 is a sign flag and
            // characters 8 to 15 hold the magnitude in steps of 0.25. For example, a binary string
            // starting 00000001 01100100 has sign 1 and code 100, which gives "-25"; with sign 0
            // it gives "25". Sign 1 with code 0 gives "-0", and empty sensor data gives an empty
            // string.
            get
            {
                if (_EM_SensorData != "")
                {
                    string binstr = MyString.HexString2BinString(_EM_SensorData);

                    int code = Convert.ToInt32(binstr.Substring(8, 8), 2);

                    if (binstr.Substring(7, 1) == "1")
                    {
                        return "-" + (code * 0.25).ToString();
                    }
                    else
                    {
                        return (code * 0.25).ToString();
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 传感器码 Micron
        /// </summary>
        public string RFMicron_SensorCode
        {
            get { return _RFMicron_SensorCode; }
        }

        /// <summary>
        /// 芯片校验内的RSSI码 Micron
        /// </summary>
        public string RFMicron_OnChipRSSICode
        {
            get { return _RFMicron_OnChipRSSICode; }
        }


        /// <summary>
        /// 转换后的温度 Micron
        /// </summary>
        public string RFMicron_Temperature
        {
            // Computes only when all three conditions hold: user data whose binary form is exactly
            // 64 characters, non-empty target data, and an on-chip RSSI code above zero. If any
            // one fails, the result is an empty string.
            get
            {
                if (UserData != "")
                {
                    string binstr = MyString.HexString2BinString(UserData);
                    if (binstr.Length == 64)
                    {
                        // The 64 binary characters are cut into fields of 16, 12, 11, 12, 11 and 2
                        // bits that cover the whole string; only the second to fifth fields feed
                        // the calculation.
                        int barcode = Convert.ToInt32(binstr.Substring(0, 16), 2);		//条码高16位
                        int crc = Convert.ToInt32(binstr.Substring(16, 12), 2);         //校验值  REF_TMP
                        int temp1 = Convert.ToInt32(binstr.Substring(28, 11), 2);			//温度1 T1
                        int rsp1 = Convert.ToInt32(binstr.Substring(39, 12), 2);			//响应1 S_TMP
                        int temp2 = Convert.ToInt32(binstr.Substring(51, 11), 2);			//温度2 T2
                        int ramp = Convert.ToInt32(binstr.Substring(62, 2), 2);			//爬坡值
                        if (TagetData != "")
                        {
                            // The sensor code is the first 4 hex characters of the target data,
                            // stored by the parser.
                            int tmpCode = Convert.ToInt32(_RFMicron_SensorCode, 16);  //传感器码
                            if (Convert.ToInt32(_RFMicron_OnChipRSSICode, 16) > 0)//校验内是否有响应值
                            {
                                // The 12-bit values at characters 16-27 and 39-50 become the two
                                // code points, paired with the 11-bit values T1 and T2 as the
                                // temperatures for the interpolation.
                                return GetRFMicronTemperature(tmpCode, temp1, temp2, crc, rsp1);
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// 转换后的温度 CAB
        /// </summary>
        public string CAB_Temperature
        {
            // Characters 4-15 of the binary string give a 12-bit code P, and characters 24-31 give
            // an 8-bit code N whose sign comes from character 16. The sum is mapped as (P + N -
            // 500) / 5.4817 + 24.9 and shown with two decimals, so the sensor text must give at
            // least 32 binary characters. Example: P = 555 and N = 0 give 55 / 5.4817 + 24.9,
            // which shows as "34.93".
            get
            {
                if (_CAB_SensorData != "")
                {
                    string binstr = MyString.HexString2BinString(_CAB_SensorData);
                    UInt16 codeP1 = (UInt16)(Convert.ToInt32(binstr.Substring(4, 12), 2) & 0xfff);

                    Int16 codeN1 = (Int16)(Convert.ToInt32(binstr.Substring(24, 8), 2) & 0xff);
                    if (binstr[16] != '0')
                    {
                        codeN1 *= -1;
                    }

                    return (((codeP1 + codeN1 - 500) / 5.4817D) + 24.9D).ToString("0.00");
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// G2V2Challenge
        /// </summary>
        public string G2V2Challenge
        {
            get { return _G2V2Challenge; }
            set { _G2V2Challenge = value; }
        }

        /// <summary>
        /// G2V2Data
        /// </summary>
        public string G2V2Data
        {
            get { return _G2V2Data; }
            set { _G2V2Data = value; }
        }

        /// <summary>
        /// EpcData
        /// </summary>
        public string EpcData
        {
            get { return _EpcData; }
            set { _EpcData = value; }
        }

        /// <summary>
        /// RSSI DB值
        /// </summary>
        public double RSSI_dB
        {
            // Prefers the signed value from the RSSI dB field or the setter. A stored 0 counts as
            // unset, so the getter then converts the raw RSSI byte through ConvertRssi2dB, and it
            // returns 0 only when that byte is also 0. A real 0 dB reading therefore cannot be
            // told apart from no reading.
            get
            {
                if (_RSSI_dB == 0)
                {
                    if (RSSI == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return ConvertRssi2dB(_RSSI);
                    }
                }
                else
                {
                    return _RSSI_dB;
                }
            }
            // Setting a non-zero value overrides the raw-byte conversion for all later reads.
            set { _RSSI_dB = value; }
        }

        /// <summary>
        /// 缓存标签次数
        /// </summary>
        public int CacheCount { get; set; }

        /// <summary>
        /// 芯片类型
        /// </summary>
        public string ChipType
        {
            // Classifies by TID when one is present and falls back to EPC text otherwise, so a 6C
            // read without a TID field is classified by its EPC; the lookup is done by
            // Helper_ChipType.
            get
            {
                string _barcode = _TID;
                if (string.IsNullOrEmpty(_barcode))
                {
                    _barcode = _EPC;
                }
                return Helper_ChipType.GetChipType(_barcode);
            }
        }

        /// <summary>
        /// EAS标志位
        /// </summary>
        public int EASFlag
        {
            get { return _EASFlag; }
            set { _EASFlag = value; }
        }


        /// <summary>
        /// ISO14443A的长度
        /// </summary>
        public string Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        /// <summary>
        /// ISO14443A的ATQ
        /// </summary>
        public string ATQ
        {
            get { return _ATQ; }
            set { _ATQ = value; }
        }

        /// <summary>
        /// ISO14443A的SAK
        /// </summary>
        public string SAK
        {
            get { return _SAK; }
            set { _SAK = value; }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// Leaves every field at its declared default, for callers that fill the model themselves.
        /// </summary>
        public Tag_Model()
        { }

        /// <summary>
        /// The frame is parsed first, and the reader name is applied after parsing finishes.
        /// </summary>
        public Tag_Model(byte[] param, int type, string ReaderName)
            : this(param, type)
        {
            this.ReaderName = ReaderName;
        }

        /// <summary>
        /// Reads ConnectName and ReaderSN from the connection after the frame is parsed, so the
        /// connection must not be null.
        /// </summary>
        public Tag_Model(byte[] param, int type, BaseConnect ReaderConn)
            : this(param, type)
        {
            ReaderName = ReaderConn.ConnectName;
            ReaderSN = ReaderConn.ReaderSN;
        }

        /// <summary>
        /// Type numbers 0 to 4 select a parser. Any other number parses nothing and leaves all
        /// defaults in place, including TagType 6C and TotalCount 1.
        /// </summary>
        public Tag_Model(byte[] param, int type)
        {
            #region 按类型解析
            if (type == 0)//6C
            {
                Init6C(param);
            }
            else if (type == 1)//6B
            {
                Init6B(param);
            }
            else if (type == 2)//GB
            {
                InitGB(param);
            }
            else if (type == 3)//ISO14443A
            {
                InitISO14443A(param);
            }
            else if (type == 4)//ISO15693
            {
                InitISO15693(param);
            }
            #endregion
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Frame layout: a two-byte EPC byte count, the EPC bytes, two PC bytes and one antenna
        /// byte, then up to 16 optional fields. Each field starts with an identifier from 0x01 to
        /// 0x14, followed by either a fixed number of bytes or its own two-byte length. The cursor
        /// moves by exactly what each field uses, so a wrong width for one field misaligns every
        /// field after it.
        /// </summary>
        private void Init6C(byte[] param)
        {
            try
            {
                // Result is reset to success first, so a frame without a result field reads as
                // successful.
                Result = 0;
                int index = 0;

                #region EPC
                // Read with Helper_Protocol.ReverseBytesToU16 at the cursor; the cursor then moves
                // past the two length bytes.
                UInt16 u16EpcByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                index += 2;
                // Every length prefix is a byte count. A length that runs past the buffer throws,
                // and the catch rethrows it with the whole frame in hex.
                byte[] epcBytes = new byte[u16EpcByteLength];
                Array.Copy(param, index, epcBytes, 0, epcBytes.Length);

                EPC = MyString.ByteToString(epcBytes);
                index += epcBytes.Length;
                #endregion

                #region PC

                // PC is a fixed two bytes placed right after the EPC, with no length prefix.
                byte[] pc = new byte[2];
                Array.Copy(param, index, pc, 0, pc.Length);
                PC = MyString.ByteToString(pc);
                index += 2;
                #endregion

                // The antenna byte is stored as given. Values 1 to 24 also mark the matching
                // counter below; 0 or anything above 24 marks none.
                ANT_NUM = param[index];
                index += 1;
                if (ANT_NUM == 1)
                {
                    _ANT1_COUNT = 1;
                }
                if (ANT_NUM == 2)
                {
                    _ANT2_COUNT = 1;
                }
                if (ANT_NUM == 3)
                {
                    _ANT3_COUNT = 1;
                }
                if (ANT_NUM == 4)
                {
                    _ANT4_COUNT = 1;
                }
                if (ANT_NUM == 5)
                {
                    _ANT5_COUNT = 1;
                }
                if (ANT_NUM == 6)
                {
                    _ANT6_COUNT = 1;
                }
                if (ANT_NUM == 7)
                {
                    _ANT7_COUNT = 1;
                }
                if (ANT_NUM == 8)
                {
                    _ANT8_COUNT = 1;
                }
                if (ANT_NUM == 9)
                {
                    _ANT9_COUNT = 1;
                }
                if (ANT_NUM == 10)
                {
                    _ANT10_COUNT = 1;
                }
                if (ANT_NUM == 11)
                {
                    _ANT11_COUNT = 1;
                }
                if (ANT_NUM == 12)
                {
                    _ANT12_COUNT = 1;
                }
                if (ANT_NUM == 13)
                {
                    _ANT13_COUNT = 1;
                }
                if (ANT_NUM == 14)
                {
                    _ANT14_COUNT = 1;
                }
                if (ANT_NUM == 15)
                {
                    _ANT15_COUNT = 1;
                }
                if (ANT_NUM == 16)
                {
                    _ANT16_COUNT = 1;
                }
                if (ANT_NUM == 17)
                {
                    _ANT17_COUNT = 1;
                }
                if (ANT_NUM == 18)
                {
                    _ANT18_COUNT = 1;
                }
                if (ANT_NUM == 19)
                {
                    _ANT19_COUNT = 1;
                }
                if (ANT_NUM == 20)
                {
                    _ANT20_COUNT = 1;
                }
                if (ANT_NUM == 21)
                {
                    _ANT21_COUNT = 1;
                }
                if (ANT_NUM == 22)
                {
                    _ANT22_COUNT = 1;
                }
                if (ANT_NUM == 23)
                {
                    _ANT23_COUNT = 1;
                }
                if (ANT_NUM == 24)
                {
                    _ANT24_COUNT = 1;
                }
                #region 解析
                // The loop stops after 16 fields, at the end of the buffer, on an unknown
                // identifier, or on a non-zero result. A repeated identifier overwrites the
                // earlier value and uses up one of the 16 turns.
                for (int i = 0; (i < 16) && (index < param.Length); i++)
                {
                    if (param[index] == 0x01)//RSSI
                    {
                        index += 1;
                        RSSI = param[index];
                        index += 1;
                    }
                    else if (param[index] == 0x02)//结果
                    {
                        // On a non-zero result the loop breaks without stepping past the result
                        // byte. The Johar step below is then skipped because it requires Result 0.
                        index += 1;
                        Result = param[index];
                        if (Result != 0)
                        {
                            break;
                        }
                        index += 1;
                    }
                    else if (param[index] == 0x03)//TID
                    {
                        // TID, user data, target data, EPC data and G2V2 data carry a two-byte
                        // length after the identifier; all other fields have fixed widths.
                        index += 1;

                        UInt16 u16TidByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] tidBytes = new byte[u16TidByteLength];
                        Array.Copy(param, index, tidBytes, 0, tidBytes.Length);
                        TID = MyString.ByteToString(tidBytes);
                        index += tidBytes.Length;
                    }
                    else if (param[index] == 0x04)//用户数据
                    {
                        index += 1;
                        UInt16 u16UserByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] userBytes = new byte[u16UserByteLength];
                        Array.Copy(param, index, userBytes, 0, userBytes.Length);
                        UserData = MyString.ByteToString(userBytes);
                        index += userBytes.Length;
                    }
                    else if (param[index] == 0x05)//目标数据
                    {
                        index += 1;
                        UInt16 u16TargetByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] targetBytes = new byte[u16TargetByteLength];
                        Array.Copy(param, index, targetBytes, 0, targetBytes.Length);
                        TagetData = MyString.ByteToString(targetBytes);
                        // The split into sensor code and on-chip RSSI code needs at least 8 hex
                        // characters; shorter target data leaves both empty.
                        if (TagetData.Length >= 8)
                        {
                            _RFMicron_SensorCode = TagetData.Substring(0, 4);
                            _RFMicron_OnChipRSSICode = TagetData.Substring(4, 4);
                        }
                        index += targetBytes.Length;
                    }
                    else if (param[index] == 0x06)//Bag
                    {
                        index += 1;
                        // Stored as the decimal text of the single byte, so 0x0C becomes "12".
                        Bag = param[index].ToString();//Bag在协议中是用U8表示
                        index += 1;
                    }
                    else if (param[index] == 0x07)//UTCTime
                    {
                        index += 1;
                        // The eight bytes hold two signed 32-bit values read by
                        // Helper_Protocol.GetS32ByBytes: whole seconds at offset 0, and a second
                        // value at offset 4 that is integer-divided by 1000 and added as
                        // milliseconds. For example, 60 and 250000 build the text "60.250", which
                        // adds 60000 ms and then 250 ms.
                        byte[] utcBytes = new byte[8];
                        Array.Copy(param, index, utcBytes, 0, utcBytes.Length);
                        UTC = utcBytes;

                        string strTime = Helper_Protocol.GetS32ByBytes(utcBytes, 0).ToString() + "."
                            + (Helper_Protocol.GetS32ByBytes(utcBytes, 4) / 1000);

                        // Splitting on the dot gets the two numbers back. If the parse fails,
                        // ReadTime stays empty, but UTC still holds the bytes and the cursor still
                        // moves by 8.
                        string[] arrTimeString = strTime.Split('.');

                        double time_double = -1.0;
                        if (double.TryParse(arrTimeString[0], out time_double)
                            && ((arrTimeString.Length == 2)))
                        {
                            // The epoch base is converted from UTC to the machine's local zone
                            // before the offsets are added, so ReadTime shows local time.
                            DateTime dtParent = TimeZone.CurrentTimeZone.ToLocalTime(
                                new DateTime(1970, 1, 1));
                            dtParent = dtParent.AddMilliseconds(time_double * 1000);
                            dtParent = dtParent.AddMilliseconds(Convert.ToDouble(arrTimeString[1]));
                            ReadTime = dtParent.ToString("yyyy.MM.dd HH:mm:ss.fff");
                        }
                        index += 8;
                    }
                    else if (param[index] == 0x08)//ISO18000-6C序列号
                    {
                        index += 1;
                        byte[] SerialNoBytes = new byte[4];
                        Array.Copy(param, index, SerialNoBytes, 0, SerialNoBytes.Length);
                        SerialNo = SerialNoBytes;
                        index += 4;
                        // A serial-number field is what marks the read as continuing.
                        IsContinue = 1;
                    }
                    else if (param[index] == 0x09)//射频信道
                    {
                        index += 1;
                        byte[] FrequencyBytes = new byte[4];
                        Array.Copy(param, index, FrequencyBytes, 0, FrequencyBytes.Length);
                        // Stored as the unsigned 32-bit value from Helper_Protocol.GetU32ByBytes,
                        // with no unit conversion.
                        Frequency = Helper_Protocol.GetU32ByBytes(FrequencyBytes, 0);
                        index += 4;
                    }
                    else if (param[index] == 0x0A)//相位
                    {
                        index += 1;
                        // Unlike in the GB parser, the 6C phase byte is kept raw.
                        Phase = param[index];

                        index += 1;
                    }
                    else if (param[index] == 0x0B)//EM
                    {
                        index += 1;
                        // EM sensor data is a fixed 8 bytes, kept as hex text for EM_Temperature.
                        byte[] bts = new Byte[8];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        EM_SensorData = MyString.ByteToString(bts);
                        index += 8;
                    }
                    else if (param[index] == 0x0C)//EPCData
                    {
                        index += 1;
                        UInt16 EPCLength = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] bts = new Byte[EPCLength];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        EpcData = MyString.ByteToString(bts);
                        index += bts.Length;
                    }
                    else if (param[index] == 0x0D)//G2V2 Challenge
                    {
                        index += 1;
                        // The G2V2 challenge has a fixed width of 10 bytes and no length prefix.
                        byte[] bts = new Byte[10];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        G2V2Challenge = MyString.ByteToString(bts);
                        index += 10;
                    }
                    else if (param[index] == 0x0E)//G2V2 Data
                    {
                        index += 1;
                        UInt16 u16Length = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] bts = new Byte[u16Length];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        G2V2Data = MyString.ByteToString(bts);
                        index += bts.Length;
                    }
                    else if (param[index] == 0x0F)//CAB
                    {
                        index += 1;                      
                        // CAB sensor data is a fixed 4 bytes, decoded later by CAB_Temperature.
                        byte[] bts = new Byte[4];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        CAB_SensorData = MyString.ByteToString(bts);
                        index += 4;
                    }
                    else if (param[index] == 0x10)//缓存标签次数
                    {
                        index += 1;
                        Int32 bts_u32 = 4;//U32的字节长度
                        byte[] bts = new Byte[bts_u32];

                        Array.Copy(param, index, bts, 0, bts.Length);

                        // The four bytes pass through hex text and are parsed in base 16, most
                        // significant first, so 00 00 01 2C gives 300. A leading byte of 0x80 or
                        // above gives a negative count.
                        string strCacheCount = MyString.ByteToString(bts);

                        this.CacheCount = Convert.ToInt32(strCacheCount, 16);

                        index += 4;
                    }
                    else if (param[index] == 0x11)//RSSI_dB值
                    {
                        index += 1;
                        // Read as two's complement: 200 becomes -56, and 100 stays 100.
                        int rssi = param[index];
                        if (rssi > 127)
                        {
                            _RSSI_dB = rssi - 256;
                        }
                        else
                        {
                            _RSSI_dB = rssi;
                        }
                        index += 1;
                    }
                    else if (param[index] == 0x12)//LTU_SensorData
                    {
                        index += 1;
                        // When this field is present, the Johar step uses it directly instead of
                        // the tail of the EPC.
                        byte[] bts = new Byte[4];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        _LTU_SensorData = MyString.ByteToString(bts);//传感器数据
                        index += bts.Length;//移动到下一位需要解析的位置

                    }
                    else if (param[index] == 0x13)//NXP芯片品牌标识符
                    {
                        index += 1;
                        byte[] bts = new Byte[2];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        _NXPBrandIdentify = MyString.ByteToString(bts);
                        index += bts.Length;
                    }                    
                    else if (param[index] == 0x14)//EAS
                    {
                        index += 1;
                        _EASFlag = param[index] & 0xFF;
                        index += 1;
                    }
                    else
                    {
                        // An unknown identifier ends parsing because its width is not known; the
                        // remaining bytes stay unread.
                        break;
                    }
                }
                #endregion
                // Johar decoding runs only when the static RFIDReader.IsJoharTemp flag is on and
                // the read succeeded.
                if (Result == 0 && RFIDReader.IsJoharTemp)
                {
                    //处理LTU1M天线温度解析
                    if (string.IsNullOrEmpty(_LTU_SensorData))
                    {
                        // Without an LTU field, the last 8 hex characters of the EPC become sensor
                        // data and the EPC is cut to its first 8. For a 24-character EPC,
                        // characters 0-7 stay as the EPC, characters 16-23 become sensor data, and
                        // 8-15 are kept in neither.
                        if (EPC.Length > 8)
                        {
                            _LTU_SensorData = EPC.Substring(EPC.Length - 8, 8);
                            EPC = EPC.Substring(0, 8);
                        }
                        else
                        {
                            // An EPC of 8 characters or fewer cannot hold sensor data, so the read
                            // gets result 8 and the method returns early.
                            Result = 8;
                            return;
                        }
                    }
                    // Result 8 also marks fewer than 4 sensor bytes, a failed parity check, or any
                    // exception inside GetJoharTemp.
                    if (!GetJoharTemp(MyString.StringToByte(_LTU_SensorData)))
                    {
                        Result = 8;
                    }
                }
            }
            catch (Exception)
            {
                throw new Exception("解析6C标签数据异常！" + MyString.ByteToString(param));
            }
        }



        /// <summary>
        /// 约翰温度解析
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool GetJoharTemp(byte[] param)
        {
            // Returns true and sets JoharTemp only when at least 4 bytes are given and all three
            // parity checks pass; otherwise JoharTemp keeps its previous value.
            try
            {
                if (param.Length < 4)
                {
                    return false;
                }
                //拼接EPC校验数据
                int FEV = ((param[0] & 0x0F) << 20) + (param[1] << 12) + ((param[2] & 0x0F) << 8) + param[3];

                //验证FEV校验
                byte tmp = (byte)(((FEV >> 14) & 1) ^ ((FEV >> 11) & 1) ^ ((FEV >> 8) & 1) ^ ((FEV >> 5) & 1));
                // FEV holds the low nibble of byte 0 shifted up 20 bits, byte 1 shifted up 12, the
                // low nibble of byte 2 in bits 8-11, and byte 3 in bits 0-7. Each check XORs four
                // FEV bits and compares the result with bit 2, 1 or 0 in turn. The read is
                // rejected when they are equal, so a valid value needs each XOR to differ from its
                // check bit.
                if (tmp == ((FEV >> 2) & 1))
                    return false;

                tmp = (byte)(((FEV >> 13) & 1) ^ ((FEV >> 10) & 1) ^ ((FEV >> 7) & 1) ^ ((FEV >> 4) & 1));
                if (tmp == ((FEV >> 1) & 1))
                    return false;

                tmp = (byte)(((FEV >> 12) & 1) ^ ((FEV >> 9) & 1) ^ ((FEV >> 6) & 1) ^ ((FEV >> 3) & 1));
                if (tmp == (FEV & 1))
                    return false;

                //计算温度
                int tempADC = 0;

                // Dropping the three check bits leaves the 16-bit value used in the formula.
                FEV = (FEV >> 3) & 0xFFFF;

                string dataTemp;
                int adjust;
                // An optional signed adjustment comes from the first four hex characters of the
                // user data; a value with the top bit set is negative, so FFF6 gives -10. With
                // shorter user data the adjustment stays 0.
                if (_UserData.Length >= 4)
                {
                    dataTemp = _UserData.Substring(0, 4);
                    adjust = Convert.ToInt32(dataTemp, 16);
                    if ((adjust >> 15) == 1)
                    {
                        tempADC = adjust - (1 << 16);
                    }
                    else
                    {
                        tempADC = adjust;
                    }
                }

                // Example: FEV plus the adjustment equal to 3753 gives 3753 / 375.3 = 10, then
                // 11109.6 / 34 - 290, about 36.75. The division by 375.3 is done in double
                // precision.
                Double temp = 11109.6 / (24 + (FEV + tempADC) / 375.3) - 290;

                // Results above 125 are rescaled as temp × 1.2 - 25; for example, 150 becomes 155.
                if (temp > 125)
                {
                    temp = (temp * 1.2 - 25);
                }
                // JoharTemp is written only on this success path, rounded to two decimals.
                JoharTemp = Math.Round(temp, 2);
            }
            catch (Exception ex)
            {
                // The error goes to the console and is reported as false, which Init6C turns into
                // result 8.
                Console.WriteLine("GetCTESIUS_LTU32 Error:" + ex.Message);
                return false;
            }
            return true;

        }


        /// <summary>
        /// 解析6B
        /// </summary>
        /// <param name="param"></param>
        private void Init6B(byte[] param)
        {
            // A 6B frame starts with a fixed 8-byte TID and an antenna byte, followed by RSSI,
            // result and length-prefixed user data fields. No antenna counter is marked and no EPC
            // is set.
            try
            {
                TagType = "6B";
                Int32 index = 0;

                #region TID
                byte[] tidBytes = new byte[8];
                Array.Copy(param, index, tidBytes, 0, 8);
                TID = MyString.ByteToString(tidBytes);
                index += 8;
                #endregion

                ANT_NUM = param[index];
                index += 1;
                #region 解析

                // The limit of 3 matches the three known identifiers; an unknown byte or a
                // non-zero result ends the loop early.
                for (int i = 0; (i < 3) && (index < param.Length); i++)
                {
                    if (param[index] == 0x01)//RSSI
                    {
                        index += 1;
                        RSSI = param[index];
                        index += 1;
                    }
                    else if (param[index] == 0x02)//结果
                    {
                        index += 1;
                        Result = param[index];
                        if (Result != 0)
                        {
                            break;
                        }
                        index += 1;
                    }
                    else if (param[index] == 0x03)//用户数据
                    {
                        index += 1;
                        UInt16 Length = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] bts = new Byte[Length];
                        Array.Copy(param, index, bts, 0, bts.Length);
                        UserData = MyString.ByteToString(bts);
                        index += bts.Length;
                    }
                    else
                    {
                        break;
                    }
                }
                #endregion
            }
            catch (Exception)
            {
                throw new Exception("解析6B标签数据异常！" + MyString.ByteToString(param));
            }
        }



        /// <summary>
        /// 解析GB
        /// </summary>
        /// <param name="param"></param>
        private void InitGB(byte[] param)
        {
            // A GB frame shares the 6C header (EPC length, EPC, PC, antenna byte), but its field
            // identifiers are numbered differently. 0x05 is Bag, 0x06 UTC, 0x07 serial number,
            // 0x08 frequency, 0x09 phase and 0x0A signed RSSI dB, and there are no target-data or
            // sensor fields. Antenna counters are not marked and the Johar step does not run.
            try
            {
                TagType = "GB";
                Int32 index = 0;

                #region EPC
                UInt16 u16EpcByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                index += 2;
                byte[] epcBytes = new byte[u16EpcByteLength];
                Array.Copy(param, index, epcBytes, 0, epcBytes.Length);

                EPC = MyString.ByteToString(epcBytes);
                index += epcBytes.Length;
                #endregion

                #region PC
                byte[] pc = new byte[2];
                Array.Copy(param, index, pc, 0, pc.Length);
                PC = MyString.ByteToString(pc);
                index += 2;
                #endregion

                ANT_NUM = param[index];
                index += 1;
                #region 解析
                // At most 10 fields, matching the ten identifiers this parser knows.
                for (int i = 0; (i < 10) && (index < param.Length); i++)
                {
                    if (param[index] == 0x01)//RSSI
                    {
                        index += 1;
                        RSSI = param[index];
                        index += 1;
                    }
                    else if (param[index] == 0x02)//结果
                    {
                        index += 1;
                        Result = param[index];
                        if (Result != 0)
                        {
                            break;
                        }
                        index += 1;
                    }
                    else if (param[index] == 0x03)//TID
                    {
                        index += 1;

                        UInt16 u16TidByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] tidBytes = new byte[u16TidByteLength];
                        Array.Copy(param, index, tidBytes, 0, tidBytes.Length);
                        TID = MyString.ByteToString(tidBytes);
                        index += tidBytes.Length;
                    }
                    else if (param[index] == 0x04)//用户数据
                    {
                        index += 1;
                        UInt16 u16UserByteLength = Helper_Protocol.ReverseBytesToU16(param, index);
                        index += 2;
                        byte[] userBytes = new byte[u16UserByteLength];
                        Array.Copy(param, index, userBytes, 0, userBytes.Length);
                        UserData = MyString.ByteToString(userBytes);
                        index += userBytes.Length;
                    }
                    else if (param[index] == 0x05)//Bag
                    {
                        index += 1;
                        Bag = param[index].ToString();//Bag在协议中是用U8表示
                        index += 1;
                    }
                    else if (param[index] == 0x06)//UTCTime
                    {
                        index += 1;
                        byte[] utcBytes = new byte[8];
                        Array.Copy(param, index, utcBytes, 0, utcBytes.Length);
                        UTC = utcBytes;

                        // Same time decoding as the 6C UTC field: seconds, plus the offset-4 value
                        // divided by 1000 and added as milliseconds, shown in local time.
                        string strTime = Helper_Protocol.GetS32ByBytes(utcBytes, 0).ToString() + "."
                            + (Helper_Protocol.GetS32ByBytes(utcBytes, 4) / 1000);

                        string[] arrTimeString = strTime.Split('.');

                        double time_double = -1.0;
                        if (double.TryParse(arrTimeString[0], out time_double)
                            && ((arrTimeString.Length == 2)))
                        {
                            DateTime dtParent = TimeZone.CurrentTimeZone.ToLocalTime(
                                new DateTime(1970, 1, 1));
                            dtParent = dtParent.AddMilliseconds(time_double * 1000);
                            dtParent = dtParent.AddMilliseconds(Convert.ToDouble(arrTimeString[1]));
                            ReadTime = dtParent.ToString("yyyy.MM.dd HH:mm:ss.fff");
                        }
                        index += 8;
                    }
                    else if (param[index] == 0x07)//ISO18000-6C序列号
                    {
                        index += 1;
                        byte[] SerialNoBytes = new byte[4];
                        Array.Copy(param, index, SerialNoBytes, 0, SerialNoBytes.Length);
                        SerialNo = SerialNoBytes;
                        index += 4;
                        IsContinue = 1;
                    }
                    else if (param[index] == 0x08)//射频信道
                    {
                        index += 1;
                        byte[] FrequencyBytes = new byte[4];
                        Array.Copy(param, index, FrequencyBytes, 0, FrequencyBytes.Length);
                        Frequency = Helper_Protocol.GetU32ByBytes(FrequencyBytes, 0);
                        index += 4;
                    }
                    else if (param[index] == 0x09)//相位
                    {
                        index += 1;
                        // The raw byte is stored and then replaced by the converted value, so the
                        // raw phase is not kept. For example, 64 gives 64 / 128 × 2π ≈ 3.14,
                        // stored as 3.
                        Phase = param[index];

                        // The phase in radians, Phase / 128 * 2π, kept in the byte as whole radians.
                        Phase = (byte)(Phase / 128.0 * 2 * Math.PI);

                        index += 1;
                    }
                    else if (param[index] == 0x0A)//RSSI_dB值
                    {
                        index += 1;
                        int rssi = param[index];
                        if (rssi > 127)
                        {
                            _RSSI_dB = rssi - 256;
                        }
                        else
                        {
                            _RSSI_dB = rssi;
                        }
                        index += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                #endregion
            }
            catch (Exception)
            {
                throw new Exception("解析GB标签数据异常！" + MyString.ByteToString(param));
            }
        }

        /// <summary>
        /// 解析ISO14443A协议TAG
        /// </summary>
        /// <param name="param"></param>
        private void InitISO14443A(byte[] param)
        {
            // The frame starts with a two-byte serial-number length and the serial-number bytes,
            // and ends with two ATQ bytes and one SAK byte. Both are read from the end, so any
            // bytes between the serial number and the ATQ are skipped.
            try
            {
                TagType = "ISO14443A(Mifare)";
                Int32 index = 0;

                #region SN
                // Uses this class's GetU16ByBytes, which swaps the two bytes before BitConverter,
                // so on a little-endian machine the first byte is the high byte.
                UInt16 snLength = GetU16ByBytes(param, 0);
                index += 2;
                byte[] snBytes = new byte[snLength];
                Array.Copy(param, index, snBytes, 0, snBytes.Length);

                EPC = MyString.ByteToString(snBytes);
                TID = MyString.ByteToString(snBytes);

                // The frame carries no timestamp, so the local clock at parse time is used;
                // antenna 1 is credited for every read.
                ReadTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff");
                ANT1_COUNT = 1;

                //长度
                byte[] length = new byte[2];
                Array.Copy(param, 0, length, 0, length.Length);
                // The raw length bytes are read as a big-endian number. For example, 0x000A
                // becomes "000A" and then 10.
                Length = Convert.ToInt32(MyString.ByteToString(length), 16).ToString();

                //ATQ
                byte[] atq = new byte[2];
                // ATQ is the pair of bytes at param.Length - 3 and - 2, so the frame must be at
                // least 3 bytes long. A listed value gets "|" and a label appended; any other
                // value keeps only its hex.
                Array.Copy(param, param.Length - 3, atq, 0, atq.Length);
                string atqStr = MyString.ByteToString(atq);
                switch (atqStr)
                {
                    case "0004":
                        ATQ = atqStr + "|Mifare1 S50";
                        break;
                    case "0002":
                        ATQ = atqStr + "|Mifare1 S70";
                        break;
                    case "3300":
                        ATQ = atqStr + "|SHC1102";
                        break;
                    case "0010":
                        ATQ = atqStr + "|Mifare1 Light";
                        break;
                    case "0044":
                        ATQ = atqStr + "|Mifare0 UltraLight";
                        break;
                    case "0344":
                        ATQ = atqStr + "|Mifare3 DESFire";
                        break;
                    default:
                        ATQ = atqStr;
                        break;
                }

                //SAK
                byte[] sak = new byte[1];
                // SAK is the last byte and is labelled the same way as ATQ, so 08 becomes
                // "08|Mifare1 S50".
                Array.Copy(param, param.Length - 1, sak, 0, sak.Length);
                string sakStr = MyString.ByteToString(sak);

                switch (sakStr)
                {
                    case "08":
                        SAK = sakStr + "|Mifare1 S50";
                        break;
                    case "18":
                        SAK = sakStr + "|Mifare1 S70";
                        break;
                    case "01":
                        SAK = sakStr + "|SHC1102";
                        break;
                    case "04":
                        SAK = sakStr + "|Mifare1 Light";
                        break;
                    case "24":
                        SAK = sakStr + "|Mifare0 UltraLight";
                        break;
                    case "22":
                        SAK = sakStr + "|Mifare3 DESFire";
                        break;
                    default:
                        SAK = sakStr;
                        break;
                }
                #endregion
            }
            catch (Exception)
            {
                throw new Exception("解析ISO14443A数据异常！" + MyString.ByteToString(param));
            }
        }


        private void InitISO15693(byte[] param)
        {
            try
            {
                // Reads only the length-prefixed serial number and stores it as both EPC and TID.
                // It then stamps ReadTime from the local clock and credits antenna 1; any trailing
                // bytes are ignored.
                TagType = "ISO15693";
                Int32 index = 0;

                #region SN
                UInt16 snLength = GetU16ByBytes(param, 0);
                index += 2;
                byte[] snBytes = new byte[snLength];
                Array.Copy(param, index, snBytes, 0, snBytes.Length);

                EPC = MyString.ByteToString(snBytes);
                TID = MyString.ByteToString(snBytes);

                ReadTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff");
                ANT1_COUNT = 1;

                #endregion
            }
            catch (Exception)
            {
                throw new Exception("解析ISO15693SN数据异常！" + MyString.ByteToString(param));
            }
        }


        private ushort GetU16ByBytes(Byte[] data, int startIndex)
        {
            // Reverses the two bytes before BitConverter.ToUInt16, so on a little-endian machine
            // 0x01 0x02 gives 0x0102 = 258. Any exception, such as fewer than two bytes from
            // startIndex, is replaced by one with a fixed message, and the original is dropped.
            // The 0xffff start value is never returned.
            ushort u16Rt = 0xffff;
            try
            {
                Byte[] temp = new Byte[2] { data[startIndex], data[startIndex + 1] };
                Array.Reverse(temp);
                u16Rt = BitConverter.ToUInt16(temp, 0);

            }
            catch
            {
                throw new Exception("网络字节序转换成U16异常！");
            }
            return u16Rt;
        }

        /// <summary>
        /// 计算得到信号强度
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        private string CalcTagRssi(byte[] Data)
        {
            // Data[0] and Data[1] (ci_i, ci_q) are magnitudes, and Data[2] and Data[3] (i_rssi,
            // q_rssi) are their offsets. Each channel becomes 20·log10(magnitude) - offset - 63
            // dB, is turned back into linear amplitude, and the two are combined as sqrt(I² + Q²)
            // before converting to dB with one decimal. Example: magnitudes 100 and offsets 0 give
            // -23 dB each, about 0.0708 each, combined 0.1001, so "-20.0". A zero magnitude adds
            // nothing, since log10(0) is negative infinity.
            double Vtol;

            int ci_i = Data[0];
            int ci_q = Data[1];
            int i_rssi = Data[2];
            int q_rssi = Data[3];
            double i_db = 20 * Math.Log10(ci_i) - i_rssi - 33 - 30;
            double q_db = 20 * Math.Log10(ci_q) - q_rssi - 33 - 30;
            i_db = Math.Pow(10, i_db / 20.0);
            q_db = Math.Pow(10, q_db / 20.0);
            Vtol = Math.Sqrt(Math.Pow(i_db, 2.0) + Math.Pow(q_db, 2.0));

            //DB值
            return String.Format("{0:0.0}", 20 * Math.Log10(Vtol));
        }



        public static double ConvertRssi2dB(int rssi)
        {
            // Splits the value into exp, the low 3 bits, and mant, the next 5 bits. It forms
            // 2^mant × (1 + exp / 8) and returns 20·log10 of that minus 105. Example: 0x50 gives
            // exp 0 and mant 10, so a power of 1024 and about 60.2 - 105 = -44.8. Bits above the
            // low 8 are ignored.
            int exp = rssi & 0x07;
            int mant = (rssi >> 3) & 0x1F;
            int scalefactor = 3;

            double dPower = Math.Pow(2, mant) * (1 + exp / Math.Pow(2, scalefactor));
            double reading = 20 * Math.Log10(dPower);
            return reading - 105;
        }

        /// <summary>
        /// RFMicron温度计算
        /// </summary>
        /// <returns></returns>
        private string GetRFMicronTemperature(int tmpCode, int temp1, int temp2, int code1, int code2)
        {
            // Linear interpolation: the slope (temp2 - temp1) / (code2 - code1) is applied to
            // tmpCode - code1, temp1 is added, 800 is subtracted and the total is divided by 10.
            // Example: temp1 1000, temp2 1200, code1 2000, code2 2200 and tmpCode 2100 give 100 +
            // 1000 - 800 = 300, so "30.00". Equal code1 and code2 divide by zero in double
            // arithmetic and give a non-finite value rather than an exception.
            return (((((double)temp2 - temp1) / ((double)code2 - code1)) * ((double)tmpCode - code1) + temp1 - 800) / 10).ToString("0.00");
        }
        #endregion

    }
}
