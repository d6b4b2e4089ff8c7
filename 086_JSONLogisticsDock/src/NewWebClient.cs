/*
 * A WebClient that copies Timeout, in milliseconds, onto each request as the request is created.
 * Changing Timeout therefore affects only requests made after the change.
 */
using System;
using System.Net;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// 带超时(毫秒)的 WebClient
    /// </summary>
    internal class NewWebClient : WebClient
    {
        public NewWebClient(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = Timeout;
            return request;
        }
    }
}
