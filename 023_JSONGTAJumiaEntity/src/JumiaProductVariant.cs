using System;

namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// 商品规格（销售属性、价格与库存）
    /// </summary>
    public class JumiaProductVariant
    {
        public int VariantLocalId { get; set; }

        public string Variation { get; set; }

        public string ShopSku { get; set; }

        public string SellerSku { get; set; }

        public string ISBNId { get; set; }

        public double Price { get; set; }

        public double SalePrice { get; set; }

        public int Quantity { get; set; }

        public DateTime? SaleStartDate { get; set; }

        public DateTime? SaleEndDate { get; set; }

        public double FobPrice { get; set; }

        public double FobSalePrice { get; set; }

        public int RealTimeStock { get; set; }

        public int ReservedStock { get; set; }

        public int FulfillmentByNonSellable { get; set; }

        public int Available { get; set; }

        public int FulfillmentBySellable { get; set; }
    }
}
