/*
 * Reads and deletes host fault records through the repository session. Room numbers come from a
 * raw SQL command, paged listings from the QueryHostFaultRecords stored procedure, and deletion
 * from a native SQL query. Both read methods build their commands on the session's connection and
 * attach every parameter through the shared AddParameter helper. The paged query returns an
 * untyped DataTable and hands back the count over all pages through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Domain;

namespace Dao.Implement
{
    public class HostFaultRecordsRepository : RepositoryBase<HostFaultRecords>,IHostFaultRecordsRepository
    {
        /// <summary>
        /// 获取酒店有故障记录的房间号
        /// </summary>
        /// <param name="hotelID"></param>
        /// <returns></returns>
        public IList<string> LoadRoomNumbers(int hotelID)
        {
            IList<string> roomNumbers = new List<string>();
            IDbCommand dbCmd = Session.Connection.CreateCommand();
            // Fault records are joined to hosts so they can be filtered by the host's hotel;
            // DISTINCT gives each room once, sorted by room number.
            dbCmd.CommandText = "SELECT DISTINCT hfr.RoomNumber FROM tb_HostFaultRecords hfr LEFT JOIN tb_Hosts h ON h.ID=hfr.HostID WHERE h.HotelID=@hotelID ORDER BY RoomNumber";
            dbCmd.CommandType = CommandType.Text;
            AddParameter(dbCmd, "@hotelID", DbType.Int32, ParameterDirection.Input, hotelID);
            using (var dataReader = dbCmd.ExecuteReader())
            {
                while (dataReader.Read())
                {
                   roomNumbers.Add(dataReader["RoomNumber"].ToString());
                }
            }
            return roomNumbers;
        }


        /// <summary>
        /// 根据主机ID删除
        /// </summary>
        /// <param name="hostID"></param>
        public void DeteleByHostID(int hostID)
        {
            // Removes every fault record of the host in one statement; the ? placeholder is bound
            // by position, index 0 taking hostID.
            Session.CreateSQLQuery("DELETE FROM tb_HostFaultRecords WHERE HostID=?").SetInt32(0, hostID).ExecuteUpdate();
        }

        /// <summary>
        /// 分页查询主机故障记录
        /// </summary>
        public DataTable LoadHostFaultRecords(out long total, int page, int rows, string order, string sort, string roomNumber, string startTime, string endTime, DeviceType? deviceType, string modalIds, int hotelID)
        {
            total = 0;
            IDbCommand dbCmd = Session.Connection.CreateCommand();
            dbCmd.CommandText = "QueryHostFaultRecords";
            dbCmd.CommandType = CommandType.StoredProcedure;
            // @total is declared as an output so the stored procedure can report the row count
            // across all pages; AddParameter gives it no value.
            AddParameter(dbCmd, "@total", DbType.Int32, ParameterDirection.Output, null);
            AddParameter(dbCmd, "@page", DbType.Int32, ParameterDirection.Input, page);
            AddParameter(dbCmd, "@rows", DbType.Int32, ParameterDirection.Input, rows);
            AddParameter(dbCmd, "@order", DbType.String, ParameterDirection.Input, order);
            AddParameter(dbCmd, "@sort", DbType.String, ParameterDirection.Input, sort);
            AddParameter(dbCmd, "@roomNumber", DbType.String, ParameterDirection.Input, roomNumber);
            AddParameter(dbCmd, "@startTime", DbType.String, ParameterDirection.Input, startTime);
            AddParameter(dbCmd, "@endTime", DbType.String, ParameterDirection.Input, endTime);
            if (deviceType.HasValue)
            {
                // The device type parameter is only added when one is given, and its enum is sent
                // as its integer value.
                AddParameter(dbCmd, "@deviceType", DbType.String, ParameterDirection.Input, (int)deviceType.Value);
            }
            AddParameter(dbCmd, "@modalAddresses", DbType.String, ParameterDirection.Input, modalIds);
            AddParameter(dbCmd, "@hotelID", DbType.Int32, ParameterDirection.Input, hotelID);

            // The adapter needs a SqlCommand, so the command is cast; Fill then runs the procedure
            // and loads its result sets into the DataSet.
            IDbDataAdapter adapter = new SqlDataAdapter(dbCmd as SqlCommand);
            DataSet dataSet = new DataSet();
            adapter.Fill(dataSet);
            // Total is the @total output parameter, read after Fill; a missing or null one counts as 0.
            var result = dbCmd.Parameters["@total"] as IDbDataParameter;
            total = result == null || result.Value == null || result.Value == DBNull.Value ? 0 : Convert.ToInt64(result.Value);
            // Only the first result set is returned, as the page of records.
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Builds one parameter and appends it to the command, so parameters are added in the order
        /// of the calls.
        /// </summary>
        private static void AddParameter(IDbCommand dbCmd, string name, DbType dbType, ParameterDirection direction, object value)
        {
            IDbDataParameter parameter = dbCmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = direction;
            // Output parameters take no input value, so the value argument is ignored for them, as
            // with the null passed for @total.
            if (direction != ParameterDirection.Output)
            {
                parameter.Value = value;
            }
            dbCmd.Parameters.Add(parameter);
        }
    }
}
