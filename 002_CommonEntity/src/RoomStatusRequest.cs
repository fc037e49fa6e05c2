/*
 * Request carrying a host number, a MAC string and a Domain.RoomStatus value to report or change a
 * room's status.
 */
using Domain;

namespace CommonEntity
{
    public class RoomStatusRequest
    {
        private string hostnumber;
        public string HostNumber
        {
            get { return hostnumber; }
            set { hostnumber = value; }
        }
        private string mac;
        public string MAC
        {
            get { return mac; }
            set { mac = value; }
        }
        private RoomStatus status;
        /// <summary>
        /// The field type RoomStatus and the property type Domain.RoomStatus are the same type,
        /// resolved through the Domain using.
        /// </summary>
        public Domain.RoomStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
