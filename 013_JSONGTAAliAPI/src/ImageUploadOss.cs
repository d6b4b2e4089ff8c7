using System;
using System.IO;
using JSON.GTA.Ali.API;

namespace JSON.GTA.Ali.BLL
{
    /// <summary>
    /// Puts a picture of this machine into the object storage the platform takes pictures in from,
    /// by the same route as the photo-bank upload; the object's key is handed to the platform.
    /// </summary>
    public class ImageUploadOss
    {
        private static readonly ImageUploadOss Instance = new ImageUploadOss();

        public static ImageUploadOss Current()
        {
            return Instance;
        }

        /// <summary>
        /// The key of the uploaded picture, or null when the upload failed.
        /// </summary>
        public string GetOssImageUrl(string localPath)
        {
            var key = Guid.NewGuid().ToString("N") + Path.GetExtension(localPath);
            return ApiHelper.UploadImageToOss(key, localPath) ? key : null;
        }
    }
}
