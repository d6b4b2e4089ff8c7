using System.Net;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// The signed posts of the v1 calls are those of ERPHttp; this adds the plain image download.
    /// </summary>
    internal class Http : ERPHttp
    {
        public static byte[] DownloadImgGet(string url)
        {
            using (var wc = new WebClient())
            {
                return wc.DownloadData(url);
            }
        }
    }
}
