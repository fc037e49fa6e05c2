/*
 * Builds and sends the frame that gives an RCU host its registration code and secret. Send gets
 * the frame from CreateDeviceSecretPacket, which wraps the body from CreateDeviceSecretDataPacket
 * in a system header and a two-byte zero trailer, then passes it to the base class to send and
 * queue.
 */
using System.IO;
using Common;
using Domain;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    /// <summary>
    /// RCU 登记码密钥接收者实现
    /// </summary>
    public class DeviceSecretReceiver : GenericReceiverBase, IDeviceSecretReceiver
    {
        #region Implementation of IDeviceSecretReceiver
        /// <summary>
        /// 发送设备登记码及密钥
        /// </summary>
        /// <param name="host">目标主机</param>       
        public void Send(Host host)
        {
            var sendData = CreateDeviceSecretPacket(host);//数据包;
            SendAndPushCommandQueue(sendData, host.HostNumber, host.MAC);
        }
        #endregion


        #region private 方法

        /// <summary>
        /// 创建登记码密钥数据包
        /// </summary>
        /// <param name="host">目标主机</param>
        /// <returns></returns>
        private byte[] CreateDeviceSecretPacket(Host host)
        {
            // FrameLength is set on the header before it is serialized, because the header bytes
            // are produced only once.
            SystemHeader systemHeader = CreateSystemHeader();
            byte[] data = CreateDeviceSecretDataPacket(host);
            int headerLength = Common.StructConverter.SizeOf(systemHeader);//包头长度
            // Example: a header of H bytes and a 20-byte body give a FrameLength of H + 22.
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
        /// 生成设备登记码数据包
        /// </summary>
        /// <param name="host">目标主机</param>  
        /// <returns></returns>
        private byte[] CreateDeviceSecretDataPacket(Host host)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    //当前固定TSW1
                    writer.Write(System.Text.Encoding.Default.GetBytes("TSW1"));
                    // host.DeviceName is read as a hex string, two characters per byte: "0A1B"
                    // becomes 0x0A, 0x1B. Integer division drops an odd trailing character, and a
                    // non-hex pair makes Convert.ToByte throw FormatException. The array is only
                    // used for its length.
                    var deviceNames = new byte[host.DeviceName.Length / 2];
                    for (int i = 0; i < deviceNames.Length; i++)
                    {
                        writer.Write(System.Convert.ToByte(host.DeviceName.Substring(i * 2, 2), 16));
                    }
                    // The secret follows the name bytes directly, with no length prefix or
                    // separator between the parts.
                    writer.Write(System.Text.Encoding.Default.GetBytes(host.DeviceSecret));

                    return ms.ToArray();
                }
            }
        } 
        #endregion

        public override CommandType CommandType
        {
            get { return CommandType.SetDeviceSecret; }
        }
    }
}
