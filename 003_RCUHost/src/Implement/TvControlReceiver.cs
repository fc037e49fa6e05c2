/*
 * Sends a TV key press to an RCU host. SendKey builds the frame with CreateDataPacket and passes
 * it to the base class to send and queue.
 */
using System.IO;
using Common;
using Domain;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    /// <summary>
    /// RCU Tv控制接收者实现
    /// </summary>
    public class TVControlReceiver : GenericReceiverBase, ITVControlReceiver
    {
        #region Implementation of ITVControlReceiver
        /// <summary>
        /// 发送Tv按键
        /// </summary>
        /// <param name="host">目标主机</param>
        /// <param name="key"></param>
        public void SendKey(Host host, TvKey key)
        {
            var sendData = CreateDataPacket(key);//数据包;
            SendAndPushCommandQueue(sendData, host.HostNumber, host.MAC);
        }
        #endregion


        #region private 方法

        /// <summary>
        /// 生成Tv控制数据包
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private byte[] CreateDataPacket(TvKey key)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The frame is reserved, then filled. The stream skips past the header, the body
                // is written, then the header is built from the body length and written at offset
                // 0.
                int headerLength = Common.StructConverter.SizeOf(typeof(SystemHeader));//包头长度
                ms.Seek(headerLength, SeekOrigin.Begin);//从头部开始
                // The body is the TVControl.Key sub-command byte followed by the key code as a
                // byte. With the trailer, that gives the header a data length of 4.
                ms.WriteByte((byte)TVControl.Key);
                ms.WriteByte((byte)key);//按键 
                ms.Write(new byte[2], 0, 2);//包尾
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
            get { return CommandType.TvControl; }
        }
    }
}
