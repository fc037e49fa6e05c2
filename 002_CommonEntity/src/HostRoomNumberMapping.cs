/*
 * Pairs a host number with a room number so that one can be looked up from the other.
 */
namespace CommonEntity
{
   public class HostRoomNumberMapping
    {
       private string hostnumber;
       //主机编号
       public string HostNumber
       {
           get { return hostnumber; }
           set { hostnumber = value; }
       }
       private string roomnumber;
       //房间号
       public string RoomNumber
       {
           get { return roomnumber; }
           set { roomnumber = value; }
       }
    }
}
