namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A product's video and its encodings.
    /// </summary>
    public class TikTokVideo
    {
        public string Id { get; set; }

        public double Duration { get; set; }

        public string MediaType { get; set; }

        public string Posturl { get; set; }

        public TikTokVideoInfo[] VideoInfos { get; set; }
    }
}
