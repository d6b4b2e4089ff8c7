namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// A named choice with its code: the carrier's products (name and hub code) and the order options.
    /// </summary>
    public class Channel
    {
        public Channel(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; private set; }

        public string Code { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
