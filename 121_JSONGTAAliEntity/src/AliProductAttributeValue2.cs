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

        public long Id { get; }

        public AliNames2 Names { get; }

        /// <summary>
        /// True when choosing this value opens further attributes.
        /// </summary>
        public bool HasSubAttr { get; set; }

        public override string ToString() => Names?.NameCn;
    }
}
