/*
 * Central host data access: lookups by hotel code, host number, MAC and several partner device ids
 * (CUID), paged listings as queries, DataTables or Room lists, and setters that write single
 * pieces of host state such as temperature, lock, door lock, safe box, room card, publish and
 * upgrade status. Two loaders return whole id-to-host-number and room-number mappings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonEntity;
using Domain;

namespace Dao
{
    public interface IHostRepository : IRepository<Host>
    {
        IList<Host> GetByHotelCode(string hotelcode);

        IQueryable<Host> LoadAllByPage(out long total, int page, int rows, string order, string sort, int groupId, int hotelID, string roomNumber, string mac, string roomType, int isSyncRoomNumber);

        DataTable LoadHostWithPage(out long total, int page, int rows, string order, string sort, int groupId, int hotelID, string roomNumber, string mac, string roomType);

        /// <summary>
        /// Here groupId is nullable, unlike the int groupId of the paged listings.
        /// </summary>
        IList<Room> LoadRooms(out long total, int page, int rows, int? groupId, int lang, int hotelID);

        /// <summary>
        /// A caller may look up by host number alone; code then arrives as an empty string.
        /// </summary>
        Host GetByHostNumber(string hostNumber, string code = "");

        Host GetByMAC(string mac, int hotelID);

        Host GetByXiaoDuCUID(string cuid);

        Host GetByTianMaoCUID(string cuid);

        Host GetByHuaWeiCUID(string cuid);

        Host GetByTCLCUID(string cuid);

        IList<Host> LoadByMac(string mac);

        IList<Host> GetByGroup(Group group);

        int GetHostsCount();

        DataTable LoadRoomNumbers(Group group, int hotelID);

        void SetHostInfo(Host host);

        void SetRoomCard(Host host, RoomCard roomCard);

        void SetHostTemp(Host host, int hostTemp);

        void SetHostByField(int hostID, string field, bool value);

        void SetLockStatus(Host host, int lockStatus);

        void SetDoorLockStatus(Host host, bool doorLockStatus);

        void SetSafeBoxStatus(Host host, int safeBoxStatus);

        IList<object> LoadAllHostByRoomType(int hotelID, int roomTypeID);

        IList<object> LoadHostByRoomType(int hotelID, int roomTypeID);

        IList<object> LoadHostByRoomTypeCalreTro(int hotelID, int roomTypeID, string roomNumber);

        /// <summary>
        /// isReseet is false when a caller leaves it out.
        /// </summary>
        void SetUpgradeStatus(Host host, int upgradeStatus, bool isReseet = false);

        /// <summary>
        /// Writes LAN address, model, launcher and both expiry times in one call.
        /// </summary>
        void SetModelAndLauncher(Host host, string lanIP, int lanPort, string model, string launcher, DateTime expireTime, DateTime setExpireTime);

        void SetPublish(Host host, bool isPublish);

        Host GetByHiWeiCUID(string cuid);

        IList<HostMappingData> LoadAllID_HostNumberMapping();

        IList<HostRoomNumberMapping> LoadAll_RoomNumberMapping();
    }
}
