namespace JSON.GTA.Logistics.TELVEZO
{
    /// <summary>
    /// A sender, pick-up or return address, kept as a JSON file per company. Its fields are in no file (its window
    /// binds none) and the waybill, the only request that would carry it, is in no file either.
    /// </summary>
    public class SendAddressInfo
    {
    }
}
