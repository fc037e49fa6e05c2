/*
 * Contract for a host search that is started with or without a result handler, reports Searching,
 * carries a User and is stopped.
 */
using System;
using Domain;

namespace RCUHost
{
    public interface IHostSearchReceiver
    {
        void Start(SearchHostResultHandler handler);
        void Start();
        bool Searching { get; }
        String User { get; set; }
        void Stop();
    }
}
