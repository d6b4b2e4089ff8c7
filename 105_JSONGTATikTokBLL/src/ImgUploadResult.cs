namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 图片上传结果集
    /// </summary>
    public class ImgUploadResult
    {
        /// <summary>
        /// 上传成功返回的图片地址
        /// </summary>
        public string ResultUrl { get; set; }

        /// <summary>
        /// 自定义平台上传图片的唯一标识
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 是否上传成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 错误消息，为空则表示执行成功，不为空则表示执行失败，该字段输出结果。
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
