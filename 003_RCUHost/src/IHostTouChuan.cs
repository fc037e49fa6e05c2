/*
 * Contract for sending raw bytes with a command type to a host addressed by number and MAC.
 */
using System;

namespace RCUHost
{
    public interface IHostTouChuan
    {
        void Send(string HostNumber, string MAC, byte[] sendData, Byte CommandType, bool isoriginal);
    }
}
