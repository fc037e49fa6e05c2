/*
 * Carries a room and an event string; @event escapes the C# keyword, so the JSON key is "event".
 */
using Newtonsoft.Json;
namespace CommonEntity
{
    public  class iotVoiceData
    {
        private string _room;
        public string room
        {
            get { return _room; }
            set { _room = value; }
        }
        private string _event;
        public string @event
        {
            get { return _event; }
            set { _event = value; }
        }
    }
}
