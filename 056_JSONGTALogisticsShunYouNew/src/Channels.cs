namespace JSON.GTA.Logistics.ShunYouNew
{
    /// <summary>
    /// One of the carrier's shipping methods: its Chinese name and its code.
    /// </summary>
    public class Channels
    {
        public string Name { get; set; }

        public string Code { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
