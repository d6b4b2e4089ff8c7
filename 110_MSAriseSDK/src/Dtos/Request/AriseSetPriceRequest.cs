namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 设置价格请求参数
    /// </summary>
    public class AriseSetPriceRequest : AriseQueryRequest
    {
        /// <summary>
        /// sku_price_model_list
        /// </summary>
        public AriseSkuPriceListModel[] sku_price_model_list
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 商品价格属性
    /// </summary>
    public class AriseSkuPriceListModel
    {
        /// <summary>
        /// sku的折扣价，有活动价时必传，并低于原价，-1代表与sku_price保持一致，不传代表不设置。取值区间[0.01, 2147483647.00]
        /// </summary>
        public double sku_discount_price
        {
            get;
            set;
        }
        /// <summary>
        /// sku的价格，-1代表与sku_discount_price保持一致，不传代表不设置。 取值区间[0.01, 2147483647.00]
        /// </summary>
        public double sku_price
        {
            get;
            set;
        }
        /// <summary>
        /// skuID
        /// </summary>
        public long sku_id
        {
            get;
            set;
        }
    }
}
