/*
 * Channel carries a name, a code and a warehouse id, and its ToString returns only the name, so a
 * list or combo box bound to Channel objects shows that name. WarehouseChannel pairs a warehouse
 * id with a warehouse name. Neither type checks or changes its values.
 */
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.SYBERIX
{
    public class Channel
    {
        /// <summary>
        /// Stores the arguments in constructor order (name, code, warehouse id), keeping nulls as
        /// given.
        /// </summary>
        public Channel(string name, string code, string warehouseId)
        {
            this.Name = name;
            this.Code = code;
            this.WarehouseId = warehouseId;
        }
        public string Name { get; set; }
        /// <summary>
        /// 运输方式
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 仓库
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 下拉框显示为渠道名称
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// 仓库与渠道名称对象
    /// </summary>
    public class WarehouseChannel
    {
        public WarehouseChannel(string warehouseId, string warehouseName)
        {
            this.WarehouseId = warehouseId;
            this.WarehouseName = warehouseName;
        }
        public string WarehouseId { get; set; }
        public string WarehouseName { get; set; }
    }
}
