/*
 * Plain holder that links an integer ID to a host number, a room number and a hotel code, so
 * callers can look up or carry a host's ID together with where that host sits.
 */
namespace CommonEntity
{
    public class GetHostIDByNumber
    {
        /// <summary>
        /// ID defaults to 0 and the strings to null until they are set.
        /// </summary>
        int id;
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        string hostnumber;
        public string HostNumber
        {
            get { return hostnumber; }
            set { hostnumber = value; }

        }
        string roomnumber;
        public string RoomNumber
        {
            get { return roomnumber; }
            set
            {
                roomnumber = value;

            }
        }
        string hotelcode;
        public string HotelCode
        {
            get { return hotelcode; }
            set { hotelcode = value; }
        }

    }
}
