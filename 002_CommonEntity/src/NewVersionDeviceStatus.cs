/*
 * Snapshot of one device's state in a room, identified by hotel code, host number and room number,
 * plus the device address and type. It also holds brightness, an integer status, air-conditioning
 * data, an optional update time and an operation time.
 */
using System;

namespace CommonEntity
{
    public class NewVersionDeviceStatus
    {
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
        string roomnumber;
        public string RoomNumber
        {
            get { return roomnumber; }
            set { roomnumber = value; }

        }
        //设备地址
        string canaddress;
        /// <summary>
        /// DeviceAddress is backed by the field canaddress, so both names refer to the same value.
        /// </summary>
        public string DeviceAddress
        {
            get { return canaddress; }
            set { canaddress = value; }
        }
        //设备方式
        Domain.DeviceType modaltype;
        public Domain.DeviceType ModalType
        {
            get { return modaltype; }
            set { modaltype = value; }
        }
        //亮度
        int brightness;
        /// <summary>
        /// Brightness and Status are plain ints with no range check here; unset they read 0.
        /// </summary>
        public int Brightness
        {
            get { return brightness; }
            set { brightness = value; }
        }
        //状态
        int status;
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        //空调数据
        AirConditionData airconditiondata;
        /// <summary>
        /// AirConditionData is a reference that stays null unless set, so readers must check it
        /// before use.
        /// </summary>
        public AirConditionData AirConditionData
        {
            get { return airconditiondata; }
            set { airconditiondata = value; }
        }
        DateTime? updatetime;
        /// <summary>
        /// Nullable, so null means no update time was recorded, distinct from any real time.
        /// </summary>
        public DateTime? UpdateTime
        {
            get { return updatetime; }
            set { updatetime = value; }
        }
        int time;
        /// <summary>
        /// 设备操作时长，暂时就是纯地暖机的。
        /// </summary>
        public int Time
        {
            get { return time; }
            set { time = value; }
        }
    }
}
