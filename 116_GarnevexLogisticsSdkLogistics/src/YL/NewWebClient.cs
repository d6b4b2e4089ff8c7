/*
 * A WebClient that applies a per-instance timeout, in milliseconds, to each request it creates.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;

using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.YL
{
    public class NewWebClient : WebClient
    {
        //超时时间(毫秒)
        public NewWebClient(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var objWebRequest = base.GetWebRequest(address);
            // WebClient itself exposes no timeout, so the current Timeout value is copied onto
            // every WebRequest as it is built.
            objWebRequest.Timeout = Timeout;
            return objWebRequest;
        }
    }
}
