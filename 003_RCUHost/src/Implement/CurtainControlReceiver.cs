/*
 * Sends a curtain command to a host. The frame is a SystemHeader followed by the curtain ID byte,
 * the control code byte and two zero bytes, queued through SendAndPushCommandQueue.
 */
using System.IO;
using Domain;
using Common;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    /// <summary>
    /// 窗帘开关类
    /// </summary>
    public class CurtainControlReceiver : GenericReceiverBase, ICurtainControlReceiver
    {
        /// <summary>
        /// 发送自定义控制命令
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="CurtainId">目的窗帘ID</param>
        /// <param name="ctrl">窗帘控制命令</param>
        public void SendCtrl(Domain.Host host, int CurtainId, CurtainCtrl ctrl)
        {
            byte[] data = CreateDataPacket(CurtainId, ctrl);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        /// <summary>
        /// 创建窗帘控制数据包
        /// </summary>
        private byte[] CreateDataPacket(int CurtainId, CurtainCtrl key)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                int headerSize = StructConverter.SizeOf(typeof(SystemHeader));
                // Room for the header is reserved first, so the body length is known when the
                // header is built.
                ms.Seek(headerSize, SeekOrigin.Begin);
                // Both casts keep only the low 8 bits, so curtain IDs above 255 wrap.
                ms.WriteByte((byte)CurtainId);
                ms.WriteByte((byte)key);
                ms.Write(new byte[2], 0, 2);

                // The body is always 4 bytes, so this passes 4.
                SystemHeader systemHeader = CreateSystemHeader((int)ms.Length - headerSize);
                byte[] header = StructConverter.StructToBytes(systemHeader);
                ms.Seek(0, SeekOrigin.Begin);
                // This overwrites the zero gap at the start without extending the stream.
                ms.Write(header, 0, header.Length);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// 获取命令类型
        /// </summary>
        public override CommandType CommandType
        {
            get
            {
                return CommandType.CurtainControl;
            }
        }
    }
}
