namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 一个 SKU 的各仓库存
    /// </summary>
    public class ChoiceProductStocks
    {
        public long SkuId { get; set; }

        public ProductSkuWarehouseStocks[] SkuWarehouseStocks { get; set; }
    }
}
