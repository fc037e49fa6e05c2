namespace Domain
{
    /// <summary>
    /// Upgrade state, compared with the status byte of the host reply and stored in
    /// HostUpdateStatus.Status. The code gives no numbers: the values are the declaration order.
    /// </summary>
    public enum HostUpdateStatusType
    {
        Initialize,
        Ready,
        Downloading,
        Failed
    }
}
