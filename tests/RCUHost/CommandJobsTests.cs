using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Common;
using Dao.Implement;
using Domain;
using HttpStandIn;
using Newtonsoft.Json;
using RCUHost.Implement;
using RCUHost.Protocols;
using RCUHost.TimingHelper;
using Spring.Data.NHibernate.Generic.Support;
using Xunit;
using static Tests.RCUHostServerFixture;
using Device = RCUHost.Protocols.Device;

namespace Tests
{
    /// <summary>
    /// The upgrade, licence and command jobs of the started server (J15-J22, J24). The test plays the
    /// RCU: its heartbeat makes it known to the endpoint registry, then it reads what the receivers
    /// of the fixture send it. Each test makes its own hosts, so the order does not matter.
    /// </summary>
    [Collection("RCUHost")]
    public class CommandJobsTests
    {
        /// <summary>
        /// One generator shared by the host-number and file-content helpers.
        /// </summary>
        static readonly Random Rnd = new Random();
        readonly RCUHostServerFixture fx;
        readonly StandIn http = StandIn.Shared;

        public CommandJobsTests(RCUHostServerFixture fx)
        {
            this.fx = fx;
        }

        T Receiver<T>() where T : GenericReceiverBase
        {
            // The first receiver of that type in the fixture's list, the same instance the fixture
            // holds.
            return fx.Receivers.OfType<T>().First();
        }

        /// <summary>A repository on the program's own session factory.</summary>
        static T R<T>() where T : HibernateDaoSupport, new()
        {
            // Borrows the session factory of the program's HostRepository, so the test reads and
            // writes the same database the server uses.
            return new T { SessionFactory = ((HibernateDaoSupport)HostTimingControlHelper.HostRepository).SessionFactory };
        }

        /// <summary>An RCU of hotel 1001 (or the given one) with a free host number, saved in the database if asked.</summary>
        static KnownRcu NewRcu(bool save, int hotelCode = 1001)
        {
            var hosts = R<HostRepository>();
            HostNumber n;
            // Build and Floor take the low and the next byte of the hotel code: 1001 is 0x03E9,
            // giving Build 233 and Floor 3. Room is drawn from 10 to 255 and unit from 1 to 255,
            // again and again until no host has that number.
            do n = new HostNumber { NBuild = (byte)hotelCode, NFloor = (byte)(hotelCode >> 8), NRoom = (byte)Rnd.Next(10, 256), NUnit = (byte)Rnd.Next(1, 256) };
            while (hosts.GetByHostNumber(n.ToString()) != null);
            var host = new Host
            {
                HostNumber = n.ToString(), MAC = Guid.NewGuid().ToString("N").Substring(0, 12), RoomNumber = "8001", IP = "10.0.0.2", Version = "V1",
                SysHotel = R<SysHotelRepository>().Get(1), RoomType = R<RoomTypeRepository>().Get(1), RoomStatus = R<RoomStatusRepository>().Get(16),
                RunTime = DateTime.Now, ExpireTime = DateTime.Now, SetExpireTime = DateTime.Now, Last_Modified_Time = DateTime.Now
            };
            // Unsaved hosts serve tests that only read the frames sent to them; their ID stays at
            // its default unless a test sets one.
            if (save)
                hosts.Save(host);
            // The KnownRcu constructor sends the heartbeat, so the host can be reached once this
            // returns.
            return new KnownRcu(n, host);
        }

        /// <summary>Polls until the condition holds (database writes run in the server's tasks).</summary>
        static void Eventually(Func<bool> condition)
        {
            // Checks every 100 ms for about 10 seconds; the Assert fails the test once the
            // deadline has passed with the condition still false.
            for (var end = DateTime.Now.AddSeconds(10); !condition(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }

        static string Form(Request r, string key)
        {
            // Parses a form-encoded body: pairs split on '&', each on its first '=' only, and the
            // value is URL-decoded; null when the key is missing.
            return r.Body.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p[0] == key).Select(p => WebUtility.UrlDecode(p[1])).FirstOrDefault();
        }

        /// <summary>The relay POST (debug_log_report_url) of the topic whose payload matches.</summary>
        T Relay<T>(string topic, Func<T, bool> match)
        {
            // Each request is checked by topic first, and only then is its payload deserialized
            // and tested, so match sees only payloads of that topic.
            var r = http.WaitFor(x => Form(x, "topic") == topic && match(JsonConvert.DeserializeObject<T>(Form(x, "payload"))));
            Assert.NotNull(r);
            // Deserializes the matched payload again to hand it back to the test.
            return JsonConvert.DeserializeObject<T>(Form(r, "payload"));
        }

        /// <summary>Checks a frame the server sent: command, frame number (if given), length and CRC; returns its body.</summary>
        static byte[] Body(byte[] frame, CommandType cmd, int frameNo = -1)
        {
            Assert.NotNull(frame);
            // The header is read from the frame's first bytes as a SystemHeader struct.
            var header = (SystemHeader)StructConverter.BytesToStruct(frame, typeof(SystemHeader));
            Assert.Equal((byte)cmd, header.CmdType);
            // FrameLength counts the whole frame, header and CRC included.
            Assert.Equal(frame.Length, header.FrameLength);
            // The last two bytes hold the CRC16 of everything before them, read by BitConverter in
            // the machine's byte order, little-endian on the usual platforms.
            Assert.Equal(Tools.CRC16(frame, frame.Length - 2), BitConverter.ToUInt16(frame, frame.Length - 2));
            if (frameNo >= 0)
                Assert.Equal(frameNo, header.FrameNo);
            // The body lies between the 15-byte header and the 2-byte CRC: a 21-byte frame yields
            // 4 body bytes.
            return frame.Skip(15).Take(frame.Length - 17).ToArray();
        }

        [Fact]
        public void UpgradeReportsFromTheRcuReachDatabaseRedisAndRelay()
        {
            using (var rcu = NewRcu(true))
            {
                // A pending upgrade status 0 for this host, which the version report below must
                // move to 1.
                var status = new HostUpdateStatus { Host = rcu.Host, Status = 0, PublishTime = DateTime.Now, UpdatedTime = DateTime.Now };
                Receiver<UploadCurrentVersionReceiver>().HostUpdateStatusRepository.Save(status);
                // All upgrade reports in this test are relayed under this topic.
                string topic = "dordarel/upgrade_progress/report/1";

                // 0x0B: a new version is stored, the pending upgrade is done, and it is relayed.
                rcu.Send(Frame(CommandType.UploadCurrentVersion, 0x8101, rcu.Number, Encoding.ASCII.GetBytes("V2".PadRight(17, '\0'))));
                Relay<BarData>(topic, b => b.HostID == rcu.Host.ID && b.Version == "V2");
                // The database writes land apart from the relay, in the server's tasks, so they
                // are polled for.
                Eventually(() => R<HostRepository>().Get(rcu.Host.ID).Version == "V2" && R<HostUpdateStatusRepository>().Get(status.ID).Status == 1);

                // 0x0A: completion is acknowledged and marked on the host.
                var body = new byte[22];
                // A 22-byte body whose first byte is 1 reports completion.
                body[0] = 1;
                // Ask waits for the server's reply, and Body checks that it is an UpdateHost frame
                // keeping the frame number 0x8102.
                Body(rcu.Ask(Frame(CommandType.UpdateHost, 0x8102, rcu.Number, body)), CommandType.UpdateHost, 0x8102);
                // The relay must carry the completed status for this host.
                Relay<BarData>(topic, b => b.HostID == rcu.Host.ID && b.Upgrade_status == "升级完成");
                Eventually(() => R<HostRepository>().Get(rcu.Host.ID).UpgradeStatus == 1);

                // 0xB6 is read only for a host the server holds in memory: its secret report puts it there.
                var secret = Guid.NewGuid().ToString("N");
                // Ten leading bytes, then the secret as UTF-8; the stored HostSecret must equal
                // it.
                rcu.Send(Frame(CommandType.GetHostSecret, 0x8103, rcu.Number, new byte[10].Concat(Encoding.UTF8.GetBytes(secret)).ToArray()));
                Eventually(() => R<HostRepository>().Get(rcu.Host.ID).HostSecret == secret);
                // Body bytes: 2, 0, then 200, 0 and 37, 0 as little-endian 16-bit values, then the
                // name length 6 and /a.bin. 37 of 200 is 18.5 percent, shown as 18%.
                rcu.Send(Frame(CommandType.UpdateProgressBar, 0x8104, rcu.Number, 2, 0, 200, 0, 37, 0, 6, (byte)'/', (byte)'a', (byte)'.', (byte)'b', (byte)'i', (byte)'n'));
                var bar = Relay<BarData>(topic, b => b.HostID == rcu.Host.ID && b.FileCurrentNumber == 37);
                Assert.Equal("18%", bar.BaiFenBi);
                Assert.Equal("/a.bin", bar.FileName);
                // The same bar is cached in Redis under UPGradeProgressBar_ plus the host ID.
                Assert.Equal("18%", CSRedisCacheHelper.Get<BarData>("UPGradeProgressBar_" + rcu.Host.ID).BaiFenBi);
            }
        }

        /// <summary>An upgrade file under the program's folder: its name from the first '/', and its MD5.</summary>
        static string UpgradeFile(string name, int size, out byte[] md5)
        {
            // The href starts with '/' and is appended to the program's path, so the file lands in
            // the program's folder.
            string href = "/" + name;
            var content = new byte[size];
            // Random content gives each run a fresh MD5.
            Rnd.NextBytes(content);
            File.WriteAllBytes(Tools.GetApplicationPath() + href, content);
            md5 = MD5.Create().ComputeHash(content);
            return href;
        }

        static string Hex(byte[] bytes)
        {
            // Uppercase hex digits without dashes, the MD5 form the receivers are given.
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        [Fact]
        public void TftpUpgradeRequestAndTheRcuReply()
        {
            using (var rcu = NewRcu(true))
            {
                byte[] md5;
                string href = UpgradeFile("upgrade_tftp.bin", 1025, out md5);
                // Update gets no HostUpdate row, file type 1, the href, the MD5 in hex and the
                // single host.
                Receiver<UpdateHostReceiver>().Update(null, (FileType)1, href, Hex(md5), new List<Host> { rcu.Host });

                // MessageIP 127.0.0.1 (tb_SysSetting), TFTPPort 6969, MD5, 3 blocks of 512, type, name.
                var expected = new byte[] { 127, 0, 0, 1, 0x39, 0x1B }.Concat(md5).Concat(new byte[] { 3, 0, 1 }).Concat(Encoding.ASCII.GetBytes(href));
                // 6969 is 0x1B39, sent low byte first as 0x39, 0x1B; 1025 bytes need 3 blocks of
                // 512 (512 + 512 + 1), sent as 3, 0 before type 1.
                Assert.Equal(expected, Body(rcu.Next(), CommandType.TFTPUpdate, 0xFFFF));

                var reply = new byte[22];
                reply[0] = 1;
                // The RCU's reply with first byte 1 is acknowledged with a TFTPUpdate frame, and
                // the host's UpgradeStatus becomes 1.
                Body(rcu.Ask(Frame(CommandType.TFTPUpdate, 0xFFFF, rcu.Number, reply)), CommandType.TFTPUpdate);
                Eventually(() => R<HostRepository>().Get(rcu.Host.ID).UpgradeStatus == 1);
                Relay<BarData>("dordarel/upgrade_progress/report/1", b => b.HostID == rcu.Host.ID && b.Upgrade_status == "升级完成");
            }
        }

        [Fact]
        public void FtpUpgradeRequestAndTheRcuReply()
        {
            using (var rcu = NewRcu(true))
            {
                byte[] md5;
                string href = UpgradeFile("upgrade_ftp.bin", 600, out md5);
                var update = new HostUpdate { HotelID = 1, Href = href, Md5 = Hex(md5) };
                // The HostUpdate is saved so that a status row for this host and update can be
                // stored when the request goes out.
                R<HostUpdateRepository>().Save(update);
                var ftp = Receiver<UpdateHostFTPReceiver>();
                ftp.Update(update, (FileType)0, href, update.Md5, new List<Host> { rcu.Host });

                // FTP 127.0.0.1:21, MD5, type, the lengths of user, password and name, then those (tb_SysSetting).
                var expected = new byte[] { 127, 0, 0, 1, 21, 0 }.Concat(md5).Concat(new byte[] { 0, 7, 7, (byte)href.Length })
                    .Concat(Encoding.ASCII.GetBytes("ftpuserftpuser" + href));
                // Port 21 is sent as 21, 0; user and password are seven characters each, then the
                // href length, 16 for /upgrade_ftp.bin.
                Assert.Equal(expected, Body(rcu.Next(), CommandType.FTPUpdate, 0xFFFF));
                // Sending stores the status row at Initialize.
                Assert.Equal((int)HostUpdateStatusType.Initialize, ftp.HostUpdateStatusRepository.Get(rcu.Host, update).Status);

                // Downloading is acknowledged and stored.
                var reply = new byte[22];
                // The reply's first byte carries the new status, here Downloading.
                reply[0] = (byte)HostUpdateStatusType.Downloading;
                Body(rcu.Ask(Frame(CommandType.FTPUpdate, 0xFFFF, rcu.Number, reply)), CommandType.FTPUpdate);
                // The acknowledged status replaces Initialize in the database.
                Eventually(() => ftp.HostUpdateStatusRepository.Get(rcu.Host, update).Status == (int)HostUpdateStatusType.Downloading);
            }
        }

        [Fact]
        public void ConfigUpgradeRequest()
        {
            using (var rcu = NewRcu(false))
            {
                byte[] md5;
                string href = UpgradeFile("upgrade.cfg", 1300, out md5);
                var config = Receiver<UpdateConfigReceiver>();
                // The host is not in the database, yet the frame is still sent to it.
                config.Update(new HostUpdate { Href = href, Md5 = Hex(md5) }, new List<Host> { rcu.Host });

                // MD5, 3 blocks, this machine's IPv4, MessagePort 3339 (tb_SysSetting).
                var expected = md5.Concat(new byte[] { 3, 0 }).Concat(IPAddress.Parse(Tools.GetLocalIP()).GetAddressBytes()).Concat(new byte[] { 0x0B, 0x0D });
                // 1300 bytes need 3 blocks of 512; MessagePort 3339 is 0x0D0B, sent as 0x0B, 0x0D
                // after the four address bytes.
                Assert.Equal(expected, Body(rcu.Next(), CommandType.UpdateConfig, 0xFFFF));

                // A file that is not there stops the upgrade before anything is sent.
                Assert.Throws<ApplicationException>(() => config.Update(new HostUpdate { Href = "/missing.cfg", Md5 = Hex(md5) }, new List<Host> { rcu.Host }));
                // No frame arrives within a second after the failed call.
                Assert.Null(rcu.Next(1000));
            }
        }

        [Fact]
        public void LicenceFileIsRefusedAndAccreditSendsNothing()
        {
            using (var rcu = NewRcu(false))
            {
                byte[] md5;
                string href = UpgradeFile("rcu_validity.lic", 64, out md5);
                // The licence file is refused with an ApplicationException, and the host's
                // AuthorizedHours stay 0.
                var ex = Assert.Throws<ApplicationException>(() => Receiver<UpdateRCUFileReceiver>().Update(new HostUpdate { Href = href }, new List<Host> { rcu.Host }));
                Assert.Contains("无效的RCU有效期文件", ex.Message);
                Assert.Equal(0, rcu.Host.AuthorizedHours);

                var accredit = Receiver<AuthorizationReceiver>();
                // Authorizing for thirty days sends no frame to the RCU, and a deadline two days
                // back throws OverflowException.
                accredit.AccreditForHost(new List<Host> { rcu.Host }, DateTime.Now.AddDays(30));
                Assert.Null(rcu.Next(1000));
                Assert.Throws<OverflowException>(() => accredit.AccreditForHost(new List<Host> { rcu.Host }, DateTime.Now.AddDays(-2)));
            }
        }

        [Fact]
        public void DeviceControlFramesAndRepeats()
        {
            using (var rcu = NewRcu(false))
            {
                var control = Receiver<DeviceControlReceiver>();
                // Three devices: a light with status 1 and brightness 80, an air conditioner with
                // mode value 27928, and a group address.
                control.Send(rcu.Host, new List<Device>
                {
                    new Device { Address = "001002003", AddressType = AddressType.DeviceAddress, Type = DeviceType.Light, Status = 1, Brightness = 80 },
                    new Device { Address = "007001001", AddressType = AddressType.DeviceAddress, Type = DeviceType.AirCondition, AirExecMode = 27928 },
                    new Device { Address = "1.2.3", AddressType = AddressType.GroupAddress, Status = 1 },
                });
                // One count byte, then six bytes per device: 1 + 3 × 6 = 19. 27928 is 0x6D18, sent
                // as 0x18, 0x6D.
                Assert.Equal(new byte[] { 3, 1, 2, 3, 0, 1, 80, 7, 1, 1, 0, 0x18, 0x6D, 0, 1, 2, 3, 1, 0 }, Body(rcu.Next(), CommandType.DeviceControl));

                // A repeat under one key keeps the first frame number.
                string key = Guid.NewGuid().ToString("N");
                var light = new Device { Address = "001002003", AddressType = AddressType.DeviceAddress, Type = DeviceType.Light, Status = 0 };
                control.Send_Repeat(key, rcu.Host, light);
                // The frame number of the first repeat is kept for the comparison below.
                var first = (SystemHeader)StructConverter.BytesToStruct(rcu.Next(), typeof(SystemHeader));
                // A plain Send in between is read and dropped; it does not change the number the
                // key reuses.
                control.Send(rcu.Host, light);
                rcu.Next();
                control.Send_Repeat(key, rcu.Host, light);
                // Status 0 gives the value bytes 0, 0.
                Assert.Equal(new byte[] { 1, 1, 2, 3, 0, 0, 0 }, Body(rcu.Next(), CommandType.DeviceControl, first.FrameNo));
            }
        }

        [Fact]
        public void AirConditionCommands()
        {
            using (var rcu = NewRcu(false))
            {
                var air = Receiver<AirConditionStatusReceiver>();
                air.SendAirConditionSetting(new HostAir
                {
                    Modal = new RoomTypeModal { ModalType = new ModalType { ID = 2 } }, OnOff = true, SettingTemp = 24, CompensatoryTemp = -1.5f,
                    Speed = 3, Mode = 1, SleepFlag = true, SleepStartTime = "22:30", SleepEndTime = "07:00"
                }, rcu.Host);
                var body = Body(rcu.Next(), CommandType.AirConditionStatus);
                Assert.Equal(41, body.Length);
                // Modal type 2, on 1, set temperature 24, then 0x8F for the compensation of -1.5
                // (0x80 with 15), speed 3 and mode 1.
                Assert.Equal(new byte[] { 2, 1, 24, 0x8F, 3, 1 }, body.Take(6));
                // From offset 22: sleep flag 1, start 22:30 as 22, 30, and end 07:00 as 7, 0.
                Assert.Equal(new byte[] { 1, 22, 30, 7, 0 }, body.Skip(22).Take(5));

                air.SetLockTemp(rcu.Host, 2, true, 26);
                // SetLockTemp sends the modal type, the IsLock property, 1 for locked and the
                // temperature 26.
                Assert.Equal(new byte[] { 2, (byte)AirProperty.IsLock, 1, 26 }, Body(rcu.Next(), CommandType.AirConditionStatus));
                // Multi-byte properties must go through their own methods.
                Assert.Throws<ApplicationException>(() => air.SetAirProperty(rcu.Host, 2, AirProperty.IsLock, 1));
            }
        }

        [Fact]
        public void RoomStatusPushes()
        {
            using (var rcu = NewRcu(false))
            {
                var changed = Receiver<RoomStatusChangedReceiver>();
                var ask = Receiver<AskRoomStatusChangedReceiver>();
                var status = new RoomStatus { ID = 2 };
                // Status ID 2 is sent followed by 1; the self-sent variant below sends 0 there
                // instead.
                changed.SendRoomStatus(rcu.Host, status);
                Assert.Equal(new byte[] { 2, 1 }, Body(rcu.Next(), CommandType.RoomStatusChanged));
                // The frame number is given as two bytes, low first: 0x05, 0x81 becomes 0x8105.
                changed.SendRoomStatusSelfWithFrameNo(rcu.Host.HostNumber, rcu.Host.MAC, status, new byte[] { 0x05, 0x81 });
                Assert.Equal(new byte[] { 2, 0 }, Body(rcu.Next(), CommandType.RoomStatusChanged, 0x8105));
                ask.SendRoomStatusSelf(rcu.Host.HostNumber, rcu.Host.MAC, status, new byte[] { 0x06, 0x81 });
                // The AskRoomStatus frame carries only the status ID; the New variant appends its
                // extra argument, 3.
                Assert.Equal(new byte[] { 2 }, Body(rcu.Next(), CommandType.AskRoomStatus, 0x8106));
                ask.SendRoomStatusSelfNew(rcu.Host.HostNumber, rcu.Host.MAC, status, new byte[] { 0x07, 0x81 }, 3);
                Assert.Equal(new byte[] { 2, 3 }, Body(rcu.Next(), CommandType.AskRoomStatus, 0x8107));
            }
        }

        [Fact]
        public void OneShotCommands()
        {
            using (var rcu = NewRcu(false))
            {
                var host = rcu.Host;
                // These fields are set only in memory and feed the frames below; nothing is saved.
                host.ID = 7;
                host.SysHotel = new SysHotel { Code = "1001", StartDayTime = 6, EndDayTime = 18 };
                host.RoomType = new RoomType { ID = 1, Name = "Std" };
                host.DeviceName = "0A1B";
                host.DeviceSecret = "sec";
                // Each expectation runs one send, then reads the next frame and compares its body.
                Action<Action, CommandType, byte[]> expect = (send, cmd, body) =>
                {
                    send();
                    Assert.Equal(body, Body(rcu.Next(), cmd));
                };
                expect(() => Receiver<CurtainControlReceiver>().SendCtrl(host, 5, (CurtainCtrl)2), CommandType.CurtainControl, new byte[] { 5, 2 });
                expect(() => Receiver<MusicControlReceiver>().SendKey(host, (MusicKey)3), CommandType.MusicControl, new byte[] { 0, 3 });
                expect(() => Receiver<TVControlReceiver>().SendKey(host, (TvKey)4), CommandType.TvControl, new byte[] { 1, 4 });
                expect(() => Receiver<PowerSupplyControlReceiver>().SendCtrl(host, (PowerSupplyCtrl)1), CommandType.PowerSupplyControl, new byte[] { 1 });
                expect(() => Receiver<UnlockControlReceiver>().Send(host), CommandType.UnlockControl, new byte[] { 1 });
                // IP, mask and gateway as four bytes each, then port 3339 low byte first.
                expect(() => Receiver<NetworkSettingReceiver>().SetNetwork(host, "192.168.1.20", "255.255.255.0", "192.168.1.1", 3339),
                    CommandType.NetworkSetting, new byte[] { 192, 168, 1, 20, 255, 255, 255, 0, 192, 168, 1, 1, 0x0B, 0x0D });
                // After four leading bytes, DeviceName 0A1B goes out as the bytes 0x0A, 0x1B and
                // the secret sec as ASCII 115, 101, 99.
                expect(() => Receiver<DeviceSecretReceiver>().Send(host), CommandType.SetDeviceSecret, new byte[] { 84, 83, 87, 49, 0x0A, 0x1B, 115, 101, 99 });
                // StartDayTime 6 and EndDayTime 18 from the hotel.
                expect(() => Receiver<HotelTimeReceiver>().Send(host), CommandType.HotelTime, new byte[] { 6, 18 });
                expect(() => Receiver<ConnectingRoomReceiver>().ConnectRoom(new List<Host> { host, new Host { HostNumber = "x", IP = "10.0.0.3" } }),
                    CommandType.ConnectingRoom, new byte[] { 1, 2, 10, 0, 0, 2, 10, 0, 0, 3 });

                // The register block: 11 tag/value pairs, hotel code, host ID, room type ID, room number, room type name.
                Receiver<HostRegisterSetReceiver>().Send(host);
                var block = Body(rcu.Next(), CommandType.SetRegister);
                Assert.Equal(89, block.Length);
                // Count 11, then little-endian 4-byte tags and values: hotel code 1001 as 0xE9, 3,
                // 0, 0, host ID 7, room type ID 1, then room number 8001 in ASCII.
                Assert.Equal(new byte[] { 11, 0x38, 0, 0, 0, 0xE9, 3, 0, 0, 0x44, 0, 0, 0, 7, 0, 0, 0, 0x48, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 56, 48, 48, 49 }, block.Take(33));
                // At offset 57 another 4-byte tag comes before the room type name Std and a NUL.
                Assert.Equal(new byte[] { 0x10, 1, 0, 0, 83, 116, 100, 0 }, block.Skip(57).Take(8));
            }
        }

        // Hotel 1564 gets its fixed address; any other hotel the one log-nas.example resolves to
        // (.ci/services.sh maps that name to this machine where it does not resolve).
        [Fact]
        public void RcuLogServerQueryGetsTheHotelsLogAddress()
        {
            using (var rcu = NewRcu(false, 1564))
            {
                // For this hotel code the log-server query is answered with the fixed four address
                // bytes.
                Assert.Equal(new byte[] { 203, 0, 113, 26 }, Body(rcu.Ask(Frame(CommandType.SetRCULog, 0x8201, rcu.Number)), CommandType.SetRCULog));
            }
            // For the other hotels the answer is compared with whatever IPv4 the name resolves to
            // on this machine.
            var nas = Dns.GetHostAddresses("log-nas.example").First(a => a.AddressFamily == AddressFamily.InterNetwork);
            using (var rcu = NewRcu(false))
            {
                Assert.Equal(nas.GetAddressBytes(), Body(rcu.Ask(Frame(CommandType.SetRCULog, 0x8202, rcu.Number)), CommandType.SetRCULog));
            }
        }

        [Fact]
        public void TftpLogSettingAndReport()
        {
            using (var rcu = NewRcu(true))
            {
                // The setting bytes go out unchanged as the body.
                Receiver<TFTPSettingReceiver>().Send_Setting_Data(new byte[] { 0xFF, 0x45, 0x00 }, rcu.Host.HostNumber, rcu.Host.MAC);
                Assert.Equal(new byte[] { 0xFF, 0x45, 0x00 }, Body(rcu.Next(), CommandType.TFTPLog_Setting));

                // The report (trigger, port 69, last time 30, domain) is stored and relayed; a second one updates the row.
                var tftp = Receiver<TFTPReceiver>().TFTPLogRepository;
                // Trigger 0xFF, then port 69 and last time 30 as little-endian 16-bit values, then
                // the domain length 8 and log.test.
                rcu.Send(Frame(CommandType.TFTPLog, 0x8301, rcu.Number, new byte[] { 0xFF, 69, 0, 30, 0, 8 }.Concat(Encoding.UTF8.GetBytes("log.test")).ToArray()));
                Relay<TFTP_Set>("dordarel/tftp/report/1", s => s.HostID == rcu.Host.ID && s.IsTrigger && s.TargetPort == 69 && s.LastTime == 30 && s.TargetDomain == "log.test");
                // A second report with trigger 0 and no domain updates the same row.
                rcu.Send(Frame(CommandType.TFTPLog, 0x8302, rcu.Number, 0, 69, 0, 30, 0, 0));
                Eventually(() => tftp.GetDataBy(1, rcu.Host.ID) != null && !tftp.GetDataBy(1, rcu.Host.ID).IsTrigger);
                // There is still a single row for the host.
                Assert.Equal(1, tftp.LoadAll().Count(s => s.HostID == rcu.Host.ID));
            }
        }

        [Fact]
        public void TimedGroupSceneIsSentToTheRcu()
        {
            using (var rcu = NewRcu(true))
            {
                var scene = new RoomTypeScene { RoomType = rcu.Host.RoomType, Type = SceneType.组控, GroupAddress = "1.2.3" };
                // The scene with group address 1.2.3 on the host's room type is saved through the
                // helper's repository.
                HostTimingControlHelper.RoomTypeSceneRepository.Save(scene);
                // The row before it fails (its scene is gone), and the pass goes on to this one.
                var gone = new HostTimingControl { ExecTime = DateTime.Now };
                // Both timing rows are saved first so their IDs exist for the SQL below.
                HostTimingControlHelper.HostTimingControlRepository.Save(gone);
                var timing = new HostTimingControl { ExecTime = DateTime.Now };
                HostTimingControlHelper.HostTimingControlRepository.Save(timing);
                using (var session = R<HostRepository>().SessionFactory.OpenSession())
                {
                    // Raw SQL sets the timing fields: type 1, the current HH:mm so that this pass
                    // picks the rows up, the host's ID, and scene 0 for the row that must fail.
                    foreach (var t in new[] { gone, timing })
                        session.CreateSQLQuery("UPDATE tb_HostTimingControl SET TimingType=1, Timing=?, HostIDs=?, RoomTypeSceneID=?, RoomStatusID=0, RoomCardTypeID=-1 WHERE ID=?")
                            .SetString(0, DateTime.Now.ToString("HH:mm")).SetString(1, rcu.Host.ID.ToString()).SetInt32(2, t == gone ? 0 : scene.ID).SetInt32(3, t.ID).ExecuteUpdate();
                }

                // One timing pass with the device-control receiver sends the scene to the RCU.
                HostTimingControlHelper.HostTimingControl(Receiver<DeviceControlReceiver>());
                // Count 1, address bytes 0, 1, 2, 3 for group address 1.2.3, then value 1, 0.
                Assert.Equal(new byte[] { 1, 0, 1, 2, 3, 1, 0 }, Body(rcu.Next(), CommandType.DeviceControl));
                // ExecStatus is set on the row once it has run.
                Eventually(() => HostTimingControlHelper.HostTimingControlRepository.Get(timing.ID).ExecStatus);
                // The rows are removed so that later passes do not run them again.
                HostTimingControlHelper.HostTimingControlRepository.Delete(timing.ID);
                HostTimingControlHelper.HostTimingControlRepository.Delete(gone.ID);
            }
        }

        /// <summary>
        /// An RCU of a known host. Its first heartbeat is acknowledged once the server has stored
        /// its endpoint, so commands to its host number reach this socket after that.
        /// </summary>
        public sealed class KnownRcu : Rcu
        {
            /// <summary>
            /// The host number that the heartbeat and later frames carry.
            /// </summary>
            public readonly HostNumber Number;
            public readonly Host Host;

            public KnownRcu(HostNumber number, Host host)
            {
                Number = number;
                Host = host;
                // A heartbeat with frame number 0x8000; a null reply fails here, before any test
                // uses the RCU.
                Assert.NotNull(Ask(Frame(CommandType.HeartBeat, 0x8000, number)));
            }
        }
    }
}
