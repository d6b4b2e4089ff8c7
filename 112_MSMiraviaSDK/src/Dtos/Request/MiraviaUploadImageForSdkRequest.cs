namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// Same shape as MiraviaUploadImageRequest.
    /// </summary>
    public class MiraviaUploadImageForSdkRequest
    {
        /// <summary>
        /// 图片文件转换的byte[]
        /// </summary>
        public byte[] FileData { get; set; }
        /// <summary>
        /// 图片名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 图片分组ID
        /// </summary>
        public string GroupId { get; set; }
    }
}
