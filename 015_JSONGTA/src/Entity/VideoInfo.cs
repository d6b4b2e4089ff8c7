namespace JSON.GTA.Entity
{
    /// <summary>
    /// A video already uploaded for a shop's products.
    /// </summary>
    public class VideoInfo
    {
        public int VideoID { get; set; }

        public long ShopId { get; set; }

        public string VideoUploadId { get; set; }

        public string VideoUrl { get; set; }

        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// The platform's id of the uploaded video.
        /// </summary>
        public string MediaId { get; set; }

        /// <summary>
        /// The cover picture the platform gives the video.
        /// </summary>
        public string PosterUrl { get; set; }
    }
}
