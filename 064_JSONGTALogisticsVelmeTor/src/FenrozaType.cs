namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// A named code the carrier takes: a goods type (ptypeid) or a VAT prepayment kind (TariffType).
    /// </summary>
    public class FenrozaType
    {
        public FenrozaType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
