namespace RCUHost.Implement
{
    /// <summary>
    /// Authority ids that upgrade replies write into SysSystemLogs.AuthorityID. Chosen value.
    /// </summary>
    public enum LogTypeEnum
    {
        HostUpdate = 1
    }

    public enum SystemLogNameE
    {
        升级主机 = 1
    }
}
