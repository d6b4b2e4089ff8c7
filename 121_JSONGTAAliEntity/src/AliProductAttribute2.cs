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

        public override string ToString() => DisplayName;
    }
}
