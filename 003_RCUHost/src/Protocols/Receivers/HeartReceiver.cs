using RCUHost.Implement;

namespace RCUHost.Protocols.Receivers
{
    /// <summary>
    /// Heartbeats the RCU starts (FrameNo above 32767): they are acknowledged.
    /// </summary>
    public class HeartReceiver : GenericReceiverBase
    {
        public override void Process(ReceiverContext context)
        {
            Reply(context);
        }

        public override CommandType CommandType
        {
            get { return CommandType.HeartBeat; }
        }
    }
}
