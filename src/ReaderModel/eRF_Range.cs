namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// 设备工作频段
    /// </summary>
    public enum eRF_Range
    {
        FCC_902_to_928MHz
    }
}
