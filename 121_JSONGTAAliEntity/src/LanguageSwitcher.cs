namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The language of category names to read.
    /// </summary>
    public enum LanguageSwitcher
    {
        All = 0,
        cn,
        en
    }
}
