namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// Raw file bytes together with name and group.
    /// </summary>
    public class MiraviaUploadImageRequest
    {
        /// <summary>
        /// 图片转换的byte[]
        /// </summary>
        public byte[] FileData { get; set; }

        /// <summary>
        /// 图片文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 图片分组ID
        /// </summary>
        public string GroupId { get; set; }
    }
}
