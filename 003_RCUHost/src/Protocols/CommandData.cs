/*
 * Holds one command's target endpoint, frame number, raw bytes and two integer counters, TTL and
 * ResendTime, as plain get/set properties with no validation.
 */
using System.Net;

namespace RCUHost.Protocols
{
    public class CommandData
    {
        private IPEndPoint _remoteEndPoint;

        public IPEndPoint RemoteEndPoint
        {
            get { return _remoteEndPoint; }
            set { _remoteEndPoint = value; }
        }
        /// <summary>
        /// This is a ushort, the same type GetNextFrameNo hands out for headers.
        /// </summary>
        private ushort _frameNo;

        public ushort FrameNo
        {
            get { return _frameNo; }
            set { _frameNo = value; }
        }
        /// <summary>
        /// The array is stored by reference, so later changes to the caller's buffer show through
        /// here.
        /// </summary>
        private byte[] _data;

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        private int _ttl;

        public int TTL
        {
            get { return _ttl; }
            set { _ttl = value; }
        }
        private int _resendTime;

        public int ResendTime
        {
            get { return _resendTime; }
            set { _resendTime = value; }
        }

    }
}
