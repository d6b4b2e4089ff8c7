/*
 * Creates a selection-center product, sending the same product payload as the edit request.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 新增选品中心商品
    /// </summary>
    public class ChoiceProductPostRequest : ChoiceProduct
    {
        public one_stop_service_product_dto one_stop_service_product_dto { get; set; }
    }
}
