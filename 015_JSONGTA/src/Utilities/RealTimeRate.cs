namespace JSON.GTA.Utilities
{
    /// <summary>
    /// A live rate: the currency's name and its yuan per 100 units.
    /// </summary>
    public class RealTimeRate
    {
        public string currency { get; set; }

        public decimal para2 { get; set; }
    }
}
