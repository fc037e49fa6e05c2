/*
 * Saves TFTP_Set rows and returns the new key as an int. It also finds the first row for a hotel
 * and host pair, or null when there is none.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class TFTP_SetRepository : RepositoryBase<TFTP_Set>, ITFTP_SetRepository
    {
        #region ITFTP_SetRepository 成员

        public int Add(Domain.TFTP_Set entity)
        {
           object id= Save(entity);
           return int.Parse(id.ToString());
        }
        public Domain.TFTP_Set GetDataBy(int hotelid, int hostid)
        {
            return LoadAll().Where(A => A.HotelID == hotelid && A.HostID == hostid).FirstOrDefault();

        }
        #endregion
    }
}
