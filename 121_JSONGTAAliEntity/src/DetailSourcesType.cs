namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情来源：电脑端或手机端
    /// </summary>
    public enum DetailSourcesType
    {
        Web,
        Phone
    }
}
