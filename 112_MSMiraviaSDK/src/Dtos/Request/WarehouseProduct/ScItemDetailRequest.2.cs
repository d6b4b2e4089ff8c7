/*
 * Holds the standard product id for a detail query, plus an extension method, callable as
 * request.ConvertScItemDetailResponse(), that maps the request to a response.
 */
namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
#nullable disable

    /// <summary>
    /// ScItemDetail（查询scItem详情）
    /// </summary>
    public class ScItemDetailRequest
    {
        /// <summary>
        /// 标品Id
        /// </summary>
        public long scItemId { get; set; }
    }

    /// <summary>
    /// ScItemDetailRequest（指南）
    /// </summary>
    public static class ScItemDetailRequestGuide
    {
        /// <summary>
        /// ScItemDetailRequest对象转ScItemDetailResponse
        /// </summary>
        /// <param name="scItemDetailRequest"></param>
        /// <returns></returns>
        public static ScItemDetailResponse ConvertScItemDetailResponse(this ScItemDetailRequest scItemDetailRequest)
        {
            // Returns an empty response; the request's scItemId is not read or copied.
            return new ScItemDetailResponse();
        }
    }
}
