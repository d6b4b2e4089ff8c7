namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 临时图片素材上传请求参数
    /// </summary>
    public class MiraviaUploadTempImageRequest
    {
        /// <summary>
        /// 需要上传图片文件的byte[]
        /// </summary>
        public byte[] FileData { get; set; }
        /// <summary>
        /// 图片名字
        /// </summary>
        public string FileName { get; set; }
    }
}
