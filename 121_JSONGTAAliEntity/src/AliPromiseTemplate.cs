namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A service (promise) template of the shop.
    /// </summary>
    public class AliPromiseTemplate
    {
        public string Name { get; set; }

        public long OnineID { get; set; }
    }
}
