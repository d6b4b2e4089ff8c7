namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 分页查询条件
    /// </summary>
    public class BaseQueryModel : PageQueryModel
    {
    }
}
