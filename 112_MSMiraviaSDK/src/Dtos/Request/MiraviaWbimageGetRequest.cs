/*
 * Carries only the URL of the original image.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaWbimageGetRequest
    {
        /// <summary>
        /// 原始图片url
        /// </summary>
        public string original_image_url { get; set; }
    }
}
