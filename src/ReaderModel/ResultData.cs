/*
 * Holds the data part of a reader reply, initialised to an empty string.
 */
using System;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ResultData
    {
        //运行返回的字符串约定格式,去除结果码和结果对应的数据
        public String Data = "";
    }
}
