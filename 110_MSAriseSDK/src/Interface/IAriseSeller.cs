/*
 * A single call that takes no parameters and returns the seller relation result.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Response;

namespace MS.Arise.SDK.Interface
{
    public interface IAriseSeller
    {
        /// <summary>
        /// 查询关联关系
        /// </summary>
        AriseResponse<AriseSellerRelationResult> Query();
    }
}
