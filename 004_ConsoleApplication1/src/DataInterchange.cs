using System.Collections.Generic;

namespace DataInterchange
{
    /// <summary>
    /// JSON body of POST /api/BlockLWSet (Program.SetBlockData).
    /// </summary>
    public class Block_NameList
    {
        public string HotelCode { get; set; }
        public List<string> HostNumberList { get; set; }
    }
}

namespace SocketCode
{
    // Program.cs imports this namespace; nothing in it is used.
    internal static class Anchor { }
}
