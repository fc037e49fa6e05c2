/*
 * Carries one room's air readings with a hotel code, time and sign; every reading is a string, so
 * parsing and range checks fall to the consumer.
 */
namespace CommonEntity
{
    public class KongQiReport
    {
        #region 协议 

        public string hotel_code { get; set; }
        public string time { get; set; }
        public string sign { get; set; }
        public string room_no { get; set; }
        public string pm25 { get; set; }
        public string co2 { get; set; }
        public string tvoc { get; set; }
        public string humidness { get; set; }
        public string temperature { get; set; }
        public string methanal { get; set; }
        public string pm10 { get; set; }

        #endregion
    }
}
