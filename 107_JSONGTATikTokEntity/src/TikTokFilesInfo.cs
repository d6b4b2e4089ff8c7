namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A file uploaded to the shop (e.g. a certification PDF).
    /// </summary>
    public class TikTokFilesInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string[] Urls { get; set; }
    }
}
