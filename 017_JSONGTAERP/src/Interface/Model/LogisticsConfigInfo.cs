namespace JSON.GTA.ERP.Interface.Model
{
    /// <summary>
    /// 物流映射配置项
    /// </summary>
    public class LogisticsConfigInfo
    {
    }
}
