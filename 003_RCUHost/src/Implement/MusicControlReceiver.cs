/*
 * Builds a music-control command for one host and passes it to the base class's send-and-queue
 * call, addressed by host number and MAC. The body is written first, after a gap the size of the
 * system header, so the header can be created with the known body length and then written into
 * that gap.
 */
using System.Linq;
using System.Net.Sockets;
using RCUHost.Protocols;
using Common;
using Domain;
using M2Mqtt;
using Dao;
using log4net;
using CommonEntity;
using M2Mqtt.Exceptions;
using M2Mqtt.Messages;
using System.IO;
using Newtonsoft.Json;

namespace RCUHost.Implement
{
    /// <summary>
    /// 音乐控制
    /// </summary>
    public class MusicControlReceiver : GenericReceiverBase, IMusicControlReceiver
    {
        public void SendKey(Domain.Host host, MusicKey key)
        {
            var data = CreateDataPacket(key);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        private byte[] CreateDataPacket(MusicKey key)
        {
            using (var ms = new MemoryStream())
            {
                int startIndex = StructConverter.SizeOf(typeof(SystemHeader));

                ms.Seek(startIndex, SeekOrigin.Begin);
                ms.WriteByte(0);
                ms.WriteByte((byte)key);
                ms.Write(new byte[2], 0, 2);

                // The length passed here is always 4: a zero byte, the key byte and two zero
                // bytes. Seeking past the end and writing fills the skipped header area with zeros
                // until it is overwritten below.
                var sysHeader = this.CreateSystemHeader((int)ms.Length - startIndex);
                var sysHeaderBytes = StructConverter.StructToBytes(sysHeader);

                ms.Seek(0, SeekOrigin.Begin);
                ms.Write(sysHeaderBytes, 0, sysHeaderBytes.Length);

                return ms.ToArray();
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.MusicControl; }
        }
    }
}
