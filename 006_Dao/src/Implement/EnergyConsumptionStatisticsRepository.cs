/*
 * Reads energy statistics with raw ADO.NET commands on the NHibernate session's connection rather
 * than through mapped entities. One query lists the distinct room numbers found in
 * tb_HostModalEnergy. The other builds SQL for one room, optionally narrowed to a device type, and
 * fills a DataTable with the room type name and each module's address, outlet and names.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using Spring.Data.NHibernate.Generic.Support;
using System.Data;
using Domain;
using System.Data.SqlClient;

namespace Dao.Implement
{
    public class EnergyConsumptionStatisticsRepository: HibernateDaoSupport,IEnergyConsumptionStatisticsRepository
    {
        public IList<string> LoadRoomNumbers()
        {
            IList<string> nums=new List<string>();
            IDbCommand cmd=this.Session.Connection.CreateCommand();
            cmd.CommandText="SELECT DISTINCT RoomNumber FROM tb_HostModalEnergy ORDER BY RoomNumber";
            cmd.CommandType = CommandType.Text;
            using(IDataReader reader=cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // DBNull.ToString gives an empty string, so a NULL room number shows up as an
                    // empty entry instead of throwing.
                    nums.Add(reader["RoomNumber"].ToString());
                }
            }
            return nums;
        }

        public DataTable LoadModals(string roomNumber,DeviceType? deviceType)
        {
            IList<string> nums = new List<string>();
            IDbCommand cmd = this.Session.Connection.CreateCommand();
            // The CTE collects the distinct room type and module address pairs recorded for the
            // room, and the optional EXISTS clause is appended before the CTE's closing bracket,
            // so it filters inside the CTE.
            string sql = @"WITH HostModalEnergy AS 
								(
									SELECT DISTINCT RoomTypeID,ModalAddress 
									FROM tb_HostModalEnergy E
									WHERE RoomNumber=@RoomNumber ";
            if (deviceType != null)
            {
                sql += "AND EXISTS(SELECT * FROM tb_RoomTypeModal M WHERE E.ModalAddress = M.ModalAddress AND M.Type =@deviceType)";
            }
            sql += @")
					SELECT c.Name 'RoomType',b.ModalAddress,b.Outlet,b.Name,b.EnglishName
					FROM HostModalEnergy a 
					 INNER JOIN tb_RoomTypeModal b ON a.RoomTypeID=b.RoomTypeID AND a.ModalAddress=b.ModalAddress
					 INNER JOIN tb_RoomType c ON c.ID=b.RoomTypeID";

            cmd.CommandText = sql;



            cmd.CommandType = CommandType.Text;

            IDbDataParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = "@RoomNumber";
            parameter.DbType = DbType.String;
            parameter.Value = roomNumber;
            cmd.Parameters.Add(parameter);

            // This test must match the one that appended @deviceType to the SQL, so that the text
            // and the parameter list always name the same parameters.
            if (deviceType != null)
            {
                parameter = cmd.CreateParameter();
                parameter.ParameterName = "@deviceType";
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = (int)deviceType;
                cmd.Parameters.Add(parameter);
            }


            // The cast only succeeds when the session's connection hands out SqlCommand objects,
            // and only the first result table is returned.
            IDbDataAdapter da = new SqlDataAdapter((SqlCommand)cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds.Tables[0];
        }

    }
}
