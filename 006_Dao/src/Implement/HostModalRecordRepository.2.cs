using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic;
using System.Data;
using System.Linq.Expressions;
using Domain;

namespace Dao.Implement
{
    public class HostModalRecordRepository : RepositoryBase<HostModalRecord>, IHostModalRecordRepository
    {
        /// <summary>
        /// 根据终端ID查询回路记录
        /// </summary>
        /// <param name="hostID"></param>
        /// <param name="modalAddress"></param>
        /// <returns></returns>
        public IQueryable<HostModalRecord> LoadByHostID(int hostID, string modalAddress = "")
        {
            // A null or empty address means no circuit filter, so every record of the host is
            // returned.
            if (string.IsNullOrEmpty(modalAddress))
            {
                return LoadAll().Where(r => r.HostID == hostID);
            }
            else
            {
                return LoadAll().Where(r => r.HostID == hostID && r.ModalAddress == modalAddress);
            }
        }

        /// <param name="page"></param>
        /// <param name="rows"></param>
        /// <param name="total"></param>
        /// <param name="order"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public DataTable LoadHostModalRecords(out long total, int page, int rows,string order,string sort,string roomNumber, string deviceTypes, string deviceSubtypes, string startTime, string endTime, int hotelID)
        {
            // Paging, ordering and filtering happen inside QueryHostModalRecords2, and each
            // parameter name below must match one it declares. Times go in as strings, so the
            // procedure decides their format.
            total = 0;
            IDbCommand command = this.Session.Connection.CreateCommand();
            command.CommandText = "QueryHostModalRecords2";
            command.CommandType = CommandType.StoredProcedure;
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@total";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@page";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = page;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@rows";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value =rows;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@order";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = order;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@sort";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = sort;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@roomNumber";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = roomNumber;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@deviceTypes";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = deviceTypes;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@deviceSubtypes";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = deviceSubtypes;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@startTime";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = startTime;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@endTime";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value =endTime;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@hotelID";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = hotelID;
            command.Parameters.Add(parameter);
            // The cast needs a SQL Server connection; any other provider's command throws
            // InvalidCastException. Fill opens a closed connection and closes it again.
            IDbDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand)command);
            var ds = new DataSet();
            adapter.Fill(ds);
            // Output values are only available after Fill has read all results. A missing or NULL
            // total becomes 0.
            var result = (command.Parameters["@total"] as IDbDataParameter);
            total = result == null || result.Value == null || result.Value == DBNull.Value ? 0 : Convert.ToInt64(result.Value);
            // Only the first result set is returned. If the procedure returns none, this index
            // throws.
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取终端对应回路最近一次开启记录
        /// </summary>
        /// <param name="hostId"></param>
        /// <param name="roomTypeModalId"></param>
        /// <returns></returns>
        public HostModalRecord GetLastHostModalRecord(int hostId,int roomTypeModalId)
        {
            // An open record has no EndTime yet. No ordering is applied, so this expects at most
            // one open record per host and circuit.
            var query = LoadAll().Where(r => r.HostID == hostId && r.RoomTypeModalID == roomTypeModalId && r.EndTime == null);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// 加载房间号
        /// </summary>
        /// <param name="hotelID"></param>
        /// <returns></returns>
        public IList<string> LoadRoomNumbers(int hotelID)
        {
            IList<string> roomNumbers = new List<string>();

            // tb_HostModalRecords_bak is read first, then tb_HostModalRecords, both limited to the
            // hotel through tb_Hosts. Records without a host row drop out, since WHERE h.HotelID
            // rejects the NULL the LEFT JOIN yields.
            IDbCommand command = this.Session.Connection.CreateCommand();
            command.CommandText = @"SELECT DISTINCT hmr.RoomNumber FROM tb_HostModalRecords_bak hmr LEFT JOIN tb_Hosts h ON hmr.HostID=h.ID WHERE h.HotelID=@hotelID ORDER BY hmr.RoomNumber";
            command.CommandType = CommandType.Text;
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@hotelID";
            parameter.DbType = DbType.Int32;
            parameter.Value = hotelID;
            command.Parameters.Add(parameter);
            // ExecuteReader needs the connection already open; unlike Fill, it does not open it.
            using (IDataReader dr = command.ExecuteReader())
            {
                while (dr.Read())
                {
                    // A NULL room number becomes an empty string through DBNull.ToString().
                    roomNumbers.Add(dr["RoomNumber"].ToString());
                }
            }

            // Numbers from tb_HostModalRecords are added only if unseen, so each appears once.
            // Each half is sorted but the whole is not: 101, 103 then 102, 103 gives 101, 103,
            // 102.
            command = this.Session.Connection.CreateCommand();
            command.CommandText = @"SELECT DISTINCT hmr.RoomNumber FROM tb_HostModalRecords hmr LEFT JOIN tb_Hosts h ON hmr.HostID=h.ID WHERE h.HotelID=@hotelID ORDER BY hmr.RoomNumber";
            command.CommandType = CommandType.Text;
            parameter = command.CreateParameter();
            parameter.ParameterName = "@hotelID";
            parameter.DbType = DbType.Int32;
            parameter.Value = hotelID;
            command.Parameters.Add(parameter);
            using (IDataReader dr = command.ExecuteReader())
            {
                while (dr.Read())
                {
                    string r = dr["RoomNumber"].ToString();
                    if (!roomNumbers.Contains(r))
                    {
                        roomNumbers.Add(r);
                    }
                }
            }
            
            return roomNumbers;
        }

        public DataTable LoadModals(string roomNumber, int hotelID)
        {
            IList<string> roomNumbers = new List<string>();
            IDbCommand command = this.Session.Connection.CreateCommand();
            // Finds circuits ever recorded for the room number in tb_HostModalRecords, joined to
            // their tb_RoomTypeModal definitions. The hotel limit comes only from the room type
            // join. Column RoomType holds the room type name.
            command.CommandText = @"WITH HostModals AS 
								(
									SELECT DISTINCT RoomTypeID,ModalAddress 
									FROM tb_HostModalRecords
									WHERE RoomNumber=@roomNumber
								)
								SELECT c.Name 'RoomType',b.ModalAddress,b.Outlet,b.Name,b.EnglishName,b.TWName 
								FROM HostModals a
								INNER JOIN tb_RoomTypeModal b ON a.RoomTypeID=b.RoomTypeID AND a.ModalAddress=b.ModalAddress
								INNER JOIN tb_RoomType c ON c.ID=b.RoomTypeID WHERE c.HotelID=@hotelID";
            command.CommandType = CommandType.Text;
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@roomNumber";
            parameter.DbType = DbType.String;
            parameter.Value = roomNumber;
            command.Parameters.Add(parameter);
            parameter = command.CreateParameter();
            parameter.ParameterName = "@hotelID";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = hotelID;
            command.Parameters.Add(parameter);

            IDbDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand)command);
            var ds = new DataSet();
            adapter.Fill(ds);
            return ds.Tables[0];
        }
    }
}
