namespace JSON.GTA.Logistics.EbayCL
{
    /// <summary>
    /// The API methods read with the account's settings; each name is the path after the API root.
    /// </summary>
    public enum InterfaceWay
    {
        GetDropoffSiteList,
        GetServiceList
    }
}
