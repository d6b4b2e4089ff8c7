namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// A choice shown by its name and sent by its value.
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
