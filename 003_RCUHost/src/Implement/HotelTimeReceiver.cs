/*
 * Sends a host its hotel's day start and end times. CreateDeviceDataPacket makes a two-byte
 * payload from the host's hotel. CreateDevicePacket places that payload between the system header
 * and two trailing zero bytes. Send passes the frame to SendAndPushCommandQueue, addressed by host
 * number and MAC.
 */
using Common;
using Dao;
using Domain;
using log4net;
using RCUHost.Protocols;
using RCUHost.TimingHelper;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace RCUHost.Implement
{
   public class HotelTimeReceiver: GenericReceiverBase,IHotelTimeReceiver
   {
	   public void Send(Host host)
	   {
		   var packet = CreateDevicePacket(host);

           SendAndPushCommandQueue(packet, host.HostNumber, host.MAC);
	   }

	   public override void Process(ReceiverContext context)
	   {
		   
	   }



	   private byte[] CreateDevicePacket(Host host)
	   {
		   var systemHeader = CreateSystemHeader();
		   var packet = CreateDeviceDataPacket(host);


		   // Header, plus the 2-byte payload, plus 2 trailing bytes, so FrameLength is the header
		   // size plus 4.
		   var totalSize = StructConverter.SizeOf(systemHeader) + packet.Length + 2 ;

		   systemHeader.FrameLength = (ushort)totalSize;

		   using (var memoryStream = new System.IO.MemoryStream(totalSize))
		   {
			   using (var writer = new System.IO.BinaryWriter(memoryStream))
			   {

				   writer.Write(StructConverter.StructToBytes(systemHeader));
				   writer.Write(packet);
				   writer.Write(new byte[2]);

				   return memoryStream.ToArray();

			   }

		   }

	   }



	   private byte[] CreateDeviceDataPacket(Host host)
	   {

		   using (var memoryStream = new System.IO.MemoryStream())
		   {
			   using (var writer = new System.IO.BinaryWriter(memoryStream))
			   {
				   // The start value is written first, then the end value, one byte each. In an
				   // unchecked context the cast keeps only the low eight bits. host.SysHotel must
				   // be set, or this line throws.
				   writer.Write((new byte[] { (byte)host.SysHotel.StartDayTime, (byte)host.SysHotel.EndDayTime }));

				   return memoryStream.ToArray();
			   }

		   }

	   }

	   


	   /// <summary>
	   /// 获取消息类型
	   /// </summary>
	   public override CommandType CommandType
	   {
		   get
		   {
			   return CommandType.HotelTime;
		   }
	   }
	   

   }
}
