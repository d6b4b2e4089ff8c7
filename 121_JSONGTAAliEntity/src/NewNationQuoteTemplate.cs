/*
 * Holds one template of prices by country for a category: the per-attribute entries in Attrs, how
 * prices are set, and the template's order and name.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A template of prices by country.
    /// </summary>
    public class NewNationQuoteTemplate
    {
        public NationQuoteAttrTemplate[] Attrs { get; set; }

        public long CategoryId { get; set; }

        public string CategoryName { get; set; }

        /// <summary>
        /// Left unset it reads percentage, the enum's zero value.
        /// </summary>
        public NationalQuoteConfigurationType ConfigurationType { get; set; }

        public bool IsConverPrice { get; set; }

        public bool IsSelectCategory { get; set; }

        public int SeqId { get; set; }

        public string TempName { get; set; }
    }
}
