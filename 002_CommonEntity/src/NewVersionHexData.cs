/*
 * Record of one processed command message: its command type byte, the hotel code, host number and
 * room number it belongs to. It also keeps the sender's endpoint as text, the payload as a hex
 * string and the time it was handled.
 */
using System;

namespace CommonEntity
{
    public class NewVersionHexData
    {
        //指令类型
        byte cmdtype;
        public byte CmdType
        {
            get { return cmdtype; }
            set { cmdtype = value; }
        }
        //酒店编号
        string hotelcode;
        public string HotelCode
        {
            get { return hotelcode; }
            set { hotelcode = value; }
        }
        string hostnumber;
        public string HostNumber
        {
            get { return hostnumber; }
            set { hostnumber = value; }
        }
        //房间号
        string roomnumber;
        public string RoomNumber
        {
            get { return roomnumber; }
            set { roomnumber = value; }
        }

        string remoteendpoint;
        /// <summary>
        /// Stored as a string rather than an endpoint object, so it serializes directly and needs
        /// parsing to be used as an address.
        /// </summary>
        public string RemoteEndPoint
        {
            get { return remoteendpoint; }
            set { remoteendpoint = value; }
        }
        //16进制字符串数据
        string hexdata;
        public string HexData
        {
            get { return hexdata; }
            set { hexdata = value; }
        }
        //数据处理时间
        DateTime currenttime;
        /// <summary>
        /// Non-nullable, so an unset value reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CurrentTime
        {
            get { return currenttime; }
            set { currenttime = value; }
        }
    }
}
