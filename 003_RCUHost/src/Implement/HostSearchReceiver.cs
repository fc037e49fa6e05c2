using System;
using System.Linq;

namespace RCUHost.Implement
{
    public class HostSearchReceiver
    {
        /// <summary>
        /// The first parts of a dotted version, missing ones as 0: ("10.2.", 3) gives "10.2.0".
        /// </summary>
        public static string NormalizeVersion(string version, int parts)
        {
            var list = (version ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            while (list.Count < parts)
            {
                list.Add("0");
            }
            return string.Join(".", list.Take(parts));
        }
    }
}
