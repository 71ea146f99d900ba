/*
 * Checks shared Base_Option helpers. ChangeLanguage swaps the static texts between Chinese (0) and
 * English (1), CheckSlaveAddress reads the number before the colon, and writeLog appends to
 * ErrLog/ErrLog.txt under the working directory.
 */
using System;
using System.IO;
using Xunit;

namespace RFIDReaderAPI.Tests
{
    public class BaseOptionTests
    {
        [Fact]
        public void ChangeLanguage_SwapsTheSharedTexts()
        {
            try
            {
                Base_Option.ChangeLanguage(0);
                Assert.Equal("-2|通信超时！", Base_Option.S_TIMEOUT);
                Assert.Equal("2|非法数据地址", Base_Option.DIC_RESPONSE_CODE["2"]);
            }
            finally
            {
                // English goes back in finally, because the texts are static and other tests
                // compare against the English ones.
                Base_Option.ChangeLanguage(1);
            }
            Assert.Equal("-3|Parameters error!", Base_Option.S_EXCPTION);
            Assert.Equal("2|Illegal data address", Base_Option.DIC_RESPONSE_CODE["2"]);
        }

        [Fact]
        public void CheckSlaveAddress_ReadsTheAddressBeforeTheColon()
        {
            Base_Option option = new Base_Option();

            Assert.Equal(3, option.CheckSlaveAddress("3:/dev/ttyUSB0"));
            Assert.Throws<FormatException>(() => option.CheckSlaveAddress("x:/dev/ttyUSB0"));
            // A number too large for the address gives OverflowException, distinct from the
            // FormatException that a non-number gives.
            Assert.Throws<OverflowException>(() => option.CheckSlaveAddress("300:/dev/ttyUSB0"));
        }

        [Fact]
        public void WriteLog_AppendsAnEntryToErrLog()
        {
            // The Guid makes the entry unique, so the file's end proves this call appended it.
            string entry = "entry " + Guid.NewGuid();

            Base_Option.writeLog(entry);

            Assert.EndsWith(entry + Environment.NewLine + "---------------------------------------------------------" + Environment.NewLine,
                File.ReadAllText(Path.Combine("ErrLog", "ErrLog.txt")));
        }
    }
}
