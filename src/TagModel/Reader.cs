namespace RFIDReaderAPI.Models.TagModel
{
    /// <summary>
    /// The reader's memory banks and the results of its settings calls.
    /// </summary>
    public class Reader
    {
        /// <summary>
        /// Gen2 memory banks, in bank-number order.
        /// </summary>
        public enum ReadBank
        {
            Reserved,
            EPC,
            TID,
            User
        }

        public enum ReaderResult
        {
            RT_OK,
            RT_FAILED_ERR,
            RT_INVALID_PARA_ERR
        }
    }
}
