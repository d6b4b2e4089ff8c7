namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kind of a detail module.
    /// </summary>
    public enum ModuleType
    {
        Custom = 0,
        Product
    }
}
