/*
 * Carries the device's data output settings as seven strings: switch, output format, data type,
 * start and end markers, and a start byte and length for the data. The default constructor blanks
 * all seven to empty strings through clear. The five-argument constructor leaves DataStartByte and
 * DataLen null, while the seven-argument one sets every field.
 */
using System;

namespace RFIDReaderAPI.Models.ReaderModel
{
    /// <summary>
    /// 设备的数据输出格式设置
    /// </summary>
    public class ReaderDataOutPut
    {
        public ReaderDataOutPut()
        {
            this.clear();
        }

        /// <summary>
        /// DataStartByte and DataLen are not assigned here, so they stay null, unlike after the
        /// default constructor, which leaves them as empty strings.
        /// </summary>
        public ReaderDataOutPut(String swith, String outPutFormat, String outDataType, String startData, String endData)
        {
            this.Swith = swith;
            this.OutPutFormat = outPutFormat;
            this.OutDataType = outDataType;
            this.StartData = startData;
            this.EndData = endData;
        }

        /// <summary>
        /// Sets all seven fields, matching the set of members that clear resets.
        /// </summary>
        public ReaderDataOutPut(String swith, String outPutFormat, String outDataType, String startData, String endData, String dataStartByte, String dataLen)
        {
            this.Swith = swith;
            this.OutPutFormat = outPutFormat;
            this.OutDataType = outDataType;
            this.StartData = startData;
            this.EndData = endData;
            this.DataStartByte = dataStartByte;
            this.DataLen = dataLen;
        }

        /// <summary>
        /// Resets every member to an empty string rather than null, so string methods can be called
        /// on each one after clear without a null check.
        /// </summary>
        public void clear()
        {
            this.Swith = "";
            this.OutPutFormat = "";
            this.OutDataType = "";
            this.StartData = "";
            this.EndData = "";
            this.DataStartByte = "";
            this.DataLen = "";
        }

        private String swith;

        public String Swith
        {
            get { return swith; }
            set { swith = value; }
        }

        private String outPutFormat;
        public String OutPutFormat
        {
            get { return outPutFormat; }
            set { outPutFormat = value; }
        }
        private String outDataType;

        public String OutDataType
        {
            get { return outDataType; }
            set { outDataType = value; }
        }
        private String startData;

        public String StartData
        {
            get { return startData; }
            set { startData = value; }
        }
        private String endData;

        public String EndData
        {
            get { return endData; }
            set { endData = value; }
        }
        private String dataStartByte;

        public String DataStartByte
        {
            get { return dataStartByte; }
            set { dataStartByte = value; }
        }
        private String dataLen;

        public String DataLen
        {
            get { return dataLen; }
            set { dataLen = value; }
        }
    }
}
