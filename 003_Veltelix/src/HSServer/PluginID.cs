namespace HSServer
{
    /// <summary>
    /// Server plugin a frame is addressed to; it travels as the first byte after the frame length.
    /// </summary>
    public enum PluginID : byte
    {
        Balancer = 1,
        Game = 2
    }

    /// <summary>
    /// Game server worlds, addressed like plugins; Core is the world that authenticates the user.
    /// </summary>
    public enum WorldId : byte
    {
        Core = 2
    }
}
