/*
 * Variation layout of a global item: tier_variation lists each tier's name and options, each
 * option with an image, and global_model lists each model's id, SKU, price info, stock info and
 * tier_index. tier_index is a list of ints.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
    using System.Collections.Generic;

    public class GetGlobalModelListResponseModel
    {
        public List<Tier_variation> tier_variation { get; set; }
        public List<Global_model> global_model { get; set; }
    }
    public class Tier_variation
    {
        public string name { get; set; }
        public List<Option_list> option_list { get; set; }
    }
    public class Option_list
    {
        public string option { get; set; }
        public Image image { get; set; }
    }
    public class Global_model
    {
        public long global_model_id { get; set; }
        public string global_model_sku { get; set; }
        public GlobalPriceInfo price_info { get; set; }
        public List<Stock_info> stock_info { get; set; }
        public List<int> tier_index { get; set; }
    }
    /// <summary>
    /// Pairs an image_id with an image_url, the same shape as Image_Info in the request models.
    /// </summary>
    public class Image
    {
        public string image_id { get; set; }
        public string image_url { get; set; }
    }
}
