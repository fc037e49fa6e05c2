/*
 * Counts packets in the shared DataTongJi.TotalCount dictionary, one entry per key, each with a
 * total and a per-hotel-code breakdown. An existing entry is incremented in place. Otherwise a new
 * entry starting at 1 is added, and if a concurrent add wins, the call repeats to count into that
 * entry.
 */
using System.Collections.Generic;
using CommonEntity;
using System.Collections.Concurrent;

namespace RCUHost.RCUHostCommon
{
    public class tools
    {

        public static  void LanJieData(string Key11,string hotelCode)
        {
           
            // The key is the prefix plus Key11: "A" becomes "UDPPackage_A".
            var key = "UDPPackage_" + Key11.ToString();
            Common.UDPPackageCount count=  null;   
            DataTongJi.TotalCount.TryGetValue(key, out count);  
            //总包数，根据IP分类
            if (count != null)
            {
                var ConPool = count.FenLei;
                // The total is incremented under a lock on the entry, and hotel counts start at 1
                // through AddOrUpdate.
                lock (count) { count.Count = count.Count + 1; }
                ConPool.AddOrUpdate(hotelCode, 1, (k, v) => v + 1);
            }
            else
            {
                Common.UDPPackageCount obj = new Common.UDPPackageCount();
                obj.Count = 1;
                var ConPool1 = new ConcurrentDictionary<string, long>();
                ConPool1.TryAdd(hotelCode, 1);
                obj.FenLei = ConPool1;
                // Another thread may have added the entry meanwhile; count into that one.
                if (!DataTongJi.TotalCount.TryAdd(key, obj))
                {
                    LanJieData(Key11, hotelCode);
                }
            }
        }
    
    }
}
