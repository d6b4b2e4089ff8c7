namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// 套餐组合活动激活API
    /// </summary>
    public class ActivateFlexiComboRequest
    {
        /// <summary>
        /// 组合活动ID
        /// </summary>
        public long id { get; set; }
    }
}
