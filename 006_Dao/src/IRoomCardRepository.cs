/*
 * Room cards of a hotel, by card type, or by type and card number.
 */
using Domain;

namespace Dao
{
    public interface IRoomCardRepository : IRepository<RoomCard>
    {
        RoomCard Get(RoomCardType type, int hotelID);

        RoomCard GetByCartType(RoomCardType type, string cardNumber, int hotelID);
    }
}
