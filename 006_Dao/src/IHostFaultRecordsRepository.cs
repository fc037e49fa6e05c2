/*
 * Fault history per host: a hotel's room numbers, deletion of one host's records, and a filtered,
 * paged report.
 */
using System.Collections.Generic;
using System.Data;
using Domain;

namespace Dao
{
    public interface IHostFaultRecordsRepository : IRepository<HostFaultRecords>
    {
        IList<string> LoadRoomNumbers(int hotelID);

        void DeteleByHostID(int hostID);

        /// <summary>
        /// Rows come back as a DataTable with total as an out value; times and modal ids arrive as
        /// strings.
        /// </summary>
        DataTable LoadHostFaultRecords(out long total, int page, int rows, string order, string sort, string roomNumber, string startTime, string endTime, DeviceType? deviceType, string modalIds, int hotelID);
    }
}
