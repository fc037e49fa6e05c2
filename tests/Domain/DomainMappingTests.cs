/*
 * Checks the NHibernate mappings of the Domain entities against the seeded database through one
 * static session factory built from the configuration file. Seed rows must load with their
 * associations, a new log row must survive a round trip, and a detached HostModal holding only its
 * keys must update the existing row.
 */
using System;
using System.Linq;
using Domain;
using NHibernate;
using NHibernate.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The mappings of Domain against the MariaDB schema of db/schema.sql (seed rows included).
    /// </summary>
    public class DomainMappingTests
    {
        static readonly ISessionFactory Factory = new NHibernate.Cfg.Configuration().Configure().BuildSessionFactory();

        [Fact]
        public void SessionFactoryFromAppConfigLoadsTheSeedAndSaves()
        {
            using (var session = Factory.OpenSession())
            {
                var host = session.Query<Host>().Single(h => h.HostNumber == "233003003001");
                Assert.Equal("1001", host.SysHotel.Code);
                Assert.Equal("空房", host.RoomStatus.Name);
                Assert.Equal("3339", session.Query<SysSetting>().Single(s => s.Name == "MessagePort").Value);

                var log = new SysSystemLogs { Action = "test", Time = DateTime.Now, HotelID = host.SysHotel.ID };
                session.Save(log);
                session.Flush();
                // Clear empties the session cache, so Get has to read the row back from the
                // database rather than return the instance just saved.
                session.Clear();
                Assert.Equal("test", session.Get<SysSystemLogs>(log.ID).Action);
            }
        }

        [Fact]
        public void HostModalRebuiltFromTheCacheUpdatesItsRow()
        {
            // RoomStatusReceiver updates a new HostModal holding only the host ID and the modal ID.
            int modalID;
            using (var session = Factory.OpenSession())
            {
                var modal = new RoomTypeModal { Name = "light", ModalAddress = "001001001", Type = DeviceType.Light };
                session.Save(modal);
                session.Save(new HostModal { HostID = 1, Modal = modal, Status = 2 });
                session.Flush();
                modalID = modal.ID;
            }
            using (var session = Factory.OpenSession())
            {
                // Update attaches a fresh object by its identifier, so the row written in the
                // first session is the one changed, as the third session shows.
                session.Update(new HostModal { HostID = 1, Modal = new RoomTypeModal { ID = modalID }, Status = 1 });
                session.Flush();
            }
            using (var session = Factory.OpenSession())
            {
                var row = session.Query<HostModal>().Single(r => r.HostID == 1 && r.Modal.ID == modalID);
                Assert.Equal(1, row.Status);
                // The modal stub carried only an ID, yet the modal keeps its Light type, so
                // updating the HostModal leaves the RoomTypeModal row as it was.
                Assert.Equal(DeviceType.Light, row.Modal.Type);
            }
        }
    }
}
