namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 上传图片
    /// </summary>
    public class AriseUploadImageForSdkRequest
    {
        /// <summary>
        /// 文件二进制数据。大小小于5M，仅支持PNG格式图片。
        /// </summary>
        public byte[] FileData
        {
            get; set;
        }
        /// <summary>
        /// id 为空时，则上传到“其它”分组中。
        /// </summary>
        public string GroupId
        {
            get;
            set;
        }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get;
            set;
        }
    }
}
