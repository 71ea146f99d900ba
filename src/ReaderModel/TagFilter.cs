/*
 * Describes a tag filter by memory bank, start position, length and match data, plus a separate
 * UserStart value. The public constructor sets the first four, and UserStart starts at zero.
 */
using System;
using RFIDReaderAPI.Models.TagModel;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class TagFilter
    {
        /// <summary>
        /// Private, so a filter cannot be built without a bank, start, length and data.
        /// </summary>
        private TagFilter() { }
        public TagFilter(Reader.ReadBank bank, int tagStart, int tagLen, String data)
        {
            this.Bank = bank;
            this.TagStart = tagStart;
            this.TagLen = tagLen;
            this.Data = data;
        }
        /// <summary>
        /// This public field is also exposed through UserStart, so writing either one changes the
        /// same value.
        /// </summary>
        public int userStart;

        private Reader.ReadBank _Bank;

        public Reader.ReadBank Bank
        {
            get { return _Bank; }
            set { _Bank = value; }
        }
        private int tagStart;
        public int TagStart
        {
            get { return tagStart; }
            set { tagStart = value; }
        }
        private int tagLen;
        public int TagLen
        {
            get { return tagLen; }
            set { tagLen = value; }
        }
        private String data;
        public String Data
        {
            get { return data; }
            set { data = value; }
        }
        public int UserStart
        {
            get { return userStart; }
            set { userStart = value; }
        }
    }
}
