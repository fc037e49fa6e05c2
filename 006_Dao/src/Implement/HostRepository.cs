/*
 * Reads and writes host records through NHibernate in three ways: LINQ queries over LoadAll,
 * stored procedures run with ADO.NET on the session's own connection, and native SQL statements
 * against tb_Hosts with positional "?" parameters. Every LINQ read and native select leaves out
 * soft-deleted hosts. Deletion never removes rows: it sets IsDeleted and appends "-del" to the
 * MAC. The single-column Set* methods write straight to the table and bypass entity tracking. Only
 * some of them also copy the new value onto the Host passed in, so the in-memory object can lag
 * behind the row.
 */
using CommonEntity;
using Domain;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Dynamic;
using System.Text.RegularExpressions;
using Group = Domain.Group;

namespace Dao.Implement
{
    /// <summary>
    /// LoadAll, HibernateTemplate and Session come from RepositoryBase&lt;Host&gt;; the overridden
    /// Delete methods replace its deletion with a soft delete.
    /// </summary>
    public class HostRepository : RepositoryBase<Host>, IHostRepository
    {
        /// <summary>
        /// The hotel is matched by its code, not its ID, and the result is materialized into a list
        /// at once.
        /// </summary>
        public IList<Host> GetByHotelCode(string hotelcode)
        {
            return LoadAll().Where(r => !r.IsDeleted && r.SysHotel.Code.Equals(hotelcode)).ToList();
        }

        /// <summary>
        /// Builds a deferred query: nothing runs until the caller enumerates it, apart from the
        /// count. A group match covers hosts in groupId itself and hosts in its direct child
        /// groups, one level deep. The room number, MAC and room type filters are substring
        /// matches, and each is skipped when its argument is null or empty.
        /// </summary>
        public IQueryable<Host> LoadAllByPage(out long total, int page, int rows, string order, string sort, int groupId, int hotelID, string roomNumber, string mac, string roomType,int isSyncRoomNumber)
        {
            var query = LoadAll().Where(r => !r.IsDeleted && r.SysHotel.ID == hotelID && (r.Group.ID == groupId || (r.Group.Parent != null && r.Group.Parent.ID == groupId)));

            if (!string.IsNullOrEmpty(roomNumber))
                query = query.Where(r => r.RoomNumber.Contains(roomNumber));

            if (!string.IsNullOrEmpty(mac))
                query = query.Where(r => r.MAC.Contains(mac));

            if (!string.IsNullOrEmpty(roomType))
                query = query.Where(r => r.RoomType.Name.Contains(roomType));

            // isSyncRoomNumber works as a three-way switch: 0 keeps unsynced hosts, 1 keeps synced
            // hosts, and any other value, e.g. -1, applies no filter.
            switch (isSyncRoomNumber)
            {
                case 0:
                    query = query.Where(r => r.IsSyncRoomNumber == false);
                    break;
                case 1:
                    query = query.Where(r => r.IsSyncRoomNumber == true);
                    break;
                default:
                    break;
            }

            // The count runs after all filters but before paging, so total is the full number of
            // matches and not the size of one page.
            total = query.LongCount();

            // Dynamic LINQ parses the ordering from text: sort "RoomNumber" with order "desc"
            // gives "RoomNumber desc". page is 1-based: page 3 with rows 20 skips 40 and takes 20.
            query = query.OrderBy(sort + " " + order).Skip((page - 1) * rows).Take(rows);
            return query;
        }

        /// <summary>
        /// Soft delete: an unknown id returns silently. The "-del" suffix means an exact-MAC lookup
        /// such as GetByMAC or LoadByMac no longer matches the deleted host under its old MAC.
        /// </summary>
        public override void Delete(object id)
        {
            var o = HibernateTemplate.Get<Host>(id);
            if (o == null)
                return;
            o.MAC = o.MAC + "-del";
            o.IsDeleted = true;
            o.Last_Modified_Time = DateTime.Now;
            HibernateTemplate.Update(o);
        }

        /// <summary>
        /// Applies the same soft delete to each id in turn, skipping ids that load no host; each
        /// host gets its own Update call.
        /// </summary>
        public override void Delete(IList<object> idList)
        {
            foreach (var id in idList)
            {
                var o = HibernateTemplate.Get<Host>(id);
                if (o == null)
                    continue;
                o.MAC = o.MAC + "-del";
                o.IsDeleted = true;
                o.Last_Modified_Time = DateTime.Now;
                HibernateTemplate.Update(o);
            }
        }

        public DataTable LoadHostWithPage(out long total, int page, int rows, string order, string sort, int groupId, int hotelID, string roomNumber, string mac, string roomType)
        {
            total = 0;

            var cmd = Session.Connection.CreateCommand();
            cmd.CommandText = "QueryHostWithPage";
            cmd.CommandType = CommandType.StoredProcedure;

            // @total is declared Int32 on the database side but widened to long when read back.
            var p = cmd.CreateParameter();
            p.ParameterName = "@total";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@page";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = page;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@rows";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = rows;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@order";
            p.DbType = DbType.String;
            p.Direction = ParameterDirection.Input;
            p.Value = order;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@sort";
            p.DbType = DbType.String;
            p.Direction = ParameterDirection.Input;
            p.Value = sort;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@groupId";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = groupId;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@hotelID";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = hotelID;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@roomNumber";
            p.DbType = DbType.String;
            p.Direction = ParameterDirection.Input;
            p.Value = roomNumber;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@mac";
            p.DbType = DbType.String;
            p.Direction = ParameterDirection.Input;
            p.Value = mac;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@roomType";
            p.DbType = DbType.String;
            p.Direction = ParameterDirection.Input;
            p.Value = roomType;
            cmd.Parameters.Add(p);

            // Fill reads every result set, and output parameter values become available only after
            // that. This is why @total is read after this call and not before.
            IDbDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmd as System.Data.SqlClient.SqlCommand);
            DataSet set = new DataSet();
            adapter.Fill(set);

            p = cmd.Parameters["@total"];
            // A missing, null or DBNull output value gives a total of 0.
            total = p == null || p.Value == null || p.Value == DBNull.Value ? 0 : Convert.ToInt64(p.Value);

            return set.Tables[0];
        }

        /// <summary>
        /// Runs the QueryRoomInfo procedure and turns each row of its first table into a Room.
        /// HostStatus comes from the Redis cache helper and not from the database, one cache call
        /// per row. Convert.ToString turns a NULL column into an empty string, but Convert.ToInt32,
        /// ToBoolean, ToInt16 and ToSingle throw on DBNull, so those columns must come back
        /// non-null.
        /// </summary>
        public IList<Room> LoadRooms(out long total, int page, int rows, int? groupId, int lang, int hotelID)
        {
            var cmd = Session.Connection.CreateCommand();
            cmd.CommandText = "QueryRoomInfo";
            cmd.CommandType = CommandType.StoredProcedure;

            var p = cmd.CreateParameter();
            p.ParameterName = "@total";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@page";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = page;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@rows";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = rows;
            cmd.Parameters.Add(p);

            // With no groupId the parameter is left off the command entirely, so whatever default
            // the procedure declares for it applies.
            if (groupId.HasValue)
            {
                p = cmd.CreateParameter();
                p.ParameterName = "@groupId";
                p.DbType = DbType.Int32;
                p.Direction = ParameterDirection.Input;
                p.Value = groupId;
                cmd.Parameters.Add(p);
            }

            p = cmd.CreateParameter();
            p.ParameterName = "@lang";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = lang;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@hotelID";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = hotelID;
            cmd.Parameters.Add(p);

            IDbDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmd as System.Data.SqlClient.SqlCommand);
            DataSet set = new DataSet();
            adapter.Fill(set);

            var rooms = new List<Room>();
            foreach (DataRow dr in set.Tables[0].Rows)
            {
                var room = new Room();
                room.HostID = Convert.ToInt32(dr["ID"]);
                room.HostNumber = Convert.ToString(dr["HostNumber"]);
                // The cache is checked with the host number and MAC read from this row.
                bool status = Common.CSRedisCacheHelper.Contains(Convert.ToString(dr["HostNumber"]), Convert.ToString(dr["MAC"])); ;
                room.HostStatus = status;
                room.IP = Convert.ToString(dr["IP"]);
                room.RoomNumber = Convert.ToString(dr["RoomNumber"]);
                room.RoomStatus = Convert.ToString(dr["RoomStatus"]);
                room.RoomStatusID = Convert.ToInt32(dr["RoomStatusID"]);
                room.DoorLock = Convert.ToBoolean(dr["DoorLock"]);
                room.Identity = Convert.ToString(dr["Identity"]);
                room.GroupID = Convert.ToInt32(dr["GroupID"]);
                room.GroupSort = Convert.ToInt32(dr["GroupSort"]);
                room.MAC = Convert.ToString(dr["MAC"]);
                room.PowerSupply = Convert.ToBoolean(dr["PowerSupply"]);
                room.LockStatus = Convert.ToInt16(dr["LockStatus"]);
                room.LockVoltage = Convert.ToSingle(dr["LockVoltage"]);
                room.PeripheralOfflineCount = Convert.ToInt16(dr["PeripheralOfflineCount"]);
                room.PeripheralLowPowerCount = Convert.ToInt16(dr["PeripheralLowPowerCount"]);
                rooms.Add(room);
            }
            // Read after the rows are mapped. Fill has already consumed the results, so the output
            // value is set.
            p = cmd.Parameters["@total"];
            total = p == null || p.Value == null || p.Value == DBNull.Value ? 0 : Convert.ToInt64(p.Value);
            return rooms;
        }

        /// <summary>
        /// An empty or null code searches every hotel and returns the first non-deleted host with
        /// that number. Otherwise the hotel code must match as well. Returns null when nothing
        /// matches.
        /// </summary>
        public Host GetByHostNumber(string hostNumber, string code = "")
        {
            if (string.IsNullOrEmpty(code))
                return LoadAll().Where(r => r.HostNumber == hostNumber && !r.IsDeleted).FirstOrDefault();
            else
                return LoadAll().Where(r => r.SysHotel.Code == code && r.HostNumber == hostNumber && !r.IsDeleted).FirstOrDefault();
        }
        /// <summary>
        /// Exact MAC match within one hotel. A soft-deleted host carries a "-del" suffix on its
        /// MAC, so it cannot match here.
        /// </summary>
        public Host GetByMAC(string mac, int hotelID)
        {
            return LoadAll().Where(r => r.MAC == mac && r.SysHotel.ID == hotelID && !r.IsDeleted).FirstOrDefault();
        }

        /// <summary>
        /// This is a substring match: any host whose stored XiaoDuCUID contains cuid qualifies. The
        /// first result is returned with no ordering applied.
        /// </summary>
        public Host GetByXiaoDuCUID(string cuid)
        {
            return LoadAll().Where(r => r.XiaoDuCUID.Contains(cuid) && !r.IsDeleted).FirstOrDefault();
        }

        /// <summary>
        /// Substring match on TianMaoCUID, first result with no ordering, like the other CUID
        /// lookups except GetByHiWeiCUID.
        /// </summary>
        public Host GetByTianMaoCUID(string cuid)
        {
            return LoadAll().Where(r => r.TianMaoCUID.Contains(cuid) && !r.IsDeleted).FirstOrDefault();
        }

        public Host GetByHuaWeiCUID(string cuid)
        {
            return LoadAll().Where(r => r.HuaWeiCUID.Contains(cuid) && !r.IsDeleted).FirstOrDefault();
        }

        public Host GetByTCLCUID(string cuid)
        {
            return LoadAll().Where(r => r.TCLCUID.Contains(cuid) && !r.IsDeleted).FirstOrDefault();
        }

        /// <summary>
        /// Matches hosts on every hotel and keeps only those whose Version starts with "C". The
        /// native room-type queries below use the same rule as Version like 'C%'.
        /// </summary>
        public IList<Host> LoadByMac(string mac)
        {
            return LoadAll().Where(r => r.MAC == mac && r.Version.StartsWith("C") && !r.IsDeleted).ToList();
        }

        /// <summary>
        /// Matches only hosts directly in this group, not in its children as LoadAllByPage does.
        /// RoomNumber is ordered as text, so "1001" sorts before "201".
        /// </summary>
        public IList<Host> GetByGroup(Group group)
        {
            return LoadAll().Where(r => r.Group == group && !r.IsDeleted).OrderBy(r => r.RoomNumber).ToList();
        }

        /// <summary>
        /// Counts non-deleted hosts across all hotels.
        /// </summary>
        public int GetHostsCount()
        {
            return LoadAll().Where(r => !r.IsDeleted).Count();
        }

        public DataTable LoadRoomNumbers(Group group, int hotelID)
        {
            var cmd = Session.Connection.CreateCommand();
            cmd.CommandText = "LoadRoomNumbersByGroup";
            cmd.CommandType = CommandType.StoredProcedure;

            var p = cmd.CreateParameter();
            p.ParameterName = "@groupId";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            // A null group is sent to the procedure as group ID 0.
            p.Value = group == null ? 0 : group.ID;
            cmd.Parameters.Add(p);

            p = cmd.CreateParameter();
            p.ParameterName = "@hotelID";
            p.DbType = DbType.Int32;
            p.Direction = ParameterDirection.Input;
            p.Value = hotelID;
            cmd.Parameters.Add(p);

            IDbDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmd as System.Data.SqlClient.SqlCommand);
            DataSet set = new DataSet();
            adapter.Fill(set);

            return set.Tables[0];
        }

        /// <summary>
        /// 设置主机消息
        /// </summary>
        /// <param name="host">主机</param>
        public void SetHostInfo(Host host)
        {
            // Writes frame number, power supply, lock voltage and temperature in one statement.
            // FrameNoTime is stamped with the database server clock. The parameter indexes 0 to 4
            // follow the order of the "?" marks in the SQL.
            string sql;
            sql = "UPDATE tb_Hosts SET FrameNo=?,PowerSupply=?,LockVoltage=?,HostTemp=?,FrameNoTime=GETDATE() WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, host.FrameNo);
            query.SetBoolean(1, host.PowerSupply);
            query.SetSingle(2, host.LockVoltage);
            query.SetInt32(3, host.HostTemp);
            query.SetInt32(4, host.ID);
            query.ExecuteUpdate();
        }

        /// <summary>
        /// 设置门卡
        /// </summary>
        /// <param name="host">主机</param>
        /// <param name="roomCard">门卡</param>
        public void SetRoomCard(Host host, RoomCard roomCard)
        {
            // The in-memory link changes first and on both branches, before either SQL statement
            // runs.
            host.RoomCard = roomCard;

            string sql;

            // Assigning a card does two things: it stores the card on the host row, and it appends
            // a history row in tb_HostRoomCard stamped with the application clock.
            // roomCard.RoomCardType must be set, because its ID is read for the insert.
            if (roomCard != null)
            {
                sql = "UPDATE tb_Hosts SET RoomCardID=? WHERE ID=?";
                var query = Session.CreateSQLQuery(sql);

                query.SetInt32(0, roomCard.ID);
                query.SetInt32(1, host.ID);
                query.ExecuteUpdate();

                sql = "INSERT tb_HostRoomCard (HostID,RoomNumber,RoomCardID,CardNumber,CardTypeID,UserNumber,UserName,InCardTime)VALUES(?,?,?,?,?,?,?,?)";
                query = Session.CreateSQLQuery(sql);

                query.SetInt32(0, host.ID);
                query.SetString(1, host.RoomNumber);
                query.SetInt32(2, roomCard.ID);
                query.SetString(3, roomCard.CardNumber);
                query.SetInt32(4, roomCard.RoomCardType.ID);
                query.SetString(5, roomCard.UserNumber);
                query.SetString(6, roomCard.UserName);
                query.SetDateTime(7, DateTime.Now);

                query.ExecuteUpdate();
            }
            else
            {
                // Removing a card clears the host's RoomCardID. It then closes every open history
                // row for the host, meaning each row with no OutCardTime, using the database
                // clock.
                sql = "UPDATE tb_Hosts SET RoomCardID=NULL WHERE ID=?";
                var query = Session.CreateSQLQuery(sql);

                query.SetInt32(0, host.ID);

                query.ExecuteUpdate();


                sql = @"UPDATE tb_HostRoomCard SET OutCardTime=GETDATE() WHERE HostID=? AND OutCardTime IS NULL";
                query = Session.CreateSQLQuery(sql);

                query.SetInt32(0, host.ID);

                query.ExecuteUpdate();
            }

        }

        /// <summary>
        /// 设置主机温度
        /// </summary>
        /// <param name="host">主机</param>
        /// <param name="hostTemp">温度</param>
        public void SetHostTemp(Host host, int hostTemp)
        {
            // Only the row is updated; host.HostTemp keeps its old value.
            var sql = "UPDATE tb_Hosts SET HostTemp=? WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, hostTemp);
            query.SetInt32(1, host.ID);
            query.ExecuteUpdate();
        }
        public void SetHostByField(int hostID, string field, bool value)
        {
            // Column names cannot be bound as parameters, so the name is spliced into the SQL. It
            // must first look like an identifier: "IsPublish" passes, while "Is Publish" or "a;b"
            // fail. A null or failing name returns without any write.
            if (field == null || !Regex.IsMatch(field, "^[A-Za-z_][A-Za-z0-9_]*$"))
                return;

            var sql = "UPDATE tb_Hosts SET [" + field + "]=? WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetBoolean(0, value);
            query.SetInt32(1, hostID);
            query.ExecuteUpdate();
        }

        /// <summary>
        /// 设置猫眼状态
        /// </summary>
        /// <param name="host">主机</param>
        /// <param name="lockStatus">猫眼状态</param>
        public void SetLockStatus(Host host, int lockStatus)
        {
            var sql = "UPDATE tb_Hosts SET LockStatus=? WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, lockStatus);
            query.SetInt32(1, host.ID);
            query.ExecuteUpdate();

            // The object is updated only after the row update has run without throwing.
            host.LockStatus = lockStatus;
        }

        public void SetDoorLockStatus(Host host, bool doorLockStatus)
        {
            string sql = "";
            IQuery query = null;
            // Writes only when the status changes or no update time has ever been recorded.
            // Reporting the same status again therefore does not refresh DoorLockStatusUpdateTime.
            // The value is stored as 1 or 0.
            if (host.DoorLockStatus != doorLockStatus || host.DoorLockStatusUpdateTime == null)
            {
                sql = "UPDATE tb_Hosts SET DoorLockStatus=?, DoorLockStatusUpdateTime=? WHERE ID=?";
                query = Session.CreateSQLQuery(sql);

                query.SetInt32(0, doorLockStatus ? 1 : 0);
                query.SetDateTime(1, DateTime.Now);
                query.SetInt32(2, host.ID);
                query.ExecuteUpdate();

                host.DoorLockStatus = doorLockStatus;
                host.DoorLockStatusUpdateTime = DateTime.Now;
            }

        }

        public void SetSafeBoxStatus(Host host, int safeBoxStatus)
        {
            // A null host is ignored. Otherwise the object is updated before the row.
            if (host == null)
                return;

            host.SafeStatus = safeBoxStatus;
            var sql = "UPDATE tb_Hosts SET SafeStatus=? WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, safeBoxStatus);
            query.SetInt32(1, host.ID);
            query.ExecuteUpdate();
        }

        public IList<object> LoadAllHostByRoomType(int hotelID, int roomTypeID)
        {
            // NHibernate returns each row of a multi-column SQL query as an object array, in
            // select order: index 0 is ID and index 6 is SetExpireTime. isnull(a.MAC,'')<>'' drops
            // hosts whose MAC is NULL or empty. Unlike LoadHostByRoomType, this query keeps every
            // firmware version.
            var sql = "select a.ID,a.HostNumber,a.RoomNumber,a.MAC,a.RoomTypeID,a.ExpireTime,a.SetExpireTime from tb_Hosts a where isnull(a.MAC,'')<>'' and a.HotelID=? and a.RoomTypeID=? and a.IsDeleted<>1";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, hotelID);
            query.SetInt32(1, roomTypeID);

            return query.List<object>();
        }

        public IList<object> LoadHostByRoomType(int hotelID, int roomTypeID)
        {
            // The left join keeps hosts with no tb_HostsRCU row; for those, TypeNumber is null. A
            // host appears once for each tb_HostsRCU row that matches it. Only versions starting
            // with 'C' are kept.
            var sql = "select a.ID,a.HostNumber,a.RoomNumber,a.MAC,a.RoomTypeID,a.Model,a.LauncherVersion,a.Version,a.ConfigVersion,a.UpgradeStatus,a.UpgradeTime,a.LanIP,a.LanPort,b.TypeNumber from tb_Hosts a left join tb_HostsRCU b on a.ID=b.HostID where isnull(a.MAC,'')<>'' and a.HotelID=? and a.RoomTypeID=? and a.Version like 'C%' and a.IsDeleted<>1";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, hotelID);
            query.SetInt32(1, roomTypeID);

            return query.List<object>();
        }

        public IList<object> LoadHostByRoomTypeCalreTro(int hotelID, int roomTypeID, string roomNumber)
        {
            // Same query as LoadHostByRoomType, narrowed further to one exact room number.
            var sql = "select a.ID,a.HostNumber,a.RoomNumber,a.MAC,a.RoomTypeID,a.Model,a.LauncherVersion,a.Version,a.ConfigVersion,a.UpgradeStatus,a.UpgradeTime,a.LanIP,a.LanPort,b.TypeNumber from tb_Hosts a left join tb_HostsRCU b on a.ID=b.HostID where isnull(a.MAC,'')<>'' and a.HotelID=? and a.RoomTypeID=? and a.RoomNumber=? and a.Version like 'C%' and a.IsDeleted<>1";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, hotelID);
            query.SetInt32(1, roomTypeID);
            query.SetString(2, roomNumber);

            return query.List<object>();
        }

        public void SetUpgradeStatus(Host host, int upgradeStatus, bool isReseet = false)
        {
            // isReseet picks a fixed SQL expression: NULL clears UpgradeTime, and GETDATE() stamps
            // it with the database clock. The status and ID stay bound parameters.
            var sql = "UPDATE tb_Hosts SET UpgradeStatus=?,UpgradeTime=" + (isReseet ? "NULL" : "GETDATE()") + " WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetInt32(0, upgradeStatus);
            query.SetInt32(1, host.ID);
            query.ExecuteUpdate();
        }

        /// <summary>
        /// Two targets receive different data here. The cached Host, if present, is updated in
        /// place with values copied from the host argument. The database row receives the lanIP,
        /// lanPort, model and launcher arguments together with the expiry times. The cached object
        /// is mutated directly and never written back, and its SysHotel, RoomType and RoomStatus
        /// are changed through their existing instances.
        /// </summary>
        public void SetModelAndLauncher(Host host, string lanIP, int lanPort, string model, string launcher, DateTime expireTime, DateTime setExpireTime)
        {
            //更新主机网络和版本相关信息，更新缓存
            var HostNumber = host.HostNumber;
            Host _h = null;
            // The cache key is the HostInfo host-number prefix, an underscore, and the host
            // number.
            string CacheKey_HostInfo_Model = CacheKey.HostInfo_Key_HostNumber + "_" + HostNumber;
            object _model_catch = Common.MemoryCacheHelper.Get(CacheKey_HostInfo_Model);

            if (_model_catch != null)
            {
                _h = _model_catch as Host;
                _h.ExpireTime = host.ExpireTime;
                _h.SetExpireTime = host.SetExpireTime;

                _h.LanIP = host.LanIP;
                _h.LanPort = host.LanPort;
                _h.ServerIP = host.ServerIP;
                _h.ServerPort = host.ServerPort;
                _h.SubnetMask = host.SubnetMask;
                _h.Gateway = host.Gateway;
                _h.DNS = host.DNS;
                _h.Version = host.Version;
                _h.RunTime = host.RunTime;
                _h.LauncherVersion = host.LauncherVersion;
                _h.MAC = host.MAC;
                _h.SysHotel.Code = host.SysHotel.Code;
                _h.RoomType.ID = host.RoomType.ID;
                _h.ConfigVersion = host.ConfigVersion;
                _h.RoomStatus.ID = host.RoomStatus.ID;
                _h.Season = host.Season;
                _h.RoomNumber = host.RoomNumber;
                _h.Model = host.Model;
                _h.UpgradeTime = host.UpgradeTime;
            }


            var sql = "UPDATE tb_Hosts SET LanIP=?,LanPort=?,Model=?,LauncherVersion=?,ExpireTime=?,SetExpireTime=? WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetString(0, lanIP);
            query.SetInt32(1, lanPort);
            query.SetString(2, model);
            query.SetString(3, launcher);
            query.SetDateTime(4, expireTime);
            query.SetDateTime(5, setExpireTime);
            query.SetInt32(6, host.ID);
            query.ExecuteUpdate();
        }

        /// <summary>
        /// Only the row is updated; the Host object is left unchanged.
        /// </summary>
        public void SetPublish(Host host, bool isPublish)
        {
            var sql = "UPDATE tb_Hosts SET IsPublish=? WHERE ID=?";
            var query = Session.CreateSQLQuery(sql);

            query.SetBoolean(0, isPublish);
            query.SetInt32(1, host.ID);
            query.ExecuteUpdate();
        }

        /// <summary>
        /// Unlike the other CUID lookups, this one needs the stored HiWeiCUID to equal cuid
        /// exactly.
        /// </summary>
        public Host GetByHiWeiCUID(string cuid)
        {
            return LoadAll().Where(r => r.HiWeiCUID.Equals(cuid) && !r.IsDeleted).FirstOrDefault();
        }

        /// <summary>
        /// Projects to ID and host-number pairs for non-deleted hosts whose hotel uses the new
        /// protocol version, across all hotels.
        /// </summary>
        public IList<HostMappingData> LoadAllID_HostNumberMapping()
        {
            return LoadAll().Where(A => A.SysHotel.IsNewVersionProtocol == true&&A.IsDeleted==false).Select(A => new HostMappingData { Id=A.ID, HostNumber=A.HostNumber}).ToList();
        }

        /// <summary>
        /// Projects room-number and host-number pairs for every non-deleted host in every hotel.
        /// </summary>
        public IList<HostRoomNumberMapping> LoadAll_RoomNumberMapping()
        {
            return LoadAll().Where(A => A.IsDeleted==false).Select(A => new HostRoomNumberMapping { RoomNumber=A.RoomNumber, HostNumber=A.HostNumber}).ToList();
        }
    }
}
