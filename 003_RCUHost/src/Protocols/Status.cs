/*
 * Holds one decoded room-status body: system flags and values as plain properties, plus air
 * conditioners keyed by number, devices keyed by text and faults keyed by text. The three
 * collections are ConcurrentDictionary instances created with each Status and exposed get-only, so
 * code can add or replace entries, even from several threads, but can never swap a collection out
 * or set it to null.
 */
using System.Collections.Concurrent;

namespace RCUHost.Protocols
{
    /// <summary>
    /// A decoded room-status body: system state, air conditioners, devices and faults.
    /// </summary>
    public class Status
    {
        public bool SysLock { get; set; }
        public byte CardType { get; set; }
        public bool Door { get; set; }
        public ushort ElecQty { get; set; }
        public byte HostTemp { get; set; }
        /// <summary>
        /// Byte keys allow at most 256 air-conditioner entries in one status.
        /// </summary>
        public ConcurrentDictionary<byte, AirConditionStatus> AirConditions { get; } = new ConcurrentDictionary<byte, AirConditionStatus>();
        public ConcurrentDictionary<string, Device> Devices { get; } = new ConcurrentDictionary<string, Device>();
        public ConcurrentDictionary<string, FaultStaus> Faults { get; } = new ConcurrentDictionary<string, FaultStaus>();
    }

    public class AirConditionStatus
    {
        public byte AirNo { get; set; }
        public int CurrentTemp { get; set; }
        public int SettingTemp { get; set; }
        public bool OnOff { get; set; }
        public byte Speed { get; set; }
        public byte Mode { get; set; }
        public byte Valve { get; set; }
        public float CompensatoryTemp { get; set; }
        public byte KeepTemp { get; set; }
        public byte ColdHotMode { get; set; }
        public byte DeadTemp { get; set; }
        public byte HotDevition { get; set; }
        public byte ColdDevition { get; set; }
    }

    public class FaultStaus
    {
        public string FaultNo { get; set; }
        public byte Type { get; set; }
        public byte Data { get; set; }
    }
}
