/*
 * Data for one item line of an order's income. Its snake_case properties have no JsonProperty
 * attributes, so a serializer matches them by these exact names.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Payment
{
    /// <summary>
    /// One item line of an order's income.
    /// </summary>
    public class OrderIncomeItem
    {
        public long item_id { get; set; }
        public string item_name { get; set; }
        public string item_sku { get; set; }
        public long model_id { get; set; }
        public string model_name { get; set; }
        public string model_sku { get; set; }
        /// <summary>
        /// Both prices are decimal, so amounts stay exact with no binary rounding.
        /// </summary>
        public decimal original_price { get; set; }
        public decimal discounted_price { get; set; }
        public int quantity_purchased { get; set; }
    }
}
