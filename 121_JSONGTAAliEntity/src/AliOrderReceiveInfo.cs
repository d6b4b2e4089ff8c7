namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's receiver as the platform gives it.
    /// </summary>
    public class AliOrderReceiveInfo
    {
        public string Oaid { get; set; }

        public long OrderId { get; set; }
    }
}
