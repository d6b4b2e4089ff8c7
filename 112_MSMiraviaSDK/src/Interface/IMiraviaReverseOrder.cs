using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request.ReverseOrder;
using MS.Miravia.SDK.Dtos.Response.ReverseOrder;

namespace MS.Miravia.SDK.Interface;

/// <summary>
/// Miravia Seller Api 反向订单相关接口
/// 请参考 https://open.miravia.es/doc?spm=a2q9j.39658680.0.0.6cb328b9ek6BQs&docId=119595&docType=2&refId=111308
/// 和 https://open.miravia.es/doc?spm=a2q9j.39658680.0.0.6cb328b9ek6BQs&docId=119741&docType=2&refId=111336
/// </summary>
public interface IMiraviaReverseOrder
{

    /// <summary>
    /// 退货操作
    /// </summary>
    /// <param name="request"><see cref="MiraviaReverseOrderUpdateReturnRequest"/></param>
    /// <returns></returns>
    MiraviaResponse<MiraviaReverseOrderUpdateReturnResult> UpdateReturn(MiraviaReverseOrderUpdateReturnRequest request);
    
    /// <summary>
    /// 退货-拒绝原因列表
    /// </summary>
    /// <param name="request"><see cref="MiraviaReverseOrderReasonListRequest"/></param>
    MiraviaResponse<MiraviaReverseOrderReasonListResult> ReasonList(MiraviaReverseOrderReasonListRequest request); 
    
    
    /// <summary>
    /// 退货-批量查询退货单
    /// </summary>
    /// <param name="request"><see cref="MiraviaReverseOrderQueryRequest"/></param>
    MiraviaResponse<MiraviaReverseOrderQueryResult> Query(MiraviaReverseOrderQueryRequest request);
}
