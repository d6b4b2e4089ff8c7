namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// 套餐组合活动列表API
    /// </summary>
    public class ListFlexiComboRequest
    {
        /// <summary>
        /// 当前 page, 默认值为1
        /// </summary>
        public int cur_page { get; set; }

        /// <summary>
        /// 组合活动名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 每个 page 有多少记录, 默认值为100
        /// </summary>
        public int page_size { get; set; }

        /// <summary>
        /// 组合活动的状态: 有效、失效、尚未开始，参数：Active、Inactive、Pending
        /// </summary>
        public string status { get; set; }
    }
}
