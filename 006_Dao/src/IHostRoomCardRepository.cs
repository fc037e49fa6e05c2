/*
 * Room-card events per host: paged listings, the last event of a host, deletes by hotel or by
 * host, and a filtered report.
 */
using System.Data;
using System.Linq;
using Domain;

namespace Dao
{
    public interface IHostRoomCardRepository : IRepository<HostRoomCard>
    {
        IQueryable<HostRoomCard> LoadAllByPage(out long total, int page, int rows, string order, string sort);

        /// <summary>
        /// Three overloads pick the last event by card number, by card type or unfiltered; the
        /// argument type chooses which.
        /// </summary>
        HostRoomCard GetLastHostRoomCard(int hostID, string cardNumber);

        HostRoomCard GetLastHostRoomCard(int hostID, RoomCardType cardType);

        HostRoomCard GetLastHostRoomCard(int hostID);

        void DeleteAll(int hotelID);

        void DeteleByHostID(int hostID);

        DataTable LoadHostRoomCard(out long total, int page, int rows, string order, string sort, int hotelID, string cardType, string roomNumber, string userName, string cardNumber, string startDate, string endDate);
    }
}
