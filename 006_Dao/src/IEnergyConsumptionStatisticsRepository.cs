/*
 * Stands outside IRepository: lists room numbers and a room's modals as a DataTable, device type
 * optional.
 */
using System.Collections.Generic;
using System.Data;
using Domain;

namespace Dao
{
    public interface IEnergyConsumptionStatisticsRepository
    {
        IList<string> LoadRoomNumbers();

        DataTable LoadModals(string roomNumber, DeviceType? deviceType);
    }
}
