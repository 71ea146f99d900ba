/*
 * Parses and builds the reader's network settings text. getReaderNetWork splits a reply of the
 * form address|mask|gateway|tail into the IPv4 fields, reads the IPv4 DNS mode from the tail, then
 * scans &-separated code,value items for IPv6 settings. getReaderNetWorkParam goes the other way:
 * it joins the IPv4 fields and a DNS item, and adds IPv6 items only when IPv6 is on and all four
 * IPv6 values are present. The default constructor empties every field through clear, while the
 * three-argument one leaves everything but the IPv4 address, mask and gateway null or false.
 */
using System;
using RFIDReaderAPI.Models.ReaderModel;
using RFIDReaderAPI.Models.TagModel;

namespace RFIDReaderAPI.Models.ReaderModel
{
    public class ReaderNetWork
    {
        public ReaderNetWork()
        {
            this.clear();
        }

        /// <summary>
        /// With the other fields left null or false, getReaderNetWorkParam emits 0, as the DNS item
        /// and no IPv6 part.
        /// </summary>
        public ReaderNetWork(String ip, String mask, String gateway)
        {
            this.Ipv4Address = ip;
            this.Ipv4Mask = mask;
            this.Ipv4GateWay = gateway;

        }

        public void clear()
        {
            this.Mac = "";
            this.Ipv4Address = "";
            this.Ipv4Mask = "";
            this.Ipv4GateWay = "";
            this.Ipv4Dns = "";
            this.DhcpSwitch = false;
            this.Ipv6Switch = false;
            this.Ipv6Address = "";
            this.Ipv6Mask = "";
            this.Ipv6GateWay = "";
            this.Ipv6Dns = "";
        }


        /// <summary>
        /// Returns RT_FAILED_ERR for null or empty input, RT_INVALID_PARA_ERR unless the text
        /// splits into exactly four |-separated parts, and otherwise RT_OK. Mac, DhcpSwitch and any
        /// setting not present in the reply keep their earlier values.
        /// </summary>
        public Reader.ReaderResult getReaderNetWork(String param)
        {
            if (String.IsNullOrEmpty(param))
            {
                return Reader.ReaderResult.RT_FAILED_ERR;
            }

            // Example: A|M|G|1,D&code,value splits into four parts, and the fourth carries the DNS
            // item first, then any further code,value items after each &.
            String[] netWorkParam = param.Split('|');

            if (netWorkParam.Length != 4)
            {
                return Reader.ReaderResult.RT_INVALID_PARA_ERR;
            }

            /*IPv4参数项解析*/
            this.Ipv4Address = netWorkParam[0];
            this.Ipv4Mask = netWorkParam[1];
            this.Ipv4GateWay = netWorkParam[2];

            // Item 0 of this split is the IPv4 DNS item, mode then address. For example, 1,D sets
            // Ipv4Dns to D, 0, clears it, and any other mode leaves it unchanged. A non-numeric
            // mode makes Convert.ToInt16 throw, and nothing in this method catches that exception.
            String[] ipv4_ipv6 = netWorkParam[3].Split('&');

            String[] ipv4Dns = ipv4_ipv6[0].Split(',');

            int ipv4_Mode = Convert.ToInt16(ipv4Dns[0]);
            switch (ipv4_Mode)
            {
                case 0:
                    {
                        this.Ipv4Dns = "";
                    }
                    break;
                case 1:
                    {
                        this.Ipv4Dns = ipv4Dns[1];
                    }
                    break;
            }


            /*IPv6参数项解析*/
            for (int i = 0; i < ipv4_ipv6.Length; i++)
            {
                // The loop starts at index 0, so the DNS item is also tested against the IPv6
                // codes, which matters only if its mode number equals one of them. Text before the
                // first comma selects the setting, and codes matching no case are ignored.
                String[] ipv6Param = ipv4_ipv6[i].Split(',');

                int type = Convert.ToInt16(ipv6Param[0]);
                switch (type)//IPv6数据类型
                {
                    case (int)ParamName.IPV6_USE_ENABLE:
                        {
                            String switchState = ipv6Param[1];
                            // Only the exact text 1 turns IPv6 on; any other value, including
                            // empty, turns it off.
                            if (switchState == "1")
                            {
                                this.Ipv6Switch = true;
                            }
                            else
                            {
                                this.Ipv6Switch = false;
                            }
                        }
                        break;
                    case (int)ParamName.IPV6_ADDRESS:
                        {
                            this.Ipv6Address = ipv6Param[1];
                        }
                        break;
                    case (int)ParamName.IPV6_MASK:
                        {
                            this.Ipv6Mask = ipv6Param[1];
                        }
                        break;
                    case (int)ParamName.IPV6_GATEWAY:
                        {
                            this.Ipv6GateWay = ipv6Param[1];
                        }
                        break;
                    case (int)ParamName.IPV6_DNS:
                        {
                            this.Ipv6Dns = ipv6Param[1];
                        }
                        break;
                }
            }

            return Reader.ReaderResult.RT_OK;
        }

        /// <summary>
        /// 根据设置的参数返回要配置给设备的网络的参数
        /// </summary>
        /// <returns></returns>
        public String getReaderNetWorkParam()
        {
            // Example: address A, mask M, gateway G, DNS D and IPv6 off give A|M|G|1,D, and with
            // no DNS they give A|M|G|0, . A null IPv4 field makes Trim throw, which ends in an
            // empty result.
            String result = "";
            try
            {
                //Fail:00|ipv4地址|掩码|网关地址|dns主机地址|dns备机地址&96,IPv6开关,&97,ipv6地址&98,ipv6掩码&99,IPv6网关&100,IPv6的dns地址

                result = result + this.Ipv4Address.Trim() + '|';
                result = result + this.Ipv4Mask.Trim() + '|';
                result = result + this.Ipv4GateWay.Trim() + '|';

                // Uses mode 1 with the trimmed address when a DNS is set and mode 0 otherwise, the
                // two modes that getReaderNetWork reads back.
                if (!String.IsNullOrEmpty(this.Ipv4Dns))
                {
                    result = result + "1," + this.Ipv4Dns.Trim() + '&';
                }
                else
                {
                    result += "0,&"; //获取不到IPV4dns使用默认值
                }

                // If any of the four IPv6 values is null or empty, no IPv6 item is sent at all,
                // not even the switch item. Unlike the IPv4 values, these are not trimmed.
                if (this.Ipv6Switch)
                {
                    String ipv6Param = null;
                    if (this.Ipv6Address != "" && this.Ipv6Mask != "" && this.Ipv6GateWay != "" && this.Ipv6Dns != ""
                        && this.Ipv6Address != null && this.Ipv6Mask != null && this.Ipv6GateWay != null && this.Ipv6Dns != null)
                    {
                        ipv6Param = "96,1&97," + this.Ipv6Address + "&98," + this.Ipv6Mask + "&99," + this.Ipv6GateWay + "&100," + this.Ipv6Dns;

                        result += ipv6Param;
                    }

                }

                // Drops the & left after the DNS item when no IPv6 part follows.
                result = result.TrimEnd('&');
                result = result.TrimEnd('|');
            }
            catch (Exception ex)
            {
                result = "";
                // On failure callers receive only an empty string; the exception details go to the
                // console.
                Console.WriteLine(ex.ToString());
            }
            return result;
        }


        private String _Mac;

        /// <summary>
        /// 设备的mac地址
        /// </summary>
        public String Mac
        {
            get { return _Mac; }
            set { _Mac = value; }
        }

        private String _Ipv4Address;

        /// <summary>
        /// ipv4地址
        /// </summary>
        public String Ipv4Address
        {
            get { return _Ipv4Address; }
            set { _Ipv4Address = value; }
        }
        private String _Ipv4Mask;

        /// <summary>
        /// ipv4掩码
        /// </summary>
        public String Ipv4Mask
        {
            get { return _Ipv4Mask; }
            set { _Ipv4Mask = value; }
        }

        private String _Ipv4GateWay;

        /// <summary>
        /// ipv4网关
        /// </summary>
        public String Ipv4GateWay
        {
            get { return _Ipv4GateWay; }
            set { _Ipv4GateWay = value; }
        }
        private String _Ipv4Dns;

        /// <summary>
        /// ipv4 dns,可同时适用于ipv6
        /// </summary>
        public String Ipv4Dns
        {
            get { return _Ipv4Dns; }
            set { _Ipv4Dns = value; }
        }


        private bool _DhcpSwitch;
        /// <summary>
        /// 是否是dhcp开关
        /// </summary>
        public bool DhcpSwitch
        {
            get { return _DhcpSwitch; }
            set { _DhcpSwitch = value; }
        }

        private bool _Ipv6Switch;

        /// <summary>
        /// IPv6开关
        /// </summary>
        public bool Ipv6Switch
        {
            get { return _Ipv6Switch; }
            set { _Ipv6Switch = value; }
        }
        private String _Ipv6Address;

        /// <summary>
        /// ipv6地址
        /// </summary>
        public String Ipv6Address
        {
            get { return _Ipv6Address; }
            set { _Ipv6Address = value; }
        }

        private String _Ipv6Mask;
        /// <summary>
        /// IPv6掩码
        /// </summary>
        public String Ipv6Mask
        {
            get { return _Ipv6Mask; }
            set { _Ipv6Mask = value; }
        }
        private String _Ipv6GateWay;
        /// <summary>
        /// ipv6网关
        /// </summary>
        public String Ipv6GateWay
        {
            get { return _Ipv6GateWay; }
            set { _Ipv6GateWay = value; }
        }
        private String _Ipv6Dns;
        /// <summary>
        /// IPv6的dns地址
        /// </summary>
        public String Ipv6Dns
        {
            get { return _Ipv6Dns; }
            set { _Ipv6Dns = value; }
        }

    }
}
