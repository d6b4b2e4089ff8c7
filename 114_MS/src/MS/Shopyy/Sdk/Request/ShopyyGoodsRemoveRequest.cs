/*
 * Request for goodsRemove: entries in goods_remove_res_ are sent as one JSON string in
 * goods_remove_res.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Request
{
    public class ShopyyGoodsRemoveRequest
    {
        [JsonIgnore]
        public List<RemoveSkuRes> goods_remove_res_ { get; set; }

        public string goods_remove_res { get {
                // Empty codes are cut from the JSON, e.g. {"codeno":"","sku_codeno":"X"} becomes
                // {"sku_codeno":"X"}; null values are not touched.
                return JsonConvert.SerializeObject(this.goods_remove_res_).Replace(",\"sku_codeno\":\"\"","").Replace("\"codeno\":\"\",","");
            } }
    }

    public class RemoveSkuRes
    {
        /// <summary>
        /// 商品编码 如果不为空 则按照规格删除
        /// </summary>
        public string codeno { get; set; }

        /// <summary>
        /// 规格编码
        /// </summary>
        public string sku_codeno { get; set; }


    }
}
