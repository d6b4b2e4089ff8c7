using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Uploads of the product pages to the program's object storage.
    /// </summary>
    public static class ImageUploadOss
    {
        /// <summary>
        /// Puts a product video under the key given in the video bucket.
        /// </summary>
        public static bool UploadFileByVideo(byte[] file, string key)
        {
            return QiMenOss.ApiHelper.UploadFileByGtaProduct(file, key, OssBucketName.Video);
        }
    }
}
