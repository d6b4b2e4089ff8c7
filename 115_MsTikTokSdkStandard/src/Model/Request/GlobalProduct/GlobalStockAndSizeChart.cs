using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    /// <summary>
    /// Stock of one global SKU per warehouse.
    /// </summary>
    public class SkusStockInfosItem
    {
        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }
        [JsonProperty("stock_infos")]
        public List<StockInfosItem> StockInfos { get; set; }
    }

    /// <summary>
    /// Size chart given as an image or as a template.
    /// </summary>
    public class SizeChartItem
    {
        [JsonProperty("img_id")]
        public string ImgId { get; set; }
        [JsonProperty("template_id")]
        public string TemplateId { get; set; }
    }
}
