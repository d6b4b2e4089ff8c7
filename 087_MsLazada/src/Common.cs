using Lazop.Api.Util;
using System.Collections.Generic;

namespace Ms.Lazada
{
    /// <summary>
    /// 签名
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Signs the parameters in the gateway's way (see LazopUtils.SignRequest), each value as
        /// the text that is sent.
        /// </summary>
        public static string SignTopRequest<T>(IDictionary<string, T> parameters, string body, string secret, string signMethod, string apiName)
        {
            return LazopUtils.SignRequest(apiName, connection.ToText(parameters), body, secret, signMethod);
        }
    }
}
