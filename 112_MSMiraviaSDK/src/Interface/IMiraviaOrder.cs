using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request.Order;
using MS.Miravia.SDK.Dtos.Response.Order;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// Miravia 订单API
    /// </summary>
    public interface IMiraviaOrder
    {
        /// <summary>
        /// 获取列表信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaOrderQueryListResult> QueryList(MiraviaOrderQueryListRequest request);

        /// <summary>
        /// 获取详情信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaOrderQueryDetailResult> QueryDetail(MiraviaOrderQueryDetailRequest request);

        /// <summary>
        /// 修改订单备注
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaOrderSetMemoResult> SetMemo(MiraviaOrderSetMemoRequest request);
    }
}
