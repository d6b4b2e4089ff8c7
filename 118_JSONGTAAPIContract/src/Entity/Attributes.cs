namespace JSON.GTA.Entity
{
    /// <summary>
    /// A platform category's attribute, as a controller hands it to another platform's export.
    /// </summary>
    public class Attributes
    {
        public string AttributesyName { get; set; }

        public Values[] AttributesValue { get; set; }

        /// <summary>
        /// The attribute makes the product's SKUs (variations).
        /// </summary>
        public bool IsSku { get; set; }
    }

    /// <summary>
    /// One value an attribute may take.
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
