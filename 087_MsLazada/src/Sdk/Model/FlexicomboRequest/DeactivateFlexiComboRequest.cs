namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// DeactivateFlexiComboRequest.cs
    /// 套餐组合活动取消激活API
    /// </summary>
    public class DeactivateFlexiComboRequest
    {
        /// <summary>
        /// 组合活动ID
        /// </summary>
        public long id { get; set; }
    }
}
