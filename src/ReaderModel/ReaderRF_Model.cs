/*
 * Describes the reader's RF setup: hopping or custom mode, the chosen band, and a list of custom
 * frequencies as strings. The default constructor resets through clear to RfType false, the FCC
 * 902 to 928 MHz band and no frequency list.
 */
using System;
using System.Collections.Generic;

namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// 设备的RF_Model数据
    /// </summary>
    public class ReaderRF_Model
    {
        public ReaderRF_Model()
        {
            this.clear();
        }

        public ReaderRF_Model(bool rfType, eRF_Range readerRF, List<String> readerWorkFrequency)
        {
            this.RfType = rfType;
            this.ReaderRF = readerRF;
            // The list reference is kept as given, not copied, so later changes the caller makes
            // to the list appear here.
            this.ReaderWorkFrequency = readerWorkFrequency;
        }

        public void clear()
        {
            this.RfType = false;
            this.ReaderRF = eRF_Range.FCC_902_to_928MHz;
            // ReaderWorkFrequency becomes null rather than an empty list, so callers must check it
            // before iterating.
            this.ReaderWorkFrequency = null;
        }

        /// <summary>
        /// RF_Model(设备频段模式，true表示跳频；false表示自定义；)
        /// </summary>
        private bool rfType;

        /// <summary>
        /// RF_Model(设备频段模式，true表示跳频；false表示自定义；)
        /// </summary>
        public bool RfType
        {
            get { return rfType; }
            set { rfType = value; }
        }

        /// <summary>
        /// 设备工作频段
        /// </summary>
        private eRF_Range readerRF;

        /// <summary>
        /// 设备工作频段
        /// </summary>
        public eRF_Range ReaderRF
        {
            get { return readerRF; }
            set { readerRF = value; }
        }

        /// <summary>
        /// 用户自定义频段频率数组
        /// </summary>
        private List<String> readerWorkFrequency;

        /// <summary>
        /// 用户自定义频段频率数组
        /// </summary>
        public List<String> ReaderWorkFrequency
        {
            get { return readerWorkFrequency; }
            set { readerWorkFrequency = value; }
        }
    }
}
