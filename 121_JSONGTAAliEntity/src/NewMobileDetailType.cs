namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kind of a detail module (<see cref="ProductDetailNew.Type"/>).
    /// </summary>
    public enum NewMobileDetailType
    {
        Image,
        Text,
        TextImage,
        Media,
        Dynamic,
        Html,
        HtmlWidget,
        DynamicContents
    }
}
