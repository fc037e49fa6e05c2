/*
 * Exercises the Dao.Implement repositories against the seeded database. One static session factory
 * built from the configuration file serves the repositories, which Repo<T> creates on demand. The
 * helpers U, NewHotelID and NewHost make rows with fresh unique values, and the tests then look
 * these rows up, update them and delete them through the repositories. Sql runs raw statements on
 * a short session to set columns the entities are not given here. Several tests lean on seed rows:
 * hotel 1 with code 1001, room type 1, room status 16, host 233003003001 and the MessagePort
 * setting.
 */
using System;
using System.Linq;
using Dao.Implement;
using Domain;
using NHibernate;
using Spring.Data.NHibernate.Generic.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Dao repositories against MariaDB (db/schema.sql), wired as the program wires them. Each
    /// test makes its own rows with unique values, so the order of the tests does not matter.
    /// </summary>
    public class DaoTests
    {
        /// <summary>
        /// Built once for the class because building a session factory is costly; Configure() with
        /// no arguments reads the NHibernate settings from the configuration file.
        /// </summary>
        static readonly ISessionFactory Factory = new NHibernate.Cfg.Configuration().Configure().BuildSessionFactory();

        static T Repo<T>() where T : HibernateDaoSupport, new()
        {
            // Each call returns a new repository with only its SessionFactory set, so all of them
            // share the one factory and the same database.
            return new T { SessionFactory = Factory };
        }

        static string U()
        {
            // Twelve of the 32 hex digits of a new GUID, enough that rows from earlier runs or
            // other tests do not clash on lookups by code, MAC or account.
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        static int NewHotelID()
        {
            var hotel = new SysHotel { Code = U(), Name = "test" };
            Repo<SysHotelRepository>().Save(hotel);
            // Save fills in the generated ID, which is read back right after.
            return hotel.ID;
        }

        static Host NewHost()
        {
            // The three lookup keys are fresh, while hotel, room type and room status point at
            // seed rows with IDs 1, 1 and 16.
            var host = new Host
            {
                HostNumber = U(), MAC = U(), RoomNumber = U(), Version = "C1",
                SysHotel = Repo<SysHotelRepository>().Get(1), RoomType = Repo<RoomTypeRepository>().Get(1),
                RoomStatus = Repo<RoomStatusRepository>().Get(16), RunTime = DateTime.Now, ExpireTime = DateTime.Now,
                SetExpireTime = DateTime.Now, Last_Modified_Time = DateTime.Now
            };
            Repo<HostRepository>().Save(host);
            return host;
        }

        static void Sql(string sql, params object[] values)
        {
            using (var session = Factory.OpenSession())
            {
                var query = session.CreateSQLQuery(sql);
                // Parameters are positional: each ? is bound in turn to values[i], so the
                // arguments must follow the order of the placeholders.
                for (int i = 0; i < values.Length; i++)
                    query.SetParameter(i, values[i]);
                query.ExecuteUpdate();
            }
        }

        [Fact]
        public void HostLookups()
        {
            var hosts = Repo<HostRepository>();
            // The seed host, looked up by host number together with its hotel's code.
            var seed = hosts.GetByHostNumber("233003003001", "1001");
            // Read after the call returned: the hotel loads lazily.
            Assert.Equal("1001", seed.SysHotel.Code);
            // The same host number under another hotel code finds nothing, so the lookup filters
            // on both.
            Assert.Null(hosts.GetByHostNumber("233003003001", "9999"));

            var host = NewHost();
            Assert.Equal(host.ID, hosts.GetByHostNumber(host.HostNumber).ID);
            Assert.Equal(host.ID, hosts.GetByMAC(host.MAC, 1).ID);
            Assert.Contains(hosts.LoadByMac(host.MAC), h => h.ID == host.ID);
            // Delete keeps the row: afterwards the lookup by host number misses it, Get still
            // finds it by ID, and its MAC carries a -del suffix.
            hosts.Delete(host.ID);
            Assert.Null(hosts.GetByHostNumber(host.HostNumber));
            Assert.Equal(host.MAC + "-del", hosts.Get(host.ID).MAC);
        }

        [Fact]
        public void HostStatusSetters()
        {
            var hosts = Repo<HostRepository>();
            var host = NewHost();
            // The setters are checked together by the single reload below, which reads each value
            // back from the database.
            hosts.SetLockStatus(host, 2);
            hosts.SetDoorLockStatus(host, true);
            hosts.SetUpgradeStatus(host, 3);
            // SetHostByField names the property to set as a string.
            hosts.SetHostByField(host.ID, "PowerSupply", true);
            hosts.SetModelAndLauncher(host, "10.0.0.9", 25, "M1", "L1", new DateTime(2030, 1, 1), new DateTime(2030, 1, 2));
            var back = hosts.Get(host.ID);
            Assert.Equal(2, back.LockStatus);
            Assert.True(back.DoorLockStatus);
            Assert.Equal(3, back.UpgradeStatus);
            Assert.NotNull(back.UpgradeTime);
            Assert.True(back.PowerSupply);
            Assert.Equal("L1", back.LauncherVersion);
            Assert.Equal(new DateTime(2030, 1, 2), back.SetExpireTime);
            // With the third argument true the upgrade time is cleared as well.
            hosts.SetUpgradeStatus(host, 0, true);
            Assert.Null(hosts.Get(host.ID).UpgradeTime);

            // HostRegisterReceiver keeps one controller record per host.
            var rcus = Repo<HostRCURepository>();
            // A new host has no controller record, so the first SaveOrUpdate inserts and the
            // second updates the same row.
            Assert.Null(rcus.GetByHostID(host.ID));
            rcus.SaveOrUpdate(new HostRCU { HostID = host.ID, TypeNumber = "T1", RunTime = DateTime.Now, ExpireTime = DateTime.Now, SetExpireTime = DateTime.Now, UpdateTime = DateTime.Now });
            var rcu = rcus.GetByHostID(host.ID);
            rcu.TypeNumber = "T2";
            rcus.SaveOrUpdate(rcu);
            Assert.Equal("T2", rcus.GetByHostID(host.ID).TypeNumber);
        }

        [Fact]
        public void RoomCardBindAndUnbind()
        {
            var hosts = Repo<HostRepository>();
            var host = NewHost();
            // A card type with a unique name keeps the lookups below from matching cards made by
            // other tests or runs.
            var type = new RoomCardType { Name = U() };
            Repo<RoomCardTypeRepository>().Save(type);
            var cards = Repo<RoomCardRepository>();
            // Looks up by type, card number and hotel ID; nothing matches before the card is
            // saved.
            Assert.Null(cards.GetByCartType(type, "77", 1));
            var card = new RoomCard { CardNumber = "77", RoomCardType = Repo<RoomCardTypeRepository>().Get(type.ID), HotelID = 1 };
            cards.Save(card);
            Assert.Equal(card.ID, cards.GetByCartType(type, "77", 1).ID);
            // Get by type and hotel finds the same card.
            Assert.Equal(card.ID, cards.Get(type, 1).ID);

            var hostCards = Repo<HostRoomCardRepository>();
            // SetRoomCard stores the card on the host and also leaves a host-card record, which
            // GetLastHostRoomCard reads back with its card number.
            hosts.SetRoomCard(host, card);
            Assert.Equal(card.ID, hosts.Get(host.ID).RoomCard.ID);
            Assert.Equal("77", hostCards.GetLastHostRoomCard(host.ID).CardNumber);
            // Passing null removes both the host's card and its last host-card record.
            hosts.SetRoomCard(host, null);
            Assert.Null(hosts.Get(host.ID).RoomCard);
            Assert.Null(hostCards.GetLastHostRoomCard(host.ID));
        }

        [Fact]
        public void FaultsAndFaultRecords()
        {
            var host = NewHost();
            string address = U();
            var faults = Repo<HostFaultsRepository>();
            faults.Save(new HostFaults { HostID = host.ID, Address = address, AbnormalStatus = 1, StatusDate = DateTime.Now, ElectricQtyDate = DateTime.Now, Abnormal3Date = DateTime.Now, Abnormal4Date = DateTime.Now, Abnormal5Date = DateTime.Now });
            // Faults are found by host ID and module address; Update then writes the changed
            // quantity.
            var fault = faults.Get(host.ID, address);
            fault.AbnormalElectricQty = 20;
            faults.Update(fault);
            Assert.Equal(20, faults.Get(host.ID, address).AbnormalElectricQty);

            var records = Repo<HostFaultRecordsRepository>();
            records.Save(new HostFaultRecords { HostID = host.ID, RoomNumber = host.RoomNumber, ModalAddress = address, Type = 2, Value = 20, Date = DateTime.Now });
            // NewHost puts every host in hotel 1, so this room number is listed for hotel 1.
            Assert.Contains(host.RoomNumber, records.LoadRoomNumbers(1));

            // DeteleByHostID and DeleteByAddress clear both tables, so the room number drops out
            // of the list and the fault lookup returns null.
            records.DeteleByHostID(host.ID);
            faults.DeleteByAddress(address, 1);
            Assert.DoesNotContain(host.RoomNumber, records.LoadRoomNumbers(1));
            Assert.Null(faults.Get(host.ID, address));
        }

        [Fact]
        public void FaultPageAndStatistics()
        {
            int hotelID = NewHotelID();
            var group = new Group { HotelID = hotelID };
            Repo<GroupRepository>().Save(group);
            var host = NewHost();
            // NewHost always uses hotel 1, so SQL moves this host into the new hotel and group,
            // which the page and statistics queries filter on.
            Sql("UPDATE tb_Hosts SET HotelID=?, GroupID=? WHERE ID=?", hotelID, group.ID, host.ID);
            var faults = Repo<HostFaultsRepository>();
            faults.Save(new HostFaults { HostID = host.ID, Address = "001", AbnormalStatus = 1, StatusDate = DateTime.Now, ElectricQtyDate = DateTime.Now, Abnormal3Date = DateTime.Now, Abnormal4Date = DateTime.Now, Abnormal5Date = DateTime.Now });
            long total;
            // Page 1 of size 10, ascending by Address, for the new hotel only; total comes back
            // through the out parameter as 1, since this hotel has just this fault.
            Assert.Equal("001", faults.LoadAllByPage(out total, 1, 10, "asc", "Address", hotelID).Single().Address);
            Assert.Equal(1, total);

            // Offline rooms of the given groups; none for a user without groups or a type with no statistic.
            Assert.Equal(host.RoomNumber, faults.LoadCurrentHostFaultStatistics(hotelID, new[] { group.ID }, 1).Single()[0]);
            Assert.Empty(faults.LoadCurrentHostFaultStatistics(hotelID, new int[0], 1));
            Assert.Empty(faults.LoadCurrentHostFaultStatistics(hotelID, new[] { group.ID }, 3));
        }

        [Fact]
        public void ModalRecords()
        {
            var host = NewHost();
            // The modal is saved on a raw session and flushed before the session closes, which
            // writes the row the HostModal below refers to.
            var modal = new RoomTypeModal { Name = "air", ModalAddress = U(), Type = DeviceType.Air, ActiveIndicator = true, RoomType = host.RoomType };
            using (var session = Factory.OpenSession())
            {
                session.Save(modal);
                session.Flush();
            }
            var hostModals = Repo<HostModalRepository>();
            // Status 2 first; the update below changes it to 1.
            hostModals.Save(new HostModal { HostID = host.ID, Modal = modal, Status = 2 });
            // RoomStatusReceiver updates a HostModal rebuilt from the cache.
            hostModals.Update(new HostModal { HostID = host.ID, Modal = new RoomTypeModal { ID = modal.ID }, Status = 1 });
            // Get by host ID and module address reads back the new status.
            Assert.Equal(1, hostModals.Get(host.ID, modal.ModalAddress).Status);
            // LoadByHostID returns the records with their modal, so its type and ActiveIndicator
            // can be filtered in memory.
            Assert.Single(hostModals.LoadByHostID(host.ID).Where(r => r.Modal.Type == DeviceType.Air && r.Modal.ActiveIndicator).ToList());

            var records = Repo<HostModalRecordRepository>();
            records.Save(new HostModalRecord { HostID = host.ID, RoomNumber = host.RoomNumber, RoomTypeID = 1, RoomTypeModalID = modal.ID, ModalAddress = modal.ModalAddress, StartTime = DateTime.Now, Status = 1 });
            // The record is found by host and modal ID, and LoadByHostID narrows the host's
            // records by module address.
            Assert.NotNull(records.GetLastHostModalRecord(host.ID, modal.ID));
            Assert.Single(records.LoadByHostID(host.ID, modal.ModalAddress).ToList());
            Assert.Contains(host.RoomNumber, records.LoadRoomNumbers(1));
        }

        [Fact]
        public void Settings()
        {
            // Seed values: MessagePort is 3339 and hotel code 1001 has ID 1.
            Assert.Equal("3339", Repo<SysSettingRepository>().GetValue("MessagePort"));
            Assert.Equal(1, Repo<SysHotelRepository>().GetByCode("1001").ID);

            int hotelID = NewHotelID();
            Repo<HotelSeasonRepository>().Save(new HotelSeason { HotelID = hotelID, Month7 = 2 });
            Assert.Equal(2, Repo<HotelSeasonRepository>().LoadByHotelID(hotelID).Month7);
            var airControls = Repo<HotelAirControlRepository>();
            airControls.Save(new HotelAirControl { HotelID = hotelID, Type = 2, IsEnable = true, SettingTemp = 26 });
            // Of the three air-control rows only the first is type 2 and enabled, so
            // LoadAll(hotel, 2, true) returns it alone with SettingTemp 26.
            airControls.Save(new HotelAirControl { HotelID = hotelID, Type = 2, IsEnable = false });
            airControls.Save(new HotelAirControl { HotelID = hotelID, Type = 3, IsEnable = true });
            Assert.Equal(26, airControls.LoadAll(hotelID, 2, true).Single().SettingTemp);
            // Alarm settings are found by hotel, type character and code; type 'C' below misses.
            Repo<AlarmSettingRepository>().Save(new AlarmSetting { HotelID = hotelID, Type = 'A', Code = "A01", Value = "30" });
            Assert.Equal("30", Repo<AlarmSettingRepository>().Get(hotelID, 'A', "A01").Value);
            Assert.Null(Repo<AlarmSettingRepository>().Get(hotelID, 'C', "A01"));

            var carbon = Repo<CarbonScene_SetRepository>();
            var host = NewHost();
            // A carbon scene is added, read back by host ID, changed and written with UpdateData.
            carbon.Add(new CarbonScene { HostID = host.ID, Status = "1", CreateTime = DateTime.Now });
            var scene = carbon.GetDataBy(host.ID);
            scene.Status = "0";
            carbon.UpdateData(scene);
            Assert.Equal("0", carbon.GetDataBy(host.ID).Status);
        }

        [Fact]
        public void OAuthTokens()
        {
            var tokens = Repo<SysOauth2Repository>();
            string code = U(), access = U();
            // Two rows share one code; Get and GetByRefreshToken both return the second one's
            // access token, not the one marked old.
            tokens.Save(new SysOauth2 { Code = code, RefreshToken = code, AccessToken = "old", CreatedDate = DateTime.Now });
            tokens.Save(new SysOauth2 { Code = code, RefreshToken = code, AccessToken = access, CreatedDate = DateTime.Now });
            Assert.Equal(access, tokens.Get(code).AccessToken);
            Assert.Equal(access, tokens.GetByRefreshToken(code).AccessToken);
            // A XiaoDu token whose deadline has not passed is used without asking XiaoDu.
            tokens.Save(new SysOauth2 { RedirectUri = "https://dueros.baidu.com/business/oauth/v2/token", AccessToken = access, CreatedDate = DateTime.Now.AddHours(1) });
            Assert.Equal(access, tokens.GetXiaoDuToken());
        }

        [Fact]
        public void UpdatesAndTheirStatus()
        {
            var host = NewHost();
            var updates = Repo<HostUpdateRepository>();
            var update = new HostUpdate { HotelID = 1, Md5 = U(), Href = "a.bin" };
            updates.Save(update);
            // Updates are found by MD5 and hotel ID; another hotel ID with the same MD5 finds
            // nothing.
            Assert.Equal(update.ID, updates.Get(update.Md5, 1).ID);
            Assert.Null(updates.Get(update.Md5, 2));

            var statuses = Repo<HostUpdateStatusRepository>();
            Assert.Null(statuses.Get(host, update));
            // No status exists for the pair yet, so SaveOrUpdate inserts it with status 0.
            statuses.SaveOrUpdate(new HostUpdateStatus { Host = host, HostUpdate = update, Status = 0, PublishTime = DateTime.Now, UpdatedTime = DateTime.Now });
            var status = statuses.Get(host, update);
            status.Status = 1;
            statuses.Update(status);
            // After the update to 1, the lookups by host and status, and by host, update and
            // status, find the same row.
            Assert.Equal(status.ID, statuses.Get(host, 1).ID);
            Assert.Equal(status.ID, statuses.Get(host, update, 1).ID);
        }

        [Fact]
        public void WordsReports()
        {
            var host = NewHost();
            int hotelID = NewHotelID();
            var reports = Repo<HostWordsReportRepository>();
            reports.Save(new HostWordsReport { HostID = host.ID, HotelID = hotelID, ModalAddress = "001", Sentence = "a", CreatedDate = DateTime.Now });
            reports.Save(new HostWordsReport { HostID = host.ID, HotelID = hotelID, ModalAddress = "002", Sentence = "b", CreatedDate = DateTime.Now });
            long total;
            // Page size 1 sorted by ModalAddress descending: the page holds only 002 while total
            // counts both reports.
            var page = reports.LoadAllByPage(out total, 1, 1, "desc", "ModalAddress", hotelID);
            // The query runs later, as the web pages run it: its session must still be there.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(2, total);
            Assert.Equal("002", page.Single().ModalAddress);
            Assert.Equal("a", reports.Get(host.ID, "001").Sentence);
            // Deletion by host ID removes the reports, so the lookup by host and address returns
            // null.
            reports.DeteleByHostID(host.ID);
            Assert.Null(reports.Get(host.ID, "001"));
        }

        [Fact]
        public void TftpSettings()
        {
            var host = NewHost();
            var settings = Repo<TFTP_SetRepository>();
            // Add returns the new row's ID, which the lookup by hotel and host must match.
            int id = settings.Add(new TFTP_Set { HotelID = 1, HostID = host.ID, RoomNumber = host.RoomNumber, TargetPort = 69 });
            var setting = settings.GetDataBy(1, host.ID);
            Assert.Equal(id, setting.ID);
            setting.TargetPort = 6969;
            settings.Update(setting);
            Assert.Equal(6969, settings.GetDataBy(1, host.ID).TargetPort);
        }

        [Fact]
        public void RoomTypesAndScenes()
        {
            int hotelID = NewHotelID();
            var roomTypes = Repo<RoomTypeRepository>();
            var roomType = new RoomType { Name = "a", HotelID = hotelID, Last_Modified_Time = DateTime.Now };
            roomTypes.Save(roomType);
            roomTypes.Save(new RoomType { Name = "b", HotelID = hotelID, Last_Modified_Time = DateTime.Now });
            var scenes = Repo<RoomTypeSceneRepository>();
            // Scenes are found by room type ID and group address.
            var scene = new RoomTypeScene { RoomType = roomType, GroupAddress = "008001001" };
            scenes.Save(scene);
            Assert.Equal(scene.ID, scenes.Get(roomType.ID, "008001001").ID);
            Assert.Single(scenes.LoadAll(roomType));
            // A new scene has no scene modals.
            Assert.Empty(Repo<RoomTypeSceneModalRepository>().LoadAll(scene));

            var host = NewHost();
            var hostScenes = Repo<HostSceneRepository>();
            hostScenes.Save(new HostScene { HostID = host.ID, Scene = scene, Status = 1 });
            // Host scenes are found by host ID and the scene's group address.
            var hostScene = hostScenes.Get(host.ID, "008001001");
            hostScene.Status = 2;
            hostScenes.Update(hostScene);
            Assert.Equal(2, hostScenes.Get(host.ID, "008001001").Status);

            long total;
            // After deleting room type a, only b remains in the hotel's page and the total is 1.
            roomTypes.Delete(roomType.ID);
            Assert.Equal("b", roomTypes.LoadAllByPage(out total, 1, 10, "asc", "Name", hotelID).Single().Name);
            Assert.Equal(1, total);
        }

        [Fact]
        public void Users()
        {
            var users = Repo<SysUserRepository>();
            var role = new SysRole();
            // The role is saved on a raw session and flushed, so the users below can refer to its
            // row.
            using (var session = Factory.OpenSession())
            {
                session.Save(role);
                session.Flush();
            }
            string account = U();
            int hotelID = NewHotelID();
            var group = new Group { HotelID = hotelID };
            Repo<GroupRepository>().Save(group);
            users.Save(new SysUsers { Account = account, Role = role, HotelID = hotelID, Group = group });
            // A second user with the same account but IsDeleted set; Get by account still returns
            // the undeleted one, and GetByRole finds only one of the two.
            users.Save(new SysUsers { Account = account, Role = role, HotelID = hotelID, Group = group, IsDeleted = true });
            Assert.False(users.Get(account).IsDeleted);
            Assert.Single(users.GetByRole(role.ID));
            // Type 1: the staff of one hotel's group.
            long total;
            // After the sort field come type 1, the group's ID and the hotel's ID; only the
            // undeleted user matches.
            Assert.Single(users.LoadAllByPage(out total, 1, 10, "asc", "Account", 1, group.ID, hotelID));
            Assert.Equal(1, total);
        }

        [Fact]
        public void GroupsAndMenus()
        {
            int hotelID = NewHotelID();
            var groups = Repo<GroupRepository>();
            // A new hotel has no groups.
            Assert.Empty(groups.GetGroupList(hotelID));
            var root = new Group { HotelID = hotelID };
            groups.Save(root);
            var child = new Group { HotelID = hotelID, Parent = root, Sort = 1 };
            groups.Save(child);
            // Both groups of the hotel get a name through SQL, since the entities here are saved
            // without one.
            Sql("UPDATE tb_Groups SET Name=? WHERE HotelID=?", "floor", hotelID);
            // The list comes back root first, then the child.
            Assert.Equal(new[] { root.ID, child.ID }, groups.GetGroupList(hotelID).Select(g => g.ID));
            var menu = groups.GetGroupMenu(root.ID, hotelID);
            // The root's menu holds the child as its only submenu; asking with another hotel ID
            // gives null.
            Assert.Equal(child.ID, menu.SubGroupMenus.Single().ID);
            Assert.Null(groups.GetGroupMenu(root.ID, hotelID + 1));

            Repo<AppMenuRepository>().Save(new AppMenu { Type = 2, HotelID = hotelID });
            // App menus are loaded by type and hotel ID.
            Assert.Single(Repo<AppMenuRepository>().LoadAll(2, hotelID));
        }

        [Fact]
        public void EnergyStatistics()
        {
            string room = U();
            // The energy row is inserted with raw SQL and must show up among the room numbers the
            // repository lists.
            Sql("INSERT INTO tb_HostModalEnergy (RoomNumber, RoomTypeID, ModalAddress) VALUES (?, 1, '001')", room);
            Assert.Contains(room, new EnergyConsumptionStatisticsRepository { SessionFactory = Factory }.LoadRoomNumbers());
        }
    }
}
