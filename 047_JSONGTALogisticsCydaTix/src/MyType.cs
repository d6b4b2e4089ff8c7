namespace JSON.GTA.Logistics.CydaTix
{
    /// <summary>
    /// A code the carrier takes (Name: channel code, item type, language, payment way) and the text
    /// shown for it (Value).
    /// </summary>
    public class MyType
    {
        public MyType(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// Which carrier number the host keeps as the tracking number: the reference number (cNo) or
    /// the carrier's own number (cNum, "Epcode").
    /// </summary>
    public enum NumberWays
    {
        ReferenceNo,
        Epcode
    }
}
