/*
 * Host update entries: paged per hotel, and one found by MD5 text within a hotel.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IHostUpdateRepository : IRepository<HostUpdate>
    {
        IQueryable<HostUpdate> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID);

        HostUpdate Get(string md5, int hotelID);
    }
}
