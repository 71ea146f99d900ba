/*
 * Holds an LED on/off state and how long the LED stays lit. The default constructor starts from
 * off and zero through clear.
 */
namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// 设备的LED点亮设置
    /// </summary>
    public class ReaderLED
    {
        public ReaderLED()
        {
            this.clear();
        }

        /// <summary>
        /// There is no range check on ledTime, so any int, including zero or a negative value, is
        /// stored as given.
        /// </summary>
        public ReaderLED(bool ledState, int ledTime)
        {
            this.LEDState = ledState;
            this.LEDTime = ledTime;
        }

        public void clear()
        {
            this.LEDState = false;
            this.LEDTime = 0;
        }

        private bool _LEDState;

        /// <summary>
        /// 设备LED状态 true:开启,false:关闭
        /// </summary>
        public bool LEDState
        {
            get { return _LEDState; }
            set { _LEDState = value; }
        }

        private int _LEDTime;

        /// <summary>
        /// 设备LED灯点亮的时间
        /// </summary>
        public int LEDTime
        {
            get { return _LEDTime; }
            set { _LEDTime = value; }
        }
    }
}
