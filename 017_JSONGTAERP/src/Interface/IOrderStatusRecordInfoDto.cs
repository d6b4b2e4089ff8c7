namespace JSON.GTA.ERP.Interface
{
    /// <summary>
    /// 带状态操作记录的记录
    /// </summary>
    public interface IOrderStatusRecordInfoDto
    {
    }
}
