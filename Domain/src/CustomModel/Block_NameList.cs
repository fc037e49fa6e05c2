using System.Collections.Generic;

namespace Domain.CustomModel.IoTOpenApi
{
    /// <summary>
    /// JSON body of the platform's POST /api/BlockLWSet (ConsoleApplication1 Program.SetBlockData).
    /// </summary>
    public class Block_NameList
    {
        public string HotelCode { get; set; }
        public List<string> HostNumberList { get; set; }
    }
}
