namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Who sends an order's goods.
    /// </summary>
    public enum SendGoodsOperator : byte
    {
        None = 0,
        sellerSendGoods,
        warehouseSendGoods,
        globalLogisticsCenter
    }
}
