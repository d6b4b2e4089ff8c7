namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kind of a category attribute template.
    /// </summary>
    public enum TemplateType : byte
    {
        Product = 0,
        Custom
    }
}
