/*
 * Handles an RCU's report of its TFTP log settings and can also send a query frame to a host.
 * Process finds the host by its host number, parses the trigger flag, port, time and domain from
 * the frame body, and upserts one TFTP_Set row per hotel and host. It then posts the new values as
 * JSON to the configured report URL with a per-hotel topic and does not wait for the response.
 * Send_QueryData builds a fixed frame with a one-byte payload and sends it to the endpoint cached
 * for the given host number and MAC.
 */
using System;
using System.Linq;
using RCUHost.Protocols;
using System.IO;
using log4net;
using Domain;
using Dao;
using RestSharp;
using Newtonsoft.Json;
using RCUHost.TimingHelper;

namespace RCUHost.Implement
{
    public class TFTPReceiver : GenericReceiverBase, IT_FTPReceiver
    {
        private static ILog logger = LogManager.GetLogger(typeof(TFTPReceiver));

        private ITFTP_SetRepository _TFTPLogRepository;
        public ITFTP_SetRepository TFTPLogRepository
        {
            get { return _TFTPLogRepository; }
            set { _TFTPLogRepository = value; }
        }

        private IHostRepository _hostRepository;
        public IHostRepository HostRepository
        {
            get { return _hostRepository; }
            set { _hostRepository = value; }
        }

        public override CommandType CommandType
        {
            get { return CommandType.ReceiveRCULog; }
        }

        public override void Process(ReceiverContext context)
        {
            byte[] _data = context.Data;
            // Hex of the whole packet, prefixed with the sender's address and port, used only in
            // the log line below.
            string result = context.RemoteEndPoint.Address.ToString() + ":" + context.RemoteEndPoint.Port.ToString() + ":" + Common.Tools.ByteToString(context.Data);

            HostNumber hostnumber = context.SystemHeader.Value.HostNumber;
            string HostNumberStr = hostnumber.ToString();

            // Both lines are logged at Error level on every packet, whether or not the host is
            // found.
            logger.Error("收到主机信息数据：" + result);
            logger.Error("收到主机信息数据：" + HostNumberStr);
            Host host = HostRepository.GetByHostNumber(HostNumberStr, "");
            // Packets from host numbers with no Host record are ignored after the two log lines
            // above.
            if (host != null)
            {
                string receiveDataHex = Common.Tools.ByteToString(context.Data);
                int length = Common.StructConverter.SizeOf(context.SystemHeader);
                // The body runs from the end of the system header up to, but not including, the
                // last two bytes of the packet. A packet shorter than header + 2 makes this
                // negative, and the MemoryStream constructor throws.
                int _length = context.Data.Length - length - 2;
                using (MemoryStream stream = new MemoryStream(context.Data, length, _length))
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        byte TriggerTag = reader.ReadByte();
                        // BitConverter uses the machine's byte order, so on little-endian hardware
                        // the bytes 0x34 0x12 give 4660. LastTime is read the same way.
                        int TargetPort = BitConverter.ToUInt16(reader.ReadBytes(2), 0);
                        int LastTime = BitConverter.ToUInt16(reader.ReadBytes(2), 0);
                        // The length is a single byte, so the domain is at most 255 bytes. If
                        // fewer bytes remain, ReadBytes returns only those.
                        int Domainlength = reader.ReadByte();
                        byte[] Target_Domain = reader.ReadBytes(Domainlength);
                        string Target_Domainstr = System.Text.Encoding.UTF8.GetString(Target_Domain);
                        int HostID = host.ID;
                        int HotelID = host.SysHotel.ID;
                        bool IsTrigger = false;
                        // Only 0xFF counts as a trigger; any other tag byte leaves IsTrigger
                        // false.
                        if (TriggerTag == 0xFF)
                        {
                            IsTrigger = true;
                        }
                        string CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        TFTP_Set model = new TFTP_Set();
                        model.HotelCode = host.SysHotel.Code;
                        model.HotelID = host.SysHotel.ID;
                        model.HostID = HostID;
                        model.RoomNumber = host.RoomNumber;
                        model.IsTrigger = IsTrigger;
                        model.LastTime = LastTime;
                        model.TargetPort = TargetPort;
                        model.TargetDomain = Target_Domainstr;
                        model.CreateTime = CreateTime;
                        // At most one row is kept per hotel and host. An existing row gets the
                        // five reported fields updated in place; otherwise the newly built model
                        // is inserted.
                        TFTP_Set item = TFTPLogRepository.GetDataBy(HotelID, HostID);
                        if (item != null)
                        {
                            item.IsTrigger = IsTrigger;
                            item.LastTime = LastTime;
                            item.TargetPort = TargetPort;
                            item.TargetDomain = Target_Domainstr;
                            item.CreateTime = CreateTime;
                            TFTPLogRepository.Update(item);
                        }
                        else
                        {
                            TFTPLogRepository.Save(model);
                        }

                        //上报给前端
                        string debug_log_report_url = RCUHost.TimingHelper.Common.debug_log_report_url;
                        // Each hotel gets its own topic. HotelID 12 publishes to
                        // "dordarel/tftp/report/12".
                        string debug_log_report_mqtt_topic = "dordarel/tftp/report/" + HotelID;
                        // The report always serializes the new model rather than the stored row,
                        // so it carries exactly the values just received.
                        string item_json = JsonConvert.SerializeObject(model);
                        //使用 rest sharp 创建请求
                        RestClient client = new RestClient(debug_log_report_url);
                        RestRequest request = new RestRequest("/", Method.POST);
                        request.AddParameter("topic", debug_log_report_mqtt_topic);
                        request.AddParameter("payload", item_json);
                        // Fire-and-forget: the callback ignores the response, so a failed post
                        // goes unnoticed by packet handling.
                        client.ExecuteAsync(request, response => { });
                    }
                }
            }
        }

        /// <summary>
        /// The payload is a single zero byte followed by two zero bytes, so FrameLength is header
        /// size + 3. The header carries this receiver's ReceiveRCULog command and a fresh frame
        /// number.
        /// </summary>
        public byte[] CreateDataPacket()
        {
            SystemHeader systemHeader = CreateSystemHeader();
            byte[] daily_report_ip_address = new byte[]{ 00 };
            byte[] dataLength = daily_report_ip_address;
            int sizeCount = Common.StructConverter.SizeOf(systemHeader) + dataLength.Length + 2;
            systemHeader.FrameLength = (ushort)sizeCount;

            using (MemoryStream stream = new MemoryStream(sizeCount))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(Common.StructConverter.StructToBytes(systemHeader));
                    writer.Write(dataLength);
                    byte[] bytetowrite = new byte[] { 0x00, 0x00 };
                    writer.Write(bytetowrite);
                    return stream.ToArray();
                }
            }
        }
        /// <summary>
        /// The target is found from hostnumber and mac through the cached-endpoint Send, which
        /// sends nothing when no endpoint is cached. The frame is built fresh on each call.
        /// </summary>
        public void Send_QueryData(byte[] originaldata, string hostnumber, string mac)
        {
            byte[] data = CreateDataPacket();
            string result = Common.Tools.ByteToString(data);

            logger.Error("cha xun:" + result+ " hostnumber:"+ hostnumber+" mac:"+ mac);
            Send(data, hostnumber,mac);
        }
    }

}
