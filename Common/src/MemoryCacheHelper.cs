/*
 * Wraps the process-wide MemoryCache.Default. Every setter goes through Put and differs only in
 * the CacheItemPolicy it passes: no expiry (kept until removed or evicted), an absolute expiry or
 * a sliding one.
 */
using System;
using System.Runtime.Caching;

namespace Common
{
    /// <summary>
    /// In-process cache. Storing null removes the entry, so Get then returns null.
    /// </summary>
    public static class MemoryCacheHelper
    {
        private static readonly MemoryCache cache = MemoryCache.Default;

        /// <summary>
        /// Sliding window of SlideSet when none is given.
        /// </summary>
        private static readonly TimeSpan DefaultSliding = TimeSpan.FromMinutes(10);

        public static object Get(string key)
        {
            return cache.Get(key);
        }

        public static void Set(string key, object value)
        {
            Put(key, value, new CacheItemPolicy());
        }

        public static void Set(string key, object value, DateTimeOffset absoluteExpiration)
        {
            Put(key, value, new CacheItemPolicy { AbsoluteExpiration = absoluteExpiration });
        }

        public static void SlideSet(string key, object value)
        {
            SlideSet(key, value, DefaultSliding);
        }

        public static void SlideSet(string key, object value, TimeSpan slidingExpiration)
        {
            // Each Get of the key restarts the sliding window, so an entry read every 9 minutes
            // under the 10-minute default does not expire.
            Put(key, value, new CacheItemPolicy { SlidingExpiration = slidingExpiration });
        }

        public static void Delete(string key)
        {
            cache.Remove(key);
        }

        private static void Put(string key, object value, CacheItemPolicy policy)
        {
            // MemoryCache.Set refuses a null value with ArgumentNullException, so null becomes a
            // removal instead; a later Get then returns null, as it does for a missing key.
            if (value == null)
                cache.Remove(key);
            else
                cache.Set(key, value, policy);
        }
    }
}
