/*
 * Models the reply to a logistics-channel query. GetLogisticsResponse supplies a LogisticResponse
 * through its BaseResponseModel type argument. That LogisticResponse holds one LogisticsItem per
 * channel. Each item bundles the channel's enable flags, fee type, selectable sizes, and weight,
 * dimension and volume limits. The classes only hold values; nothing here checks that a minimum
 * stays below its maximum or fills missing parts, so a nested object such as weight_limit may be
 * null.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// The channel list is not declared here; it comes from the LogisticResponse type argument
    /// given to BaseResponseModel.
    /// </summary>
    public class GetLogisticsResponse: BaseResponseModel<LogisticResponse>
    {
    }

    public class Weight_limit
    {
        public double item_max_weight { get; set; }  // 物流服务支持的最大物流重量。
        public double item_min_weight { get; set; }  // 物流服务支持的最小物流重量。
    }
    public class Volume_limit
    {
        /// <summary>
        /// The volume bounds are float, while the weight bounds above are double, so they carry
        /// fewer significant digits.
        /// </summary>
        public float item_max_volume { get; set; }  // 物流服务支持的最大物流体积。
        public float item_min_volume { get; set; }  // 物流服务支持的最小物流体积。
    }

    public class LogisticsItem
    {
        public int logistics_channel_id { get; set; }  // 物流服务ID。
        public string logistics_channel_name { get; set; }  // 物流服务名称。
        public bool cod_enabled { get; set; }  // 物流服务是否支持 COD 。
        public bool enabled { get; set; }  // 卖家是否支持该物流。
        public string fee_type { get; set; }  // https://open.shopee.cn/documents?module=89&type=1&id=427&version=2#FeeType-10
        /// <summary>
        /// Each SizeList entry pairs a size id with its name and default price; the list may be
        /// null or empty.
        /// </summary>
        public List<SizeList> size_list { get; set; }
        public Weight_limit weight_limit { get; set; }
        public Item_max_dimension item_max_dimension { get; set; }
        public Volume_limit volume_limit { get; set; }
        public bool preferred { get; set; }  // 是否是推荐物流服务。
        public string logistics_description { get; set; }  // 物流服务描述。
        public bool force_enabled { get; set; }  // 是否强制启用。
        public int mask_channel_id { get; set; }  // Mask 物流服务ID，	若不支持返回 0 。
    }
    public class SizeList
    {
        public long size_id { get; set; }  // size_id
        public string name { get; set; }  // 标准物流尺寸名字  (英文）
        public float default_price { get; set; }  // 标准物流默认价格
    }

    public class LogisticResponse
    {
        public List<LogisticsItem> logistics_channel_list { get; set; }
    }
}
