/*
 * Holds a memory-bank read request: the bank, the start position and the length to read. The
 * public constructor sets all three together, and the properties can change them afterwards.
 */
using RFIDReaderAPI.Models.TagModel;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReadExtendedArea
    {
        private Reader.ReadBank bank;
        private int readStart;
        private int readLen;

        /// <summary>
        /// The parameterless constructor is private, so outside code must supply bank, start and
        /// length together.
        /// </summary>
        private ReadExtendedArea() { }
        public ReadExtendedArea(Reader.ReadBank bank, int readStart, int readLen)
        {
            this.bank = bank;
            this.readStart = readStart;
            this.readLen = readLen;
        }

        public Reader.ReadBank Bank
        {
            get { return bank; }
            set { bank = value; }
        }

        public int ReadStart
        {
            get { return readStart; }
            set { readStart = value; }
        }

        public int ReadLen
        {
            get { return readLen; }
            set { readLen = value; }
        }
    }
}
