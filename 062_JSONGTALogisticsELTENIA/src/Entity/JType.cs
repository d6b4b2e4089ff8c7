namespace JSON.GTA.Logistics.ELTENIA.Entity
{
    /// <summary>
    /// A warehouse or channel from the carrier: its display name, the code sent back, and its NID.
    /// </summary>
    public class JType
    {
        public JType(string name, string value, string nid)
        {
            Name = name;
            Value = value;
            NID = nid;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public string NID { get; private set; }
    }
}
