namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A freight template of the shop.
    /// </summary>
    public class AliFreightTemplate
    {
        public long ID { get; set; }

        public bool IsDefault { get; set; }

        public string Name { get; set; }
    }
}
