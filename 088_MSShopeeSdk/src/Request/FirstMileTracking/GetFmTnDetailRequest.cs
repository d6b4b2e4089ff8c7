/*
 * Request naming the single fm_tn whose details are queried.
 */
namespace MS.Shopee.Sdk.Request.FirstMileTracking
{
    public class GetFmTnDetailRequest
    {
        /// <summary>
        /// 需要查询的fm_tn
        /// </summary>
        public string fm_tn { set; get; }
    }
}
