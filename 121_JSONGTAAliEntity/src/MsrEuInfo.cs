namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An EU responsible person a product may name.
    /// </summary>
    public class MsrEuInfo
    {
        public long MsrEuId { get; set; }

        public string Name { get; set; }
    }
}
