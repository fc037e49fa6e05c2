namespace RCUHost.Protocols
{
    /// <summary>
    /// First body byte of a door-card (MenKa) report. Chosen values: 1 card in, 2 card out, the
    /// 1 = on, 2 = off of the card-power status they set.
    /// </summary>
    public enum InsertCard
    {
        Pull = 1,
        Push = 2
    }
}
