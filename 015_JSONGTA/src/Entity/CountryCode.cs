namespace JSON.GTA.Entity
{
    /// <summary>
    /// A country by its two-letter code, with its English and Chinese names.
    /// </summary>
    public class CountryCode
    {
        public string Code { get; set; }

        public string EnName { get; set; }

        public string CnName { get; set; }
    }
}
