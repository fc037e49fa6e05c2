using Newtonsoft.Json;
using System;

namespace Common
{
    /// <summary>
    /// Reader of the vendor's DES-encrypted RCU validity licence files.
    /// </summary>
    public static class MyDes
    {
        /// <summary>
        /// The DES key of the licence files is not in this code base and none is made here, so no
        /// file decodes: every file is refused (false, no text).
        /// </summary>
        public static bool DecodeFromFile(string filePath, out string licenseText)
        {
            licenseText = null;
            return false;
        }

        /// <summary>
        /// Decrypted licence text (JSON) to License.
        /// </summary>
        public static License ReadLicense(string licenseText)
        {
            return JsonConvert.DeserializeObject<License>(licenseText);
        }
    }

    public class License
    {
        /// <summary>
        /// 3 = RCU.
        /// </summary>
        public int SystemTypeID { get; set; }

        public DateTime EndDate { get; set; }
    }
}
