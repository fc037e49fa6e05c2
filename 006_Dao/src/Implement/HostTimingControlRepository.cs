using System;
using System.Data;
using Domain;

namespace Dao.Implement
{
    public class HostTimingControlRepository : RepositoryBase<HostTimingControl>, IHostTimingControlRepository
    {
        /// <summary>
        /// Tasks never run, or last run over 6 minutes ago: the caller fires a time of day up to 6
        /// minutes after it and then stamps ExecTime, so each time fires once.
        /// </summary>
        public DataTable LoadHostTimingToExec()
        {
            using (var session = SessionFactory.OpenStatelessSession())
            {
                using (var cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "SELECT ID, TimingType, TimingDay, Timing, HostIDs, RoomTypeSceneID, RoomStatusID, RoomCardTypeID FROM tb_HostTimingControl WHERE ExecStatus=0 OR ExecTime<@ExecTime";
                    var param = cmd.CreateParameter();
                    param.DbType = DbType.DateTime;
                    param.ParameterName = "@ExecTime";
                    param.Value = DateTime.Now.AddMinutes(-6);
                    cmd.Parameters.Add(param);

                    DataTable dt = new DataTable();
                    using (var reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                    return dt;
                }
            }
        }
    }
}
