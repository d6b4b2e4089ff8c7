namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A value of an attribute; id "-1" marks a value the seller typed in.
    /// </summary>
    public class TikTokAttributesValue
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
