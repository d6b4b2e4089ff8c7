namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 发货类型
    /// </summary>
    public enum DeliveryType
    {
        FakeDeclare
    }
}
