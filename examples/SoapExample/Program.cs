// Calls one operation of each SOAP client proxy against the local stand-in (stubs/SoapStandIn),
// whose endpoints App.config names, and prints the results.
using System;
using RCUHost.ServiceReference1;
using testwebservice.ServiceReference1;
using testwebservice.ServiceReference2;

namespace SoapExample
{
    static class Program
    {
        static void Main()
        {
            var blwws = new blwwsSoapClient();
            var syncstatus = new syncstatusSoapClient();
            var thirdparty = new ThirdpartyServiceClient();
            // Listens at the blwws endpoint's scheme, host and port plus "/"; the contracts let it
            // answer value-type results, such as CheckIn2's bool, with their default.
            var standIn = new SoapStandIn.StandIn(blwws.Endpoint.Address.Uri.GetLeftPart(UriPartial.Authority) + "/",
                typeof(blwwsSoap), typeof(syncstatusSoap), typeof(IThirdpartyService));

            string errorMsg = "none";
            long checkInID = 42;
            bool ok = blwws.CheckIn2("key", "H001", "101", DateTime.Now, "<xml/>", ref errorMsg, ref checkInID, "13800000000", "ID1");
            Console.WriteLine("blwwsSoapClient.CheckIn2: {0}, errorMsg={1}, checkInID={2}", ok, errorMsg, checkInID);

            string phoneNumber = "13800000000";
            string customer = syncstatus.GetRoomCustomerByHotelID(1, "101", ref phoneNumber);
            Console.WriteLine("syncstatusSoapClient.GetRoomCustomerByHotelID: {0}, phoneNumber={1}", customer ?? "(none)", phoneNumber);

            Console.WriteLine("ThirdpartyServiceClient.IsExistsAccounts: {0}", thirdparty.IsExistsAccounts("{\"account\":\"A1\"}"));

            standIn.Stop();
        }
    }
}
