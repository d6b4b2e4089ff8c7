using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;


namespace JSON.GTA.Logistics.ZENMEREL
{
    #region 渠道模型
    /// <summary>
    /// 渠道
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">渠道名</param>
        /// <param name="code">渠道代码</param>
        public Channel(string name, string code)
        {
            this.Name = name;
            this.Code = code;
        }

        /// <summary>
        /// 渠道名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 渠道代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// The Channel is shown by its Name, so list controls bound to Channel objects without a
        /// template display the name rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    

   

    /// <summary>
    /// 仓库
    /// </summary>
    public class WarehouseChannel
    {
        /// <summary>
        /// Plain pairing of a warehouse id with its display name; both values are stored exactly as
        /// given, with no checks.
        /// </summary>
        public WarehouseChannel(string warehouseId,string warehouseName)
        {
            this.WarehouseId = warehouseId;
            this.WarehouseName = warehouseName;
        }
        /// <summary>
        /// 仓库Id
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 仓库名
        /// </summary>
        public string WarehouseName { get; set; }
    }
    #endregion

}
