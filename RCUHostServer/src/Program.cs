/*
 * Console host that wires up and runs the RCU host server. Start builds one NHibernate session
 * factory and makes repositories from it. It injects shared repository instances into the
 * HostServer and its receivers, and registers every receiver in list order. It then fills two
 * cache hashes keyed by host number and initialises the server. Finally it starts a timer that
 * refreshes those hashes and runs the timed host controls through the same DeviceControlReceiver.
 * Main only configures logging, calls Start and blocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using CommonEntity;
using Dao.Implement;
using NHibernate;
using RCUHost.Implement;
using RCUHost.Protocols.Receivers;
using RCUHost.TimingHelper;
using Spring.Data.NHibernate.Generic.Support;

namespace RCUHostServer
{
    /// <summary>
    /// Starts the RCU host server, as the host that the first commit lacks did: the repositories,
    /// the HostServer and its receivers; then runs until it is stopped.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Static so that the timer stays referenced for the life of the process; a
        /// System.Threading.Timer that nothing references can be collected and stop firing.
        /// </summary>
        private static Timer timing;

        static void Main()
        {
            // The code logs what it reports at level Error.
            log4net.Config.BasicConfigurator.Configure(new log4net.Appender.ConsoleAppender
            {
                Layout = new log4net.Layout.SimpleLayout(), Threshold = log4net.Core.Level.Error
            });
            List<GenericReceiverBase> receivers;
            Start(out receivers);
            // Blocks the main thread forever; the timer fires on thread-pool threads, which are
            // background threads and would not keep the process alive once Main returned.
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Builds the server, registers its receivers and starts it on UDP 3339.
        /// </summary>
        public static HostServer Start(out List<GenericReceiverBase> receivers)
        {
            // One session factory for the whole process, built from the default NHibernate
            // configuration; every repository below gets this same factory.
            ISessionFactory sf = new NHibernate.Cfg.Configuration().Configure().BuildSessionFactory();
            // Local factory: each call makes a new repository bound to sf. Instances stored in
            // variables, such as host, are passed to several receivers and so are shared. Inline
            // calls such as R<HostWordsReportRepository>() give an instance used by one receiver
            // only.
            T R<T>() where T : HibernateDaoSupport, new() => new T { SessionFactory = sf };
            var host = R<HostRepository>();
            var modal = R<HostModalRepository>();
            var oauth = R<SysOauth2Repository>();
            var scene = R<RoomTypeSceneRepository>();
            var card = R<RoomCardRepository>();
            var cardType = R<RoomCardTypeRepository>();
            var updateStatus = R<HostUpdateStatusRepository>();
            var settings = R<SysSettingRepository>();
            var logs = R<SysSystemLogsRepository>();
            var hotel = R<SysHotelRepository>();
            var modalRecord = R<HostModalRecordRepository>();
            var faults = R<HostFaultsRepository>();
            var faultRecords = R<HostFaultRecordsRepository>();
            var hostScene = R<HostSceneRepository>();
            var season = R<HotelSeasonRepository>();
            var airControl = R<HotelAirControlRepository>();
            var carbon = R<CarbonScene_SetRepository>();
            // The server's own four repositories are the same instances that are handed to the
            // receivers.
            var hs = new HostServer { HostRepository = host, HostModalRepository = modal, SysOauth2Repository = oauth, SysHotelRepository = hotel };
            // Created separately so that both status receivers and the timing helper share this
            // one instance. It is also in the list, so the loop gives it the server before the
            // timer first uses it.
            var deviceControl = new DeviceControlReceiver();
            // Receivers are added in this list order; where two share a code, moving one past the
            // other changes which one handles it.
            receivers = new List<GenericReceiverBase>
            {
                deviceControl,
                new RoomStatusReceiver
                {
                    HostRepository = host, HostModalRepository = modal, HostModalRecordRepository = modalRecord,
                    HostFaultsRepository = faults, HostFaultRecordsRepository = faultRecords,
                    HostSceneRepository = hostScene, RoomTypeSceneRepository = scene, SysOauth2Repository = oauth,
                    RoomCardRepository = card, RoomCardTypeRepository = cardType, HotelSeasonRepository = season,
                    HotelAirControlRepository = airControl, CarbonScene_SetRepository = carbon,
                    DeviceControlReceiver = deviceControl
                },
                new New_RoomStatusReceiver
                {
                    HostRepository = host, HostModalRepository = modal, HostModalRecordRepository = modalRecord,
                    HostFaultsRepository = faults, HostFaultRecordsRepository = faultRecords,
                    HostSceneRepository = hostScene, RoomTypeSceneRepository = scene, SysOauth2Repository = oauth,
                    RoomCardRepository = card, RoomCardTypeRepository = cardType, HotelSeasonRepository = season,
                    HotelAirControlRepository = airControl, CarbonScene_SetRepository = carbon,
                    DeviceControlReceiver = deviceControl
                },
                new RoomCardReceiver { HostRepository = host, RoomCardRepository = card, RoomCardTypeRepository = cardType },
                new SyncTimeReceiver { SysHotelRepository = hotel },
                new WordsReportReceiver { HostRepository = host, HostWordsReportRepository = R<HostWordsReportRepository>() },
                new HostSecretReceiver { HostRepository = host },
                new UploadCurrentVersionReceiver { HostRepository = host, HostUpdateStatusRepository = updateStatus },
                new UpdateHostCompletedReceiver { HostRepository = host, HostUpdateStatusRepository = updateStatus },
                new UpdateHostReceiver { HostRepository = host, HostUpdateStatusRepository = updateStatus, SysSettingRepository = settings, SysSystemLogsRepository = logs },
                new UpdateHostFTPReceiver { HostUpdateStatusRepository = updateStatus, SysSettingRepository = settings, SysSystemLogsRepository = logs },
                new UpdateConfigReceiver { SysSettingRepository = settings },
                new TFTPReceiver { HostRepository = host, TFTPLogRepository = R<TFTP_SetRepository>() },
                new UpgradeProgressBar(),
                new HeartReceiver(),
                new AskRoomStatusChangedReceiver(),
                new RoomStatusChangedReceiver(),
                new AirConditionStatusReceiver(),
                new ConnectingRoomReceiver(),
                new CurtainControlReceiver(),
                new DeviceSecretReceiver(),
                new HotelTimeReceiver(),
                new MusicControlReceiver(),
                new NetworkSettingReceiver(),
                new PowerSupplyControlReceiver(),
                new TVControlReceiver(),
                new UnlockControlReceiver(),
                new HostRegisterSetReceiver(),
                // Three codes are shared: the later receiver, whose Process does the work, keeps the code.
                new UpdateRCUFileReceiver { HostRepository = host },
                new AuthorizationReceiver(),
                new TouChuang(),
                new HostRegisterReceiver { HostRepository = host, HostRCURepository = R<HostRCURepository>(), RoomStatusRepository = R<RoomStatusRepository>() },
                new TFTPSettingReceiver(),
                new RCULogReceiver(),
            };
            foreach (var r in receivers)
            {
                // Every receiver, deviceControl included, gets the same server and is then
                // registered with it.
                r.HostServer = hs;
                hs.AddReceiver(r);
            }
            // Static repositories of the timing helper; they must be set before the timer is
            // created, because its first tick is due at once.
            HostTimingControlHelper.HostRepository = host;
            HostTimingControlHelper.HostTimingControlRepository = R<HostTimingControlRepository>();
            HostTimingControlHelper.RoomTypeSceneModalRepository = R<RoomTypeSceneModalRepository>();
            HostTimingControlHelper.RoomTypeSceneRepository = scene;
            // The host id and room number of each host number, which the card and energy reports read.
            System.Action mappings = () =>
            {
                // Flattens the mapping into alternating field and value items for the hash. For
                // example, host numbers A with id 7 and B with id 9 give A, 7, B, 9.
                CSRedisCacheHelper.HMSet(5, 60, CacheKey.HostId_HostNumber, host.LoadAllID_HostNumberMapping().SelectMany(m => new object[] { m.HostNumber, m.Id }).ToArray());
                // Same layout with the room number as the value: host number A in room 101 gives
                // A, 101.
                CSRedisCacheHelper.HMSet(5, 60, CacheKey.RoomNumber_HostNumber, host.LoadAll_RoomNumberMapping().SelectMany(m => new object[] { m.HostNumber, m.RoomNumber }).ToArray());
            };
            // Filled before Init, so the hashes exist when the server starts.
            mappings();
            // Init runs only after all receivers are registered. The timer is created after it
            // with due time 0, so its first tick reruns mappings and the timing check right away,
            // then every 6 minutes.
            hs.Init();
            // A timing fires in the 6 minutes after its time, so one run every 6 minutes sends it once;
            // the same run loads the hosts added since.
            timing = new Timer(s => { mappings(); HostTimingControlHelper.HostTimingControl(deviceControl); }, null, 0, 6 * 60 * 1000);
            return hs;
        }
    }
}
