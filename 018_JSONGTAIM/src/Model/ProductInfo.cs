/*
 * Data for one product: its ItemId, name, main image address, SKU codes, price, stock quantity and
 * the currency code held in Curreny.
 */
using System.Collections.Generic;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 可分享给买家的在售商品
    /// </summary>
    public class ProductInfo
    {
        public long ItemId { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public List<string> Skus { get; set; }
        public double Price { get; set; }
        public int Quantity { get; set; }
        public string Curreny { get; set; }
    }
}
