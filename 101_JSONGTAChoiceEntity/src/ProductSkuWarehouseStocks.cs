/*
 * Holds one SKU's sellable stock in one warehouse and reports each change of it both to bindings
 * and to the owning SKU.
 */
using System;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// SKU 在一个仓库的可卖数量。数量变动时回调 OnSellableQuantity，由所属 SKU 重算汇总。
    /// </summary>
    public class ProductSkuWarehouseStocks : NotifyPropertyBase
    {
        public string WarehouseType { get; set; }

        public string WarehouseName { get; set; }

        public string WarehouseCode { get; set; }

        private long _sellableQuantity;
        public long SellableQuantity
        {
            get { return _sellableQuantity; }
            set
            {
                // Setting the same value raises nothing, so the SKU's total is only recomputed on
                // a real change.
                if (_sellableQuantity != value)
                {
                    _sellableQuantity = value;
                    OnPropertyChanged("SellableQuantity");
                    // Runs after the property notice; it is null until the owning SKU sets it.
                    OnSellableQuantity?.Invoke();
                }
            }
        }

        /// <summary>
        /// Kept out of JSON, so a loaded instance starts with no callback until its SKU attaches
        /// one.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Action OnSellableQuantity { get; set; }
    }
}
