namespace JSON.GTA.Logistics.TELVEZO
{
    /// <summary>
    /// 仓库代码和仓库名称的集合
    /// </summary>
    public class WarehouseChannel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WarehouseChannel"/> class.
        /// 构造方法
        /// </summary>
        /// <param name="warehouseId">The warehouse id.</param>
        /// <param name="warehouseName">The warehouse name.</param>
        public WarehouseChannel(string warehouseId, string warehouseName)
        {
            // Pairs a warehouse code with its display name; both are stored exactly as given, with
            // no check for null or empty.
            this.WarehouseId = warehouseId;
            this.WarehouseName = warehouseName;
        }

        /// <summary>
        /// Gets or sets the warehouse id.
        /// 仓库代码
        /// </summary>
        /// <value>仓库代码</value>
        public string WarehouseId { get; set; }

        /// <summary>
        /// Gets or sets the warehouse name.
        /// 仓库名称
        /// </summary>
        /// <value>仓库名称</value>
        public string WarehouseName { get; set; }
    }
}
