using System;
using System.IO;
using System.Text;
using System.Threading;
using Common;
using HttpStandIn;
using Newtonsoft.Json;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Common against Redis, mosquitto and the HTTP stand-in (settings from App.config).
    /// </summary>
    public class CommonTests
    {
        static string Id() { return Guid.NewGuid().ToString("N"); }

        [Fact]
        public void UdpStreamRoundTripAsHostServerConsumesIt()
        {
            string key = "test_udp_" + Id(), json = JsonConvert.SerializeObject(new { Data = new byte[] { 1, 2 }, IPEndPoint = "127.0.0.1:5000" });
            var redis = CSRedisCacheHelper.redis1;
            redis.XGroupCreate(key, "UDPData", "0", true);
            CSRedisCacheHelper.StreamAdd(1, key, json);
            var data = redis.XReadGroup("UDPData", "Crics1", 500, 10, new (string, string)[] { (key, ">") });
            var d = data[0].Item2[0];
            Assert.Equal(json, d.Item2[1]);
            redis.XAck(key, "UDPData", d.Item1);
            redis.Del(new string[] { key });
        }

        [Fact]
        public void EndpointWrittenByHostNumberIsFoundByHostNumberAndMac()
        {
            string host = Id();
            Assert.False(CSRedisCacheHelper.Contains(host, "mac"));
            Assert.Equal(0, CSRedisCacheHelper.Get_Partition<int>(host, 2));
            CSRedisCacheHelper.Set<string>(host, "127.0.0.1:3340");
            Assert.Equal("127.0.0.1:3340", CSRedisCacheHelper.Get<string>(host, "00-11-22-33-44-55"));
            Assert.True(CSRedisCacheHelper.Contains(host, "00-11-22-33-44-55"));
        }

        [Fact]
        public void MqttPublishIsReceivedBySubscriber()
        {
            string topic = "dordarel/sos/report/" + Id();
            string got = null;
            var received = new ManualResetEventSlim();
            var sub = new MqttClient("127.0.0.1");
            sub.MqttMsgPublishReceived += (s, e) => { got = Encoding.UTF8.GetString(e.Message); received.Set(); };
            sub.Connect(Id());
            sub.Subscribe(new[] { topic }, new[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
            BLWMQTT.MQTTPublishData(topic, "{\"sos\":1}");
            Assert.True(received.Wait(5000));
            Assert.Equal("{\"sos\":1}", got);
        }

        [Fact]
        public void Crc16IsModbus()
        {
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
        public void LicenceFileIsRefused()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"SystemTypeID\":3,\"EndDate\":\"2099-01-01\"}");
            string text;
            Assert.False(MyDes.DecodeFromFile(file, out text));
            Assert.Null(text);
            File.Delete(file);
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
