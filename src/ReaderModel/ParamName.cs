namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// Type codes of the IPv6 items in the reader's network parameter string.
    /// </summary>
    public enum ParamName
    {
        IPV6_USE_ENABLE = 96,
        IPV6_ADDRESS = 97,
        IPV6_MASK = 98,
        IPV6_GATEWAY = 99,
        IPV6_DNS = 100
    }
}
