/*
 * Adds the activity id to every field inherited from CreateFlexiComboRequest.
 */
namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// UpdateFlexiComboRequest.cs
    /// 更新套餐组合活动API
    /// </summary>
    public class UpdateFlexiComboRequest : CreateFlexiComboRequest
    {
        public long id { get; set; }
    }
}
