namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A product attribute with its chosen values.
    /// </summary>
    public class TikTokAttribute
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public TikTokAttributesValue[] Values { get; set; }
    }
}
