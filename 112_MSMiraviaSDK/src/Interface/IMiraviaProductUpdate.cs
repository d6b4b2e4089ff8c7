using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Model;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// MiraviaSdk 商品更新相关的接口
    /// 这部分请参考 https://open.miravia.es/doc?docId=110429
    /// </summary>
    public interface IMiraviaProductUpdate
    {
        /// <summary>
        /// 上架、下架
        /// </summary>
        /// <param name="request"><see cref="MiraviaSetStatusRequest"/></param>
        /// <param name="setStatusEnum"><see cref="MiraviaSetStatusEnum"/></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaSetStatusResult> SetOnline(MiraviaSetStatusRequest request, MiraviaSetStatusEnum setStatusEnum);

        /// <summary>
        /// 修改价格
        /// </summary>
        /// <param name="request"><see cref="MiraviaSetPriceRequest"/></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaProductIdInfo> SetPrice(MiraviaSetPriceRequest request);


        /// <summary>
        /// 修改库存
        /// </summary>
        /// <param name="request"><see cref="MiraviaSetStockRequest"/></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaProductIdInfo> SetStock(MiraviaSetStockRequest request);

        /// <summary>
        /// 商品更新
        /// 每次最多支持更新50个商品
        /// </summary>
        /// <param name="request"><see cref="MiraviaUpdateRequest"/></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaProductIdInfo> Update(MiraviaUpdateRequest request);
    }
}
