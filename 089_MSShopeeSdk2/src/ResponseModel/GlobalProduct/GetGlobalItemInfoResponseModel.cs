/*
 * Detailed records of global items. Each Global_item_info carries name, description, SKU, status,
 * times, weight, dimension, pre-order, condition, category, brand, attributes, images, videos and
 * an optional extended description. Price and stock come as lists: each PriceInfo pairs a currency
 * with an original_price, and each StockInfo gives a stock type, location id, and normal and
 * reserved stock. A single item can therefore report several of each.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    using MS.Shopee.Sdk2.RequestModel;
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
    using System.Collections.Generic;


    public class GetGlobalItemInfoResponseModel
    {
        public List<Global_item_info> global_item_list { get; set; }
    }

    public class Global_item_info
    {
        public long global_item_id { get; set; }
        public string global_item_name { get; set; }
        public string description { get; set; }
        public string global_item_sku { get; set; }
        public string global_item_status { get; set; }
        /// <summary>
        /// create_time and update_time are ints here, while other responses hold times as long.
        /// </summary>
        public int create_time { get; set; }
        public int update_time { get; set; }
        public List<StockInfo> stock_info { get; set; }
        public List<PriceInfo> price_info { get; set; }
        public Images image { get; set; }
        public double weight { get; set; }
        public Dimension dimension { get; set; }
        public GlobalPreOrder pre_order { get; set; }
        public string size_chart { get; set; }
        public string condition { get; set; }
        public bool has_model { get; set; }
        public List<Video_info> video { get; set; }
        /// <summary>
        /// category_id is a string here but an int in the item request models.
        /// </summary>
        public string category_id { get; set; }
        public Brand brand { get; set; }
        public List<Attribute> attribute_list { get; set; }
        public string description_type { get; set; }
        public Description_Info description_info { get; set; }
    }

    public class PriceInfo
    {
        public string currency { get; set; }
        public double original_price { get; set; }
    }


    public class StockInfo
    {
        public int stock_type { get; set; }
        public string stock_location_id { get; set; }
        public int normal_stock { get; set; }
        public int reserved_stock { get; set; }
    }
}
