/*
 * Contract for applying a HostUpdate record to a list of hosts.
 */
using System.Collections.Generic;

namespace RCUHost
{
    public interface IUpdateRCUFileReceiver
    {
        void Update(Domain.HostUpdate hostUpdate, IList<Domain.Host> hosts);
    }
}
