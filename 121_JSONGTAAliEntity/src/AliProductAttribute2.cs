using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute of a product; the subclasses carry what each show type needs.
    /// </summary>
    public abstract class AliProductAttribute2
    {
        protected AliProductAttribute2(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible)
        {
            Id = id;
            Names = names;
            ShowType = showType;
            InputType = inputType;
            KeyAttribute = keyAttribute;
            Required = required;
            Visible = visible;
        }

        public long Id { get; }

        public AliNames2 Names { get; }

        public AliProductAttributeShowTypes ShowType { get; }

        public string InputType { get; }

        public bool KeyAttribute { get; }

        public bool Required { get; }

        public bool Visible { get; }

        /// <summary>
        /// The value whose choice brought this attribute in; null for a category's own attributes.
        /// </summary>
        public AliProductAttributeValue2 ParentValue { get; internal set; }

        public string DisplayName => Names?.NameCn;

        public AliProductAttributeShowTypes AttributeShowTypeValue => ShowType;

        /// <summary>
        /// The captured attribute this one was matched with, when the product came from a capture.
        /// </summary>
        public CaptureMappingSingle CaptureMappingInfo { get; set; }

        /// <summary>
        /// Raised when what is chosen or typed in changes.
        /// </summary>
        public event EventHandler AttributeChanged;

        protected void OnAttributeChanged()
        {
            AttributeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The product properties of what is chosen or typed in; none for an attribute kind that takes nothing.
        /// </summary>
        public virtual AliProductProperty[] Read()
        {
            return new AliProductProperty[0];
        }

        /// <summary>
        /// Shows a product's properties of this attribute (those with its id) as what is chosen or typed in;
        /// true when the product holds any.
        /// </summary>
        public bool Bind(IEnumerable<AliProductProperty> properties)
        {
            var own = Of(properties, Id).ToList();
            BindOwn(own);
            return own.Count > 0;
        }

        protected virtual void BindOwn(List<AliProductProperty> properties)
        {
        }

        /// <summary>
        /// A required attribute left empty; else empty.
        /// </summary>
        public string Error => Required && Read().Length == 0 ? string.Format("请填写{0}", DisplayName) : string.Empty;

        /// <summary>
        /// A copy with its own choice (the same values), without the original's listeners.
        /// </summary>
        public AliProductAttribute2 Clone()
        {
            var copy = (AliProductAttribute2)MemberwiseClone();
            copy.AttributeChanged = null;
            copy.CopyChoice();
            return copy;
        }

        /// <summary>
        /// Gives a copy made by Clone a choice of its own.
        /// </summary>
        protected virtual void CopyChoice()
        {
        }

        protected AliProductProperty Property(AliProductAttributeValue2 value)
        {
            return new AliProductProperty(Id, value.Id) { AttrName = DisplayName, Attribute = this, AttributeValue = value };
        }

        protected static IEnumerable<AliProductProperty> Of(IEnumerable<AliProductProperty> properties, long id)
        {
            return (properties ?? Enumerable.Empty<AliProductProperty>()).Where(p => p != null && p.AttrId == id);
        }

        public override string ToString() => DisplayName;
    }
}
