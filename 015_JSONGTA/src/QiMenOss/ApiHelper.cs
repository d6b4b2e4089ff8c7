// The OSS (cloud object storage) helper. The Aliyun OSS SDK is not served, so this stands in for
// the cloud store: each bucket is a folder under <exe folder>\OssPath\<endpoint host>, so uploads
// and existence checks work on this machine only; nothing is sent to a cloud store.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.QiMenOss
{
    public static class ApiHelper
    {
        /// <summary>
        /// Root of the local buckets; the program creates the OssPath folder beside the exe.
        /// </summary>
        /// <summary>
        /// The endpoint used when a caller names none.
        /// </summary>
        public const string DefaultEndpoint = "http://oss-cn-zhangjiakou.aliyuncs.com/";

        public static string RootPath = AppUtility.UploadOssLoadPath;

        private static string GetPath(OssBucketName bucket, string fileName, string endpoint = DefaultEndpoint)
        {
            var host = new Uri(endpoint).Host;
            return Path.Combine(RootPath, host, bucket.GetDisplayName(), fileName.Replace('/', Path.DirectorySeparatorChar));
        }

        public static bool GetOssImgeExist(OssBucketName bucket, string fileName, string endpoint = DefaultEndpoint)
        {
            return File.Exists(GetPath(bucket, fileName, endpoint));
        }

        public static bool UploadFileByGtaProduct(byte[] data, string fileName, OssBucketName bucket, string endpoint = DefaultEndpoint)
        {
            if (data == null || data.Length == 0)
                return false;
            var path = GetPath(bucket, fileName, endpoint);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return true;
        }

        /// <summary>
        /// Lays the image on a white background (transparent parts turn white) and returns it as
        /// JPEG.
        /// </summary>
        public static byte[] ProcessImage(byte[] image)
        {
            using (var input = new MemoryStream(image))
            using (var source = Image.FromStream(input))
            using (var canvas = new Bitmap(source.Width, source.Height))
            using (var output = new MemoryStream())
            {
                using (var g = Graphics.FromImage(canvas))
                {
                    g.Clear(Color.White);
                    g.DrawImage(source, 0, 0, source.Width, source.Height);
                }
                canvas.Save(output, ImageFormat.Jpeg);
                return output.ToArray();
            }
        }
    }
}
