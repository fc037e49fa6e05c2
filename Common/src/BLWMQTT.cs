/*
 * Each publish takes a lock, connects a new client when there is none or it is no longer
 * connected, then sends the payload as UTF-8 bytes. Failures of connecting or publishing are
 * logged and swallowed, so the caller sees none.
 */
using log4net;
using System;
using System.Configuration;
using System.Text;
using uPLibrary.Networking.M2Mqtt;

namespace Common
{
    /// <summary>
    /// Publishes to the MQTT broker at appSettings mqtt_server/mqtt_port over one shared
    /// connection, made again when it has dropped.
    /// </summary>
    public static class BLWMQTT
    {
        private static ILog logger = LogManager.GetLogger(typeof(BLWMQTT));
        private static readonly object locker = new object();
        private static MqttClient client;

        public static void MQTTPublishData(string topic, string payload)
        {
            try
            {
                // The lock keeps two threads from both seeing a dropped client and each connecting
                // a new one, and it keeps publishes from using a client that is being replaced.
                lock (locker)
                {
                    if (client == null || !client.IsConnected)
                    {
                        client = new MqttClient(ConfigurationManager.AppSettings["mqtt_server"], Convert.ToInt32(ConfigurationManager.AppSettings["mqtt_port"]));
                        // Each connect uses a new random client id of 32 hex digits, so a
                        // reconnect does not reuse an earlier session's id.
                        client.Connect(Guid.NewGuid().ToString("N"));
                    }
                    client.Publish(topic, Encoding.UTF8.GetBytes(payload));
                }
            }
            catch (Exception ex)
            {
                logger.Error("MQTT发布失败:" + topic, ex);
            }
        }
    }
}
