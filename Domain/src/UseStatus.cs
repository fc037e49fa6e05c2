namespace Domain
{
    /// <summary>
    /// Use = 1 and Unuse = 2: New_RoomStatusReceiver writes these literals where RoomStatusReceiver
    /// writes the enum.
    /// </summary>
    public enum UseStatus
    {
        Use = 1,
        Unuse = 2
    }
}
