namespace JSON.GTA.Logistics.BelbeDex.Entity
{
    /// <summary>
    /// A channel or option: the name shown and the code sent to the carrier.
    /// </summary>
    public class SXPostType
    {
        public SXPostType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
