using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using HttpStandIn;
using MySqlConnector;
using RCUHost.Implement;
using RCUHost.Protocols;
using uPLibrary.Networking.M2Mqtt;
using Xunit;
using static Tests.RCUHostServerFixture;

namespace Tests
{
    /// <summary>
    /// The reports an RCU sends (room status, card, words, RCU info, secret), through the started
    /// server. Hosts 1071-1077 of hotel 1007 (db/schema.sql); each test resets its host's rows.
    /// </summary>
    [Collection("RCUHost")]
    public class ReportJobsTests
    {
        /// <summary>
        /// The collection's single fixture, injected by xUnit; its Receivers list is where the
        /// server's command senders are looked up.
        /// </summary>
        readonly RCUHostServerFixture server;
        readonly StandIn http = StandIn.Shared;

        public ReportJobsTests(RCUHostServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Units 1 to 7 map to the seeded host IDs 1071 to 1077. The host number's text form is
        /// 239003007 followed by the three-digit unit, for example unit 6 gives "239003007006".
        /// </summary>
        static HostNumber Host(byte unit)
        {
            return new HostNumber { NBuild = 239, NFloor = 3, NRoom = 7, NUnit = unit };
        }

        /// <summary>
        /// The scalar of the SQL; with until, polled for up to 10 s until it reads so.
        /// </summary>
        static string Db(string sql, string until = null)
        {
            // Holds the last read, which is what comes back when until never matches, so the
            // caller's Assert.Equal shows the actual value.
            string value = null;
            // Sleeping in the increment means a matching read breaks out at once. A non-matching
            // read waits 100 ms, so the wait is at most 100 reads, about 10 s plus query time.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                // Opens a fresh connection on each attempt, from the "RCU" connection string in
                // the config file.
                using (var c = new MySqlConnection(ConfigurationManager.ConnectionStrings["RCU"].ConnectionString))
                {
                    c.Open();
                    // Convert.ToString turns NULL or DBNull into "" and a boolean column into
                    // "True" or "False". The reset calls pass several statements in one command
                    // and ignore the result.
                    value = Convert.ToString(new MySqlCommand(sql, c).ExecuteScalar());
                }
                // Without until, the first read is returned, which is how the reset statements run
                // only once.
                if (until == null || value == until)
                    break;
            }
            return value;
        }

        /// <summary>
        /// Drops the host's cached loop states, so that each reported state is a change.
        /// </summary>
        static void Forget(int hostId, params string[] addresses)
        {
            // Deletes from partition 2, the same partition that Cached and the assertions read.
            foreach (var a in addresses)
                CSRedisCacheHelper.Del_Partition(CacheKey(hostId, a), 2);
        }

        /// <summary>
        /// For host 1071 and address 001001001 the key is the prefix followed by "_1071_001001001".
        /// </summary>
        static string CacheKey(int hostId, string address)
        {
            return CommonEntity.CacheKey.HostModalStatus_Prefix + "_" + hostId + "_" + address;
        }

        /// <summary>The host's cached loop state, polled for up to 10 s until it reads so.</summary>
        static CommonEntity.HostModal_Cache Cached(int hostId, string address, Func<CommonEntity.HostModal_Cache, bool> until)
        {
            CommonEntity.HostModal_Cache c = null;
            // The until check runs before each read, so an early match stops the polling.
            // Otherwise it reads up to 100 times, 100 ms apart, and returns the last read, which
            // may be null.
            for (int i = 0; i < 100 && (c == null || !until(c)); i++, Thread.Sleep(100))
                c = CSRedisCacheHelper.Get_Partition<CommonEntity.HostModal_Cache>(CacheKey(hostId, address), 2);
            return c;
        }

        static byte[] Dev(string address, ushort status)
        {
            // The address bytes followed by the status as two bytes, low byte first on a
            // little-endian machine; for example, 0x6401 becomes 0x01 then 0x64.
            return DeviceAddress.Parse(address).GetBytes().Concat(BitConverter.GetBytes(status)).ToArray();
        }

        /// <summary>
        /// A room-status body: not locked, card type 1, door, power 100, 26 °C, no air conditioner,
        /// the devices, then the faults (each: address, type, data).
        /// </summary>
        static byte[] Report(byte[][] devices, params byte[][] faults)
        {
            // Eight fixed bytes, the last being the device count. A count is a single byte, so it
            // caps at 255 devices or faults. An empty faults array still appends a zero count
            // byte.
            return new byte[] { 0, 1, 1, 100, 0, 26, 0, (byte)devices.Length }.Concat(devices.SelectMany(d => d))
                .Concat(new[] { (byte)faults.Length }).Concat(faults.SelectMany(f => f)).ToArray();
        }

        static Func<string> Sos(string hotel)
        {
            string got = null;
            // The client subscribes before the report goes out, so a push published while the
            // frame is being handled is not missed.
            var sub = new MqttClient("127.0.0.1");
            // Each message overwrites got, so only the latest payload is kept.
            sub.MqttMsgPublishReceived += (s, e) => got = Encoding.UTF8.GetString(e.Message);
            sub.Connect(Guid.NewGuid().ToString("N"));
            // Topic is per hotel, with QoS 1.
            sub.Subscribe(new[] { "dordarel/sos/report/" + hotel }, new byte[] { 1 });
            // Waits up to 50 × 100 ms for a first message and returns null if none came.
            return () => { for (int i = 0; i < 50 && got == null; i++) Thread.Sleep(100); return got; };
        }

        /// <summary>
        /// Plays an RCU that the server sends a command to: a first frame (an ACK, FrameNo 1) makes
        /// its endpoint known, then send runs and the command that arrives is returned.
        /// </summary>
        static byte[] Command(UdpClient rcu, HostNumber host, CommandType cmd, Action send)
        {
            var hello = Frame(cmd, 1, host);
            // With this timeout, the final Receive throws a SocketException after 5 s instead of
            // blocking forever.
            rcu.Client.ReceiveTimeout = 5000;
            rcu.Send(hello, hello.Length, "127.0.0.1", 3339);
            string endpoint = "127.0.0.1:" + ((IPEndPoint)rcu.Client.LocalEndPoint).Port;
            for (int i = 0; i < 50 && CSRedisCacheHelper.Get<string>(host.ToString()) != endpoint; i++)
                Thread.Sleep(100);
            send();
            IPEndPoint from = null;
            // Returns whichever datagram arrives first on the socket.
            return rcu.Receive(ref from);
        }

        [Fact]
        public void RoomStatusReportSavesLoopsSceneCardDoorFaultAndPushesThem()
        {
            Db("DELETE FROM tb_HostScene WHERE HostID=1071; DELETE FROM tb_HostFaults WHERE HostID=1071; DELETE FROM tb_HostFaultRecords WHERE HostID=1071;" +
                "DELETE FROM tb_HostModalRecords WHERE HostID=1071; UPDATE tb_HostModal SET Status=0 WHERE HostID=1071; UPDATE tb_Hosts SET RoomCardID=NULL, DoorLockStatus=0 WHERE ID=1071");
            Forget(1071, "004000001", "004000008", "004000013", "001001001");
            var sos = Sos("1007");
            // The fifth entry is written as raw bytes, the same six-byte size as a Dev entry. The
            // fault's last two bytes are the type 3 and data 5 checked below.
            var body = Report(new[] { Dev("004000001", 1), Dev("004000008", 1), Dev("004000013", 1), Dev("001001001", 1), new byte[] { 0, 1, 2, 3, 1, 0 } },
                new byte[] { 1, 1, 1, 0, 3, 5 });

            // Send waits up to 5 s for the server's first reply.
            var ack = Send(5000, Frame(CommandType.RoomStatus, 0x8101, Host(1), body));

            // 17 bytes is the 15-byte header plus the 2-byte CRC with no body; byte 8 carries the
            // command type.
            Assert.Equal(17, ack.Length);
            Assert.Equal((byte)CommandType.RoomStatus, ack[8]);
            // Light on, with a use record; scene 1.2.3 in use; fault type 3 (data 5) and its record.
            Assert.Equal("1", Db("SELECT COUNT(*) FROM tb_HostModalRecords WHERE HostID=1071 AND RoomTypeModalID=10074 AND Status=1", "1"));
            Assert.Equal("1", Db("SELECT Status FROM tb_HostModal WHERE HostID=1071 AND RoomTypeModalID=10074", "1"));
            Assert.Equal("1", Db("SELECT Status FROM tb_HostScene WHERE HostID=1071", "1"));
            Assert.Equal("5", Db("SELECT Abnormal3 FROM tb_HostFaults WHERE HostID=1071 AND Address='001001001'", "5"));
            Assert.Equal("1", Db("SELECT COUNT(*) FROM tb_HostFaultRecords WHERE HostID=1071 AND Type=3 AND Value=5", "1"));
            // Card power on binds the hotel's card of type 1; the door is open.
            Assert.Equal("1", Db("SELECT RoomCardID IS NOT NULL FROM tb_Hosts WHERE ID=1071", "1"));
            // DoorLockStatus reads back as a boolean, hence "True".
            Assert.Equal("True", Db("SELECT DoorLockStatus FROM tb_Hosts WHERE ID=1071", "True"));
            // Key "HostTemp_" plus the host number; 26 is the temperature byte written by Report.
            Assert.Equal(26, CSRedisCacheHelper.ForeverGet<byte>("HostTemp_239003007001"));
            Assert.Equal(1, CSRedisCacheHelper.Get_Partition<CommonEntity.HostModal_Cache>(CacheKey(1071, "001001001"), 2).Status);
            // Unit 1's room number reads 7001 in the pushed payloads.
            Assert.Contains("\"roomnum\":\"7001\"", sos());
            Assert.NotNull(http.WaitFor(r => r.Path == "/status7" && r.Body.Contains("001001001") && r.Body.Contains("7001")));
            Assert.NotNull(http.WaitFor(r => r.Path == "/fault7" && r.Body.Contains("\"faultData\":5")));
            Assert.NotNull(http.WaitFor(r => r.Path.StartsWith("/fcs7/")));
        }

        [Fact]
        public void TurningALoopOffAddsItsMinutesInUse()
        {
            Forget(1071, "001001001");
            // A 1 ms timeout means Send barely waits for a reply; the cache polling does the
            // waiting.
            Send(1, Frame(CommandType.RoomStatus, 0x8103, Host(1), Report(new[] { Dev("001001001", 1) })));
            var on = Cached(1071, "001001001", c => c.Status == 1 && c.UpdateTime != null);
            // Turned on 30 minutes ago.
            on.UpdateTime = DateTime.Now.AddMinutes(-30);
            // Writes the backdated entry back so that the next report finds the loop on since 30
            // minutes ago.
            CSRedisCacheHelper.Set_Partition(CacheKey(1071, "001001001"), on, 2);

            Send(1, Frame(CommandType.RoomStatus, 0x8104, Host(1), Report(new[] { Dev("001001001", 2) })));

            // Time is expected to be the whole minutes between the backdated UpdateTime and the
            // off report, here 30.
            Assert.Equal(30, Cached(1071, "001001001", c => c.Status == 2).Time);
        }

        [Fact]
        public void CheckOutAfterCheckInUnbindsTheCardAndSavesTheClosedDoor()
        {
            Db("UPDATE tb_Hosts SET RoomCardID=NULL, DoorLockStatus=0 WHERE ID=1072");
            Forget(1072, "004000001", "004000013");

            Send(1, Frame(CommandType.RoomStatus, 0x8201, Host(2), Report(new[] { Dev("004000001", 1), Dev("004000013", 1) })));
            // Polls on door and card together, because both are written by the same report.
            Assert.Equal("True", Db("SELECT DoorLockStatus FROM tb_Hosts WHERE ID=1072 AND RoomCardID IS NOT NULL", "True"));
            // Status 2 for both addresses reports them off.
            Send(1, Frame(CommandType.RoomStatus, 0x8202, Host(2), Report(new[] { Dev("004000001", 2), Dev("004000013", 2) })));

            Assert.Equal("False", Db("SELECT DoorLockStatus FROM tb_Hosts WHERE ID=1072 AND RoomCardID IS NULL", "False"));
        }

        [Fact]
        public void NewRoomStatusReportSavesLoopsAndPushesThem()
        {
            Db("DELETE FROM tb_HostModalRecords WHERE HostID=1073; UPDATE tb_HostModal SET Brightness=0 WHERE HostID=1073");
            Forget(1073, "004000008", "001001001");
            var sos = Sos("1007");

            // 0x6401 goes out as 0x01, 0x64; 0x64 is the brightness 100 checked below.
            Send(1, Frame(CommandType.NewRoomStatus, 0x8301, Host(3), Report(new[] { Dev("004000008", 1), Dev("001001001", 0x6401) })));

            // Light at brightness 100: in use, with a use record.
            Assert.Equal("1", Db("SELECT COUNT(*) FROM tb_HostModalRecords WHERE HostID=1073 AND RoomTypeModalID=10082 AND Status=1", "1"));
            Assert.Equal("100", Db("SELECT Brightness FROM tb_HostModal WHERE HostID=1073 AND RoomTypeModalID=10082", "100"));
            Assert.Contains("\"roomnum\":\"7003\"", sos());
            Assert.NotNull(http.WaitFor(r => r.Path == "/status7" && r.Body.Contains("001001001") && r.Body.Contains("7003")));
        }

        [Fact]
        public void NewAirConReportSavesItsModeAndFanSpeed()
        {
            // Rebuilds the air-conditioner modal at 007001001, type 2, on every run so it starts
            // without saved mode or fan speed.
            Db("DELETE FROM tb_HostModal WHERE RoomTypeModalID=10083; DELETE FROM tb_RoomTypeModal WHERE ID=10083;" +
                "INSERT INTO tb_RoomTypeModal (ID, RoomTypeID, ModalAddress, Name, Type, ActiveIndicator, Abnormal) VALUES (10083, 1008, '007001001', '空调', 2, 0, 0);" +
                "INSERT INTO tb_HostModal (HostID, RoomTypeModalID) VALUES (1073, 10083)");
            Forget(1073, "007001001");

            // Off, mode 1 (bits 13-14), fan speed 3 (bits 11-12), set and current 26.
            Send(1, Frame(CommandType.NewRoomStatus, 0x8302, Host(3), Report(new[] { Dev("007001001", 0x3B5A) })));

            Assert.Equal("1 3 26", Db("SELECT CONCAT_WS(' ', Mode, FanSpeed, SettingTemp) FROM tb_HostModal WHERE HostID=1073 AND RoomTypeModalID=10083", "1 3 26"));
        }

        [Fact]
        public void CardInsertBindsTheCardAndRemovalUnbindsIt()
        {
            Db("UPDATE tb_Hosts SET RoomCardID=NULL WHERE ID=1074");
            // Inserted, card type 1, card number 7004.
            var card = new byte[] { 1, 1 }.Concat(BitConverter.GetBytes(7004u)).ToArray();

            var ack = Send(5000, Frame(CommandType.InsertCard, 0x8401, Host(4), card));

            Assert.Equal(17, ack.Length);
            Assert.Equal("7004", Db("SELECT c.CardNumber FROM tb_Hosts h JOIN tb_RoomCard c ON c.ID=h.RoomCardID WHERE h.ID=1074 AND c.RoomCardTypeID=1", "7004"));
            // State 2 with a zero card number removes the card.
            Send(5000, Frame(CommandType.InsertCard, 0x8402, Host(4), new byte[] { 2, 1, 0, 0, 0, 0 }));
            // An empty string here is the NULL RoomCardID, as Db reads it.
            Assert.Equal("", Db("SELECT RoomCardID FROM tb_Hosts WHERE ID=1074", ""));
            // Also requires that no card record of this host is left without an out time.
            Assert.Equal("0", Db("SELECT COUNT(*) FROM tb_HostRoomCard WHERE HostID=1074 AND OutCardTime IS NULL", "0"));
        }

        [Fact]
        public void WordsReportIsSavedAndType2GoesToTheTV()
        {
            // A random suffix makes the sentence unique, so the row query and the TV push match
            // only this run's report.
            string words = "请送水" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var text = Encoding.GetEncoding("gb2312").GetBytes(words);
            // Address, type 2, the length as a two-byte count of GB2312 bytes (not characters),
            // then the text.
            var body = DeviceAddress.Parse("004000020").GetBytes().Concat(new byte[] { 2 }).Concat(BitConverter.GetBytes((ushort)text.Length)).Concat(text);

            var ack = Send(5000, Frame(CommandType.WordsReport, 0x8501, Host(5), body.ToArray()));

            Assert.Equal(17, ack.Length);
            Assert.Equal("2", Db("SELECT Type FROM tb_HostWordsReport WHERE HostID=1075 AND ModalAddress='004000020' AND Sentence='" + words + "'", "2"));
            // The TV push must carry both the words and room number 7005.
            Assert.NotNull(http.WaitFor(r => r.Path == "/tv7" && r.Body.Contains(words) && r.Body.Contains("7005")));
        }

        [Fact]
        public void AWordsReportThatFailsIsLogged()
        {
            // BasicConfigurator attaches the appender to the root logger. The Error threshold
            // means only error-level events are collected.
            var log = new log4net.Appender.MemoryAppender { Threshold = log4net.Core.Level.Error };
            log4net.Config.BasicConfigurator.Configure(log);
            // Only the device address: the type and the text are missing.
            Send(5000, Frame(CommandType.WordsReport, 0x8502, Host(5), DeviceAddress.Parse("004000020").GetBytes()));

            // Matches an event naming hotel 1007 and room 7005 that carries an exception.
            Func<log4net.Core.LoggingEvent, bool> logged = e => e.RenderedMessage.Contains("Hotel 1007:7005") && e.ExceptionObject != null;
            for (int i = 0; i < 100 && !log.GetEvents().Any(logged); i++)
                Thread.Sleep(100);
            ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Root.RemoveAppender(log);
            Assert.Contains(log.GetEvents(), e => logged(e));
        }

        [Fact]
        public void RcuInfoQueryIsAnsweredAndTheReportSavesTheRcuRow()
        {
            Db("DELETE FROM tb_HostsRCU WHERE HostID=1076; UPDATE tb_Hosts SET Model=NULL WHERE ID=1076");
            // Single requires the server to have exactly one receiver of this type.
            var receiver = server.Receivers.OfType<HostRegisterReceiver>().Single();
            using (var rcu = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var query = Command(rcu, Host(6), CommandType.RCUInfo, () => receiver.Send("239003007006", "00-00-00-00-10-76"));
                // Expects command 0xB1 at byte 8, 21 at byte 2 and four zero bytes right after the
                // 15-byte header.
                Assert.Equal(new byte[] { 0xB1, 21, 0, 0, 0, 0 }, new[] { query[8], query[2], query[15], query[16], query[17], query[18] });

                // Type, name, LAN IP, server IP, mask, gateway, port, DNS, version, run time, launcher,
                // MAC, hotel, host ID, room type, config version, room status, season, lock, expiry
                // (65535: always), room number, room type, remark, core, model, hotel, room type name.
                var info = new byte[449];
                // A zero-filled 449-byte body; only the fields checked below are set, at fixed
                // offsets.
                Encoding.ASCII.GetBytes("RCU-C1").CopyTo(info, 1);
                new byte[] { 192, 168, 1, 76 }.CopyTo(info, 17);
                Encoding.ASCII.GetBytes("V7.6").CopyTo(info, 41);
                // The stored MAC comes from this report (A0-...), not from the value passed to
                // receiver.Send.
                new byte[] { 0xA0, 0, 0, 0, 0x10, 0x76 }.CopyTo(info, 87);
                BitConverter.GetBytes(1076).CopyTo(info, 97);
                // The first three bytes read back as config version "1.12.3".
                new byte[] { 1, 12, 3, 4, 16 }.CopyTo(info, 105);
                // Expiry 65535 means no end, and the row is expected to store it as a date in
                // 2100.
                BitConverter.GetBytes(65535).CopyTo(info, 125);
                Encoding.ASCII.GetBytes("M7").CopyTo(info, 321);
                var report = Frame(CommandType.RCUInfo, 0x8601, Host(6), info);
                // Sent from the same socket before it closes, so the report comes from the
                // registered endpoint.
                rcu.Send(report, report.Length, "127.0.0.1", 3339);
            }

            const string row = "192.168.1.76 V7.6 A0-00-00-00-10-76 1.12.3 空房 2100 M7";
            Assert.Equal(row, Db("SELECT CONCAT_WS(' ', LanIP, Version, MAC, ConfigVersion, RoomStatus, YEAR(ExpireTime), Model) FROM tb_HostsRCU WHERE HostID=1076", row));
            Assert.Equal("M7", Db("SELECT Model FROM tb_Hosts WHERE ID=1076", "M7"));
        }

        [Fact]
        public void HostSecretQueryIsAnsweredAndTheSecretStored()
        {
            string secret = Guid.NewGuid().ToString("N");
            var receiver = server.Receivers.OfType<HostSecretReceiver>().Single();
            using (var rcu = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var query = Command(rcu, Host(7), CommandType.GetHostSecret, () => receiver.Send(new Domain.Host { HostNumber = "239003007007" }));
                // Byte 2 is 17, the same count as a body-less ack, with command 0x29 at byte 8.
                Assert.Equal(new byte[] { 0x29, 17 }, new[] { query[8], query[2] });

                // Ten zero bytes come before the secret. The stored value must be exactly the
                // UTF-8 text after them.
                var report = Frame(CommandType.GetHostSecret, 0x8701, Host(7), new byte[10].Concat(Encoding.UTF8.GetBytes(secret)).ToArray());
                rcu.Send(report, report.Length, "127.0.0.1", 3339);
            }

            // Polls until host 1077's row holds this run's random secret.
            Assert.Equal(secret, Db("SELECT HostSecret FROM tb_Hosts WHERE ID=1077", secret));
        }
    }
}
