namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The state of a logistics order; read from the platform's name.
    /// </summary>
    public enum LogisticsInfoStatus
    {
        UNKNOW,
        WAITACCEPT
    }
}
