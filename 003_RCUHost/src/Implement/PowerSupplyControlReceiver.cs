/*
 * Sends a power-supply control command to an RCU host. SendCtrl turns the PowerSupplyCtrl value
 * into a frame through CreateDataPacket and passes it to the base class to send and queue. Process
 * is empty, so no reply is handled here.
 */
using System.IO;
using Common;
using Domain;
using RCUHost.Protocols;
using Dao;

namespace RCUHost.Implement
{
    /// <summary>
    /// 控制电源
    /// </summary>
    public class PowerSupplyControlReceiver : GenericReceiverBase, IPowerSupplyControlReceiver
    {
        /// <summary>
        /// 主机仓储
        /// </summary>
        public IHostRepository HostRepository { get; set; }

        /// <summary>
        /// 发送电源控制命令
        /// </summary>
        /// <param name="host">目标主机</param>
        /// <param name="ctrl"></param>
        public void SendCtrl(Host host, PowerSupplyCtrl ctrl)
        {
            var sendData = CreateDataPacket(ctrl);//数据包;;
            SendAndPushCommandQueue(sendData, host.HostNumber, host.MAC);
        }

        #region private

        /// <summary>
        /// 解码电源控制应答
        /// </summary>
        /// <param name="data">数据包</param>
        /// <param name="startIndex"></param>
        private PowerSupplyPacketReply? DecodePowerSupplyPacketReply(byte[] data, int startIndex)
        {
            return Common.StructConverter.BytesToStruct(data, startIndex, typeof(PowerSupplyPacketReply)) as
                PowerSupplyPacketReply?;
        }
        public override void Process(ReceiverContext context)
        {
        }
        /// <summary>
        /// 生成数据包
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private byte[] CreateDataPacket(PowerSupplyCtrl key)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The header is written last. The stream skips ahead by the header size and the
                // body is written. The header is then built from the body length and written into
                // the zero-filled gap at the start.
                int headerLength = Common.StructConverter.SizeOf(typeof(SystemHeader));//包头长度
                ms.Seek(headerLength, SeekOrigin.Begin);//从头部开始

                // The control value is cast to a single byte.
                ms.WriteByte((byte)key);
                ms.Write(new byte[2], 0, 2);//包尾

                // Example: one control byte plus the two-byte trailer gives ms.Length =
                // headerLength + 3. The header is therefore created with a data length of 3,
                // trailer included.
                SystemHeader systemHeader = CreateSystemHeader((int)ms.Length - headerLength);
                byte[] bHeader = Common.StructConverter.StructToBytes(systemHeader);//头

                ms.Seek(0, SeekOrigin.Begin);
                ms.Write(bHeader, 0, bHeader.Length);

                return ms.ToArray();
            }
        }

        #endregion

        public override CommandType CommandType
        {
            get { return CommandType.PowerSupplyControl; }
        }
    }
}
