namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    /// A code and its display name, for the tariff and additional-service lists.
    /// </summary>
    public class MyTypes
    {
        public MyTypes(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
