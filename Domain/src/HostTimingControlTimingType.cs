namespace Domain
{
    /// <summary>
    /// TimingType column of the timing tasks: 1 daily, 2 weekly, 3 monthly.
    /// </summary>
    public enum HostTimingControlTimingType
    {
        每天 = 1,
        每周重复 = 2,
        每月重复 = 3
    }
}
