/*
 * Carbon scene rows per host: look up by host, update, and insert returning an int.
 */
using Domain;

namespace Dao
{
    public interface ICarbonScene_SetRepository : IRepository<CarbonScene>
    {
        CarbonScene GetDataBy(int hostID);

        void UpdateData(CarbonScene entity);

        int Add(CarbonScene entity);
    }
}
