using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace JSON.GTA.Caching
{
    /// <summary>
    /// Downloads images on pool threads into a cache folder (Download\ImageCache), one file per
    /// address; an address already cached is answered from the folder. The callback runs on the
    /// pool thread.
    /// </summary>
    public static class ImageDownloader
    {
        public static string CachePath
        {
            get { return Path.Combine(AppUtility.DownloadPath, "ImageCache"); }
        }

        public static void Download(string uriString, Action<ImageDownlaodResult> callback, object tag)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                var result = new ImageDownlaodResult { UriString = uriString, Tag = tag };
                try
                {
                    string file;
                    using (var md5 = MD5.Create())
                        file = Path.Combine(CachePath, BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(uriString))).Replace("-", ""));
                    if (!File.Exists(file))
                    {
                        Directory.CreateDirectory(CachePath);
                        using (var client = new WebClient())
                            client.DownloadFile(new Uri(Utilities.StringUtility.CompletionUri(uriString)), file);
                    }
                    result.LocalFile = file;
                }
                catch (Exception ex)
                {
                    result.Error = ex;
                }
                callback?.Invoke(result);
            });
        }
    }
}
