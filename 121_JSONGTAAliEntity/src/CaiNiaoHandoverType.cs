namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// How a handover goes to CaiNiao.
    /// </summary>
    public enum CaiNiaoHandoverType : byte
    {
        None = 0,
        Pickup,
        SelfSend
    }
}
