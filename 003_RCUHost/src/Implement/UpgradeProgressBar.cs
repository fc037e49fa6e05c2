/*
 * Handles an upgrade-progress reply from a host and forwards it as a BarData record to
 * UploadCurrentVersionReceiver.UP_Grade_Json. Process finds the host in the memory cache by the
 * host number from the system header. It then passes the raw packet and the header size to the
 * decoder. The decoder reads status, file type, block counts and file name from fixed offsets
 * after the header and derives a rounded percentage.
 */
using Dao;
using Domain;
using log4net;
using M2Mqtt;
using M2Mqtt.Exceptions;
using M2Mqtt.Messages;
using RCUHost.Protocols;
using System;
using System.Linq;
using System.Text;
using Common;
using CommonEntity;
using Newtonsoft.Json;


namespace RCUHost.Implement
{
    public class UpgradeProgressBar: GenericReceiverBase, IUpgradeProgressBar
    {
        static ILog logger = LogManager.GetLogger(typeof(UpgradeProgressBar));


        private IHostRepository hp;
        public IHostRepository HostRepository
        {
            get { return hp; }
            set { hp = value; }
        }



        /// <summary>
        /// 指令处理
        /// </summary>
        /// <param name="context">接收上下文</param>
        public override void Process(ReceiverContext context)
        {
            string TemporaryHostNumber = context.SystemHeader.Value.HostNumber.ToString();
            int startIndex = StructConverter.SizeOf(context.SystemHeader);
            Domain.Host host = null;
            string cachekey = CacheKey.HostInfo_Key_HostNumber + "_" + TemporaryHostNumber;
            // Only cached hosts are handled: on a cache miss the reply is dropped, and the
            // HostRepository property is not consulted here.
            object objgv = MemoryCacheHelper.Get(cachekey);
            if (objgv != null)
            {
                host = objgv as Domain.Host;
                var data = context.Data;
                DecodeUpdateHostPacketReply(data, startIndex, host);
            }

        }

        public override CommandType CommandType
        {
            get { return CommandType.UpdateProgressBar; }
        }

        private void DecodeUpdateHostPacketReply(byte[] data, int startIndex, Domain.Host host)
        {
            // Body layout: byte 0 status, byte 1 file type, bytes 2–3 total blocks, bytes 4–5
            // current block, byte 6 name length, then that many name bytes.
            var allData = data.Skip(startIndex).ToList();
            var upgradeStatus = allData.Take(1).ToList().FirstOrDefault();

            string status = "";
            // Status codes outside 1 to 5 leave status as the empty string, as does an empty body,
            // where FirstOrDefault yields 0.
            if (upgradeStatus == 1)
            {
                status = "开始下载";
            }
            else if (upgradeStatus == 2)
            {
                status = "下载中";
            }
            else if (upgradeStatus == 3)
            {
                status = "下载完成,校验中";
            }
            else if (upgradeStatus == 4)
            {
                status = "校验完成,RCU升级中";
            }
            else if (upgradeStatus == 5)
            {
                status = "超时失败"; 
            }
            else
            {

            }

            var upfiletype = "";
            var upgradeFileType = allData.Skip(1).Take(1).ToList().FirstOrDefault();
            // Only 0 means firmware; any other byte is treated as a configuration upgrade.
            if (upgradeFileType == 0)
            {
                upfiletype = "固件升级";
            }
            else
            {
                upfiletype = "配置升级";
            }

            var fileBlocktotalCount = allData.Skip(2).Take(2);
            var fileCurrentNumber = allData.Skip(4).Take(2);


            var types = allData.Skip(6).Take(1).ToList().FirstOrDefault();
            // Take stops at the end of the data, so a length byte larger than what remains gives a
            // shorter name rather than an error.
            var fileNames = allData.Skip(7).Take(types).ToList();




            var hotelid = host.SysHotel.ID;

            BarData barData = new BarData();
            barData.HostID = host.ID;
            barData.Upgrade_status = status;
            barData.UpgradeFileType = upfiletype;


            // BitConverter uses the machine's byte order, so on a little-endian machine bytes C8
            // 00 give 200. A body too short to supply two bytes here makes ToUInt16 throw.
            var intFileBlocktotalCount = BitConverter.ToUInt16(fileBlocktotalCount.ToArray(), 0);
            var intFileCurrentNumber = BitConverter.ToUInt16(fileCurrentNumber.ToArray(), 0);
            barData.FileBlockTotalCount = intFileBlocktotalCount;
            barData.FileCurrentNumber = intFileCurrentNumber;


            double d1 = (double)intFileBlocktotalCount;
            double d2 = (double)intFileCurrentNumber;

            // Example: block 37 of 200 gives 18.5, and Math.Round rounds to the even 18, so "18%".
            // A total of 0 blocks gives "0%".
            double result = d1 == 0 ? 0 : (d2 / d1) * 100;
            int lng = (int)Math.Round(result);
            barData.BaiFenBi = lng.ToString() +"%";


            barData.FileName = System.Text.Encoding.UTF8.GetString(fileNames.ToArray());


            UploadCurrentVersionReceiver.UP_Grade_Json(host, barData);
        }


    }


    /// <summary>
    /// Upgrade_DateTime is stamped with local time when the object is created; this decoder leaves
    /// Version and ConfiguraVersion empty.
    /// </summary>
    public class BarData
    { 
      public int HostID { get; set;}
      public string Upgrade_status = "";
      public string Upgrade_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
      public string UpgradeFileType = "";
      public UInt16 FileBlockTotalCount = 0;
      public UInt16 FileCurrentNumber = 0;
      public string BaiFenBi = "";
      public string FileName = "";

      public string Version = "";
      public string ConfiguraVersion = "";

    }

}
