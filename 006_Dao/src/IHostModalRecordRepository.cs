/*
 * Modal change records: queries by host, a filtered paged report, the latest record of a host's
 * modal, room numbers and modals per hotel.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Domain;

namespace Dao
{
    public interface IHostModalRecordRepository : IRepository<HostModalRecord>
    {
        /// <summary>
        /// A caller may leave out modalAddress, which then arrives as an empty string.
        /// </summary>
        IQueryable<HostModalRecord> LoadByHostID(int hostID, string modalAddress = "");

        /// <summary>
        /// Device types and subtypes arrive as single strings; total is an out value filled
        /// alongside the page.
        /// </summary>
        DataTable LoadHostModalRecords(out long total, int page, int rows, string order, string sort, string roomNumber, string deviceTypes, string deviceSubtypes, string startTime, string endTime, int hotelID);

        HostModalRecord GetLastHostModalRecord(int hostId, int roomTypeModalId);

        IList<string> LoadRoomNumbers(int hotelID);

        DataTable LoadModals(string roomNumber, int hotelID);
    }
}
