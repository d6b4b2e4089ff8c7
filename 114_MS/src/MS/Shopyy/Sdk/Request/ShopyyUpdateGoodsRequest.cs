/*
 * Request for updateGoods: goods listed in goods_res_ are serialized into the single goods_res
 * string field. GoodsRes and Muti_Spec_Res give the shape of each entry. These are namespace-level
 * types, distinct from the nested ones in ShopyyAddGoodsRequest.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Request
{
    public class ShopyyUpdateGoodsRequest
    {
        [JsonIgnore]
        public List<GoodsRes> goods_res_ { get; set; }

        public string goods_res { get
            {
                // The inner serialization uses default settings, so unset members go out as null
                // or 0 rather than being left out.
                return JsonConvert.SerializeObject(this.goods_res_);
            } }

    }
    public class GoodsRes
    {
        /// <summary>
        /// Unlike the add request, each entry carries the goods id alongside codeno.
        /// </summary>
        public long goods_id { get; set; }
        public string codeno { get; set; }
        public string base_name { get; set; }
        public string main_image { get; set; }
        public string other_images { get; set; }
        public string category { get; set; }
        public string brand_name { get; set; }
        public string tags { get; set; }
        public string group_codeno { get; set; }
        public long buy_counts { get; set; }
	    public int status { get; set; }
        public long listorder { get; set; }
        public string title { get; set; }
        public string keywords { get; set; }
        public string descript { get; set; }
        public string detail { get; set; }
        public string mini_detail { get; set; }
        public double weight { get; set; }
        public double price { get; set; }
        public int spec_mode { get; set; }
        public int is_diy_remark { get; set; }
        public int is_bookable { get; set; }




        /// <summary>
        /// A DateTime, so an unset value serializes as 0001-01-01T00:00:00 in the JSON.
        /// </summary>
        public DateTime create_time { get; set; }
        public string sku_option1 { get; set; }
        public string sku_option2 { get; set; }
        public string sku_option3 { get; set; }
        public string sku_option4 { get; set; }
        public string sku_option5 { get; set; }




        /// <summary>
        /// When unset, both the list and single_res go out as JSON null inside goods_res, not as
        /// omitted keys.
        /// </summary>
        public List<Muti_Spec_Res> muti_spec_res { get; set; }
        public Muti_Spec_Res single_res { get; set; }

    }
    public class Muti_Spec_Res
    {
        public string spec_value_name { get; set; }
        public string codeno { get; set; }
        public int stock { get; set; }
        public double price { get; set; }
        public double weight { get; set; }
        public string barcode { get; set; }
    }
}
