/*
 * Models the base-info reply for products. ItemBaseInfoResponseModel holds a list of
 * Product_Item_list records. Each record gathers attributes, prices, stock, images, logistics
 * options, brand, video and description data into one object tree. The helper classes here
 * (attributes and their values, prices, images, logistics, brand, stock summary and per-location
 * stock) are plain value holders. None of them validates or derives anything, so any nested object
 * or list may be null when the reply omits it. Item is a separate slim record of id, status and
 * update time that the product record does not reference.
 */
using System.Collections.Generic;
using MS.Shopee.Sdk2.RequestModel;


namespace MS.Shopee.Sdk2.ResponseModel
{
    public class ItemBaseInfoResponseModel
    {
        /// <summary>
        /// Holds one entry per returned product; it may be null or empty.
        /// </summary>
        public List<Product_Item_list> item_list { get; set; }
    }
    public class Attribute_value_list
    {
        public int value_id { get; set; }  // 属性值 ID。由 Shopee 产生。
        /// <summary>
        /// Only the original value name and unit are kept; mapping a value_id to a localised name
        /// is not done here.
        /// </summary>
        public string original_value_name { get; set; }
        public string value_unit { get; set; }
    }

    public class Attribute_list
    {
        public int attribute_id { get; set; }  // 属性 ID。您可以调用 /api/v1/item/attributes/get 获取类目下的属性。
        public string original_attribute_name { get; set; }
        public bool is_mandatory { get; set; }  // <p>("BOOLEAN") 是否要强制在一个特定的类目下使用此属性</p>
        /// <summary>
        /// The integer code tells how attribute_value_list should be read, but nothing here
        /// interprets or checks it.
        /// </summary>
        public int attribute_type { get; set; }  // 属性类型。包括 0-String，1-Enum，2-Float, 3-Integer。
        public List<Attribute_value_list> attribute_value_list { get; set; }
    }
    public class Price_info
    {
        public string currency { get; set; }  // 币种。
        public double original_price { get; set; }  // 商品在当前币种的没有折扣的价格。
        public double current_price { get; set; }  // 在当前币种的商品现价。如果ori_price不等于curr_price那么就有折扣。
        public double inflated_price_of_original_price { get; set; }  // 虚高价格。
        public double inflated_price_of_current_price { get; set; }  // 虚高价格。
        public double sip_item_price { get; set; }  // 跨境订单商品价格。
        public string sip_item_price_source { get; set; }  // 跨境订单商品价格来源。
    }
    /// <summary>
    /// URLs and ids are two independent lists; this class does not pair an id with a URL by
    /// position.
    /// </summary>
    public class Image
    {
        public List<string> image_url_list { get; set; }
        public List<string> image_id_list { get; set; }
    }

    public class Logistic_info
    {
        /// <summary>
        /// Nullable, so a missing size comes through as null, distinct from an explicit 0.
        /// </summary>
        public long? size_id { get; set; }  // 已启用物流尺寸ID，目前只印尼某些IP子账户返回
        public long logistic_id { get; set; }  // 物流服务ID。
        public string logistic_name { get; set; }  // 物流服务名称。
        public bool enabled { get; set; }  // 商家是否支持该物流服务。
        public double shipping_fee { get; set; }  // 运费。
        public bool is_free { get; set; }  // 是否免运费。
        /// <summary>
        /// Nullable like size_id: null means no estimate was given, while shipping_fee defaults to
        /// 0 when absent.
        /// </summary>
        public double? estimated_shipping_fee { get; set; }  // 预计运费。仅供参考。
    }
    public class Brand
    {
        public long brand_id { get; set; }  // 品牌ID。若brand_id = 0 但original_brand_name  不为 "NO BRAND"，说明该品牌未在Shopee映射，请联系卖家自行检查品牌名称。
        public string original_brand_name { get; set; }  // 品牌名称
    }
    /// <summary>
    /// Every nested object and list here may be null if the reply leaves it out, so readers should
    /// guard each one.
    /// </summary>
    public class Product_Item_list
    {
        public long item_id { get; set; }  // 商品ID。
        public int category_id { get; set; }  // 类目ID。
        public string item_name { get; set; }  // 商品名称。
        public string description { get; set; }  // 商品描述。
        public string item_sku { get; set; }  // 商品 SKU。
        public int create_time { get; set; }  // 上架时间。Unix 时间戳（秒）。
        public int update_time { get; set; }  // 商品修改时间。Unix 时间戳（秒）。
        public List<Attribute_list> attribute_list { get; set; }
        /// <summary>
        /// A list, so one product can carry several Price_info entries; choosing among them is left
        /// to the caller.
        /// </summary>
        public List<Price_info> price_info { get; set; }
        public List<Stock_info> stock_info { get; set; }
        public Image image { get; set; }
        public double weight { get; set; }  // 商品重量。
        public Dimension dimension { get; set; }
        public List<Logistic_info> logistic_info { get; set; }
        public Pre_order pre_order { get; set; }
        public List<Wholesale> wholesales { get; set; }  // 批发价格列表。
        public string condition { get; set; }  // 商品状况。
        public string size_chart { get; set; }  // 尺寸表。
        public string item_status { get; set; }  // 商品状态。
        /// <summary>
        /// When true, per-model data lives elsewhere; the price and stock lists on this record
        /// alone may not cover every model.
        /// </summary>
        public bool has_model { get; set; }  // 该商品是否有商品型号。
        public long promotion_id { get; set; }
        public Brand brand { get; set; }
        public List<Video_info> video_info { get; set; }
        public int item_dangerous { get; set; }  // 商品危险品标识：0：否，1：是，2：美包美妆（可海运的）。
        /// <summary>
        /// Groups stock as summary totals plus separate per-location lists for seller stock and
        /// platform stock.
        /// </summary>
        public StockInfoV2 stock_info_v2 { get; set; }
        public string description_type { get; set; }  // 描述类型（normal或者extended）。
        public Description_Info description_info { get; set; }
    }
    public class StockInfoV2
    {
        public SummaryInfo summary_info { get; set; }
        public List<Stock> seller_stock { get; set; }
        public List<Stock> shopee_stock { get; set; }
    }
    public class SummaryInfo
    {
        /// <summary>
        /// Totals are plain ints; nothing checks them against the sum of the per-location Stock
        /// entries.
        /// </summary>
        public int total_reserved_stock { get; set; }
        public int total_available_stock { get; set; }
    }
    public class Stock
    {
        /// <summary>
        /// The location is an opaque string key; a Stock entry holds one location's count.
        /// </summary>
        public string location_id { get; set; }
        public int stock { get; set; }
    }
    /// <summary>
    /// A lighter record with only id, status and update time, separate from Product_Item_list.
    /// </summary>
    public class Item
    {
        public long item_id { get; set; }  // 商品ID。
        public string item_status { get; set; }  // 商品状态:NORMAL,BANNED,DELETED,UNLIST
        public int update_time { get; set; }  // 商品修改时间。Unix时间戳。
    }
}
