namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The language of a category name row.
    /// </summary>
    public enum ALI_CATEGORY_LANGUAGE_TYPE
    {
        cn = 0,
        en
    }
}
