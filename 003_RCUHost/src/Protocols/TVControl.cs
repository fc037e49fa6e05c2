namespace RCUHost.Protocols
{
    /// <summary>
    /// First body byte of a TV control frame, before the key. Chosen value.
    /// </summary>
    public enum TVControl : byte
    {
        Key = 1
    }
}
