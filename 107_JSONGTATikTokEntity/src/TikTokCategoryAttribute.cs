using System.Collections.ObjectModel;
using JSON.GTA.TikTok.Entity.Enum;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// An attribute a category asks for, with the values it offers.
    /// </summary>
    public class TikTokCategoryAttribute
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The name shown to the user (the translated Name).
        /// </summary>
        public string DisplayName { get; set; }

        public bool IsCustomized { get; set; }

        public bool IsMandatory { get; set; }

        public bool IsMultipleSelected { get; set; }

        public ReadOnlyCollection<TikTokAttributesValue> Values { get; set; }

        public TikTokAttributeTypeEnum AttributeType { get; set; }
    }
}
