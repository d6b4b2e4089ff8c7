using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// CreateFlexiComboRequest.cs
    /// 创建套餐组合活动API
    /// </summary>
    public class CreateFlexiComboRequest
    {
        /// <summary>
        /// Value types here, such as order_numbers and stackable, are always sent, even when left
        /// at their default.
        /// </summary>
        public string apply { get; set; }

        /// <summary>
        /// 试用sku数据集合
        /// </summary>
        public List<addskus> sample_skus { get; set; }

        /// <summary>
        /// 活动条件类型：件数、总额折扣、总额打包价、总额减价、固定折扣价，所传参数：ItemsCount、AmountDiscount、AmountPrice、AmountOff、ItemDiscount、 ItemDiscount、 ItemPrice
        /// </summary>
        public string criteria_type { get; set; }

        /// <summary>
        /// 套餐对应的门槛金额，数组形式
        /// </summary>
        public List<string> criteria_value { get; set; }

        /// <summary>
        /// 该套组合允许用户凑组合的梯度数量，1.5.1版本只支持一个梯度，数额只能为1
        /// </summary>
        public int order_numbers { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 登陆渠道：服务端（server）、Lazada客户端应用（app）、计算机网页端（pc）、移动设备网页端（wap），参数：server、app、pc、wap
        /// </summary>
        public string platform_channel { get; set; }

        /// <summary>
        /// 赠品SKU数据集合
        /// </summary>
        public List<addskus> gift_skus { get; set; }

        /// <summary>
        /// 开始时间，北京时间
        /// </summary>
        public long start_time { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long end_time { get; set; }

        /// <summary>
        /// 打折类型，参数：AMOUNT、PERCENT、PRICE
        /// </summary>
        public string discount_type { get; set; }

        /// <summary>
        /// 套餐组合内优惠sku的价格集合
        /// </summary>
        public List<string> discount_value { get; set; }

        /// <summary>
        /// 是否可以叠加打折活动，参数：true或者false
        /// </summary>
        public bool stackable { get; set; }
    }

    /// <summary>
    /// Field names differ from the response type skus; serialization writes them as they are named.
    /// </summary>
    public class addskus
    {
        public long productId { get; set; }
        public long skuId { get; set; }
    }
}
