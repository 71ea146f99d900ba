/*
 * Holds an auto-sleep on/off switch and a sleep time. The default constructor resets both through
 * clear, and toString renders them as one line of text.
 */
using System;

namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// 设备的自动休眠设置
    /// </summary>
    public class ReaderAutoSleep
    {

        public ReaderAutoSleep()
        {
            this.clear();
        }

        /// <summary>
        /// 自动休眠设置
        /// </summary>
        /// <param name="autoSwitch"></param>
        /// <param name="time"></param>
        public ReaderAutoSleep(bool autoSwitch, int time)
        {
            this.AutoSwitch = autoSwitch;
            this.Time = time;
        }

        /// <summary>
        /// 清理数据
        /// </summary>
        public void clear()
        {
            this.AutoSwitch = false;
            // Writes the backing field directly, which has the same effect as going through Time
            // because that setter only assigns.
            this.time = 0;
        }

        /// <summary>
        /// For a switch set on with time 30 this yields ReaderAutoSleep{autoSwitch=True, time=30},
        /// since C# prints a bool as True or False.
        /// </summary>
        public String toString()
        {
            return "ReaderAutoSleep{" +
                    "autoSwitch=" + autoSwitch +
                    ", time=" + time +
                    '}';
        }



        private bool autoSwitch;

        /// <summary>
        /// 设备的自动休眠开关
        /// </summary>
        public bool AutoSwitch
        {
            get { return autoSwitch; }
            set { autoSwitch = value; }
        }

        private int time;
        /// <summary>
        /// 设备休眠时间
        /// </summary>
        public int Time
        {
            get { return time; }
            set { time = value; }
        }
    }
}
