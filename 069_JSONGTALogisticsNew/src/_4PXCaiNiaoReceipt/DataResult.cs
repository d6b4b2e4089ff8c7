/*
 * Bundles the package records and warehouse addresses passed on as one result.
 */
using JSON.GTA.Entity.FourPXBig;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    /// <summary>
    /// 数据结果
    /// </summary>
    public class DataResult
    {
        public DataResult(FourPXPackageRecord[] packages, WarehouseAddressInfo[] addresses)
        {
            // Packages must not be null; addresses may be null.
            Packages = packages ?? throw new System.ArgumentNullException("packages");
            WarehouseAddresses = addresses;
        }

        /// <summary>
        /// 包裹运单
        /// </summary>
        public FourPXPackageRecord[] Packages { get; private set; }

        /// <summary>
        /// 仓库地址
        /// </summary>
        public WarehouseAddressInfo[] WarehouseAddresses { get; private set; }
    }
}
