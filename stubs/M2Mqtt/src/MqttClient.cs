// Stand-in for the M2Mqtt package (not served for net48): an MQTT 3.1.1 client over TCP with
// only the members the code calls. Publishes at QoS 0; received QoS 1/2 messages are acknowledged.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public class MqttClient
    {
        private readonly string host;
        private readonly int port;
        private readonly object sendLock = new object();
        private readonly AutoResetEvent subAck = new AutoResetEvent(false);
        private TcpClient tcp;
        private NetworkStream stream;
        private int messageId;

        public bool IsConnected { get; private set; }

        public event EventHandler<MqttMsgPublishEventArgs> MqttMsgPublishReceived;

        public event EventHandler ConnectionClosed;

        public MqttClient(string brokerHostName) : this(brokerHostName, 1883) { }

        public MqttClient(string brokerHostName, int brokerPort)
        {
            host = brokerHostName;
            port = brokerPort;
        }

        /// <summary>
        /// Connects with a clean session and no keep-alive; returns the CONNACK return code (0 = accepted).
        /// </summary>
        public byte Connect(string clientId)
        {
            // Keep-alive goes out as 0 and no PINGREQ is ever sent; M2Mqtt's Connect(clientId)
            // asks for a 60 s keep-alive and pings the broker.
            tcp = new TcpClient(host, port);
            stream = tcp.GetStream();
            var body = new MemoryStream();
            WriteString(body, "MQTT");
            body.Write(new byte[] { 4, 2, 0, 0 }, 0, 4);
            WriteString(body, clientId);
            Send(0x10, body.ToArray());
            byte header;
            byte[] ack = ReadPacket(out header);
            if (header >> 4 != 2 || ack[1] != 0)
            {
                tcp.Close();
                return header >> 4 == 2 ? ack[1] : (byte)255;
            }
            IsConnected = true;
            new Thread(ReadLoop) { IsBackground = true }.Start();
            return 0;
        }

        /// <summary>
        /// Sends SUBSCRIBE and waits (up to 5 s) for the broker's SUBACK.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            ushort id = NextId();
            var body = new MemoryStream();
            body.WriteByte((byte)(id >> 8));
            body.WriteByte((byte)id);
            for (int i = 0; i < topics.Length; i++)
            {
                WriteString(body, topics[i]);
                body.WriteByte(qosLevels[i]);
            }
            Send(0x82, body.ToArray());
            // Blocks up to 5 s for SUBACK and returns the id even if none came; M2Mqtt queues the
            // SUBSCRIBE, returns at once and raises MqttMsgSubscribed when the SUBACK arrives.
            subAck.WaitOne(5000);
            return id;
        }

        public ushort Publish(string topic, byte[] message)
        {
            var body = new MemoryStream();
            WriteString(body, topic);
            body.Write(message, 0, message.Length);
            Send(0x30, body.ToArray());
            return NextId();
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    byte header;
                    byte[] p = ReadPacket(out header);
                    switch (header >> 4)
                    {
                        case 3: // PUBLISH
                            int qos = (header >> 1) & 3;
                            int n = (p[0] << 8) | p[1];
                            int start = 2 + n + (qos > 0 ? 2 : 0);
                            if (qos > 0)
                                Send(qos == 1 ? (byte)0x40 : (byte)0x50, new[] { p[2 + n], p[3 + n] });
                            var payload = new byte[p.Length - start];
                            Array.Copy(p, start, payload, 0, payload.Length);
                            MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(payload));
                            break;
                        case 6: // PUBREL -> PUBCOMP
                            Send(0x70, p);
                            break;
                        case 9: // SUBACK
                            subAck.Set();
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            IsConnected = false;
            tcp.Close();
            ConnectionClosed?.Invoke(this, EventArgs.Empty);
        }

        private ushort NextId()
        {
            return (ushort)(Interlocked.Increment(ref messageId) % 65535 + 1);
        }

        private void Send(byte header, byte[] body)
        {
            var packet = new MemoryStream();
            packet.WriteByte(header);
            int len = body.Length;
            do
            {
                byte b = (byte)(len % 128);
                len /= 128;
                packet.WriteByte(len > 0 ? (byte)(b | 0x80) : b);
            } while (len > 0);
            packet.Write(body, 0, body.Length);
            lock (sendLock)
                stream.Write(packet.GetBuffer(), 0, (int)packet.Length);
        }

        private byte[] ReadPacket(out byte header)
        {
            header = ReadExactly(1)[0];
            int len = 0, shift = 0, b;
            do
            {
                b = ReadExactly(1)[0];
                len |= (b & 0x7F) << shift;
                shift += 7;
            } while ((b & 0x80) != 0);
            return ReadExactly(len);
        }

        private byte[] ReadExactly(int count)
        {
            var buf = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buf, read, count - read)) == 0)
                    throw new EndOfStreamException();
            return buf;
        }

        private static void WriteString(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.WriteByte((byte)(b.Length >> 8));
            s.WriteByte((byte)b.Length);
            s.Write(b, 0, b.Length);
        }
    }
}
