/*
 * Checks that ReaderNetWork parses the reader's network string and builds the same string again.
 * The string holds IPv4 address, mask and gateway split by |, then number,value pairs joined by &.
 * Empty or short strings are refused.
 */
using RFIDReaderAPI.Models.ReaderModel;
using RFIDReaderAPI.Models.TagModel;
using Xunit;

namespace RFIDReaderAPI.Tests
{
    public class ReaderNetWorkTests
    {
        [Fact]
        public void ParameterString_IsParsedAndBuiltAgain()
        {
            string param = "192.168.1.100|255.255.255.0|192.168.1.1|1,8.8.8.8&96,1&97,fe80::10&98,64&99,fe80::1&100,fe80::53";
            ReaderNetWork network = new ReaderNetWork();

            Assert.Equal(Reader.ReaderResult.RT_OK, network.getReaderNetWork(param));
            Assert.Equal("192.168.1.100", network.Ipv4Address);
            Assert.Equal("8.8.8.8", network.Ipv4Dns);
            Assert.True(network.Ipv6Switch);
            Assert.Equal("fe80::10", network.Ipv6Address);
            Assert.Equal("fe80::53", network.Ipv6Dns);
            Assert.Equal(param, network.getReaderNetWorkParam());
        }

        [Fact]
        public void ParameterString_EmptyOrWithoutFourPartsIsRefused()
        {
            ReaderNetWork network = new ReaderNetWork();

            Assert.Equal(Reader.ReaderResult.RT_FAILED_ERR, network.getReaderNetWork(""));
            Assert.Equal(Reader.ReaderResult.RT_INVALID_PARA_ERR, network.getReaderNetWork("192.168.1.100|255.255.255.0|192.168.1.1"));
            // A refused string leaves the fields as they were, so Ipv4Address stays empty.
            Assert.Equal("", network.Ipv4Address);
        }
    }
}
