/*
 * Five named values, numbered 0 to 4 in the order they are declared.
 */
namespace Domain
{
    public enum AirProperty
    {
        CompensatoryTemp,
        IsLock,
        SeasonSetting,
        SleepSetting,
        TimeSetting
    }
}
