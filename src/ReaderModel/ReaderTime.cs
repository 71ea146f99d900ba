/*
 * Holds the device's UTC time text and its NTP settings, a switch and a server IP. The default
 * constructor blanks them through clear.
 */
using System;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReaderTime
    {
        public ReaderTime()
        {
            this.clear();
        }

        /// <summary>
        /// The UTC text is stored as given with no format check.
        /// </summary>
        public ReaderTime(String utc, bool ntp_Switch, String ip)
        {
            this.UTC = utc;
            this.NTP_Switch = ntp_Switch;
            this.IP = ip;
        }

        public void clear()
        {
            // Strings are reset to empty rather than null, so string methods work on them right
            // after clear.
            this.UTC = "";
            this.NTP_Switch = false;
            this.IP = "";
        }


        private String _UTC;

        /// <summary>
        /// 设备UTC时间
        /// </summary>
        public String UTC
        {
            get { return _UTC; }
            set { _UTC = value; }
        }

        private bool _NTP_Switch;

        /// <summary>
        /// NTP开关
        /// </summary>
        public bool NTP_Switch
        {
            get { return _NTP_Switch; }
            set { _NTP_Switch = value; }
        }

        private String _IP;

        /// <summary>
        /// NTP服务器IP地址
        /// </summary>
        public String IP
        {
            get { return _IP; }
            set { _IP = value; }
        }
    }
}
