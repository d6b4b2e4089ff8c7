namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A country by its two-letter code and its Chinese and English names.
    /// </summary>
    public class Country2
    {
        public Country2()
        {
        }

        /// <summary>
        /// A carrier's country list row; the second value (another form of the code) is not kept, nothing reads it.
        /// </summary>
        public Country2(string code, string otherCode, string nameCN, string nameEN)
        {
            this.Code = code;
            this.NameCN = nameCN;
            this.NameEN = nameEN;
        }

        public string Code { get; set; }

        public string NameCN { get; set; }

        public string NameEN { get; set; }
    }
}
