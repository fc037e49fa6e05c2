using CSRedis;
using log4net;
using System;
using System.Collections.Concurrent;
using System.Configuration;

namespace Common
{
    /// <summary>
    /// Redis gateway (appSettings redis_server). A partition is a Redis database index; the plain
    /// Get/Set/Forever calls use database 0. Expiry arguments are in minutes.
    /// </summary>
    public static class CSRedisCacheHelper
    {
        private static ILog logger = LogManager.GetLogger(typeof(CSRedisCacheHelper));
        private static readonly string server = ConfigurationManager.AppSettings["redis_server"];
        private static readonly ConcurrentDictionary<int, CSRedisClient> clients = new ConcurrentDictionary<int, CSRedisClient>();

        /// <summary>
        /// How long Set keeps a value: a host whose endpoint was not written again within this
        /// many minutes counts as offline (Contains).
        /// </summary>
        private const int SetExpireMinutes = 5;

        public static CSRedisClient redis { get { return Client(0); } }

        public static CSRedisClient redis1 { get { return Client(1); } }

        private static CSRedisClient Client(int dbIndex)
        {
            return clients.GetOrAdd(dbIndex, db => new CSRedisClient(server + ",defaultDatabase=" + db));
        }

        public static T Get<T>(string key)
        {
            return redis.Get<T>(key);
        }

        /// <summary>
        /// The host's endpoint "ip:port", which HostServer stores under the host number alone; the
        /// MAC is not part of the key.
        /// </summary>
        public static T Get<T>(string hostNumber, string mac)
        {
            return redis.Get<T>(hostNumber);
        }

        public static void Set<T>(string key, T value)
        {
            redis.Set(key, value, SetExpireMinutes * 60);
        }

        /// <summary>
        /// Whether the host has an endpoint entry, i.e. has been heard from lately.
        /// </summary>
        public static bool Contains(string hostNumber, string mac)
        {
            return redis.Exists(hostNumber);
        }

        public static T ForeverGet<T>(string key)
        {
            return redis.Get<T>(key);
        }

        public static void Forever<T>(string key, T value)
        {
            redis.Set(key, value);
        }

        public static T Get_Partition<T>(string key, int dbIndex)
        {
            return Client(dbIndex).Get<T>(key);
        }

        public static void Set_Partition<T>(string key, T value, int dbIndex)
        {
            Client(dbIndex).Set(key, value);
        }

        public static void Set_PartitionWithTime<T>(string key, T value, int expireMinutes, int dbIndex)
        {
            Client(dbIndex).Set(key, value, expireMinutes * 60);
        }

        public static void Set_PartitionWithForever<T>(string key, T value, int dbIndex)
        {
            Client(dbIndex).Set(key, value);
        }

        public static void Del_Partition(string key, int dbIndex)
        {
            Client(dbIndex).Del(key);
        }

        public static T[] HMGet<T>(int dbIndex, string key, params string[] fields)
        {
            return Client(dbIndex).HMGet<T>(key, fields);
        }

        /// <summary>
        /// Field/value pairs; a single value is stored with itself as the field.
        /// </summary>
        public static void HMSet(int dbIndex, int expireMinutes, string key, object[] keyValues)
        {
            var client = Client(dbIndex);
            client.HMSet(key, keyValues.Length == 1 ? new[] { keyValues[0], keyValues[0] } : keyValues);
            client.Expire(key, expireMinutes * 60);
        }

        /// <summary>
        /// Plain Redis PUBLISH of the message as given (no CSRedis message-id prefix).
        /// </summary>
        public static long Publish(string channel, string message)
        {
            return redis.PublishNoneMessageId(channel, message);
        }

        /// <summary>
        /// XADD of one entry whose only field is "data"; readers take the value at index 1.
        /// </summary>
        public static string StreamAdd(int dbIndex, string streamKey, string value)
        {
            return Client(dbIndex).XAdd(streamKey, "*", ("data", value));
        }

        /// <summary>
        /// Reads up to 10 new entries of the UDP stream for the consumer of the group and
        /// acknowledges them; null (logged) when the read fails, e.g. for a group that does not exist.
        /// </summary>
        public static (string key, (string id, string[] items)[] data)[] StreamConsume(int dbIndex, string group, string consumer)
        {
            try
            {
                var client = Client(dbIndex);
                var result = client.XReadGroup(group, consumer, 10, 1, ("All_UDPPackage_Data", ">"));
                if (result != null)
                    foreach (var stream in result)
                        foreach (var entry in stream.data)
                            client.XAck(stream.key, group, entry.id);
                return result;
            }
            catch (Exception ex)
            {
                logger.Error("StreamConsume失败:" + group, ex);
                return null;
            }
        }
    }
}
