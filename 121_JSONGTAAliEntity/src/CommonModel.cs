namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A name and value pair (a locale and its text, a market image slot and its uri).
    /// </summary>
    public class CommonModel
    {
        public CommonModel()
        {
        }

        public CommonModel(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
