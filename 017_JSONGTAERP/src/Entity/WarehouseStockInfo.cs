using System;
using System.Collections.Generic;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Stock of one product in one warehouse. Identity is the (ProductId, WarehouseId) pair, so
    /// sets and dictionaries merge rows for the same pair even if quantities differ.
    /// </summary>
    public class WarehouseStockInfo
    {
        /// <summary>
        /// 产品id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public int StockNum { get; set; }
        /// <summary>
        /// 冻结库存数量
        /// </summary>
        public int FreezeStock { get; set; }
        /// <summary>
        /// 可用数量
        /// </summary>
        public int CanUseStock { get; set; }
        /// <summary>
        /// 是否组合产品
        /// </summary>
        public bool IsCombination { get; set; }
        /// <summary>
        /// 子成品信息
        /// </summary>
        public List<ChildWarehouseStockInfo> Childs { get; set; }
        /// <summary>
        /// 仓库Id
        /// </summary>
        public long WarehouseId { get; set; }

        /// <summary>
        /// 是否可超卖
        /// </summary>
        public bool CanOverDrawn { get; set; }

        public override int GetHashCode()
        {
            // Sum of both hashes; the result is consistent with Equals, which compares the same
            // two fields.
            return this.ProductId.GetHashCode() + this.WarehouseId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Subclasses such as StockOutCheckInfo pass this cast, so they compare equal to a base
            // row with the same key.
            var p = obj as WarehouseStockInfo;
            if (p == null)
            {
                return false;
            }
            return p.ProductId == ProductId && p.WarehouseId == WarehouseId;
        }
    }

    /// <summary>
    /// Per-component stock of a combination product; ChildProductNum is units of this child per
    /// main product.
    /// </summary>
    public class ChildWarehouseStockInfo
    {
        /// <summary>
        /// 产品Id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 可用库存数
        /// </summary>
        public int StockNum { get; set; }
        /// <summary>
        /// 冻结库存数量
        /// </summary>
        public int FreezeStock { get; set; }
        /// <summary>
        /// 可用数量
        /// </summary>
        public int CanUseStock { get; set; }

        /// <summary>
        /// 主产品Id
        /// </summary>
        public Guid MainProductId { get; set; }

        /// <summary>
        /// 当前子产品数量
        /// </summary>
        public int ChildProductNum { get; set; }
    }
}
