namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// Which AliExpress API generation the account is served by.
    /// </summary>
    public enum ApiVersion
    {
        TOP_Api,
        QiMen
    }
}
