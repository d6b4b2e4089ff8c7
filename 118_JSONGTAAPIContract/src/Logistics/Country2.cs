namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A country by its two-letter code and its Chinese and English names.
    /// </summary>
    public class Country2
    {
        public string Code { get; set; }

        public string NameCN { get; set; }

        public string NameEN { get; set; }
    }
}
