/*
 * Pairs a user name with a version string; both start null.
 */
using System;

namespace CommonEntity
{
    public class TeltaFenUser
    {
        public string UserName { get; set; }
        public string Version { get; set; }
    }
}
