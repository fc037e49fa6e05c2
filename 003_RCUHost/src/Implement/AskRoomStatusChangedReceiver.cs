/*
 * Builds room-status frames and sends them to one host through SendAndPushCommandQueue. Both
 * public senders build a frame from a system header and a one-field status packet. They then
 * overwrite bytes 9 and 10 with the caller's two frame-number bytes before sending. The "New" path
 * also places a PMS state byte just before the two trailing bytes. Each builder sets the header's
 * FrameLength before serializing the header, because the struct is copied into the buffer at that
 * point.
 */
using Common;
using Domain;
using RCUHost.Protocols;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RCUHost.Implement
{
    public class AskRoomStatusChangedReceiver : GenericReceiverBase, IAskRoomStatusChangedReceiver
    {
        public void SendRoomStatusSelf(string HostNumber, string Mac, RoomStatus status, byte[] FrameNo)
        {
            byte[] data = CreateRoomStatusChangedRequestPacket(status);

            // FrameNo must hold at least two bytes: element 0 goes to byte 9 and element 1 to byte
            // 10, replacing what CreateSystemHeader put there.
            data[9] = FrameNo[0];
            data[10] = FrameNo[1];

            SendAndPushCommandQueue(data, HostNumber,Mac);
        }

        /// <summary>
        /// 全新说明文档
        /// </summary>
        public void SendRoomStatusSelfNew(string HostNumber, string Mac, RoomStatus status, byte[] FrameNo, byte PMSState)
        {
            byte[] data = CreateRoomStatusChangedRequestPacketNew(status, PMSState);

            data[9] = FrameNo[0];
            data[10] = FrameNo[1];

            SendAndPushCommandQueue(data, HostNumber, Mac);
        }
        private void ProcessRoomStatus(Host host, RoomStatus roomStatus)
        {
        }

        public override CommandType CommandType
        {
            get { return CommandType.AskRoomStatus; }
        }

        private byte[] CreateRoomStatusChangedRequestPacket(RoomStatus status)
        {
            SystemHeader header = CreateSystemHeader();

            RoomStatusChangedPacket packet = CreateRoomStatusChangedPacket(status);

            int len = StructConverter.SizeOf(header) + StructConverter.SizeOf(packet);
            // Must be assigned before StructToBytes below, because the header struct is serialized
            // by value and a later change would not reach the buffer.
            header.FrameLength = (ushort)len;

            byte[] l_Buffer = new byte[len];

            byte[] temp1 = StructConverter.StructToBytes(header);
            Array.Copy(temp1, 0, l_Buffer, 0, temp1.Length);

            byte[] temp = StructConverter.StructToBytes(packet);
            Array.Copy(temp, 0, l_Buffer, temp1.Length, temp.Length);

            return l_Buffer;
        }

        /// <summary>
        /// 全新说明文档
        /// </summary>
        private byte[] CreateRoomStatusChangedRequestPacketNew(RoomStatus status,byte PMS_ChangeState)
        {
            SystemHeader header = CreateSystemHeader();

            RoomStatusChangedPacket packet = CreateRoomStatusChangedPacket(status);

            int len = StructConverter.SizeOf(header) + StructConverter.SizeOf(packet);
            // One more for the PMS state byte added below.
            header.FrameLength = (ushort)(len + 1);

            byte[] l_Buffer = new byte[len];

            byte[] temp1 = StructConverter.StructToBytes(header);
            Array.Copy(temp1, 0, l_Buffer, 0, temp1.Length);

            byte[] temp = StructConverter.StructToBytes(packet);
            Array.Copy(temp, 0, l_Buffer, temp1.Length, temp.Length);

            // Drops the last two bytes, appends the PMS byte and then adds two zero bytes back, so
            // the frame grows by one. For a 16-byte plain frame: 14 kept + 1 + 2 = 17, which
            // matches FrameLength len + 1.
            var dd = l_Buffer.Take(l_Buffer.Length - 2).ToList();
            dd.Add(PMS_ChangeState);          
            dd.AddRange(new byte[2]);
            byte[] NewByte = dd.ToArray();
            return NewByte;
        }

        private RoomStatusChangedPacket CreateRoomStatusChangedPacket(RoomStatus status)
        {
            // Only the low byte of status.ID is sent, so an ID of 257 goes out as 1.
            return new RoomStatusChangedPacket
            {
                Status = (byte)status.ID,
            };
        }
    }
}
