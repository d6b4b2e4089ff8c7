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

        private System.Collections.Generic.List<TikTokAttributesValue> _selectValues;

        /// <summary>
        /// The values chosen for the product; a new choice raises AttributeChanged.
        /// </summary>
        public System.Collections.Generic.List<TikTokAttributesValue> SelectValues
        {
            get { return _selectValues; }
            set
            {
                _selectValues = value;
                AttributeChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public event System.EventHandler AttributeChanged;

        /// <summary>
        /// A mandatory attribute needs a value.
        /// </summary>
        public string Error
        {
            get { return IsMandatory && (SelectValues == null || SelectValues.Count == 0) ? string.Format("请选择{0}", DisplayName ?? Name) : null; }
        }
    }
}
