/*
 * Request for updateSkuQty: sku entries and update options each travel as their own JSON string
 * field, sku_res and update_options.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Request
{
    public class ShopyyUpdateSkuQtyRequest
    {
        [JsonIgnore]
        public List<SkuRes> sku_res_ { get; set; }

        public string sku_res { get
            {
                return JsonConvert.SerializeObject(this.sku_res_);
            } }

        [JsonIgnore]
        public UpdateOptions update_options_ { get; set; }
        public string update_options
        {
            get
            {
                // Unset options serialize to the text null, which Conver keeps and sends.
                return JsonConvert.SerializeObject(this.update_options_);
            }
        }
    }

    public class UpdateOptions
    {
        /// <summary>
        /// Both flags are ints, so an options object always sends 0 for any flag not set.
        /// </summary>
        public int update_listorder { get; set; }
        public int update_status { get; set; }
    }

    public class SkuRes
    {
        public string codeno { get; set; }
        public int num { get; set; }
        public double price { get; set; }
    }
}
