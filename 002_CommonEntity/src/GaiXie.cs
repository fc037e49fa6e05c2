/*
 * Value type pairing a raw byte payload with the endpoint string it came from or goes to.
 */
namespace CommonEntity
{
    public struct GaiXie
    {
        byte[] _data;
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        string _ipendpoint;
        public string IPEndPoint
        {
            get { return _ipendpoint; }
            set { _ipendpoint = value; }
        }
    }
}
