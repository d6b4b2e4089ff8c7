namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// Which token pair an update renews: Short for the access token renewed by refresh, Long for a new authorisation.
    /// </summary>
    public enum TokenUpdateType
    {
        Short,
        Long,
        Renew = Short
    }
}
