namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// 套餐组合活动商品列表API
    /// </summary>
    public class ListFlexiComboProductsRequest
    {
        /// <summary>
        /// 当前 page, 默认值为1
        /// </summary>
        public int cur_page { get; set; }
        /// <summary>
        /// 每个 page 有多少记录, 默认值为100
        /// </summary>
        public int page_size { get; set; }

        /// <summary>
        /// 组合商品ID
        /// </summary>
        public long id { get; set; }
    }
}
