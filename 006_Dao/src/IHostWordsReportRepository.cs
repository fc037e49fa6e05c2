/*
 * Host word reports: paged per hotel, one per host and modal address, and deletion of all of a
 * host's reports.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IHostWordsReportRepository : IRepository<HostWordsReport>
    {
        IQueryable<HostWordsReport> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID);

        HostWordsReport Get(int hostID, string modalAddress);

        void DeteleByHostID(int hostID);
    }
}
