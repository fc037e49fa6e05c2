/*
 * Publish event args carry no Topic, unlike M2Mqtt's.
 */
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public abstract class MqttMsgBase
    {
        public const byte QOS_LEVEL_EXACTLY_ONCE = 0x02;
    }

    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(byte[] message)
        {
            Message = message;
        }

        public byte[] Message { get; private set; }
    }
}

// Namespaces that 003_RCUHost imports without using anything from them.
namespace M2Mqtt.Messages { internal static class Anchor { } }
namespace M2Mqtt.Exceptions { internal static class Anchor { } }
