namespace Domain
{
    /// <summary>
    /// Parameter type of IHostSearchReceiver.Start. Nothing invokes it, so it takes nothing.
    /// </summary>
    public delegate void SearchHostResultHandler();
}
