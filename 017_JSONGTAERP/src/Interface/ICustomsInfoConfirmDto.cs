namespace JSON.GTA.ERP.Interface
{
    /// <summary>
    /// 确认后的报关信息
    /// </summary>
    public interface ICustomsInfoConfirmDto
    {
    }
}
