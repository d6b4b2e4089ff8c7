/*
 * Response carrying one ComboDetail, the combo shape that ListFlexiComboResponse also lists.
 */
using Ms.Lazada.Model.Response;
using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.FlexicomboResponse
{
    public class GetFlexiComboDetailsResponse:ResponseBase
    {
        public ComboDetail data { get; set; }

    }

    /// <summary>
    /// Shared with ListFlexiComboResponse.Data, so a field change here affects both responses;
    /// times arrive as long numbers.
    /// </summary>
    public class ComboDetail
    {
        public bool stackable { get; set; }
        public string apply { get; set; }
        public List<skus> gift_skus { get; set; }
        public long end_time { get; set; }
        public List<skus> sample_skus { get; set; }
        public List<string> discount_value { get; set; }
        public string type { get; set; }
        public string discount_type { get; set; }
        public int order_used_numbers { get; set; }
        public long start_time { get; set; }
        public string name { get; set; }
        public string platform_channel { get; set; }
        public long id { get; set; }
        public string criteria_type { get; set; }
        public List<string> criteria_value { get; set; }
        public int order_numbers { get; set; }
        public string status { get; set; }
    }

    /// <summary>
    /// Uses product_id and sku_id, unlike the productId and skuId of the request type addskus, so
    /// the two classes are not interchangeable when serialized.
    /// </summary>
    public class skus
    {
        public long product_id { get; set; }
        public long sku_id { get; set; }
    }
}
