namespace RFIDReaderAPI
{
    using RFIDReaderAPI.MyConnect;
    using System.Collections.Generic;

    public class RFIDReader
    {
        /// <summary>
        /// The open links, by the connection id each was opened with.
        /// </summary>
        public static Dictionary<string, BaseConnect> DIC_CONNECT = new Dictionary<string, BaseConnect>();

        /// <summary>
        /// Turns on the Johar temperature decoding of 6C tags.
        /// </summary>
        public static bool IsJoharTemp = false;
    }
}
