/*
 * Item limits for price, stock, name and description length, image count, variation name and
 * option length, and item count.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{

    public class GetItemLimitResponse
    {
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Price_limit price_limit { get; set; }
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit stock_limit { get; set; }
        /// <summary>
        /// Every limit except price reuses GlobalProduct.Stock_limit, so length and count limits
        /// share its shape.
        /// </summary>
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit item_name_length_limit { get; set; }
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit item_image_count_limit { get; set; }
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit item_description_length_limit { get; set; }
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit tier_variation_name_length_limit { get; set; }
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit tier_variation_option_length_limit { get; set; }
        public MS.Shopee.Sdk2.ResponseModel.GlobalProduct.Stock_limit item_count_limit { get; set; }
    }
}
