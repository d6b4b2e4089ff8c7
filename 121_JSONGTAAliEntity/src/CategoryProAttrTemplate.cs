using System;
using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A saved template of a category's attributes or custom properties.
    /// </summary>
    public class CategoryProAttrTemplate
    {
        public ReadOnlyCollection<AliProductProperty> CategoryAttribute { get; set; }

        public long CategoryId { get; set; }

        public ReadOnlyCollection<AliProductCustomProperty> CustomProperties { get; set; }

        public string TemplateName { get; set; }

        public int TemplateType { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
