namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A country's price adjustment of a price-by-country template.
    /// </summary>
    public class NationQuoteAttrTemplate
    {
        public string ShiptoCountry { get; set; }

        public string Percentage { get; set; }

        public string Relative { get; set; }

        public string Absolute { get; set; }
    }
}
