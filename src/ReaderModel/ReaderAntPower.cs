/*
 * Pairs a per-antenna power table with the raw power string it came from. The two-argument
 * constructor sets both, and clear sets both to null.
 */
using System;
using System.Collections.Generic;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReaderAntPower
    {
        public ReaderAntPower()
        {

        }

        /// <summary>
        /// Stores the dictionary reference as given, so later changes to the caller's dictionary
        /// show through DicPower.
        /// </summary>
        public ReaderAntPower(Dictionary<int, int> dicPower, String antPowers)
        {
            this.DicPower = dicPower;
            this.AntPowers = antPowers;
        }

        /// <summary>
        /// Both members become null, not empty, so code reading them after clear must handle null.
        /// </summary>
        public void clear()
        {
            this.DicPower = null;
            this.AntPowers = null;
        }

        /// <summary>
        /// 天线顺序对应的功率表,如果设置的天线个数小于全部天线的个数,还是会全部返回
        /// </summary>
        private Dictionary<int, int> dicPower;

        /// <summary>
        /// 天线顺序对应的功率表,如果设置的天线个数小于全部天线的个数,还是会全部返回
        /// </summary>
        public Dictionary<int, int> DicPower
        {
            get { return dicPower; }
            set { dicPower = value; }
        }

        /// <summary>
        /// 设备返回的天线功率原始字符串
        /// </summary>
        private String antPowers;

        /// <summary>
        /// 设备返回的天线功率原始字符串
        /// </summary>
        public String AntPowers
        {
            get { return antPowers; }
            set { antPowers = value; }
        }
    }
}
