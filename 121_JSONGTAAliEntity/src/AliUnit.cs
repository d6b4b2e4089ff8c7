namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An AliExpress sales unit: its id and Chinese name.
    /// </summary>
    public class AliUnit
    {
        public int Id { get; set; }

        public string CnName { get; set; }
    }
}
