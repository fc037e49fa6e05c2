using System;
using System.Text;
using Common;
using HttpStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Common's rules, and its partner call against the HTTP stand-in (settings from App.config).
    /// </summary>
    public class CommonTests
    {
        static string Id() { return Guid.NewGuid().ToString("N"); }

        [Fact]
        public void Crc16IsModbus()
        {
            // Only the first 9 bytes count: "123456789" has the CRC-16/MODBUS check value 0x4B37,
            // so the trailing "??" must not enter the sum.
            Assert.Equal(0x4B37, Tools.CRC16(Encoding.ASCII.GetBytes("123456789??"), 9));
        }

        [Fact]
        public void NullCacheValueIsTolerated()
        {
            string key = Id();
            MemoryCacheHelper.SlideSet(key, "host");
            MemoryCacheHelper.SlideSet(key, null);
            Assert.Null(MemoryCacheHelper.Get(key));
        }

        [Fact]
        public void XiaoDuTokenIsFetched()
        {
            var http = StandIn.Shared;
            XiaoDuError result = XiaoDuOperation.GetXiaoDuAccessToken();
            Assert.Equal(0, result.errno);
            Assert.False(string.IsNullOrEmpty(result.data.access_token));
            Assert.NotNull(http.WaitFor(r => r.Path == "/xiaodu/oauth/v2/token" && r.Body.Contains("client_id=xiaodu-client"), 1));
        }
    }
}
