using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// One selectable value of a category attribute.
    /// </summary>
    public class AliProductAttributeValue2
    {
        public AliProductAttributeValue2(long id, AliNames2 names)
        {
            Id = id;
            Names = names;
        }

        /// <summary>
        /// No value (an attribute's choice cleared).
        /// </summary>
        public AliProductAttributeValue2()
        {
        }

        public long Id { get; }

        public AliNames2 Names { get; }

        /// <summary>
        /// True when choosing this value opens further attributes.
        /// </summary>
        public bool HasSubAttr { get; set; }

        /// <summary>
        /// The attribute this value belongs to.
        /// </summary>
        public AliProductAttribute2 Attribute { get; internal set; }

        private ReadOnlyCollection<AliProductAttribute2> _childAttributes;

        /// <summary>
        /// The attributes choosing this value brings in, once loaded.
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2> ChildAttributes
        {
            get => _childAttributes;
            set
            {
                _childAttributes = value;
                foreach (var child in value ?? new ReadOnlyCollection<AliProductAttribute2>(new AliProductAttribute2[0]))
                    child.ParentValue = this;
                IsLoaded = value != null;
            }
        }

        public bool IsLoaded { get; set; }

        public bool IsAttributesLoading { get; set; }

        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// The platform's "Other" value (English name Other), which stands for a value typed in.
        /// </summary>
        public bool IsOther => string.Equals(Names?.NameEn, "Other", System.StringComparison.OrdinalIgnoreCase);

        public override string ToString() => Names?.NameCn;
    }
}
