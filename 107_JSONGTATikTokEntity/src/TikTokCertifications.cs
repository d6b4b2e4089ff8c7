namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A certification given for a product: its files and images.
    /// </summary>
    public class TikTokCertifications
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public TikTokFilesInfo[] Files { get; set; }

        public TikTokImageInfo[] Images { get; set; }
    }
}
