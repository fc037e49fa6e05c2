/*
 * Queries and clears host fault rows in tb_HostFaults. Paged listing and single lookups go through
 * LINQ on the repository base, reaching the hotel through the Host entity. Deletions and the
 * statistics and detail reports run SQL on the current Session and return raw object arrays, which
 * callers unpack by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using System.Linq.Dynamic;
using NHibernate.Linq;

namespace Dao.Implement
{
    public class HostFaultsRepository : RepositoryBase<HostFaults>, IHostFaultsRepository
    {
        //根据酒店ID查找主机表
        public IQueryable<HostFaults> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID)
        {
            // A fault row holds only a HostID, so hotel membership is tested with a subquery over
            // Host, and faults whose host no longer exists never appear.
            var temp = LoadAll().Where(r => Session.Query<Host>().Any(h => h.ID == r.HostID && h.SysHotel.ID == hotelID));
            total = temp.LongCount();
            // Sort and order are joined into a Dynamic LINQ clause, so "HostID" and "desc" give
            // "HostID desc". Pages count from 1, so page 3 with 20 rows skips 40, and the total is
            // counted before paging.
            temp = temp.OrderBy(sort + " " + order);
            temp = temp.Skip((page - 1) * rows).Take(rows);
            return temp;
        }

        //根据HostID和address获取故障主机表实体
        public HostFaults Get(int hostID, string address)
        {
            return LoadAll().Where(r => r.HostID == hostID && r.Address == address).FirstOrDefault();
        }

        //根据Address和房型id删除主机故障
        public void DeleteByAddress(string address,int roomTypeID)
        {
            string strSql = @"DELETE FROM tb_HostFaults WHERE [Address]=? AND 
                HostID IN (SELECT h.ID FROM tb_Hosts h WHERE H.RoomTypeID=?)";
            // The ? marks are bound by position: index 0 is the address and index 1 the room type.
            this.Session.CreateSQLQuery(strSql).SetString(0, address).SetInt32(1, roomTypeID).ExecuteUpdate();
        }

        //根据主机ID删除主机故障信息
        public void DeteleByHostID(int hostID)
        {

            this.Session.CreateSQLQuery("DELETE FROM tb_HostFaults WHERE HostID=?").SetInt32(0,hostID).ExecuteUpdate();
        }

        //获取实时故障中主机的各个房间信息
        public IList<object[]> LoadCurrentHostFaultStatistics(int hotelID,IList<int> groupIDs,int type)
        {
            // The group IDs and hotel ID are formatted straight into the SQL text. An empty
            // groupIDs list, or a type with no statistic, finds no rooms.
            string strSql="";
            // Type 1 finds rooms whose fault has AbnormalStatus 1, and type 2 finds rooms whose
            // AbnormalElectricQty is below 26. Each result row holds a room number and a module
            // address.
            switch(type)
            {
                case 1:
                    strSql = String.Format(@"SELECT DISTINCT h.RoomNumber,hf.[Address] FROM tb_HostFaults hf INNER JOIN tb_Hosts h ON h.ID=hf.HostID
                    WHERE h.GroupID IN({0}) AND h.HotelID={1} AND hf.AbnormalStatus=1 
                    ORDER BY h.RoomNumber", String.Join(",", groupIDs), hotelID);
                break;
                case 2:
                    strSql=String.Format(@"SELECT DISTINCT h.RoomNumber,hf.[Address] FROM tb_HostFaults hf INNER JOIN tb_Hosts h ON h.ID=hf.HostID
                    WHERE h.GroupID IN({0}) AND h.HotelID={1} AND hf.AbnormalElectricQty<26 
                    ORDER BY h.RoomNumber",String.Join(",",groupIDs),hotelID);
               break;
                case 3:
                break;
                case 4:
                break;
            }
            // The groupIDs test also stops an empty IN () list from reaching SQL Server.
            if (strSql == "" || groupIDs.Count == 0)
            {
                return new List<object[]>();
            }
            return this.Session.CreateSQLQuery(strSql).List<object[]>();
        }

        //根据主机ID获取其故障信息
        public IList<object[]> LoadHostFault(int hostID)
        {
            // Each ISNULL subquery takes the first matching room-type module for the fault's
            // address, or an empty string, so five name and display columns come before hf.*.
            string strSql = String.Format(@"SELECT ISNULL((SELECT TOP 1 rtm.Name FROM tb_RoomTypeModal rtm WHERE rtm.RoomTypeID=h.RoomTypeID AND hf.[Address]=rtm.ModalAddress),'') AS AddressName,
                            ISNULL((SELECT TOP 1 rtm.EnglishName FROM tb_RoomTypeModal rtm WHERE rtm.RoomTypeID=h.RoomTypeID AND hf.[Address]=rtm.ModalAddress),'') AS AddressEnglishName,
                            ISNULL((SELECT TOP 1 rtm.TWName FROM tb_RoomTypeModal rtm WHERE rtm.RoomTypeID=h.RoomTypeID AND hf.[Address]=rtm.ModalAddress),'') AS AddressTWName,
		                    ISNULL((SELECT TOP 1 rtm.OfflineDisplay FROM tb_RoomTypeModal rtm WHERE rtm.RoomTypeID=h.RoomTypeID AND hf.[Address]=rtm.ModalAddress),'') AS OfflineDisplay,
		                    ISNULL((SELECT TOP 1 rtm.LowPowerDisplay FROM tb_RoomTypeModal rtm WHERE rtm.RoomTypeID=h.RoomTypeID AND hf.[Address]=rtm.ModalAddress),'') AS LowPowerDisplay,hf.*
                            FROM tb_HostFaults hf INNER JOIN tb_Hosts h ON h.ID=hf.HostID WHERE h.ID={0} ORDER BY hf.[Address]",hostID);
            return this.Session.CreateSQLQuery(strSql).List<object[]>();
        }
    }
}
