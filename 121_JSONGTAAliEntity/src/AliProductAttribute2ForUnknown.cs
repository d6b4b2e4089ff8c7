namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute whose show type is not handled: no values or units.
    /// </summary>
    public class AliProductAttribute2ForUnknown : AliProductAttribute2
    {
        public AliProductAttribute2ForUnknown(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible)
            : base(id, names, showType, inputType, keyAttribute, required, visible)
        {
        }
    }
}
