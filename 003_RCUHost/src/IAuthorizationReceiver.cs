/*
 * Contract for granting authorization to a list of hosts until an expiry time.
 */
using System;
using System.Collections.Generic;

namespace RCUHost
{
    public interface IAuthorizationReceiver
    {
        void AccreditForHost(IList<Domain.Host> hostList, DateTime expires);
    }
}
