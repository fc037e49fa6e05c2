/*
 * Finds room cards by type and hotel, optionally also by card number. Each lookup builds a fresh
 * LoadAll query, and FirstOrDefault runs it in the database, yielding null when no row matches.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class RoomCardRepository : RepositoryBase<RoomCard>, IRoomCardRepository
    {
        /// <summary>
        /// The hotel's first card of that type, or null.
        /// </summary>
        public RoomCard Get(RoomCardType type, int hotelID)
        {
            return LoadAll().FirstOrDefault(r => r.RoomCardType == type && r.HotelID == hotelID);
        }

        /// <summary>
        /// The query has no ordering, so when several rows match, which one comes first is up to
        /// the database.
        /// </summary>
        public RoomCard GetByCartType(RoomCardType type, string cardNumber, int hotelID)
        {
            return LoadAll().FirstOrDefault(r => r.RoomCardType == type && r.CardNumber == cardNumber && r.HotelID == hotelID);
        }
    }
}
