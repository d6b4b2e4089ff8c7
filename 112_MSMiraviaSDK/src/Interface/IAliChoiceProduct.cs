using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// 自寄仓商品库存
    /// </summary>
    public interface IAliChoiceProduct
    {
        /// <summary>
        /// 批量修改商家商品库存数量
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductStocksUpdateResult> UpdateStocks(ChoiceProductStocksUpdateRequest request);

        /// <summary>
        /// 批量查询商家商品库存
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductStocksQueryResult> QueryStocks(ChoiceProductStocksQueryRequest request);

        /// <summary>
        /// 创建仅支持自寄仓的商品
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductPostResult> CreateOnlineProduct(ChoiceProductPostRequest request);

        /// <summary>
        /// 修改仅支持自寄仓的商品
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductEditResult> UpdateOnlineProduct(ChoiceProductEditRequest request);

        /// <summary>
        /// 查询仅支持自寄仓的商品
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductQueryResult> QueryProduct(ChoiceProductQueryRequest request);

        /// <summary>
        /// 仅支持自寄商品列表查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductsListResult> QueryProductList(ChoiceProductsListRequest request);

        /// <summary>
        /// 商家修改规格商品价格
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ChoiceProductPricesEditResult> UpdatePrices(ChoiceProductPricesEditRequest request);
    }
}
