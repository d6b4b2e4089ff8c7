/*
 * Input to IAriseImage.UploadImage: the file bytes, the file name and the target group. Unlike the
 * temporary-upload requests, it names a group for the image.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseUploadImageRequest
    {
        /// <summary>
        /// 文件二进制数据。大小小于5M，仅支持PNG格式图片。
        /// </summary>
        public byte[] FileData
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
        /// <summary>
        /// 分组ID
        /// </summary>
        public string GroupId
        {
            get;
            set;
        }
    }
}
