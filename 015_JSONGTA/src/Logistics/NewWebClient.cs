using System;
using System.Net;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A WebClient whose requests time out after the given milliseconds.
    /// </summary>
    public class NewWebClient : WebClient
    {
        private readonly int timeout;

        public NewWebClient(int timeout)
        {
            this.timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = timeout;
            return request;
        }
    }
}
