/*
 * Answers an RCU's log-server request by sending back a frame that carries a log server address.
 * Process builds that frame with CreateDataPacket and sends it to the endpoint the request came
 * from. The address is a fixed one for a single hotel code; for any other code it comes from
 * resolving a host name.
 */
using System.Linq;
using System.Net;
using RCUHost.Protocols;
using RCUHost.TimingHelper;
using System.IO;

namespace RCUHost.Implement
{
    /// <summary>
    /// 设置RCULog服务器地址端口
    /// Rcu日志数据包处理
    /// </summary>
	public class RCULogReceiver : GenericReceiverBase, IRCULogReceiver
    {
        public override void Process(ReceiverContext context)
        {
            byte[] data = CreateDataPacket(context);
            Send(data, context.RemoteEndPoint);
        }

        private byte[] CreateDataPacket(ReceiverContext context)
        {
            SystemHeader systemHeader = CreateSystemHeader();

            HostNumber hostNumber = context.SystemHeader.Value.HostNumber;
            IPAddress ip_address = IPAddress.Parse("203.0.113.26");
            long hotelcode = hostNumber.ToHotelCode();
            // Only hotel code 1564 keeps the fixed address. Every other code resolves the name
            // again on each request.
            if (hotelcode != 1564)
            {
                ip_address = Common.Tools.GetIPByDomain("log-nas.example");
            }
            // GetAddressBytes gives 4 bytes for IPv4 or 16 for IPv6, in network order. The frame
            // length below follows whichever is returned.
            byte[] dataLength = ip_address.GetAddressBytes();
            // The frame is the header, then the address, then two trailing zero bytes, so an IPv4
            // address gives header size + 6. This replaces the zero-payload length set by
            // CreateSystemHeader.
            int sizeCount = Common.StructConverter.SizeOf(systemHeader) + dataLength.Length+2;
            systemHeader.FrameLength = (ushort)sizeCount;

            using (MemoryStream stream = new MemoryStream(sizeCount))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(Common.StructConverter.StructToBytes(systemHeader));
                    writer.Write(dataLength);
                    byte[] bytetowrite = new byte[] {0x00,0x00 };
                    writer.Write(bytetowrite);
                    return stream.ToArray();
                }
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.SetRCULog; }
        }
    }
}
