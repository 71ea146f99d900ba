/*
 * Parses hex tag records of each type (0 6C, 1 6B, 2 GB, 3 ISO14443A, 4 ISO15693) into Tag_Model
 * and checks the fields. 6C and GB records start with a two-byte EPC byte length, the EPC, the PC
 * and the antenna, then id-prefixed optional fields. The Johar temperature depends on the static
 * RFIDReader.IsJoharTemp, which one test turns on and then resets.
 */
using RFIDReaderAPI;
using RFIDReaderAPI.Models;
using RFIDReaderAPI.MyHelper;
using System;
using Xunit;

// The tests share static state (RFIDReader, Base_Option, the ErrLog file), so none run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RFIDReaderAPI.Tests
{
    public class TagModelTests
    {
        private static Tag_Model Parse(string hex, int type)
        {
            return new Tag_Model(MyString.StringToByte(hex), type);
        }

        [Fact]
        public void Tag6C_ReadsItsOptionalFields()
        {
            // Fields read: 012B RSSI 0x2B; 03 with length 0004 the TID; 04 with length 0002 user
            // data; 0605 bag 5; 07 seconds 0x6553F100 (1700000000) and 0x0003D090 (250000, read as
            // 250 ms); 09 frequency 0x0DBBA0 (900000); 10 cache count 0x100 (256); 14 EAS flag 1.
            Tag_Model tag = Parse("0004300833B2" + "3400" + "02" + "012B" + "0200" + "030004E2801105" + "0400021234"
                + "0605" + "076553F1000003D090" + "0800000007" + "09000DBBA0" + "1000000100" + "1401", 0);

            Assert.Equal("6C", tag.TagType);
            Assert.Equal("300833B2", tag.EPC);
            Assert.Equal("3400", tag.PC);
            Assert.Equal(2, tag.ANT_NUM);
            Assert.Equal(1, tag.ANT2_COUNT);
            Assert.Equal(0x2B, tag.RSSI);
            Assert.Equal(-72.13, tag.RSSI_dB, 2);
            Assert.Equal("E2801105", tag.TID);
            Assert.Equal("1234", tag.UserData);
            Assert.Equal("5", tag.Bag);
            // The expected time is built in local time, so the test holds in any time zone.
            DateTime read = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(1700000000).AddMilliseconds(250);
            Assert.Equal(read.ToString("yyyy.MM.dd HH:mm:ss.fff"), tag.ReadTime);
            Assert.Equal(1, tag.IsContinue);
            Assert.Equal(900000u, tag.Frequency);
            Assert.Equal(256, tag.CacheCount);
            Assert.Equal(1, tag.EASFlag);

            // An EPC length of 9 with only 4 bytes after it makes parsing throw a plain Exception.
            Exception e = Assert.Throws<Exception>(() => Parse("0009300833B2", 0));
            Assert.StartsWith("解析6C标签数据异常！", e.Message);
        }

        [Fact]
        public void Tag6C_GivesSensorTemperaturesRssiAndChip()
        {
            Tag_Model tag = Parse("0004300833B2" + "3400" + "01" + "030004E2824000" + "04000800003E87D0FA1770"
                + "05000405DC000A" + "0B0164000000000000" + "0F01F4800A" + "11B0", 0);

            Assert.Equal("-25", tag.EM_Temperature);
            Assert.Equal("45.00", tag.RFMicron_Temperature);
            Assert.Equal("05DC", tag.RFMicron_SensorCode);
            Assert.Equal("23.08", tag.CAB_Temperature);
            // The 11 field's byte B0 is -80 read as a signed byte.
            Assert.Equal(-80, tag.RSSI_dB);
            Assert.Equal("RFMicron", tag.ChipType);
        }

        [Fact]
        public void Tag6C_GivesJoharTemperatureWhenTurnedOn()
        {
            RFIDReader.IsJoharTemp = true;
            try
            {
                // Eight bytes follow the length, and EPC keeps only the first four; the last four,
                // 000E0A94, give the temperature and Result 0.
                Tag_Model tag = Parse("000811223344000E0A94" + "3400" + "01", 0);
                Assert.Equal("11223344", tag.EPC);
                Assert.Equal(-37.51, tag.JoharTemp);
                Assert.Equal(0, tag.Result);

                // Changing the last byte to 95 gives Result 8, as does a 4-byte EPC with no
                // temperature bytes.
                Assert.Equal(8, Parse("000811223344000E0A95" + "3400" + "01", 0).Result);
                Assert.Equal(8, Parse("000411223344" + "3400" + "01", 0).Result);
            }
            finally
            {
                RFIDReader.IsJoharTemp = false;
            }
        }

        [Fact]
        public void Tag6B_ReadsTidAndUserData()
        {
            // A 6B record has no length prefix: the 8-byte TID comes first, then antenna 01, the
            // RSSI field 0140 and user data 030002ABCD.
            Tag_Model tag = Parse("E007000012345678" + "01" + "0140" + "030002ABCD", 1);

            Assert.Equal("6B", tag.TagType);
            Assert.Equal("E007000012345678", tag.TID);
            Assert.Equal(1, tag.ANT_NUM);
            Assert.Equal(0x40, tag.RSSI);
            Assert.Equal("ABCD", tag.UserData);
            // The second TID byte, 07, is the ISO/IEC 7816-6 manufacturer code of Texas
            // Instruments.
            Assert.Equal("Texas Instruments", tag.ChipType);
        }

        [Fact]
        public void TagGB_ReadsItsOwnFieldNumbers()
        {
            Tag_Model tag = Parse("0002ABCD" + "3000" + "03" + "0140" + "030004E2806894" + "0940" + "0AB5", 2);

            Assert.Equal("GB", tag.TagType);
            Assert.Equal("ABCD", tag.EPC);
            Assert.Equal("3000", tag.PC);
            Assert.Equal(3, tag.ANT_NUM);
            Assert.Equal("E2806894", tag.TID);
            Assert.Equal(3, tag.Phase);
            // In 0AB5, B5 is -75 read as a signed byte.
            Assert.Equal(-75, tag.RSSI_dB);
            Assert.Equal("NXP", tag.ChipType);
        }

        [Fact]
        public void TagISO14443A_ReadsSerialLengthAtqAndSak()
        {
            // 000A is the serial length 10, shown as decimal text in Length; 0344 is the ATQ and
            // 22 the SAK.
            Tag_Model tag = Parse("000A" + "04112233445566778899" + "0344" + "22", 3);

            Assert.Equal("ISO14443A(Mifare)", tag.TagType);
            Assert.Equal("04112233445566778899", tag.EPC);
            Assert.Equal(tag.EPC, tag.TID);
            Assert.Equal("10", tag.Length);
            Assert.Equal("0344|Mifare3 DESFire", tag.ATQ);
            Assert.Equal("22|Mifare3 DESFire", tag.SAK);
        }

        [Fact]
        public void TagISO15693_ReadsSerialAndMaker()
        {
            Tag_Model tag = Parse("0008" + "E004010012345678", 4);

            Assert.Equal("ISO15693", tag.TagType);
            Assert.Equal("E004010012345678", tag.TID);
            Assert.Equal(tag.TID, tag.EPC);
            // The second byte, 04, is NXP's ISO/IEC 7816-6 manufacturer code.
            Assert.Equal("NXP", tag.ChipType);
        }
    }
}
