namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The logistics state of an order; read from the platform's name, none when it is unknown.
    /// </summary>
    public enum AliLogisticsStatus
    {
        LogisticsInfo_NotExist
    }
}
