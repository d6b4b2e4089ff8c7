namespace JSON.GTA.Ali.Controls
{
    /// <summary>
    /// The sources a product title is built from.
    /// </summary>
    public enum SubjectSettingType
    {
        品牌名称,
        趋势关键词,
        飙升关键词,
        类目属性
    }
}
