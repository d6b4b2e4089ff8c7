namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// One of the carrier's products: its name and the code sent as customerProductCode.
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

    /// <summary>
    /// An option whose name is what the carrier is sent.
    /// </summary>
    public class MyType
    {
        public MyType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
