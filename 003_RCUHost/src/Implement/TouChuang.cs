/*
 * Passes caller-supplied bytes through to an RCU host, either unchanged or wrapped in a system
 * header that carries a caller-chosen command code. Send picks the path from isoriginal. On the
 * wrapping path, CreateSystemHeaderOverWrite builds the header, its frame length is set, and the
 * data and a two-byte zero trailer are appended. Both paths use the base class's Send, not
 * SendAndPushCommandQueue.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using log4net;
using CommandType = RCUHost.Protocols.CommandType;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    /// <summary>
    /// 主机透传实现
    /// </summary>
    public class TouChuang : GenericReceiverBase, IHostTouChuan
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(TouChuang));
        public void Send(string HostNumber, string MAC, byte[] sendData, byte SelfCommandType,bool isoriginal = false)
        {
            if (isoriginal)
            {
                Send(sendData, HostNumber, MAC);
                return;
            }
            // SelfCommandType is cast straight to CommandType, so any byte value becomes the
            // header's command code, whether or not it names a defined member.
            var cmdType = (CommandType)SelfCommandType;
            var sendData2 = CreateHostSecretPacket(sendData, cmdType);
            Send(sendData2, HostNumber, MAC);
        }

        /// <summary>
        /// 创建主机透传包
        /// </summary>
        /// <param name="data"></param>
        /// <param name="TTT"></param>
        /// <returns></returns>
        public byte[] CreateHostSecretPacket(byte[] data,CommandType TTT)
        {
            // The data length of 0 only gives a provisional FrameLength, which is replaced once
            // the data size is known. Example: a 10-byte data array gives header size + 12.
            SystemHeader systemHeader = CreateSystemHeaderOverWrite(TTT,0);
            int headerLength = Common.StructConverter.SizeOf(systemHeader);//包头长度
            var frameLength = headerLength + data.Length + 2;//数据流长度
            systemHeader.FrameLength = (UInt16)frameLength;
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

        protected SystemHeader CreateSystemHeaderOverWrite(CommandType commandType, int dataLength)
        {

            SystemHeader systemHeader = new SystemHeader();
            systemHeader.Signature = 0x55AA;                    //系统签名
            systemHeader.FrameLength = (UInt16)(StructConverter.SizeOf(systemHeader) + dataLength);    //数据流长度
            systemHeader.SystemID = "T3SA".ToCharArray();          //系统ID
            systemHeader.CmdType = (byte)commandType;                     //功能命令码
            systemHeader.FrameNo = (UInt16)GetNextFrameNo();                          //流水号
            // Every field of the header's host number is set to 255. The target host number and
            // MAC are passed to Send as separate arguments.
            systemHeader.HostNumber = new RCUHost.Protocols.HostNumber { NBuild = 255, NFloor = 255, NRoom = 255, NUnit = 255 };             //主机编号
            return systemHeader;
        }

        public override void Process(ReceiverContext context)
        {
        }
        /// <summary>
        /// The receiver reports RCUInfo as its own command type, whatever command code is placed in
        /// wrapped frames.
        /// </summary>
        public override CommandType CommandType
        {
            get { return CommandType.RCUInfo; }
        }
    }
}
