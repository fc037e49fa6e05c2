/*
 * Per-room voice settings keyed by hotel code and room number: two CUID strings, welcome and
 * goodbye speech text, and a power-off reset flag.
 */
namespace CommonEntity
{
    public class SmartVoiceData
    {
        public string HotelCode { get; set; }
        public string RoomNumber { get; set; }
        public string XiaoDuCUID { get; set; }

        public string TianMaoCUID { get; set; }
        public string WelcomeSpeech { get; set; }

        public bool IsPowerOffResetXiaoDu { get; set; }

        public string GoodbyeSpeech { get; set; }//平台退房时，播放的语句
    }
}
