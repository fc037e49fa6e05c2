/*
 * Checks that the server answers a time sync only after it has seen a heartbeat and then a protect
 * report from the host. The answer carries the time and the hotel's day hours from the database,
 * and without either earlier frame no reply arrives within 1.5 s.
 */
using System;
using Common;
using RCUHost.Protocols;
using Xunit;
using static Tests.RCUHostServerFixture;

namespace Tests
{
    [Collection("RCUHost")]
    public class SyncTimeTests
    {
        // Seeded host 233003003001 of hotel 1001 (db/schema.sql).
        static readonly HostNumber Host = new HostNumber { NBuild = 233, NFloor = 3, NRoom = 3, NUnit = 1 };

        [Fact]
        public void TimeSyncAfterHeartbeatAndProtectReportGetsTheTimeAndTheHotelDay()
        {
            // Any reply counts; it shows the heartbeat was received.
            Assert.NotNull(Send(5000, Frame(CommandType.HeartBeat, 0x8000, Host)));
            // Both frames go from one socket and Send keeps only the first reply, so the
            // assertions require it to be the SyncTime answer.
            var reply = Send(5000, Frame(CommandType.ProtectReport, 0x8001, Host), Frame(CommandType.SyncTime, 0x8002, Host));

            Assert.NotNull(reply);
            var header = (SystemHeader)StructConverter.BytesToStruct(reply, typeof(SystemHeader));
            Assert.Equal((byte)CommandType.SyncTime, header.CmdType);
            Assert.Equal(0x8002, header.FrameNo);
            // 27 is the 15-byte header, the 10-byte time packet read at offset 15, and the 2-byte
            // CRC.
            Assert.Equal(27, header.FrameLength);
            var time = (SyncTimePacket)StructConverter.BytesToStruct(reply, 15, typeof(SyncTimePacket));
            Assert.Equal(DateTime.Now.Year, time.Year);
            // Hotel 1001's day hours from the database (0 and 0), not the defaults 6 and 18.
            Assert.Equal(0, time.StartDayTime);
            Assert.Equal(0, time.EndDayTime);
        }

        [Fact]
        public void TimeSyncWithoutHeartbeatOrProtectReportIsDropped()
        {
            var noHeartbeat = new HostNumber { NBuild = 233, NFloor = 3, NRoom = 4, NUnit = 1 };
            // Host 233.3.4 sends no heartbeat first.
            Assert.Null(Send(1500, Frame(CommandType.ProtectReport, 0x8003, noHeartbeat), Frame(CommandType.SyncTime, 0x8004, noHeartbeat)));
            var noProtectReport = new HostNumber { NBuild = 233, NFloor = 3, NRoom = 5, NUnit = 1 };
            Assert.NotNull(Send(5000, Frame(CommandType.HeartBeat, 0x8005, noProtectReport)));
            // This host sent a heartbeat but no protect report.
            Assert.Null(Send(1500, Frame(CommandType.SyncTime, 0x8006, noProtectReport)));
        }
    }
}
