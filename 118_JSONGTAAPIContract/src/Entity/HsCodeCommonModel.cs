namespace JSON.GTA.Entity
{
    /// <summary>
    /// A customs HS code (Value) with its goods name (Name).
    /// </summary>
    public class HsCodeCommonModel
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
