/*
 * Builds device-control frames for an RCU host and hands them to the base class to send and queue.
 * Each Send overload turns its input into a device list. CreateDeviceControlPacket then joins a
 * system header, the per-device body from CreateDeviceControlDataPacket and a two-byte zero
 * trailer. Send_Repeat shares a memory cache keyed by a caller prefix, so every send under one
 * prefix carries the same two header bytes at offsets 9 and 10 as the first one. Process is empty,
 * so this receiver handles no incoming replies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using CommonEntity;
using Domain;
using log4net;
using RCUHost.Protocols;
using Device = RCUHost.Protocols.Device;

namespace RCUHost.Implement
{
    /// <summary> 
    /// RCU 设备控制接收者实现
    /// </summary>
    public class DeviceControlReceiver : GenericReceiverBase, IDeviceControlReceiver
    {
        /// <summary>
        /// Used only by Send_Repeat, to record failures.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(DeviceControlReceiver));

        #region Implementation of IDeviceControlReceiver

        /// <summary>
        /// 发送设备控制命令
        /// </summary>
        /// <param name="host">目标主机</param>
        /// <param name="device">设备信息及控制信息</param>
        public void Send(Host host, Device device)
        {
            // A single device goes through the batch path as a one-item list, so its frame carries
            // a device count of 1.
            Send(host, new List<Device>() { device });
        }

        /// <summary>
        /// 发送批量设备控制命令
        /// </summary>
        /// <param name="host">目标主机</param>
        /// <param name="devices">设备信息及控制信息</param>
        public void Send(Host host, IList<Device> devices)
        {
            var sendData = CreateDeviceControlPacket(devices);//数据包;
            SendAndPushCommandQueue(sendData, host.HostNumber, host.MAC);
        }


        public void Send_Repeat(string Key, Host host, Device device)
        {
            // Same one-item wrapping as Send, here into the repeat path.
            Send_Repeat(Key, host, new List<Device>() { device });
        }
          
        /// <summary>
        /// Sends a control frame whose header bytes 9 and 10 stay the same across calls that share
        /// PrefixKey. Example: the first call with prefix "A" finds nothing under the repeat key
        /// plus "_A", so it stores the new frame's bytes 9–10 and sends. A later call with "A"
        /// builds a fresh frame, copies the stored pair over its bytes 9–10 and sends that.
        /// </summary>
        public void Send_Repeat(string PrefixKey, Host host, IList<Device> devices)
        {
            // Any exception from building, caching or sending is logged, and the caller gets no
            // sign of failure.
            try
            {
                StringBuilder stringBuilder= new StringBuilder();
                stringBuilder.Append(CacheKey.SendDataRepeatKey);
                stringBuilder.Append("_");
                stringBuilder.Append(PrefixKey);
                var key= stringBuilder.ToString();
                var sendData = CreateDeviceControlPacket(devices);//数据包;
                byte[] olduuid = null;
                // The entry lives as long as MemoryCacheHelper keeps it. While it exists, every
                // call with this key reuses the first pair.
                var ccc = MemoryCacheHelper.Get(key);
                if (ccc != null)
                {
                    olduuid = (byte[])ccc;
                    // Only these two bytes are replaced; all other bytes come from the frame just
                    // built for the current devices.
                    sendData[9] = olduuid[0];
                    sendData[10] = olduuid[1];
                }
                else
                {
                    // ToArray copies the two bytes into a new array, so the cached pair does not
                    // change if sendData changes later.
                    var dddBytes = sendData.Skip(9).Take(2);
                    MemoryCacheHelper.Set(key, dddBytes.ToArray());
                }
                SendAndPushCommandQueue(sendData, host.HostNumber, host.MAC);
            }
            catch (Exception ex)
            {
                logger.Error("重复发送设备控制命令失败：" + ex.ToString());
            }
        }

        /// <summary>
        /// Left empty; no reply handling is done here.
        /// </summary>
        public override void Process(ReceiverContext context)
        {
        }

        #endregion


        #region private 方法

        /// <summary>
        /// 创建设备控制数据包
        /// </summary>
        /// <param name="devices">设备列表</param>
        /// <returns></returns>
        public byte[] CreateDeviceControlPacket(IList<Device> devices)
        {
            // The header is built first so that its serialized size can be measured. FrameLength
            // must be set before StructToBytes runs, because the header is serialized only once.
            SystemHeader systemHeader = CreateSystemHeader();
            byte[] data = CreateDeviceControlDataPacket(devices);
            int headerLength = Common.StructConverter.SizeOf(systemHeader);//包头长度
            // Example: a header of H bytes and a 6-byte body give H + 8, where 2 is the zero
            // trailer written below. The ushort cast keeps only the low 16 bits.
            var frameLength = headerLength + data.Length + 2;//数据流长度
            systemHeader.FrameLength = (ushort)frameLength;
            using (MemoryStream ms = new MemoryStream(frameLength))
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    writer.Write(Common.StructConverter.StructToBytes(systemHeader));//头
                    writer.Write(data);//数据
                    writer.Write(new byte[2]);//包尾
                    return ms.ToArray();

                }

            }
        }

        /// <summary>
        /// 生成设备控制数据包
        /// </summary>
        /// <param name="devices">设备列表</param>
        /// <returns></returns>
        public byte[] CreateDeviceControlDataPacket(IList<Device> devices)
        {
            // Writes a device count, then one record per device in list order. The shape of each
            // record depends on the address type and, for device addresses, on the device type.
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    //设备数目
                    writer.Write((byte)devices.Count);
                    // The count is written as one byte, so it covers 0–255 devices. A device whose
                    // address type matches neither case below still counts but adds no bytes.
                    foreach (var device in devices)
                    {
                        //设备地址类型
                        switch (device.AddressType)
                        {
                            case AddressType.DeviceAddress:
                                //写入设备协议地址
                                var deviceAddress = DeviceAddress.Parse(device.Address);
                                // A device-address record starts with the bytes from
                                // DeviceAddress.Parse. The inner switch decides which value bytes
                                // follow.
                                writer.Write(deviceAddress.GetBytes());
                                switch ((DeviceType)device.Type)
                                {
                                    // Switch-like devices: status followed by a zero byte.
                                    case DeviceType.Ap:
                                    case DeviceType.Heating:
                                    case DeviceType.Curtain:
                                    case DeviceType.Pad:
                                    case DeviceType.CenteralAir:
                                    case DeviceType.Window:
                                    case DeviceType.FloorHeating:
                                    case DeviceType.Humidifier:
                                    case DeviceType.CurtainPower:
                                    case DeviceType.LED:
                                        writer.Write(device.Status);
                                        writer.Write((byte)0);//预留字节
                                        break;
                                    // Lighting devices: status followed by brightness.
                                    case DeviceType.Light:
                                    case DeviceType.Dimmer:
                                    case DeviceType.ColorTemperatureLight:
                                    case DeviceType.RGBLight:
                                    case DeviceType.LightStrip:
                                    case DeviceType.PWMDimmer:
                                    case DeviceType.ThyristorDimmer:
                                    case DeviceType.DaliLight:
                                    case DeviceType.RGBWLight:
                                    case DeviceType.ColorTemperatureStrip:
                                        writer.Write(device.Status);
                                        writer.Write(device.Brightness);
                                        break;
                                    // Air conditioners, FloorHot and Music carry no separate
                                    // status. They send their execution mode as the bytes from
                                    // Tools.Int32ToByte2, written one at a time.
                                    case DeviceType.AirCondition:
                                        byte[] buffer2 = Common.Tools.Int32ToByte2(device.AirExecMode);
                                        foreach (var item in buffer2)
                                        {
                                            writer.Write(item);
                                        }
                                        break;
                                    case DeviceType.FloorHot:
                                        byte[] buffer3 = Common.Tools.Int32ToByte2(device.FloorHotExecMode);
                                        foreach (var item in buffer3)
                                        {
                                            writer.Write(item);
                                        }
                                        break;
                                    case DeviceType.Music:
                                        byte[] buffer4 = Common.Tools.Int32ToByte2(device.MusicExecMode);
                                        foreach (var item in buffer4)
                                        {
                                            writer.Write(item);
                                        }
                                        break;
                                    // OpenRoom: the status comes first. Status 3 adds nothing
                                    // more, status 4 adds the valve value, and any other status
                                    // adds the mode.
                                    case DeviceType.OpenRoom:
                                        writer.Write(device.Status);
                                        switch (device.Status)
                                        {
                                            case 3:
                                                break;
                                            case 4:
                                                writer.Write(device.Valve);
                                                break;
                                            default:
                                                writer.Write(device.Mode);
                                                break;
                                        }
                                        break;
                                    // YR: status, then temperature when the status is 3 and
                                    // brightness otherwise.
                                    case DeviceType.YR:
                                        writer.Write(device.Status);
                                        switch (device.Status)
                                        {
                                            case 3:
                                                writer.Write(device.Temperature);
                                                break;
                                            default:
                                                writer.Write(device.Brightness);
                                                break;
                                        }
                                        break;
                                    // Any other device type writes the address-type value as a
                                    // byte in front of the status, with nothing after it.
                                    default:
                                        writer.Write((byte)device.AddressType);
                                        writer.Write(device.Status);
                                        break;
                                }
                                break;
                            // Group record: a zero byte, the group bytes from GroupAddress.Parse,
                            // the status, then another zero byte.
                            case AddressType.GroupAddress:
                                //预留字节
                                writer.Write((byte)0);
                                //设备组号
                                var groupAddress = GroupAddress.Parse(device.Address);
                                writer.Write(groupAddress.GetBytes());
                                //写入状态
                                writer.Write(device.Status);
                                writer.Write((byte)0);  //预留字段
                                break;
                            default:
                                break;
                        }
                    }
                    return ms.ToArray();
                }
            }
        }


        #endregion

        /// <summary>
        /// Reports DeviceControl as this receiver's command type.
        /// </summary>
        public override CommandType CommandType
        {
            get { return CommandType.DeviceControl; }
        }
    }
}
