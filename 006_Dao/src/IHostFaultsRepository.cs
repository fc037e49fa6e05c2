/*
 * Current host faults: paged per hotel, one by host and address, deletes by address within a room
 * type or by host, and statistics.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Dao
{
    public interface IHostFaultsRepository : IRepository<HostFaults>
    {
        IQueryable<HostFaults> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID);

        HostFaults Get(int hostID, string address);

        void DeleteByAddress(string address, int roomTypeID);

        void DeteleByHostID(int hostID);

        /// <summary>
        /// Rows are untyped object arrays, so callers read columns by position as the
        /// implementation lays them out.
        /// </summary>
        IList<object[]> LoadCurrentHostFaultStatistics(int hotelID, IList<int> groupIDs, int type);

        IList<object[]> LoadHostFault(int hostID);
    }
}
