/*
 * ForkSystem carries an endpoint string, a raw byte payload and a timestamp.
 * Fork_Function.PublishData turns any object into JSON with Json.NET and publishes it on the Redis
 * channel "redis-forksystemdata" through CSRedisCacheHelper.
 */
using System;

namespace CommonEntity
{
    public class ForkSystem
    {
        private string _endpoint;
        public string EndPoint
        {
            get { return _endpoint; }
            set { _endpoint = value; }
        }
        private byte[] _data;
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        private DateTime _currentTime;
        public DateTime CurrentTime
        {
            get { return _currentTime; }
            set { _currentTime = value; }
        }
    }
    /// <summary>
    /// 2019年9月18日11:34:18 标准版IOT订阅
    /// </summary>
    public class Fork_Function
    {
        /// <summary>
        /// Publishing is fire-and-forget from this method's view: it returns nothing, and
        /// exceptions from serialization or Publish reach the caller.
        /// </summary>
        public static  void PublishData<T>(T t)
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(t);
            Common.CSRedisCacheHelper.Publish("redis-forksystemdata", json);
        }
    }
}
