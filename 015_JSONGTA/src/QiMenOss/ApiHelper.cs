// The program's OSS (cloud object storage) helper: uploads and existence checks go through the
// OSS client; a caller that names no endpoint gets the default one.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aliyun.OSS;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.QiMenOss
{
    public static class ApiHelper
    {
        /// <summary>
        /// The endpoint used when a caller names none.
        /// </summary>
        public const string DefaultEndpoint = "http://oss-cn-zhangjiakou.aliyuncs.com/";

        private const string AccessKeyId = "YOUR_ACCESS_KEY_ID";
        private const string AccessKeySecret = "YOUR_ACCESS_KEY_SECRET";

        private static OssClient CreateClient(string endpoint)
        {
            var configuration = new ClientConfiguration { ConnectionTimeout = 30000 };
            return new OssClient(new Uri(string.IsNullOrEmpty(endpoint) ? DefaultEndpoint : endpoint), AccessKeyId, AccessKeySecret, configuration);
        }

        public static bool GetOssImgeExist(OssBucketName bucket, string fileName, string endpoint = DefaultEndpoint)
        {
            return CreateClient(endpoint).DoesObjectExist(bucket.GetDisplayName(), fileName);
        }

        public static bool UploadFileByGtaProduct(byte[] data, string fileName, OssBucketName bucket, string endpoint = DefaultEndpoint)
        {
            if (data == null || data.Length == 0)
                return false;
            using (var input = new MemoryStream(data))
            {
                return CreateClient(endpoint).PutObject(bucket.GetDisplayName(), fileName, input).HttpStatusCode == System.Net.HttpStatusCode.OK;
            }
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
