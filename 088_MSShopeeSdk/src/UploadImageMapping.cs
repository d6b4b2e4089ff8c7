/*
 * Maps an image-upload reply into UploadImageResponse. Blank input fails with a fixed message. A
 * reply judged failed carries error, msg joined with error_desc, and request_id. Otherwise each
 * entry of images becomes an ImageInfo that pairs image_url with shopee_image_url.
 */
using MS.Shopee.Sdk.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    public static class UploadImageMapping
    {
        public static UploadImageResponse UploadMapping(this string data)
        {
            var uploadReponse = new UploadImageResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                uploadReponse.Success = false;
                uploadReponse.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return uploadReponse;
            }
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            // String concatenation treats null as empty, so msg is never null after this line; for
            // example, a null msg with an error_desc of "bad" gives "bad", and two nulls give an
            // empty string.
            msg += jsonObject.Value<string>("error_desc");
            var requestId = jsonObject.Value<string>("request_id");
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // Since msg is non-null here, no null check is needed; an error with an empty msg
                // and an empty error_desc still fails, because "" lacks "success".
                if(!msg.Contains("success"))
                {
                    uploadReponse.ErrorCode = error;
                    uploadReponse.Msg = msg.GetErrorCn();
                    uploadReponse.RequestId = requestId;
                    uploadReponse.Success = false;
                    return uploadReponse;
                }
            }

            var imageInfos = new List<ImageInfo>();
            var images = jsonObject["images"].Value<JArray>();
            if(images != null && images.Count > 0)
            {
                foreach(var item in images)
                {
                    imageInfos.Add(new ImageInfo
                    {
                        ImageUrl = item.Value<string>("image_url"),
                        ShopeeImageUrl = item.Value<string>("shopee_image_url")
                    });
                }
            }
            uploadReponse.ImageInfos = imageInfos;
            uploadReponse.Success = true;
            return uploadReponse;
        }
    }
}
