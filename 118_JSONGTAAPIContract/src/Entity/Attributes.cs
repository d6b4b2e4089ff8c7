namespace JSON.GTA.Entity
{
    /// <summary>
    /// A category attribute as the controllers hand it to other parts: its name, its values, and whether it is a SKU attribute.
    /// </summary>
    public class Attributes
    {
        public string AttributesyName { get; set; }

        public Values[] AttributesValue { get; set; }

        public bool IsSku { get; set; }
    }

    /// <summary>
    /// One value of a category attribute.
    /// </summary>
    public class Values
    {
        public Values(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }
}
