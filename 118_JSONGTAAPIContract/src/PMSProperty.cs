using System.Collections.Generic;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A property (or SKU option) of a product in the product library.
    /// </summary>
    public class PMSProperty
    {
        public long? PropertyId { get; set; }

        public string PropertyName { get; set; }

        public long? PropertyValueId { get; set; }

        public string PropertyValueName { get; set; }

        public string PropertyValueImage { get; set; }

        public List<long> PropertyValueIds { get; set; }

        public string CustomPropertyValue { get; set; }

        public string DisPlayPropertyValue { get; set; }

        public string Unit { get; set; }
    }
}
