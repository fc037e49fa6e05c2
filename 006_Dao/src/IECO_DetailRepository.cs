/*
 * ECO details: insert returning an int, lookup by hotel and host, and ZeroRefresh.
 */
using Domain;

namespace Dao
{
    public interface IECO_DetailRepository : IRepository<ECO_Detail>
    {
        int Add(ECO_Detail test);

        ECO_Detail GetDetail(int hotelid, int hostid);

        void ZeroRefresh();
    }
}
