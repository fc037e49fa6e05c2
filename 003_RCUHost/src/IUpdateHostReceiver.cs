/*
 * Contract for updating a list of hosts with a file given by its type, link and MD5, under one
 * HostUpdate record.
 */
using System;
using System.Collections.Generic;

namespace RCUHost
{
    public interface IUpdateHostReceiver
    {
        void Update(Domain.HostUpdate hostUpdate, Domain.FileType fileType, String fileHref, String fileMd5, IList<Domain.Host> hosts);
    }
}
