/*
 * Extends the generic TFTP_Set repository with an int-returning Add and a lookup by hotel ID and
 * host ID.
 */
using Domain;

namespace Dao
{
    public interface ITFTP_SetRepository : IRepository<TFTP_Set>
    {
        int Add(TFTP_Set entity);
        TFTP_Set GetDataBy(int hotelid, int hostid);
    }
}
