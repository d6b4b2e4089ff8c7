/*
 * Checks upload sizes locally, then posts Base64 data to the image and file upload endpoints. Each
 * method decodes the Base64 to measure the real byte count. Oversize data gets a response with
 * only Message set, and no request is sent.
 */
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Request.Product.Upload;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Response.Product.Upload;
using System;

namespace Ms.TikTok.Sdk.Standard
{
    /// <summary>
    /// 上传文件相关的API
    /// 图片大小限制5M，文件大小限制20M
    /// </summary>
    public class UploadAPI : TikTokBase
    {
        public UploadAPI(string shopId, string accessToken) : base(shopId, accessToken)
        {

        }

        /// <summary>
        /// 上传图片,图片大小限制5M
        /// </summary>
        public BaseResponseModel<UploadImageResponse> UploadImage(UploadImageRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");
            if (string.IsNullOrWhiteSpace(request.ImgData))
                throw new ArgumentNullException("ImgData");
            // 5242880 bytes is 5 × 1024 × 1024. Invalid Base64 makes Convert.FromBase64String
            // throw FormatException.
            if (Convert.FromBase64String(request.ImgData).Length > 5242880)
            {
                // Code stays 0 on this local rejection, so Message reads back without the TikTok
                // prefix.
                return new BaseResponseModel<UploadImageResponse>()
                {
                    Message = string.Format("上传的图片最大仅支持{0}M", 5)
                };
            }
            return HttpPost<UploadImageRequest, UploadImageResponse>("/api/products/upload_imgs", request);
        }

        /// <summary>
        /// 上传文件,文件大小限制20M
        /// </summary>
        public BaseResponseModel<UploadFileResponse> UploadFile(UploadFileRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");
            if (string.IsNullOrWhiteSpace(request.FileData))
                throw new ArgumentNullException("FileData");

            var bytes = Convert.FromBase64String(request.FileData);
            bool isPdf = PDF(bytes);

            // Data that starts with the PDF signature is capped at 10 × 1024 × 1024 = 10485760
            // bytes; all other data is capped at 20 × 1024 × 1024 = 20971520 bytes.
            if (isPdf)
            {
                var maxLen = 10;
                if (bytes.Length > maxLen * 1024 * 1024)
                {
                    return new BaseResponseModel<UploadFileResponse>()
                    {
                        Message = string.Format("上传的文件最大仅支持{0}M", maxLen)
                    };
                }
            }
            else
            {
                var maxLen = 20;
                if (bytes.Length > maxLen * 1024 * 1024)
                {
                    return new BaseResponseModel<UploadFileResponse>()
                    {
                        Message = string.Format("上传的视频最大仅支持{0}M", maxLen)
                    };
                }
            }

            return HttpPost<UploadFileRequest, UploadFileResponse>("/api/products/upload_files", request);
        }

        /// <summary>
        /// 使用pdf前16位和pdf魔数做对比
        /// </summary>
        private static bool PDF(byte[] bytes)
        {
            // Data with fewer than two bytes cannot carry the signature, and this check also keeps
            // the indexing below in range.
            if (bytes.Length <= 1)
                return false;
            // The two bytes' decimal strings are joined, so only the bytes 37 then 80 give "3780".
            // Because each byte is at most 255, no other pair can produce that text.
            return bytes[0].ToString() + bytes[1].ToString() == "3780";
        }
    }
}
