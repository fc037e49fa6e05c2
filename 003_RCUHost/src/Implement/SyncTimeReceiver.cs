/*
 * Answers a host's time-sync request with the current server time and the hotel's day start and
 * end hours, and also manages a once-a-minute timer. Process first asks DealWwith whether to go
 * on, then looks up a SyncTimeIntercept cache entry for the host. With no entry, the request is
 * recorded as dropped and no reply is sent. With an entry, the hotel hours come from the cache or
 * the repository, and the reply echoes the request's frame number unless that number is 0xFFFF.
 * Start and Stop create, run and discard the timer.
 */
using Common;
using Domain;
using RCUHost.Protocols;
using RCUHost.RCUHostCommon;
using System;
using System.Text;
using System.Timers;

namespace RCUHost.Implement
{
    public class SyncTimeReceiver : GenericReceiverBase, ISyncTimeReceiver
    {
        private Timer timer;
        private Dao.ISysHotelRepository sysHotelRepository;
        public Dao.ISysHotelRepository SysHotelRepository { get => sysHotelRepository; set => sysHotelRepository = value; }

        public override void Process(ReceiverContext context)
        {
            //判断是否继续处理
            Boolean isbreak = DealWwith(context);
            //不继续处理 就不予发送同步时间
            if (isbreak == false)
            {

                return;
            }
            // These defaults are used when no hotel is found for the code.
            int StartTime = 6;//酒店开始时间
            int EndTime = 18;//酒店结束时间
            string hotelCode = context.SystemHeader.Value.HostNumber.ToHotelCode().ToString();
            var host = context.SystemHeader.Value.HostNumber.ToString();
            string key = CommonEntity.CacheKey.SyncTimeIntercept + "_" + host.ToString();
            object obj = MemoryCacheHelper.Get(key);
            //如果在命令队列获取SyncTimeIntercept 拦截 则PrItemTxtClassify为
            if (obj == null)
            {
                string PrItemTxtClassify = "SyncTimeTimeOutDrop";
                tools.LanJieData(PrItemTxtClassify, hotelCode);
            }
            else
            {
                string SysHotelRepository_key = CommonEntity.CacheKey.HotelInfo_Key_Code + "_" + hotelCode;
                object objSysHotelRepository = MemoryCacheHelper.Get(SysHotelRepository_key);
                SysHotel hot = null;
                //为空 就去数据库重新获取 酒店信息
                if (objSysHotelRepository != null)
                {
                    hot = (SysHotel)objSysHotelRepository;
                }
                else
                {
                    // On a cache miss the hotel is read from the repository and written back with
                    // SlideSet, so later requests for the same hotel can be served from the cache.
                    hot = SysHotelRepository.GetByCode(hotelCode);
                    MemoryCacheHelper.SlideSet(SysHotelRepository_key, hot);
                }

                if (hot != null)
                {
                    StartTime = hot.StartDayTime;
                    EndTime = hot.EndDayTime;
                }

                byte[] data = CreateSysTimePacket(System.DateTime.Now, StartTime, EndTime);//需要发送的包


                ushort frameNo = (UInt16)context.SystemHeader.Value.FrameNo;
                // The frame number is split into two bytes, low byte first on little-endian
                // machines. For example, 0x0102 gives 02 then 01, which are copied into bytes 9
                // and 10.
                byte[] by = BitConverter.GetBytes((UInt16)frameNo);

                // For 0xFFFF the reply keeps the header exactly as CreateSystemHeader built it.
                if (by[0] == 0xFF && by[1] == 0xFF)
                {
                    Send(data, context.RemoteEndPoint);
                }
                else
                {
                    data[9] = by[0];
                    data[10] = by[1];
                    Send(data, context.RemoteEndPoint);
                }
            }

        }

        public override CommandType CommandType
        {
            get { return CommandType.SyncTime; }
        }

        private byte[] CreateSysTimePacket(DateTime now, int startDayTime, int endDayTime)
        {
            SystemHeader header = CreateSystemHeader();

            // Week runs from 1 to 7 with Sunday as 7 instead of .NET's 0. Each time part is cut to
            // one byte, and the year is sent as a 16-bit value.
            SyncTimePacket packet = new SyncTimePacket
            {
                Year = (ushort)now.Year,
                Month = (byte)now.Month,
                Day = (byte)now.Day,
                Week = (byte)(now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek),
                Hour = (byte)now.Hour,
                Minute = (byte)now.Minute,
                Second = (byte)now.Second,
                StartDayTime=(byte)startDayTime,
                EndDayTime=(byte)endDayTime
            };
            int len = StructConverter.SizeOf(header) + StructConverter.SizeOf(packet);
            // Set before the header is serialized below, since the struct is copied by value.
            header.FrameLength = (ushort)len;
            byte[] l_Buffer = new byte[len];

            byte[] temp1 = StructConverter.StructToBytes(header);
            Array.Copy(temp1, l_Buffer, temp1.Length);
            byte[] temp = StructConverter.StructToBytes(packet);
            Array.Copy(temp, 0, l_Buffer, temp1.Length, temp.Length);
            return l_Buffer;
        }

        public void Start()
        {
            if (timer == null)
            {
                // The timer and its handler are created only once. A repeat call to Start just
                // resets the interval and starts the timer again if it was stopped.
                timer = new Timer();
                timer.AutoReset = true;
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            }
            timer.Interval = 60 * 1000;
            if (!timer.Enabled)
            {
                timer.Start();
            }
        }

        public void Stop()
        {
            if (timer != null)
            {
                // Clearing the field means the next Start builds a fresh timer and subscribes the
                // handler again.
                timer.Stop();
                timer = null;
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (DateTime.Now.Minute == 00)
            {
            }
        }
    }
}
