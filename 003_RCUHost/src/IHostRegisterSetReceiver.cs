/*
 * Contract for sending register settings to a host, with or without explicit bytes.
 */
using System;

namespace RCUHost
{
    public interface IHostRegisterSetReceiver
    {
        void Send(Domain.Host host);
        void Send(Domain.Host host, Byte[] sendData);
    }
}
