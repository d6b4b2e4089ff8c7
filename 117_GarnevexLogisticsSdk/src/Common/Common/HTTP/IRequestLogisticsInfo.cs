/*
 * Contract for sending a POST with headers and a body, or fetching a URL, and getting back the raw
 * response bytes.
 */
namespace Garnevex.Logistics.Sdk.Common.Common.HTTP {
    using System;
    using Garnevex.Logistics.Sdk.Model;
    /// <summary>
    /// 请求信息
    /// </summary>
    public interface IRequestLogisticsInfo {

        Byte[] HttpWebClient(String url, RequestHeadData head, String body);
        Byte[] HttpWebClient(String url);
    }
}
