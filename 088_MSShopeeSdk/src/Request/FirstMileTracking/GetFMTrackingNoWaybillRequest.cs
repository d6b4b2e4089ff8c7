/*
 * Request for fetching the waybills of first-mile tracking numbers, either singly or in a batch
 * through fm_tn_list.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Request.FirstMileTracking
{
    public class GetFMTrackingNoWaybillRequest
    {
        /// <summary>
        /// 物流商体系fm_tn集合
        /// </summary>
        public List<string> fm_tn_list { get; set; }

        /// <summary>
        /// 是否批量获取
        /// 只有批量获取时支持使用请求中的fm_tn_list参数，当请求参数中传入了fm_tn_list参数，但是is_batch为null或者为false时会报错：AirwayBillTemplateServer_Error_ValidateFailedFound:ValidateFailedFound
        /// </summary>
        public bool is_batch { get; set; }
    }
}
