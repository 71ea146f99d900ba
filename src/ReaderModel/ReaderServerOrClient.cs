/*
 * Holds the reader's work mode together with the peer's IP and port, both kept as text. clear
 * resets to Server mode with an empty IP and port.
 */
using System;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReaderServerOrClient
    {
        /// <summary>
        /// This constructor does not call clear, so Ip and Port start null and WorkMode starts at
        /// the eWorkMode value numbered zero.
        /// </summary>
        public ReaderServerOrClient()
        {
        }

        public ReaderServerOrClient(eWorkMode workMode, String ip, String port)
        {
            this.WorkMode = workMode;
            this.Ip = ip;
            this.Port = port;
        }

        public void clear()
        {
            this.WorkMode = eWorkMode.Server;
            this.Ip = "";
            this.Port = "";
        }

        private eWorkMode workMode;

        /// <summary>
        /// 设备的当前工作模式
        /// </summary>
        public eWorkMode WorkMode
        {
            get { return workMode; }
            set { workMode = value; }
        }

        private String ip;

        /// <summary>
        /// 如果设备的工作模式是客户端模式,该属性代表请求连接设备的服务器IP
        /// <para>如果设备的工作模式是服务器模式,该属性代表与设备连接的客户端设备的IP</para>
        /// </summary>
        public String Ip
        {
            get { return ip; }
            set { ip = value; }
        }

        private String port;

        /// <summary>
        /// 如果设备的工作模式是客户端模式,该属性代表请求连接设备的服务器端口
        /// <para>如果设备的工作模式是服务器模式,该属性代表与设备连接的客户端设备的端口号</para>
        /// </summary>
        public String Port
        {
            get { return port; }
            set { port = value; }
        }
    }
}
