/*
 * Holds one SKU row tied to its product by ProLocalId: SKU id, status, supply price, package
 * weight and dimensions, code, and properties and warehouse stock kept as strings.
 */
using System;
using EntityE = JSON.GTA.Choice.Entity.Enum;
namespace JSON.GTA.Choice.DAL.Entity
{
   public class ChoiceProductSkuEntity
    {
        public int SkuLocalId { get; set; }
        public int ProLocalId { get; set; }
        public long SkuId { get; set; }
        /// <summary>
        /// Status is taken from the Enum namespace through the EntityE alias above.
        /// </summary>
        public EntityE.ProductSkuStatus Status { get; set; }     
        public double SupplyPrice { get; set; }
        public double PackagWeight { get; set; }
        public double PackageLength { get; set; }
        public double PackageWidth { get; set; }
        public double PackageHeight { get; set; }
        public string SkuCode { get; set; }
        public string SkuProperties { get; set; }
        public string SkuWarehouseStocks { set; get; }
    }
}
