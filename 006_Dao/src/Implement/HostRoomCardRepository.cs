/*
 * Reads and deletes host room-card records, which pair a host with a card and carry in and out
 * card times. Queries build on the base class's LoadAll. The three GetLastHostRoomCard overloads
 * pick the newest record that has no OutCardTime. Deletions run as native SQL on the session. The
 * hotel listing is handed to the QueryHostRoomCard stored procedure on the session's connection,
 * which returns a DataTable and a total row count.
 */
using System;
using System.Linq;
using System.Linq.Dynamic;
using Domain;
using System.Data;
using System.Data.SqlClient;
using NHibernate;

namespace Dao.Implement
{
    public class HostRoomCardRepository : RepositoryBase<HostRoomCard>, IHostRoomCardRepository
    {
        /// <summary>
        /// The full set is counted before sorting and paging, so total is the unpaged row count.
        /// Page is 1-based: page 3 with rows 20 skips 40 and takes 20.
        /// </summary>
        public IQueryable<HostRoomCard> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var re = from r in LoadAll()
                     select r;
            total = re.LongCount();
            // Dynamic LINQ parses the joined text, so sort "InCardTime" with order "desc" becomes
            // "InCardTime desc"; sort must name a property of HostRoomCard.
            re = re.OrderBy(sort + " " + order);
            re = re.Skip((page - 1) * rows).Take(rows);
            return re;
        }
        public HostRoomCard GetLastHostRoomCard(int hostID, string cardNumber)
        {
            // Only open records (no OutCardTime) qualify; the one with the latest InCardTime is
            // returned, or null if none match.
            return LoadAll().Where(r => r.HostID == hostID && r.CardNumber == cardNumber && r.OutCardTime == null).OrderByDescending(r => r.InCardTime).FirstOrDefault();
        }

        public HostRoomCard GetLastHostRoomCard(int hostID, RoomCardType cardType)
        {
            // Same open-and-newest rule, matched on card type instead of card number; records
            // without a type are dropped.
            return LoadAll().Where(r => r.HostID == hostID && r.CardType != null && r.CardType == cardType && r.OutCardTime == null).OrderByDescending(r => r.InCardTime).FirstOrDefault();
        }

        /// <summary>
        /// 获取某房主卡互动最新一次的记录
        /// </summary>
        public HostRoomCard GetLastHostRoomCard(int hostID)
        {
            // Ignores card number and type, so the newest open record of any card for the host is
            // returned.
            return LoadAll().Where(r => r.HostID == hostID && r.OutCardTime == null).OrderByDescending(r => r.InCardTime).FirstOrDefault();
        }

        public void DeleteAll(int hotelID)
        {
            // Removes the card records of every host in the hotel through a subquery on tb_Hosts;
            // the positional ? is bound to hotelID at index 0.
            Session.CreateSQLQuery("DELETE FROM tb_HostRoomCard WHERE HostID IN (SELECT ID FROM tb_Hosts WHERE HotelID = ?)")
                    .SetInt32(0, hotelID).ExecuteUpdate();
        }

        public void DeteleByHostID(int hostID)
        {
            Session.CreateSQLQuery("DELETE FROM tb_HostRoomCard WHERE HostID=?")
                   .SetInt32(0, hostID).ExecuteUpdate();
        }

        /// <summary>
        /// Filtering, sorting and paging all happen inside the stored procedure; this method only
        /// binds arguments and reads back the rows and the count.
        /// </summary>
        public DataTable LoadHostRoomCard(out long total, int page, int rows, string order, string sort, int hotelID, string cardType, string roomNumber, string userName, string cardNumber, string startDate, string endDate)
        {
            total = 0;
            var cmd = Session.Connection.CreateCommand();
            cmd.CommandText = "QueryHostRoomCard";
            cmd.CommandType = CommandType.StoredProcedure;
            //添加参数
            var parameter = cmd.CreateParameter();
            // @total is read only after Fill, because SQL Server delivers output values once the
            // result set has been consumed.
            parameter.ParameterName = "@total";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@page";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = page;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@rows";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = rows;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@order";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = order;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@sort";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = sort;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@hotelID";
            parameter.DbType = DbType.Int32;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = hotelID;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@roomNumber";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = roomNumber;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            // cardType is passed as text here, not as a RoomCardType entity.
            parameter.ParameterName = "@cardType";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = cardType;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@userName";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = userName;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@cardNumber";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = cardNumber;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            // startDate and endDate are bound to parameters named after the record's in and out
            // card times.
            parameter.ParameterName = "@inCardTime";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = startDate;
            cmd.Parameters.Add(parameter);
            parameter = cmd.CreateParameter();
            parameter.ParameterName = "@outCardTime";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = endDate;
            cmd.Parameters.Add(parameter);
            // The adapter expects the session's command to be a SqlCommand.
            IDbDataAdapter table = new SqlDataAdapter(cmd as SqlCommand);
            DataSet dataSet = new DataSet();
            table.Fill(dataSet);
            parameter = cmd.Parameters["@total"];
            // Falls back to 0 when the procedure leaves @total unset or DBNull.
            total = parameter != null && parameter.Value != null && parameter.Value != DBNull.Value ? Convert.ToInt64(parameter.Value) : 0;
            return dataSet.Tables[0];
        }
    }
}
