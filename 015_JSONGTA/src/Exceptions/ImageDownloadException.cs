/*
 * Builds a download-failure message from the image title, the image URI and the inner exception's
 * message, and keeps the inner exception attached.
 */
using System;

namespace JSON.GTA.Exceptions
{
    public class ImageDownloadException : Exception
    {
        public ImageDownloadException(string imageUri, string title, Exception innerException) : base(string.Format("下载{0}时出现错误，请稍后重试或手动下载; 原因：{2}\r\n图片地址：{1}", title, imageUri, innerException?.Message), innerException)
        {
        }
    }
}
