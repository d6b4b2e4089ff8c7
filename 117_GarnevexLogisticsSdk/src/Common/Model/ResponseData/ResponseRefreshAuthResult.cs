/*
 * Auth refresh result: the common response fields plus a list of ConfigInfo entries, exposed
 * through IResponseRefreshAuthResult.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk.Common.Model.ResponseData
{
    public class ResponseRefreshAuthResult: ResponseInfoBase,IResponseRefreshAuthResult
    {
        public List<ConfigInfo> ResultData { get; set; }
    }
}
