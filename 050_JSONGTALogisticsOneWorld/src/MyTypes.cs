namespace JSON.GTA.Logistics.OneWorld
{
    /// <summary>
    /// A name shown to the user and the value sent to the carrier (warehouse, channel, battery type).
    /// </summary>
    public class MyTypes
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
