using JSON.GTA.Entity;
using JSON.GTA.QiMenOss;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Uploads of the platform parts' local images to the program's object storage.
    /// </summary>
    public static class OSSFileBLL
    {
        /// <summary>
        /// An uploaded image's address: {0} the bucket's number, {1} the object's name.
        /// </summary>
        public const string OssImageUrl = ApiHelper.DefaultEndpoint + "{0}/{1}";

        public static bool UploadFileByOSS(byte[] data, string fileName, OssBucketName bucket)
        {
            return ApiHelper.UploadFileByGtaProduct(data, fileName, bucket);
        }
    }
}
