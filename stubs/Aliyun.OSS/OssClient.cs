// Stand-in for the Aliyun OSS SDK's client (not served by any package registry). It keeps each
// bucket as a folder under <program folder>\OssPath\<endpoint host>, the same local store the
// program's own OSS helper uses; nothing is sent to a cloud store.
using System;
using System.IO;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private readonly string _root;

        public OssClient(Uri endpoint, string accessKeyId, string accessKeySecret)
        {
            _root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OssPath", endpoint.Host);
        }

        /// <summary>
        /// Stores the stream's content as object <paramref name="key"/> of the bucket.
        /// </summary>
        public void PutObject(string bucketName, string key, Stream content)
        {
            var path = Path.Combine(_root, bucketName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
            {
                content.CopyTo(file);
            }
        }
    }
}
