namespace JSON.GTA.Logistics.TELVEZO
{
    /// <summary>
    /// 运输方式
    /// </summary>
    public class Channel 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Channel"/> class.
        /// 构造方法
        /// </summary>
        /// <param name="name">请求的参数名</param>
        /// <param name="code">物流方式代码</param>
        public Channel(string name, string code, string warehouseId)
        {
            Name = name;
            Code = code;
            WarehouseId = warehouseId;
        }

        /// <summary>
        /// Used where a channel is identified by a number rather than a code; Code and WarehouseId
        /// stay null here.
        /// </summary>
        public Channel(int number, string name)
        {
            Name = name;
            Number = number;
        }

        /// <summary>
        /// Gets or sets Name.
        /// 渠道名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets Code.
        /// 服务代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets Number.
        /// 数值
        /// 部分物流公司需要使用数值
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets WarehouseId.
        /// 仓库代码
        /// 部分物流公司需要使用
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 重写方法.
        /// </summary>
        /// <returns>字符</returns>
        public override string ToString()
        {
            // Combo boxes and menus that show a Channel without a template display this Name.
            return this.Name;
        }
    }
}
