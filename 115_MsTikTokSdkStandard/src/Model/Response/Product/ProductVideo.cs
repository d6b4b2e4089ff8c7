using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    /// <summary>
    /// Video attached to a product; the playable links are in the entries of VideoInfos.
    /// </summary>
    public class ProductVideo
    {
        /// <summary>
        /// video_id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        ///  video duration, length of video in seconds
        /// </summary>
        [JsonProperty("duration")]
        public float Duration { get; set; }
        /// <summary>
        /// Video link on TikTok
        /// </summary>
        [JsonProperty("post_url")]
        public string PostUrl { get; set; }
        /// <summary>
        /// Unsigned video, the currently signed video link can be obtained from video_infos
        /// </summary>
        [JsonProperty("media_type")]
        public string MediaType { get; set; }
        /// <summary>
        /// Each entry is one playable rendition of the video with its own links and expiry.
        /// </summary>
        [JsonProperty("video_infos")]
        public VideoInfo[] VideoInfos { get; set; }
    }

    /// <summary>
    /// One rendition of a product video; its links stop working once UrlExpire has passed, so they
    /// should not be stored for long.
    /// </summary>
    public class VideoInfo
    {
        /// <summary>
        /// Video link
        /// </summary>
        [JsonProperty("main_url")]
        public string MainUrl { get; set; }
        /// <summary>
        /// Backup video link
        /// </summary>
        [JsonProperty("backup_url")]
        public string BackupUrl { get; set; }
        /// <summary>
        /// Video link expire time (seconds)
        /// </summary>
        [JsonProperty("url_expire")]
        public long UrlExpire { get; set; }
        /// <summary>
        /// video width
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }
        /// <summary>
        /// video height
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }
        /// <summary>
        /// Unique identifier of the video file
        /// </summary>
        [JsonProperty("file_hash")]
        public string FileHash { get; set; }
        /// <summary>
        /// video format
        /// </summary>
        [JsonProperty("format")]
        public string Format { get; set; }
        /// <summary>
        /// Video size (bytes)
        /// </summary>
        [JsonProperty("size")]
        public int Size { get; set; }
        /// <summary>
        /// video bitrate
        /// </summary>
        [JsonProperty("bitrate")]
        public int Bitrate { get; set; }
    }

}
