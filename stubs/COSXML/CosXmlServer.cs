// Stand-in for the Tencent cloud object storage (COS) SDK's client (not served by any package registry).
// It keeps each bucket as a folder under <program folder>\OssPath\cos.<region>, beside the Aliyun.OSS
// stand-in's store; nothing is sent to a cloud store.
using System;
using System.IO;

namespace COSXML
{
    public class CosXmlConfig
    {
        public string Appid { get; private set; }
        public string Region { get; private set; }

        public class Builder
        {
            private readonly CosXmlConfig _config = new CosXmlConfig();

            /// <summary>
            /// This stub drops the timeouts and the HTTPS choice, unlike the SDK's builder, which
            /// keeps them in the built config.
            /// </summary>
            public Builder SetConnectionTimeoutMs(int milliseconds) { return this; }
            public Builder SetReadWriteTimeoutMs(int milliseconds) { return this; }
            public Builder SetAppid(string appid) { _config.Appid = appid; return this; }
            public Builder SetRegion(string region) { _config.Region = region; return this; }
            public Builder IsHttps(bool https) { return this; }
            public CosXmlConfig Build() { return _config; }
        }
    }

    public interface CosXml
    {
        Model.Object.PutObjectResult PutObject(Model.Object.PutObjectRequest request);
    }

    public class CosXmlServer : CosXml
    {
        private readonly string _root;

        public CosXmlServer(CosXmlConfig config, Auth.QCloudCredentialProvider credentialProvider)
        {
            _root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OssPath", "cos." + config.Region);
        }

        /// <summary>Stores the request's bytes as object key of the bucket.</summary>
        public Model.Object.PutObjectResult PutObject(Model.Object.PutObjectRequest request)
        {
            var path = Path.Combine(_root, request.Bucket, request.Key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, request.Content);
            return new Model.Object.PutObjectResult { httpCode = 200 };
        }
    }
}

namespace COSXML.Auth
{
    public abstract class QCloudCredentialProvider
    {
    }

    public class DefaultQCloudCredentialProvider : QCloudCredentialProvider
    {
        /// <summary>
        /// The keys and duration are ignored here, while the SDK's provider signs requests with
        /// them.
        /// </summary>
        public DefaultQCloudCredentialProvider(string secretId, string secretKey, long durationSecond)
        {
        }
    }
}

namespace COSXML.Model.Object
{
    public class PutObjectRequest
    {
        public PutObjectRequest(string bucket, string key, byte[] content)
        {
            Bucket = bucket;
            Key = key;
            Content = content;
        }

        public string Bucket { get; }
        public string Key { get; }
        public byte[] Content { get; }
    }

    public class PutObjectResult
    {
        public int httpCode { get; set; }
    }
}
