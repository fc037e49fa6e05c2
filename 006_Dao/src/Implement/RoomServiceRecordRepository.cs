/*
 * Reads a host's service records by code and status, and builds new open records; building a
 * record does not store it.
 */
using System;
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class RoomServiceRecordRepository : RepositoryBase<RoomServiceRecord>, IRoomServiceRecordRepository
    {
        public RoomServiceRecord Get(int hostID, string code, bool status)
        {
            // Of several matching records, the one with the latest StartTime is returned, and null
            // when none match.
            return LoadAll().Where(r => r.HostID == hostID && r.Code == code && r.Status == status).OrderByDescending(r => r.StartTime).FirstOrDefault();
        }

        public RoomServiceRecord CreateServiceRecord(Host host, AlarmSetting setting)
        {
            // The record is only built here, with Status true and the local time; Save or
            // SaveOrUpdate is what stores it.
            return new RoomServiceRecord { HostID = host.ID, Code = setting.Code, Status = true, StartTime = DateTime.Now };
        }
    }
}
