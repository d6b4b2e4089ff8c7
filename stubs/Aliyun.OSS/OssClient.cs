// Stand-in for the Aliyun OSS SDK's client (not served by any package registry). It keeps each
// bucket as a folder under <program folder>\OssPath\<endpoint host>, the one local store of every
// upload and existence check in the program; nothing is sent to a cloud store.
using System;
using System.IO;
using System.Net;

namespace Aliyun.OSS
{
    public class ClientConfiguration
    {
        public int ConnectionTimeout { get; set; }
    }

    public class PutObjectResult
    {
        public HttpStatusCode HttpStatusCode { get; set; }
    }

    public class OssClient
    {
        private readonly string _root;

        public OssClient(Uri endpoint, string accessKeyId, string accessKeySecret)
        {
            _root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OssPath", endpoint.Host);
        }

        public OssClient(Uri endpoint, string accessKeyId, string accessKeySecret, ClientConfiguration configuration)
            : this(endpoint, accessKeyId, accessKeySecret)
        {
        }

        /// <summary>
        /// Stores the stream's content as object <paramref name="key"/> of the bucket.
        /// </summary>
        public PutObjectResult PutObject(string bucketName, string key, Stream content)
        {
            var path = Path.Combine(_root, bucketName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
            {
                content.CopyTo(file);
            }
            return new PutObjectResult { HttpStatusCode = HttpStatusCode.OK };
        }

        public bool DoesObjectExist(string bucketName, string key)
        {
            return File.Exists(Path.Combine(_root, bucketName, key));
        }
    }
}
