/*
 * Contract for applying a configuration HostUpdate to a list of hosts.
 */
using System.Collections.Generic;

namespace RCUHost
{
    public interface IUpdateConfigReceiver
    {
        void Update(Domain.HostUpdate hostUpdate, IList<Domain.Host> hosts);
    }
}
