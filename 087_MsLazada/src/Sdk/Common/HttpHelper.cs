using Lazop.Api.Util;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Ms.Lazada.Sdk.Common
{
    /// <summary>
    /// Sends signed parameters: GET in the query string, POST as a url-encoded form. A call that
    /// fails is written to the log and thrown; with logSuccess the answers are logged as well.
    /// </summary>
    public static class HttpHelper
    {
        public static string Get(string url, IDictionary<string, string> parameters, bool logSuccess = false)
        {
            return Send(url, parameters, logSuccess, query =>
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString(url + "?" + query);
                }
            });
        }

        public static string Post(string url, IDictionary<string, string> parameters, bool logSuccess = false)
        {
            return Send(url, parameters, logSuccess, query => WebUtils.DoPost(url, parameters, null));
        }

        private static string Send(string url, IDictionary<string, string> parameters, bool logSuccess, Func<string, string> send)
        {
            var query = WebUtils.BuildQuery(parameters);
            try
            {
                var result = send(query);
                if (logSuccess)
                {
                    Log.WriteSuccessLog(url, query, result);
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.WriteLog(url, query, ex.ToString());
                throw;
            }
        }
    }
}
