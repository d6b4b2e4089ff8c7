/*
 * Turns one failed reply item into error text by passing its errorCode and errorMsg to
 * GetErrorMsgByCode.
 */
using Newtonsoft.Json.Linq;

namespace Garnevex.Logistics.Sdk.Logistics.Szyys
{
    public static partial class SzyysHelper
    {
        /// <summary>
        /// 一条 statue 为 error 的返回项转为错误文字：服务给出的说明优先，否则按错误码查表
        /// </summary>
        private static string GetError(JToken data)
        {
            return GetErrorMsgByCode(data.Value<string>("errorCode"), data.Value<string>("errorMsg"));
        }
    }
}
