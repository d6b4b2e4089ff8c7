namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// 套餐组合活动详情API请求方法
    /// </summary>
    public class GetFlexiComboDetailsRequest
    {
        /// <summary>
        /// 组合商品ID
        /// </summary>
        public long id { get; set; }
    }
}
