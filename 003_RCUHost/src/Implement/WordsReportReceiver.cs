/*
 * Handles text reports from a host. Process replies, looks up the host by number and, if the host
 * exists, starts a thread-pool task that parses the payload after the header. The task reads a
 * device address, a type byte, a length and the text, then saves a HostWordsReport. Type 2 texts
 * are also forwarded to the hotel's IPTV endpoint through TVOperation.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using RCUHost.Protocols;
using Common;
using Dao;
using Domain;
using log4net;

namespace RCUHost.Implement
{
    public class WordsReportReceiver : GenericReceiverBase
    {
        static private ILog logger = LogManager.GetLogger(typeof(WordsReportReceiver));

        private IHostRepository hostRepository;
        public IHostRepository HostRepository
        {
            get { return hostRepository; }
            set { hostRepository = value; }
        }

        private IHostWordsReportRepository hostWordsReportRepository;
        public IHostWordsReportRepository HostWordsReportRepository
        {
            get { return hostWordsReportRepository; }
            set { hostWordsReportRepository = value; }
        }

        public override void Process(ReceiverContext context)
        {
            Host host;
            //响应请求
            Reply(context);

            //解码文字消息
            host = HostRepository.GetByHostNumber(context.SystemHeader.Value.HostNumber.ToString(), "");
            if (host != null)
            {
                // Since callback is null, the ?? below always runs the inline lambda.
                Action callback = null;

                int offset = StructConverter.SizeOf(context.SystemHeader);
                // The text is parsed from after the header up to 2 bytes before the end. For
                // example, 40 bytes of data with a 20-byte header leave 18 bytes.
                int length = context.Data.Length - offset - 2; //减去末尾2个字节
                try
                {
                    // Decoding, saving and TV forwarding run on a thread-pool task, so Process
                    // returns without waiting for them; a failure there is logged when it ends.
                    Task.Factory.StartNew(callback ?? new Action(() =>
                    {
                        using (MemoryStream ms = new MemoryStream(context.Data, offset, length))
                        {
                            using (BinaryReader reader = new BinaryReader(ms))
                            {
                                DeviceAddress deviceAddress = new DeviceAddress(reader.ReadBytes(4));

                                // The payload holds a 4-byte device address, a 1-byte type, a
                                // 2-byte text length converted by Tools.ByteToInt, and then the
                                // text bytes.
                                int type = reader.ReadByte();
                                int sentenceLength = Tools.ByteToInt(reader.ReadBytes(2));
                                string sentence;
                                // Type 3 is decoded as UTF-8; every other type is decoded as
                                // GB2312.
                                if (type == 3)
                                {
                                    sentence = Encoding.UTF8.GetString(reader.ReadBytes(sentenceLength));
                                }
                                else
                                {
                                    sentence = Encoding.GetEncoding("gb2312").GetString(reader.ReadBytes(sentenceLength));
                                }

                                HostWordsReport entity = new HostWordsReport();
                                entity.HostID = host.ID;
                                entity.HotelID = host.SysHotel.ID;
                                entity.ModalAddress = deviceAddress.ToString();
                                entity.Type = type;
                                entity.Sentence = sentence;
                                entity.CreatedDate = DateTime.Now;

                                HostWordsReportRepository.Save(entity);

                                // The report is saved first, and only type 2 is then pushed to the
                                // room's IPTV.
                                if (type == 2)
                                {
                                    //客房iptv推送
                                    TVOperation.ReportIPTV(host.SysHotel.TVControlToken, host.SysHotel.TVControlUrl, host.SysHotel.Code, host.RoomNumber, sentence);
                                }
                            }
                        }
                    }), System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default)
                        .ContinueWith(t => logger.Error(String.Format("更新客房({0}:{1})文字服务出错。", host.SysHotel.Name, host.RoomNumber), t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                }
                catch (Exception ex)
                {
                    // This catch only sees exceptions thrown while starting the task; failures
                    // inside it reach the OnlyOnFaulted continuation.
                    logger.Error(String.Format("更新客房({0}:{1})文字服务出错。", host.SysHotel.Name, host.RoomNumber), ex);
                }
            }

        }

        public override CommandType CommandType
        {
            get { return CommandType.WordsReport; }
        }
    }
}
