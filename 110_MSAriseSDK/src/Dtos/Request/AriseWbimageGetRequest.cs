/*
 * The single input to IAriseImage.WbimageGet: the source image URL, given in original_image_url.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseWbimageGetRequest
    {
        /// <summary>
        /// 来自1688的原始url
        /// </summary>
        public string original_image_url
        {
            get;
            set;
        }

    }
}
