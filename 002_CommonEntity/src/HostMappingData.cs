/*
 * Holds an integer Id together with a host number, for mapping records keyed by host.
 */
namespace CommonEntity
{
    public class HostMappingData
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string hostnumber;
        public string HostNumber
        {
            get { return hostnumber; }
            set { hostnumber = value; }
        }
    }
}
