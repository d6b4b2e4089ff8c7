using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request.WarehouseProduct;
using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
#nullable disable

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// 商家标准品API
    /// </summary>
    public interface IAliChoiceWarehouseProduct
    {
        /// <summary>
        /// ScItemQuery（查询scItem分页接口）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ScItemQueryResponse> PageQuery(ScItemQueryRequest request);

        /// <summary>
        /// ScItemDetail（查询scItem详情）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ScItemDetailResponse> QueryDetail(ScItemDetailRequest request);

        /// <summary>
        /// ScItem绑定（Type参数为bind的情况）
        /// </summary>
        /// <param name="scItemBindRequest"></param>
        /// <returns></returns>
        MiraviaResponse<ScItemBindResponse> Bind(ScItemBindRequest scItemBindRequest);

        /// <summary>
        /// ScItem绑定（Type参数为unbind的情况）
        /// </summary>
        /// <param name="scItemBindRequest"></param>
        /// <returns></returns>
        MiraviaResponse<ScItemBindResponse> UnBind(ScItemBindRequest scItemBindRequest);

        /// <summary>
        /// 创建 scItem
        /// </summary>
        /// <param name="scItemBindRequest"></param>
        /// <returns></returns>
        MiraviaResponse<ScItemCreateResponse> Create(ScItemCreateRequest scItemBindRequest);

        /// <summary>
        /// 更新标品属性
        /// </summary>
        /// <param name="scItemBindRequest"></param>
        /// <returns></returns>
        MiraviaResponse<ScItemUpdateResponse> Update(ScItemUpdateRequest scItemBindRequest);
    }
}
