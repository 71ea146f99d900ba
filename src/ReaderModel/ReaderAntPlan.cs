/*
 * Wraps the list of antenna numbers enabled in an antenna plan. Callers must pass the array to the
 * public constructor, and clear drops it by setting the list to null.
 */
namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReaderAntPlan
    {
        /// <summary>
        /// 天线使用方案类
        /// </summary>
        private ReaderAntPlan()
        {

        }

        /// <summary>
        /// After clear, AntennaList is null rather than an empty array, so code reading it must
        /// check for null.
        /// </summary>
        public void clear()
        {
            this.AntennaList = null;
        }

        /// <summary>
        /// 通过天线列表构造天线使用方案类
        /// </summary>
        /// <param name="antennas"></param>
        public ReaderAntPlan(int[] antennas)
        {
            this.AntennaList = antennas;
        }

        /// <summary>
        /// 当前方案开启的天线列表
        /// <para>0,1开始</para>
        /// </summary>
        private int[] antennaList;

        /// <summary>
        /// 获取或设置当前的天线使用方案
        /// </summary>
        public int[] AntennaList
        {
            get { return antennaList; }
            set { antennaList = value; }
        }
    }
}
