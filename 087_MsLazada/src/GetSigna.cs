using Ms.Lazada.Sdk.Config;
using System.Collections.Generic;

namespace Ms.Lazada
{
    /// <summary>
    /// 签名: with the configured app secret and sha256.
    /// </summary>
    public static class GetSigna
    {
        public static string SignRequest<T>(IDictionary<string, T> parameters, string apiName)
        {
            return Common.SignTopRequest(parameters, null, LazadaConfig.Instance.AppSecret, "sha256", apiName);
        }
    }
}
