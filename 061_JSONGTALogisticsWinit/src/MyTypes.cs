namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// A warehouse, delivery way or option: its name, id (value) and code.
    /// </summary>
    public class MyTypes
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public string Code { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
