namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 库存更新请求
    /// </summary>
    public class AriseSetStockRequest : AriseQueryRequest
    {
        /// <summary>
        /// AriseSkuStockListModel[]
        /// </summary>
        public AriseSkuStockListModel[] AriseSkuStockListModel
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 库存更新模型
    /// </summary>
    public class AriseSkuStockListModel
    {
        /// <summary>
        /// 取值区间[0,2147483647]
        /// </summary>
        public int sku_stock
        {
            get;
            set;
        }
        /// <summary>
        /// skuid
        /// </summary>
        public long sku_id
        {
            get;
            set;
        }
    }
}
