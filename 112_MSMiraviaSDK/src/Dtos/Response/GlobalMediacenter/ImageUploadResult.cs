/*
 * Adds the uploaded image's info, as data, to the common media center result fields.
 */
using MS.Miravia.SDK.Model.GlobalMediacenter;

namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
    public class ImageUploadResult : GlobalMediacenterResult
    {
        /// <summary>
        /// 上传成功后返回给上传者的数据
        /// </summary>
        public GlobalImageInfo data { get; set; }
    }
}
