namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute filled from the car-model tree of its category.
    /// </summary>
    public class AliProductAttribute2ForCarCascade : AliProductAttribute2
    {
        public AliProductAttribute2ForCarCascade(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible)
            : base(id, names, showType, inputType, keyAttribute, required, visible)
        {
        }

        public long CategoryId { get; set; }
    }
}
