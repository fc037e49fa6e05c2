using System;
using System.ServiceModel;
using RCUHost.ServiceReference1;
using testwebservice.ServiceReference1;
using testwebservice.ServiceReference2;
using Xunit;

namespace Tests.Soap
{
    public class SoapTests
    {
        [Fact]
        public void EachProxyRoundTripsAnOperation()
        {
            // This URL must match the endpoint address below, or every client call fails to
            // connect.
            var standIn = new SoapStandIn.StandIn("http://127.0.0.1:18081/", typeof(blwwsSoap), typeof(syncstatusSoap), typeof(IThirdpartyService));
            // Stop runs in finally, so the host is stopped even when an assertion throws.
            try
            {
                var binding = new BasicHttpBinding();
                var address = new EndpointAddress("http://127.0.0.1:18081/");
                string errorMsg = "none";
                long checkInID = 42;
                new blwwsSoapClient(binding, address).CheckIn2("key", "H001", "101", DateTime.Now, "<xml/>", ref errorMsg, ref checkInID, "138", "ID1");
                Assert.Equal("none", errorMsg);
                Assert.Equal(42, checkInID);
                string phoneNumber = "138";
                Assert.Null(new syncstatusSoapClient(binding, address).GetRoomCustomerByHotelID(1, "101", ref phoneNumber));
                Assert.Equal("138", phoneNumber);
                Assert.False(new ThirdpartyServiceClient(binding, address).IsExistsAccounts("{}"));
            }
            finally { standIn.Stop(); }
        }
    }
}
