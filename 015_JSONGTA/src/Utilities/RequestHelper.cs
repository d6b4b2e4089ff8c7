using System.IO;
using System.Net;
using System.Text;

namespace JSON.GTA.Utilities
{
    public static class RequestHelper
    {
        /// <summary>
        /// The whole body of the response as UTF-8 text.
        /// </summary>
        public static string GetResponseString(this WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Lets the process's web requests use TLS 1.0 to 1.2, whatever the framework's default.
        /// </summary>
        public static void CreateSecurityProtocol()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }
    }
}
