/*
 * Extends the generic dev_MonitorLog repository with an Add that returns an int.
 */
using Domain;

namespace Dao
{
   public interface Idev_MonitorLogRepository:IRepository<dev_MonitorLog>
    {
       int Add(dev_MonitorLog entity);
    }
}
