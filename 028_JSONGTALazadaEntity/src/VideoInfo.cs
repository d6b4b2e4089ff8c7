namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 商品视频：本地或线上地址、封面和上传后的视频Id
    /// </summary>
    public class VideoInfo
    {
        public int VideoID { get; set; }

        public string VideoUrl { get; set; }

        public string ThumbnailUrl { get; set; }

        public string VideoUploadId { get; set; }
    }
}
