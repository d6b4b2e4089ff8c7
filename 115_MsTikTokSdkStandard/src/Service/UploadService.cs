/*
 * Uploads a remote image or file: it downloads the data, Base64-encodes the bytes and hands them
 * to UploadAPI, which checks the size and posts them. The whole download is held in memory and
 * then as Base64 text about four thirds as long.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Ms.TikTok.Sdk.Standard.Model.Request.Product.Upload;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Response.Product.Upload;
using System;
using System.Net;

namespace Ms.TikTok.Sdk.Standard.Service
{
    /// <summary>
    /// 上传文件服务
    /// </summary>
    public class UploadService
    {
        private readonly UploadAPI _uploadAPI;

        public UploadService(UploadAPI uploadAPI)
        {
            // The injected UploadAPI carries the shop id and token, so uploads go to whichever
            // shop it was built for.
            _uploadAPI = uploadAPI ?? throw new ArgumentNullException("uploadAPI");
        }

        /// <summary>
        /// 上传图片接口
        /// </summary>
        /// <param name="imgUrl">远程图片地址</param>
        /// <param name="imgScene">上传场景</param>
        public BaseResponseModel<UploadImageResponse> UploadImage(string imgUrl, ImgSceneEnum imgScene)
        {
            if (string.IsNullOrWhiteSpace(imgUrl))
                throw new ArgumentNullException("imgUrl");

            // Download errors from WebClient propagate to the caller. Size limits are checked only
            // later, in UploadAPI, after the full download.
            var imgData = Convert.ToBase64String(Download(imgUrl));

            return _uploadAPI.UploadImage(new UploadImageRequest()
            {
                ImgData = imgData,
                ImgScene = imgScene
            });
        }

        /// <summary>
        /// 上传文件接口
        /// </summary>
        /// <param name="fileUrl">远程文件下载地址</param>
        /// <param name="fileName">自定义文件名</param>
        public BaseResponseModel<UploadFileResponse> UploadFile(string fileUrl, string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileUrl))
                throw new ArgumentNullException("fileUrl");

            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentNullException("fileName");

            var fileData = Convert.ToBase64String(Download(fileUrl));

            return _uploadAPI.UploadFile(new UploadFileRequest()
            {
                FileData = fileData,
                FileName = fileName
            });
        }

        /// <summary>
        /// 下载特定url的数据
        /// </summary>
        private static byte[] Download(string url)
        {
            // The download is synchronous and lands in a single byte array, and the client is
            // disposed once the data has been read.
            using (WebClient client = new WebClient())
            {
                return client.DownloadData(url);
            }
        }
    }
}
