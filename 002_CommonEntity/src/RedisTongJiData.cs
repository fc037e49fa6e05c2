/*
 * Holds a url, a cron_exp string and a mission_key; the lower-case property names are the JSON
 * keys Json.NET writes by default.
 */
using Newtonsoft.Json;
namespace CommonEntity
{
    public class RedisTongJiData
    {
        private string _url;
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }
        private string _cron_exp;
        public string cron_exp
        {
            get { return _cron_exp; }
            set { _cron_exp = value; }
        }
        private string _mission_key;
        public string mission_key
        {
            get { return _mission_key; }
            set { _mission_key = value; }
        }
    }
}
