namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The state of an online logistics order; read from the platform's upper-case name.
    /// </summary>
    public enum OnlineLogisticsInfoStatus
    {
        UNKNOWN
    }
}
