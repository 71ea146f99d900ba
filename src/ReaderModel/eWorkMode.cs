/*
 * Names two modes, Server and Client, valued 0 and 1 by declaration order.
 */
namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// 设备的工作模式
    /// </summary>
    public enum eWorkMode
    {
        Server,
        Client
    }
}
