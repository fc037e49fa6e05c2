/*
 * Holds process-wide statistics and lookup state as static concurrent collections and counters,
 * and adds small helpers that search for a byte or element sequence inside a list. The collections
 * are keyed by strings and can be read and written from any thread without extra locking.
 * InvokeCount keeps a per-module, per-hour call counter in Redis rather than in memory.
 */
using Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;

namespace CommonEntity
{
    /// <summary>
    /// Every member is static, so all callers share one copy of this state and the class is never
    /// instantiated to use it.
    /// </summary>
    public class DataTongJi
    {
        public static System.Collections.Concurrent.ConcurrentDictionary<String, UDPPackageCount> TotalCount = new ConcurrentDictionary<string, UDPPackageCount>();

        /// <summary>
        /// 新的CPU 显示数据集
        /// </summary>
        public static ConcurrentBag<double> CPU_Data = new ConcurrentBag<double>();

        


        /// <summary>
        /// ConcurrentBag keeps duplicates and cannot remove a chosen item, so each bag only grows
        /// unless it is replaced.
        /// </summary>
        public static ConcurrentDictionary<string, ConcurrentBag<string>> BlockLowerMachineList = new ConcurrentDictionary<string, ConcurrentBag<string>>();


        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(DataTongJi));

        
        /// <summary>
        /// 酒店22进行刷卡
        /// </summary>
        public static ConcurrentBag<string> ZeroX19_PassHotelCode = new ConcurrentBag<string>();


        /// <summary>
        /// RCU 心跳
        /// </summary>
        public static ConcurrentDictionary<string, RCUOnLineExtra> ONLINERCU = new ConcurrentDictionary<string, RCUOnLineExtra>();

        /// <summary>
        /// 最新一次取卡的数据集
        /// </summary>
        public static ConcurrentDictionary<string, MTakeCardData> TakeCardOnLine = new ConcurrentDictionary<string, MTakeCardData>();

        /// <summary>
        /// Value type of TakeCardOnLine; LastUpdateTime records when its Status was last written.
        /// </summary>
        public class MTakeCardData
        {
            public string HostNUMBER { get; set; }
            public string HotelCode { get; set; }
            public byte Status { get; set; }
            public DateTime LastUpdateTime { get; set; }
        }

        public class OtherServiceInfo
        {
            public string HotelCode { get; set; }
            public string HostNumber { get; set; }
            public string Address { get; set; }
            public ushort StatusReceiver { get; set; }

            public DateTime LastUpdateTime { get; set; }
        }

        /// <summary>
        /// 在线用户
        /// </summary>
        public static ConcurrentDictionary<string, OnLineUser> OnLineUserList_IP = new ConcurrentDictionary<string, OnLineUser>();



        public static long DefineLostPackage = 0;
        public static long RecordLostPackage = 0;

        public static int LostPackage_Interval = 60;



        /// <summary>
        /// 判断目标集合是否在源集合中按顺序出现
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">源集合（要搜索的对象）</param>
        /// <param name="subsequence">目标集合（要查找的子序列）</param>
        /// <returns>true：存在；false：不存在</returns>
        public static bool ContainsSubsequence<T>(List<T> source, List<T> subsequence)
        {
            // An empty subsequence counts as found, even in an empty source, whereas
            // FindAllMatches returns no positions for an empty target.
            if (subsequence.Count == 0)
                return true;
            if (source.Count < subsequence.Count)
                return false;

            // The last start tried is the last one where a full window still fits; a source of 5
            // and a subsequence of 3 try starts 0, 1 and 2.
            for (int i = 0; i <= source.Count - subsequence.Count; i++)
            {
                // 截取源集合的子序列（长度与目标一致）
                List<T> currentSub = source.GetRange(i, subsequence.Count);

                // 比较子序列是否与目标完全一致
                var sss = currentSub.SequenceEqual(subsequence);
                // Returns at the first matching window, so later positions are never compared.
                if (sss)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// 示例：查找字节序列在源集合中的所有匹配位置
        /// </summary>
        public static void CeShi()
        {
            // 示例集合和目标序列
            List<byte> source = new List<byte>() { 0x01, 0x02, 0x04, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x04, 0x00, 0x01, 0xAA, 0xBB, 0xCC, 0x04, 0x00, 0x01, 0xCC, 0xDD, 0x01 };
            List<byte> subsequence = new List<byte>() { 0x04, 0x00, 0x01 };

            // For this sample the matches are at indices 2, 8 and 14.
            List<int> matches = FindAllMatches(source, subsequence);

            // 输出结果
            if (matches.Count > 0)
            {
                Console.WriteLine($"找到匹配的序列：");
                foreach (var start in matches)
                {
                    // 截取匹配的完整序列（起始索引到起始索引+目标长度）
                    var start1 = start;
                    // Takes the match plus up to three following bytes, clipped to the list end;
                    // start 2 gives bytes 2 to 7, and start 14 gives 14+3+3 = 20, which equals
                    // Count, so bytes 14 to 19.
                    var end1 = Math.Min(start + subsequence.Count + 3, source.Count);
                    List<byte> matchedSequence = source.GetRange(start1, end1 - start1);
                }
            }
            else
            {
                Console.WriteLine("未找到匹配的序列");
            }
        }

        /// <summary>
        /// 查找目标集合在源集合中所有匹配位置（返回起始索引列表）
        /// </summary>
        /// <param name="source">源集合（要搜索的对象）</param>
        /// <param name="target">目标集合（要查找的子序列）</param>
        /// <returns>所有匹配的起始索引，无匹配返回空列表</returns>
        public static List<int> FindAllMatches(List<byte> source, List<byte> target)
        {
            // A new list is returned even on the early exit, so callers get an empty list rather
            // than null.
            var matches = new List<int>();

            // 边界检查（空集合或长度不足直接返回）
            if (target.Count == 0 || source.Count < target.Count)
                return matches;

            // 从源集合起始位置开始，逐个位置尝试匹配
            for (int i = 0; i <= source.Count - target.Count; i++)
            {
                // Reset for each window so one failed comparison does not carry into the next
                // start.
                bool isMatch = true;

                // 逐元素比较当前窗口与目标序列
                for (int j = 0; j < target.Count; j++)
                {
                    // Because i advances by one, overlapping matches are all reported; target
                    // {1,1} in {1,1,1} gives 0 and 1.
                    if (source[i + j] != target[j])
                    {
                        isMatch = false;
                        break; // 只要有一个元素不匹配，直接终止当前窗口判断
                    }
                }

                // 匹配成功，记录起始索引
                if (isMatch)
                {
                    matches.Add(i);
                }
            }

            return matches;
        }


        /// <summary>
        /// 调用计数
        /// </summary>
        /// <param name="ModuleName"></param>
        public static void InvokeCount(string ModuleName)
        {
            // Any Redis or formatting error is swallowed, so counting never throws to the caller
            // and a failed count is silently lost.
            try
            {
                var startTime = DateTime.Now;
                var year = startTime.Year;
                var month = startTime.Month;
                var day = startTime.Day;
                var hour = startTime.Hour;
                // Month, day and hour are not zero-padded, and the module name is joined directly
                // to the year, giving one key per module per local-clock hour.
                var key = $"{ModuleName}{year}-{month}-{day}#{hour}";
                // Partition 1. The increment is atomic, so calls at the same time each count; a
                // missing key (this hour has no count yet) starts at 1.
                CSRedisCacheHelper.redis1.IncrBy(key);
                // The lifetime of 120 * 60 = 7200 seconds is set again on every call, so an hour's
                // key expires two hours after its last increment.
                CSRedisCacheHelper.redis1.Expire(key, 120 * 60);
            }
            catch (Exception)
            {
            }
        }

    }
}
