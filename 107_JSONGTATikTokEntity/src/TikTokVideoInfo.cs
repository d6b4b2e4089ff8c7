/*
 * Plain data for one encoding of a product video: main and backup addresses, frame size, hash,
 * format, size and bitrate, with no behaviour.
 */
namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// One encoding of a product video.
    /// </summary>
    public class TikTokVideoInfo
    {
        public string MainUrl { get; set; }

        public string BackupUrl { get; set; }

        public long UrlExpire { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string FileHash { get; set; }

        public string Format { get; set; }

        public int Size { get; set; }

        public int Bitrate { get; set; }
    }
}
