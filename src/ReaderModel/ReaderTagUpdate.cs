/*
 * Holds the repeat-read time filter and the RSSI filter threshold as plain integers. Both are zero
 * after the default constructor and return to zero with clear.
 */
namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReaderTagUpdate
    {
        public ReaderTagUpdate()
        {

        }

        /// <summary>
        /// 设置设备的标签刷新率
        /// </summary>
        /// <param name="repeatTimeFilter"></param>
        /// <param name="rssiFilter"></param>
        public ReaderTagUpdate(int repeatTimeFilter, int rssiFilter)
        {
            this.RepeatTimeFilter = repeatTimeFilter;
            this.RssiFilter = rssiFilter;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void clear()
        {
            this.RepeatTimeFilter = 0;
            this.RssiFilter = 0;
        }


        //Fail:01 再次重刷读取时间，单位为 100 毫秒 00 
        private int repeatTimeFilter;
        /// <summary>
        /// Per the note above, the value counts 100-millisecond units, so 5 means 500 ms. No range
        /// check is made.
        /// </summary>
        public int RepeatTimeFilter
        {
            get { return repeatTimeFilter; }
            set { repeatTimeFilter = value; }
        }


        //Fail:02 标签过滤的阈值
        private int rssiFilter;
        public int RssiFilter
        {
            get { return rssiFilter; }
            set { rssiFilter = value; }
        }
    }
}
